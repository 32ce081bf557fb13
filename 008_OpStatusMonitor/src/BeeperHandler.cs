/*
 * Decides, for each agent heart-beat, whether the computer store must change and the agent be
 * redeployed, then records the beep time and tells listeners. AddBeep reads the server's settings
 * checksums first. Then, under the shared computers lock, it opens a Computers transaction and
 * compares the beep with the stored computer and with the checksums kept from that computer's
 * previous beep. It commits only when something changed. The beep time is written afterwards under
 * the separate beeping lock. The kept checksums and the flagged invalid licences live only in
 * memory, are touched only under the computers lock, and are cleared by RemoveComputerFromBeeps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using GfiLogging;
using ESECCrmi;
using ESECCrmi.Settings;
using OpCommon;

namespace OpStatusMonitor
{
    #region CLASSES

    /// <summary>
    /// The structure returned from Beeper checks.
    /// </summary>
    struct BeepResult
    {
        /// <summary>
        /// Filled in by AddBeep while it decides. Failure keeps the beep time from being written,
        /// and most flags are also written to the debug log line at the end of AddBeep.
        /// </summary>
        internal bool Failure;
        internal bool NoChange;
        internal bool ComputerGuidExists;
        internal bool ComputerNameChange;
        internal bool HasValidPolicy;
        internal bool SamePolicy;
        internal bool SettingsCrcOk;
        internal bool PendingDeploymentAlreadySet;
        internal bool LicensingChange;
        internal NotifyMsgs.ErrorMessage FailureMessage;
    }
    /// <summary>
    /// The structure holding server, computer and policy checksums.
    /// </summary>
    struct PartialMainData
    {
        /// <summary>
        /// Each value is the CRC-32 of one settings file, or 0 when the file is missing, so a file
        /// that appears or disappears also counts as a change.
        /// </summary>
        internal UInt32 AdvSettingsCRC;
        internal UInt32 LicensingCRC;
        internal UInt32 LoggingCRC;
    }

    /// <summary>
    /// Handles the agents' heart-beats for the status monitor: checks each beep against the shared
    /// computer store (known guid, name, policy, settings checksums, pending deployment), adds the
    /// computers found by beeping, schedules the updates the agents need, records the beep in the
    /// shared beep store and tells the consoles (eventUIMessageSend) which computer changed.
    /// </summary>
    internal class BeeperHandler
    {
        #region Delegates and Events

        /// <summary>
        /// The signature of eventUIMessageSend: a protocol name that ProcessData also accepts, and
        /// the payload to forward with it.
        /// </summary>
        internal delegate void delegateUIMessageSend(string protocol, object data);

        /// <summary>
        /// Raised with "AddComputerEvent" or "UpdateComputerEvent" and a copy of the computer.
        /// </summary>
        internal event delegateUIMessageSend eventUIMessageSend;

        #endregion

        #region Private Members

        /// <summary>
        /// Looked up in CRMIIni.DataDir. Its checksum takes part in the in-step test like the
        /// advanced and licensing settings files.
        /// </summary>
        private const string LoggingSettingsFile = "toolcfg_loggingSettings.xml";

        /// <summary>
        /// The owner must set both locks and stores before any entry point runs. Every Begin
        /// followed by Commit or Cancel on a store here runs inside its matching lock, and other
        /// holders of the same shared objects lock the same objects.
        /// </summary>
        private object crmiComputersLock;
        private object crmiBeepingLock;
        private Computers crmiComputers;
        private Beeping crmiBeeping;

        /// <summary>
        /// The server's settings checksums each computer was last found in step with; a computer
        /// leaves it when it is deployed, so that its next beep starts from the settings it got.
        /// </summary>
        private Dictionary<string, PartialMainData> beeps = new Dictionary<string, PartialMainData>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The computers whose invalid licence is already notified.
        /// </summary>
        private List<string> invalidLicenseNotifications = new List<string>();

        /// <summary>
        /// Built on the first FileCrc call for an existing file and then kept for the rest of the
        /// process; it has one entry per byte value.
        /// </summary>
        private static UInt32[] crcTable;

        #endregion

        #region Properties

        /// <summary>
        /// Must be set together with CrmiComputers before AddBeep, AddInvalidLicenseNotification or
        /// RemoveComputerFromBeeps is called, because each of them locks on it.
        /// </summary>
        internal object CrmiComputersLock
        {
            get { return crmiComputersLock; }
            set { crmiComputersLock = value; }
        }

        internal Computers CrmiComputers
        {
            get { return crmiComputers; }
            set { crmiComputers = value; }
        }

        internal object CrmiBeepingLock
        {
            get { return crmiBeepingLock; }
            set { crmiBeepingLock = value; }
        }

        internal Beeping CrmiBeeping
        {
            get { return crmiBeeping; }
            set { crmiBeeping = value; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Processes a beep: an unknown agent's computer is added (or, when a computer of its name
        /// is stored under another guid, updated so that the agent gets its guid); a known one takes
        /// the beep's name, and gets an update scheduled when it runs another policy than the one
        /// assigned, or older settings (policy checksum, advanced, logging or licensing settings
        /// changed since its last beep). The beep is recorded and the consoles told of the change.
        /// </summary>
        internal void AddBeep(BeeperData beepData)
        {
            BeepResult result = new BeepResult();
            string protocol = null;
            Computer notified = null;

            try
            {
                // Read before the lock is taken, so the file reads happen outside it. A file that
                // changes after this read still differs from the checksums stored below, so the
                // next beep catches it.
                PartialMainData mainData = GetMainData();
                Policies policies = new Policies();

                lock (crmiComputersLock)
                {
                    // The transaction ends in Commit when some branch set protocol, and in Cancel
                    // otherwise.
                    crmiComputers.Begin("OpStatusMonitor.BeeperHandler.AddBeep");
                    Computer computer = crmiComputers.GetComputerByGuid(beepData.ComputerGUID);
                    result.ComputerGuidExists = (computer != null);

                    if (!result.ComputerGuidExists)
                    {
                        // An unknown guid is matched by name before a new computer is created, so
                        // the same computer name is not stored twice.
                        computer = crmiComputers.GetComputerByName(beepData.ComputerName);
                        if (computer != null)
                        {
                            // Stored under another guid: an update gives the agent the computer's guid.
                            result.PendingDeploymentAlreadySet = computer.PendingDeployment;
                            // When a deployment is already pending, nothing changes: protocol
                            // stays null and the transaction is cancelled.
                            if (!result.PendingDeploymentAlreadySet)
                            {
                                ScheduleUpdate(computer);
                                protocol = "UpdateComputerEvent";
                            }
                        }
                        else
                        {
                            // PolicyIdExists is compared with an empty string. A policy it does
                            // not know is stored as an empty PolicyGuid, which later keeps
                            // HasValidPolicy false and so blocks updates for that computer.
                            result.HasValidPolicy = (policies.PolicyIdExists(beepData.PolicyGUID) != "");

                            computer = new Computer();
                            computer.ComputerGuid = beepData.ComputerGUID;
                            computer.ComputerName = beepData.ComputerName;
                            computer.PolicyGuid = result.HasValidPolicy ? beepData.PolicyGUID : "";
                            computer.InheritLogonCredentials = "1";
                            // A negative return counts as failure. Protocol stays null, so the add
                            // is cancelled, and Failure also keeps the beep time from being
                            // written.
                            if (crmiComputers.AddComputer(computer) < 0)
                            {
                                GFILog.LogWarning("Failed to add computer {0} found by beeping.", beepData.ComputerName);
                                result.Failure = true;
                            }
                            else
                            {
                                // The current checksums are kept at once, so the next beep from
                                // this new computer is compared with them instead of being treated
                                // as never seen.
                                beeps[beepData.ComputerGUID] = mainData;
                                protocol = "AddComputerEvent";
                            }
                        }
                    }
                    else
                    {
                        // An empty name in the beep never counts as a rename. Names compare
                        // without case, so a difference in case alone is ignored.
                        result.ComputerNameChange = !String.IsNullOrEmpty(beepData.ComputerName) &&
                            !String.Equals(computer.ComputerName, beepData.ComputerName, StringComparison.OrdinalIgnoreCase);
                        if (result.ComputerNameChange)
                        {
                            GFILog.LogInfo("Computer {0} is now named {1}.", computer.ComputerName, beepData.ComputerName);
                            computer.ComputerName = beepData.ComputerName;
                            protocol = "UpdateComputerEvent";
                        }

                        result.HasValidPolicy = (computer.PolicyGuid != "" && policies.PolicyIdExists(computer.PolicyGuid) != "");
                        // Guids compare without dashes or case; for example, "AB-12" and "ab12"
                        // count as the same policy.
                        result.SamePolicy = (NormalizeGuid(computer.PolicyGuid) == NormalizeGuid(beepData.PolicyGUID));

                        PartialMainData computerData;
                        // inStep is false when no checksums were kept since the handler started or
                        // since the last deployment. Then only the policy checksum can fail the
                        // settings test. For example, a kept AdvSettingsCRC of 10 against a
                        // current 11 gives SettingsCrcOk false.
                        bool inStep = beeps.TryGetValue(beepData.ComputerGUID, out computerData);
                        result.LicensingChange = inStep && computerData.LicensingCRC != mainData.LicensingCRC;
                        // PolicyCrcOk compares only when the assigned policy is valid and is the
                        // one the agent runs; otherwise the server file would belong to another
                        // policy than the agent's checksum.
                        result.SettingsCrcOk = (!inStep || (computerData.AdvSettingsCRC == mainData.AdvSettingsCRC &&
                            computerData.LoggingCRC == mainData.LoggingCRC && !result.LicensingChange)) &&
                            PolicyCrcOk(computer.PolicyGuid, beepData.PolicyCheckSum, result.HasValidPolicy && result.SamePolicy);
                        // Overwritten before the decision, so one settings change schedules one
                        // update: the next beep is compared with these values.
                        beeps[beepData.ComputerGUID] = mainData;

                        // A licensing change clears a reported invalid licence. Because the guid
                        // also leaves invalidLicenseNotifications, the agent can report it again.
                        if (result.LicensingChange && computer.InvalidLicense == "1")
                        {
                            // The agent gets the new licensing with its update.
                            computer.InvalidLicense = "";
                            invalidLicenseNotifications.Remove(computer.ComputerGuid);
                            protocol = "UpdateComputerEvent";
                        }

                        result.PendingDeploymentAlreadySet = computer.PendingDeployment;
                        // Updates are scheduled only for computers with a valid assigned policy,
                        // and never again while PendingDeployment is set.
                        if (result.HasValidPolicy && (!result.SamePolicy || !result.SettingsCrcOk) && !result.PendingDeploymentAlreadySet)
                        {
                            GFILog.LogInfo("Computer {0} needs an update (same policy: {1}, settings in step: {2}).", computer.ComputerName, result.SamePolicy, result.SettingsCrcOk);
                            ScheduleUpdate(computer);
                            protocol = "UpdateComputerEvent";
                        }
                    }

                    // protocol doubles as the change flag, since every branch that changes the
                    // computer sets it.
                    result.NoChange = (protocol == null);
                    if (result.NoChange)
                        crmiComputers.Cancel();
                    else
                    {
                        // Listeners get the Clone taken while the lock was held; the event is
                        // raised only after both locks are released.
                        notified = (Computer)computer.Clone();
                        crmiComputers.Commit();
                    }
                }

                if (!result.Failure)
                {
                    // The beep time is recorded even when nothing changed, under the beeping lock
                    // only, after the computers lock was released. A failed SetBeep is cancelled
                    // without logging.
                    lock (crmiBeepingLock)
                    {
                        crmiBeeping.Begin();
                        // Written as an OLE Automation date formatted with the en-US culture, so
                        // the stored text does not depend on the machine's culture. ProcessData
                        // reads it back to throttle repeated beeps.
                        if (crmiBeeping.SetBeep(beepData.ComputerGUID, beepData.LastUpdateTime.ToString(new CultureInfo("en-US"))))
                            crmiBeeping.Commit();
                        else
                            crmiBeeping.Cancel();
                    }
                }
            }
            catch (Exception ex)
            {
                // When the exception comes before the beep step, no beep time is written for this
                // beep.
                result.Failure = true;
                GFILog.LogError("Failed to process the beep of {0}: {1}", beepData.ComputerName, ex.Message);
            }

            GFILog.LogEntry(GFILogType.Debug, "Beep of {0}: failure={1}, no change={2}, guid known={3}, valid policy={4}, same policy={5}, settings ok={6}",
                beepData.ComputerName, result.Failure, result.NoChange, result.ComputerGuidExists, result.HasValidPolicy, result.SamePolicy, result.SettingsCrcOk);

            // Set only when a transaction was committed, so unchanged beeps raise no event.
            if (notified != null)
                SendUIMessage(protocol, notified);
        }

        /// <summary>
        /// An agent reports an invalid licence: the computer is flagged once and the consoles told.
        /// </summary>
        internal void AddInvalidLicenseNotification(string guid)
        {
            Computer notified = null;
            lock (crmiComputersLock)
            {
                // Checked under the computers lock, so repeated reports flag and notify only once,
                // until a licensing change in AddBeep or a deployment clears the guid.
                if (invalidLicenseNotifications.Contains(guid))
                    return;

                crmiComputers.Begin("OpStatusMonitor.BeeperHandler.AddInvalidLicenseNotification");
                Computer computer = crmiComputers.GetComputerByGuid(guid);
                // An unknown guid is not remembered, so a later report from it is checked against
                // the store again.
                if (computer == null)
                {
                    crmiComputers.Cancel();
                    GFILog.LogWarning("Invalid licence reported by an unknown computer: {0}", guid);
                    return;
                }

                invalidLicenseNotifications.Add(guid);
                // AddBeep clears this flag again when the licensing file's checksum changes.
                computer.InvalidLicense = "1";
                notified = (Computer)computer.Clone();
                crmiComputers.Commit();
            }

            GFILog.LogInfo("Computer {0} reports an invalid licence.", notified.ComputerName);
            SendUIMessage("UpdateComputerEvent", notified);
        }

        /// <summary>
        /// A computer was deployed: its beep records and notifications start again.
        /// </summary>
        internal void RemoveComputerFromBeeps(string guid)
        {
            lock (crmiComputersLock)
            {
                // Forgetting the checksums makes the next beep skip the advanced, logging and
                // licensing comparisons, so a freshly deployed agent is not updated again right
                // away. This is the same lock that AddBeep holds over both collections.
                beeps.Remove(guid);
                invalidLicenseNotifications.Remove(guid);
            }
        }

        #endregion

        #region Private Methods

        private void SendUIMessage(string protocol, object data)
        {
            // With no subscriber, the change stays stored but nobody is told.
            if (eventUIMessageSend != null)
                eventUIMessageSend(protocol, data);
        }

        /// <summary>
        /// Asks 007 for an update of the computer's agent, due now.
        /// </summary>
        private static void ScheduleUpdate(Computer computer)
        {
            // While PendingDeployment is set, AddBeep schedules nothing more for this computer.
            // The due time is now, as an OLE Automation date.
            computer.PendingDeployment = true;
            computer.DeploymentType = (int)DeploymentType.dtUpdate;
            computer.ScheduleDeployment = DateTime.Now.ToOADate();
        }

        /// <summary>
        /// The checksums of the settings files the agents get besides their policy.
        /// </summary>
        private static PartialMainData GetMainData()
        {
            PartialMainData mainData = new PartialMainData();
            // Each settings object is created only to get its file name.
            mainData.AdvSettingsCRC = FileCrc(new AdvancedSettings().FileName);
            mainData.LicensingCRC = FileCrc(new Licensing().FileName);
            mainData.LoggingCRC = FileCrc(Path.Combine(CRMIIni.DataDir, LoggingSettingsFile));
            return mainData;
        }

        /// <summary>
        /// True when the agent's policy checksum (the CRC-32 of the policy file, decimal) matches the
        /// server's file, or when there is nothing to compare.
        /// </summary>
        private static bool PolicyCrcOk(string policyGuid, string policyCheckSum, bool compare)
        {
            // Beeps without a checksum, or with compare false, count as in step.
            if (!compare || String.IsNullOrEmpty(policyCheckSum))
                return true;
            // The agent's checksum is decimal text: a file CRC of 305419896 matches only
            // "305419896" after trimming. A missing policy file gives "0".
            return FileCrc(new PolicySettings(policyGuid).FileName).ToString(CultureInfo.InvariantCulture) == policyCheckSum.Trim();
        }

        private static string NormalizeGuid(string guid)
        {
            // A null guid becomes empty, so two nulls, or a null and an empty guid, compare equal.
            return (guid ?? "").Replace("-", "").ToLower();
        }

        /// <summary>
        /// The CRC-32 of a file, 0 when it does not exist.
        /// </summary>
        private static UInt32 FileCrc(string fileName)
        {
            // A missing file and an empty file both give 0, since the final inversion of the
            // untouched start value is 0.
            if (!File.Exists(fileName))
                return 0;

            if (crcTable == null)
            {
                // Builds the reflected CRC-32 lookup table: each byte value is shifted eight
                // times, XORing in the polynomial whenever a set low bit drops out.
                UInt32[] table = new UInt32[256];
                for (UInt32 n = 0; n < 256; n++)
                {
                    UInt32 c = n;
                    for (int k = 0; k < 8; k++)
                        c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
                    table[n] = c;
                }
                // The table is fully filled before it is stored in crcTable.
                crcTable = table;
            }

            // The register starts as all ones and is inverted at the end. Each byte indexes the
            // table with the low eight bits of crc XOR byte. The whole file is read into memory at
            // once.
            UInt32 crc = 0xFFFFFFFF;
            foreach (byte b in File.ReadAllBytes(fileName))
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }

        #endregion
    }

    #endregion
}
