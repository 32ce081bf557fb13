/*
 * Runs a Windows service that validates the product license, starts a service provider and, while
 * the key is an evaluation, expired or invalid, emails localized reminder messages to
 * administrators. OnStart checks the license once, which builds the shared LicenseValidator, then
 * watches the licensing XML file in the data directory and starts up to three background threads:
 * a 31-second evaluation recheck, a once-a-day key service call and an hourly reminder loop
 * launched from NagwareCheckLicensing. Each recheck goes through CheckLicensing, which also syncs
 * the freeware flag and keeps an internal operational license handle during a valid evaluation.
 * The reminder loop builds an HTML mail with database statistics and buy or reseller links, tries
 * each configured SMTP server in turn and stores the type and date of the last sent mail. OnStop
 * disables the watcher, stops the provider, aborts and joins every thread and releases the
 * internal license handle.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Net.Mail;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Globalization;
using System.Security;
using System.Data;
using ESECCrmi;
using General;
using System.Reflection;

namespace EsecService
{
    public class OpService : ServiceBase
    {
        /// <summary>
        /// Filled by GetBuyPageUrl with, in order, the base buy link, the page name, the
        /// installation id, the short product name, the language code and the major version; the
        /// extend variant gets "&amp;src=1" appended afterwards.
        /// </summary>
        private static string extendEvalLink = "{0}?page={1}&iid={2}&pid={3}&lid={4}&vid={5}";
        /// <summary>
        /// Same query as the extend link plus the current license key as the seventh argument, used
        /// for the purchase link.
        /// </summary>
        private static string buyNowLink = "{0}?page={1}&iid={2}&pid={3}&lid={4}&vid={5}&key={6}";

        /// <summary>
        /// ManagerThread counts one step per sleep of SLEEP_TIME seconds, so 17280 steps × 5 s =
        /// 86400 s, one call per day.
        /// </summary>
        private const long CALL_LANDETRO_KEY_INTERVAL = 17280L;
        /// <summary>
        /// Seconds slept per ManagerThread step; changing it also changes the daily period derived
        /// from the interval constant above.
        /// </summary>
        private const int SLEEP_TIME = 5;
        /// <summary>
        /// Key handed to DecryptStr to decode the encrypted "PasswordE" mail server setting when no
        /// plain password is stored.
        /// </summary>
        private const string SCRAMBLE_KEY = "<mail-password-key>";

        /// <summary>
        /// Classification of the license for reminder purposes; its integer value is stored as the
        /// "EmailType" setting and compared with it, so renumbering would make a stored value read
        /// as a different type.
        /// </summary>
        private enum LicensingType
        {
            Licensed                    = 0,
            ShortEvaluation             = 1,
            ShortEvaluationExpired      = 2,
            ExtendedEvaluation          = 3,
            ExtendedEvaluationExpired   = 4,
            ResellerEvaluation          = 5,
            ResellerEvaluationExpired   = 6,
            Invalid                     = 7,
        }

        /// <summary>
        /// Created in OnStart; the provider started there is stopped in OnStop.
        /// </summary>
        private ServiceProvider.ServiceProvider serviceProvider;
        /// <summary>
        /// Rebuilt from the current key on every CheckLicensing call and read by OnStart,
        /// OnLicenseConfigChanged and NagwareCheckLicensing; the reminder thread builds its own
        /// validator instead.
        /// </summary>
        private LicenseValidator licenser;
        /// <summary>
        /// Evaluation recheck thread running ThreadProc; created only while the key is an
        /// evaluation key.
        /// </summary>
        private Thread parallelThread;
        /// <summary>
        /// Reminder thread running NagwareThreadProc; null when none runs, which
        /// NagwareCheckLicensing uses to decide whether to start one.
        /// </summary>
        private Thread nagwareThread;
        /// <summary>
        /// Runs ManagerThread from OnStart until OnStop.
        /// </summary>
        private Thread managerThread;
        private FileSystemWatcher licenseConfigWatcher;
        /// <summary>
        /// Handle returned by InitializeEx for an operational license during evaluation; 0 means no
        /// handle is held.
        /// </summary>
        private int internalLicenseHandle;
        /// <summary>
        /// Result of the last check as recorded by OnStart or HandleLicensing; CheckLicensing reads
        /// it before it is updated so that it logs only changes of state.
        /// </summary>
        private bool isLicensed;
        /// <summary>
        /// Last classification computed by NagwareCheckLicensing; starts as Licensed (0), the enum
        /// default.
        /// </summary>
        private LicensingType licensingType;
        /// <summary>
        /// Time the last reminder was sent, or the time the current type was first seen; loaded
        /// from settings once and then kept in memory.
        /// </summary>
        private DateTime emailDate;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// -1 means the "EmailType" and "EmailDate" settings have not been loaded yet; as a field,
        /// the loaded values survive when the reminder thread is recreated.
        /// </summary>
        private int emailType = -1;

        public OpService()
        {
            LandetroLogging.LANDETROLog.LogInfo("Service created.");
            // Sets the service name before ServiceBase.Run registers this instance.
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            LandetroLogging.LANDETROLog.LogInfo(">> Start service.");

            // the service is started in licensed mode if valid (this is used by the notifications
            // in the log to distinguish between different types of errors)
            isLicensed = CheckLicensing();
            // Must run after CheckLicensing, which creates licenser; from here on each write to
            // the licensing file raises OnLicenseConfigChanged on a separate thread.
            StartWachingLicenseConfig();

            // start a thread that will handle the evaluation check
            if (licenser.IsEvaluation)
            {
                // Only an evaluation key gets the periodic recheck, since CheckLicensing tests
                // expiry only for evaluation keys; a full license is rechecked only when the file
                // changes.
                parallelThread = new Thread(new ThreadStart(ThreadProc));
                parallelThread.Start();
            }

            // start a thread that will periodically call the licensing key service
            managerThread = new Thread(new ThreadStart(ManagerThread));
            // Started whatever the license state is.
            managerThread.Start();

            // start SP
            LandetroLogging.LANDETROLog.LogInfo(" start SP.");

            // A failure to create or start the provider is only logged; the service still reports
            // itself started and the license threads keep running.
            try
            {
                serviceProvider = new ServiceProvider.ServiceProvider();
                serviceProvider.StartSp(true);
            }
            catch (Exception e)
            {
                LandetroLogging.LANDETROLog.LogInfo(" error starting SP: {0}", e.ToString());
            }

            LandetroLogging.LANDETROLog.LogInfo("<< service started.");
        }

        protected override void OnStop()
        {
            LandetroLogging.LANDETROLog.LogInfo(">> Stop service.");

            // Disabled first so that a file change during shutdown cannot start a new evaluation
            // thread after the threads below have been stopped.
            if (licenseConfigWatcher != null)
                licenseConfigWatcher.EnableRaisingEvents = false;

            // stop SP
            try
            {
                serviceProvider.StopSp();
            }
            catch (Exception e)
            {
                LandetroLogging.LANDETROLog.LogWarning(" error stopping sp: {0}", e.Message);
            }

            // stop the thread
            try
            {
                if (managerThread != null)
                {
                    // Abort raises ThreadAbortException inside ManagerThread, which logs and
                    // exits; Join waits for that before the field is cleared.
                    managerThread.Abort();
                    managerThread.Join();
                    managerThread = null;
                }
            }
            catch (Exception e)
            {
                LandetroLogging.LANDETROLog.LogWarning(" error stopping m thread: {0}", e.Message);
            }

            // stop the licensing thread and uninitialize the license
            try
            {
                if (parallelThread != null)
                {
                    parallelThread.Abort();
                    parallelThread.Join();
                    parallelThread = null;
                }

                // the n thread is a foreground thread: alive, it would keep the process running
                if (nagwareThread != null)
                {
                    nagwareThread.Abort();
                    nagwareThread.Join();
                    nagwareThread = null;
                }

                // Nonzero only while a valid evaluation key has an operational license initialized
                // by CheckLicensing.
                if (internalLicenseHandle != 0)
                {
                    LandetroLogging.LANDETROLog.LogInfo(" stop internal l thread.");
                    LicenseValidator.Uninitialize(internalLicenseHandle);
                }
            }
            catch (Exception e)
            {
                LandetroLogging.LANDETROLog.LogWarning(" error stopping l threads: {0}", e.Message);
            }

            LandetroLogging.LANDETROLog.LogInfo("<< service stopped.");
        }

        /* Checks the license key validity.
         * Returns true if the operational license is valid, false otherwise
         * 
         * For evaluation license, it creates an internal license and also
         * validates the operational license. The evaluation is considered valid
         * if valid and the evaluation period has not finished.
         */
        private bool CheckLicensing()
        {
            Licensing lic = new Licensing();
            string lkey = lic.GetLicenseKey();
            bool freewareMode = lic.GetFreewareMode();
            // A new validator is built on each call, so every caller sees the key as currently
            // stored; NagwareCheckLicensing then classifies it and starts, restarts or leaves the
            // reminder thread before validity is returned.
            licenser = new LicenseValidator(lkey);
            
            // check if we are in the correct freeware mode
            NagwareCheckLicensing();
            // Freeware mode is expected exactly when the key is invalid or an expired evaluation;
            // the flag is written only when it differs from the stored value, so repeated checks
            // do not rewrite it.
            bool shouldInFreewareMode = (((licenser.IsEvaluation && licenser.IsExpired) || !licenser.IsValid));
            if (shouldInFreewareMode != freewareMode)
                lic.SetFreewareMode(shouldInFreewareMode);

            if (!licenser.IsValid)
            {
                // isLicensed still holds the previous result here, so the warning appears only on
                // a change from licensed to unlicensed; at startup it is false and nothing is
                // logged.
                if (isLicensed == true)
                    LandetroLogging.LANDETROLog.LogWarning(" invalid license key.");

                return false;
            }

            if (licenser.IsEvaluation)
            {
                // An expired evaluation returns false without touching internalLicenseHandle, so a
                // handle from an earlier check stays until OnLicenseConfigChanged or OnStop
                // releases it.
                if (licenser.IsExpired)
                {
                    if (isLicensed == true)
                        LandetroLogging.LANDETROLog.LogWarning(" the evaluation has expired.");

                    return false;
                }

                // this is an evaluation license, initialize an operational license
                // so that the apps support will not be stopped
                // (the handle of the previous check is released first: the check repeats)
                if (internalLicenseHandle != 0)
                    LicenseValidator.Uninitialize(internalLicenseHandle);
                // With ThreadProc rechecking every 31 seconds, each valid evaluation check
                // releases the previous handle and stores a new one, so at most one handle is
                // held.
                internalLicenseHandle = licenser.InitializeEx();
            }
            else
            {
                // Logged only when the previous state was unlicensed, that is at startup or after
                // a key became valid.
                if (!isLicensed)
                    LandetroLogging.LANDETROLog.LogInfo(" valid license key.");
            }

            return true;
        }

        /* Checks if the licensing state changed in the data file and if so
         * handles this change. Returns true if a change occured, false otherwise
         */ 
        private bool HandleLicensing()
        {
            // Returns true only for a transition; licensed to licensed or unlicensed to unlicensed
            // yields false and leaves isLicensed unchanged.
            bool changed = false;
            bool licensed = CheckLicensing();

            if (!isLicensed && (licensed != false))
            {
                isLicensed = true;
                changed = true;
            }
            else if (isLicensed && !licensed)
            {
                isLicensed = false;
                changed = true;
            }

            return changed;
        }

        /* Monitors changes of the licensing configuration file in the data folder.
         */
        private void StartWachingLicenseConfig()
        {
            // The "DataDir" property of the ini file locates the folder that holds
            // toolcfg_licensing.xml.
            CRMIIni crmiIni = new CRMIIni();
            string dataDirProp = crmiIni.GetProperty("DataDir");

            licenseConfigWatcher = new FileSystemWatcher(dataDirProp, "toolcfg_licensing.xml");
            // Only last-write changes are reported, so renames or attribute changes of the file do
            // not trigger a recheck.
            licenseConfigWatcher.NotifyFilter = NotifyFilters.LastWrite;
            licenseConfigWatcher.Changed += new FileSystemEventHandler(this.OnLicenseConfigChanged);
            licenseConfigWatcher.EnableRaisingEvents = true;
        }

        private void OnLicenseConfigChanged(object source, FileSystemEventArgs e)
        {

            LandetroLogging.LANDETROLog.LogInfo(" the license was changed. Re-cechk license key validity.");
            Thread.Sleep(500);

            // check if the licensing status was chaned (licensed <--> unlicensed)
            if (!HandleLicensing())
                return;

            // if switched from/to an eval license, recreate the l thread
            try
            {
                // Reached only after a licensed/unlicensed transition; a key swap that keeps the
                // same state returns earlier and leaves threads and handle as they are.
                if (parallelThread != null)
                {
                    parallelThread.Abort();
                    parallelThread.Join();
                    parallelThread = null;
                }

                // The handle is kept only while the new state is a valid evaluation; otherwise it
                // is released and zeroed so OnStop does not release it again.
                if (internalLicenseHandle != 0 && !(isLicensed && licenser.IsEvaluation))
                {
                    LicenseValidator.Uninitialize(internalLicenseHandle);
                    internalLicenseHandle = 0;
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogError(" error stopping l threads: {0}", ex.Message);
            }

            // Uses the validator just built by HandleLicensing, so a new recheck thread starts for
            // any evaluation key, valid or expired.
            if (licenser.IsEvaluation)
            {
                parallelThread = new Thread(new ThreadStart(ThreadProc));
                parallelThread.Start();
            }
        }

        /* internal thread: checks the license validity once a while
         * to use with an evaluation key
         */
        private void ThreadProc()
        {
            // Trace: count climbs 0 to 30 over 30 one-second sleeps and the 31st sleep triggers
            // HandleLicensing, so a recheck runs every 31 seconds plus the time the check takes.
            int count = 0;

            try
            {
                while (true)
                {
                    Thread.Sleep(1000);
                    if (count == 30)
                    {
                        count = 0;
                        HandleLicensing();
                    }
                    else
                        count++;
                }
            }
            catch (ThreadAbortException e)
            {
                // Reached when OnStop or OnLicenseConfigChanged aborts the thread; the runtime
                // re-raises the abort at the end of the catch block, ending the thread.
                LandetroLogging.LANDETROLog.LogInfo(" the l thread is requested to stop: {0}", e.Message);
            }
        }

        private void NagwareCheckLicensing()
        {
            LicensingType licType = LicensingType.Licensed;
            // The first matching flag wins in this order; a valid key with none of the evaluation
            // flags set counts as Licensed.
            if (licenser.IsShortEval)
                licType = LicensingType.ShortEvaluation;
            else if (licenser.IsShortEvalExp)
                licType = LicensingType.ShortEvaluationExpired;
            else if (licenser.IsExtEval)
                licType = LicensingType.ExtendedEvaluation;
            else if (licenser.IsExtEvalExp)
                licType = LicensingType.ExtendedEvaluationExpired;
            else if (licenser.IsResellEval)
                licType = LicensingType.ResellerEvaluation;
            else if (licenser.IsResellEvalExp)
                licType = LicensingType.ResellerEvaluationExpired;
            else if (!licenser.IsValid)
                licType = LicensingType.Invalid;

            // A new classification aborts the running reminder thread so the next one starts with
            // the new type; an unchanged type leaves it running.
            if (licType != licensingType)
            {
                // license changed -> recreate the thread and save licensing type
                if (nagwareThread != null)
                {
                    nagwareThread.Abort();
                    nagwareThread.Join();
                    nagwareThread = null;
                }

                licensingType = licType;
            }

            // Example: EvaluationDays 30 and DaysPassed 26 leave 4 days, so a reminder thread
            // starts; with DaysPassed 20 (10 left) none starts, and a later recheck starts it once
            // 5 or fewer days remain. Expired or invalid keys always qualify.
            if ((nagwareThread == null) && (licensingType != LicensingType.Licensed))
            {
                // send email if about to expire or expired or there was a change
                if (licenser.IsExpired || !licenser.IsValid
                    || (!licenser.IsExpired && ((licenser.EvaluationDays - licenser.DaysPassed) <= 5)))
                {
                    nagwareThread = new Thread(new ThreadStart(NagwareThreadProc));
                    nagwareThread.Start();
                }
            }
        }

        private void NagwareThreadProc()
        {
            LandetroLogging.LANDETROLog.LogInfo(" the n thread has started");

            // set the display language from CRMIINI (configuration set by the customer)
            CRMIIni crmiIni = new CRMIIni();
            try
            {
                // "LanguageID" is read as a culture identifier; the UI culture set from it is what
                // FormatNumber and the expiration date in the mail use.
                string langID = crmiIni.GetProperty("LanguageID");

                // Kept only when the property is null; a non-numeric value throws, is logged below
                // and leaves the thread's existing UI culture.
                int languageID = 1033; // ENU
                if (langID != null)
                    languageID = Convert.ToInt16(langID);

                Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageID);
            }
            catch (Exception)
            {
                LandetroLogging.LANDETROLog.LogError("Thread failed read or convert 'LanguageID' prop from CrmiIni file.");
            }

            try
            {
                bool firstCheck = false;
                // en-US is used both to parse and to write the stored date number, so its decimal
                // separator does not depend on the machine culture.
                CultureInfo culture = new CultureInfo("en-US");
                TimeSpan oneday = new TimeSpan(1, 0, 0, 0);
                TimeSpan oneweek = new TimeSpan(7, 0, 0, 0);
                bool emailSent = false;

                // read settings from data file only once
                if (emailType == -1)
                {
                    // read the string setting and convert culturally (en-US)
                    ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
                    misc.SetModule("Autocheck");

                    string typeValue = misc.GetProperty("EmailType");
                    // An empty "EmailType" means no reminder was recorded yet, so the current type
                    // is adopted and the first pass sends at once.
                    if (typeValue == string.Empty)
                    {
                        emailType = (int)licensingType;
                        firstCheck = true;
                    }
                    else
                        emailType = int.Parse(typeValue);

                    // read the setting
                    string dateValue = misc.GetProperty("EmailDate");
                    // Without a stored date, the current time becomes the reference for the day
                    // and week intervals.
                    if (dateValue == string.Empty)
                        emailDate = DateTime.Now;
                    else
                        emailDate = DateTime.FromOADate(double.Parse(dateValue, culture));
                }

                // the thread sleeps for one hour and wakes up to check things
                int count = 3600;
                // count starts at 3600 so the first pass checks immediately; afterwards 3600
                // one-second sleeps give one check per hour.
                while (true)
                {
                    while (count < 3600)
                    {
                        Thread.Sleep(1000);
                        count++;
                    }
                    count = 0;

                    // check if the email type changed
                    if (emailType != (int)licensingType)
                    {
                        // A classification change since the last mail resets the reference date
                        // and forces a mail on this pass.
                        emailType = (int)licensingType;
                        emailDate = DateTime.Now;
                        firstCheck = true;
                    }

                    // check the conditions to send the email:
                    // type changed, about to expire and at least 1 day passed, or
                    // expired/invalid license and at least 1 week passed since last mail was sent
                    TimeSpan diff = DateTime.Now - emailDate;

                    // recheck licensing because the license might have changed.
                    Licensing lic = new Licensing();
                    // A fresh validator is read from the stored key on each pass, while
                    // licensingType, compared above, is updated only by NagwareCheckLicensing.
                    LicenseValidator licensingValidator = new LicenseValidator(lic.GetLicenseKey());
                    LandetroLogging.LANDETROLog.LogInfo("Settings: type={0}, date={1}, isExpired={2}, remDays={3}",
                        new object[] { emailType, emailDate, licensingValidator.IsExpired, licensingValidator.EvaluationDays - licensingValidator.DaysPassed } );

                    // Example: a running evaluation with 4 days left whose last mail was 25 hours
                    // ago sends, since diff is at least one day; an expired key mailed 3 days ago
                    // waits until 7 days have passed.
                    if (firstCheck
                        || (!licensingValidator.IsExpired && (licensingValidator.EvaluationDays - licensingValidator.DaysPassed <= 5) && (diff.CompareTo(oneday) >= 0))
                        || ((licensingValidator.IsExpired || !licensingValidator.IsValid) && (diff.CompareTo(oneweek) >= 0)))
                    {
                        firstCheck = false;

                        emailSent = false;
                        LandetroLogging.LANDETROLog.LogInfo("Send email.");

                        // Send email to administrators only
                        {
                            ESECCrmi.Settings.Groups groups = new ESECCrmi.Settings.Groups();
                            // An empty result is treated as no administrator group, and the member
                            // loop is skipped.
                            string groupName = groups.GroupExists("esec_administrators", true);

                            if (groupName != String.Empty)
                            {
                                groups.MoveToGroup(groupName, false);
                                // Walks each group member; SendMail is called once per user with
                                // that user's "mail" property, and any result other than -1,
                                // including partial success 2, marks the mail as sent.
                                bool next = groups.MoveFirstUser();

                                while (next)
                                {
                                    ESECCrmi.Settings.Users user = new ESECCrmi.Settings.Users();

                                    user.MoveToUser(groups.GetUserId(), false);
                                    string email = user.GetUserProperty("General", "mail");

                                    int result = SendMail(email, licensingValidator);
                                    if (result != -1)
                                        emailSent = true;

                                    next = groups.MoveNextUser();
                                }
                            }
                        }

                        // Only when no administrator mail succeeded is the single named
                        // administrator account tried.
                        if (!emailSent)
                        {
                            ESECCrmi.Settings.Users users = new ESECCrmi.Settings.Users();
                            string userName = users.UserExists("endpointsecurityadministrator", true);

                            if (userName != String.Empty)
                            {
                                bool ret = users.MoveToUser(userName, false);
                                if (ret)
                                {
                                    string email = users.GetUserProperty("General", "mail");
                                    int result = SendMail(email, licensingValidator);
                                    if (result != -1)
                                        emailSent = true;
                                }
                            }
                        }

                        // wait for the next time to check, no email sent
                        if (!emailSent)
                            continue;

                        LandetroLogging.LANDETROLog.LogInfo("Email sent.");
                        // Reached only after a successful send; resetting type and date restarts
                        // the day and week intervals from now, while failed passes keep the old
                        // values and retry an hour later.
                        emailType = (int)licensingType;
                        emailDate = DateTime.Now;

                        // save the settings only if the email was actually sent
                        ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
                        misc.SetModule("Autocheck");
                        misc.SetProperty("EmailType", emailType.ToString());
                        // Stored as an OLE Automation date formatted with en-US, matching the
                        // parse on load, so the values survive a service restart.
                        misc.SetProperty("EmailDate", emailDate.ToOADate().ToString(culture));
                        misc.Save();
                    }
                }
            }
            catch (ThreadAbortException e)
            {
                LandetroLogging.LANDETROLog.LogInfo(" the n thread is requested to stop: {0}", e.Message);
            }

        }

        /* Sends the actual email.
        * Returns:
	    *  -1: error sending email
	    *   1: email sent
	    *   2: partial success: some recipients don't have a valid email address
        */
        private int SendMail(string emailAddresses, LicenseValidator licensing)
        {
            try
            {
                LandetroLogging.LANDETROLog.LogInfo("Sending emails to addresses: {0}", new object[] { emailAddresses });

                ESECCrmi.Settings.Alerting alertingSettings = new ESECCrmi.Settings.Alerting();

                // iterate through all the servers and try to send the mail
                long currentMailServer = alertingSettings.MoveFirstMailServer();
                if (currentMailServer == -1)
                {
                    LandetroLogging.LANDETROLog.LogWarning("Could not send mail message, no mail server found!");
                    return -1;
                }

                bool mailSent = false;
                do
                {
                    // prepare the email message to send
                    MailMessage mailMsg = new MailMessage();

                    // The message is rebuilt for each server, taking the sender from that server's
                    // settings; GetEmailParts also runs again, recomputing the statistics.
                    MailAddress from = new MailAddress(alertingSettings.GetMailServerProperty("SenderEmail"),
                        alertingSettings.GetMailServerProperty("SenderDisplayName"));

                    mailMsg.From = from;

                    // Add all of the recipients to the message
                    string[] mailToArr = emailAddresses.Split(';');
                    foreach (string mailTo in mailToArr)
                        mailMsg.To.Add(mailTo);

                    GetEmailParts(mailMsg, licensing);

                    string host = alertingSettings.GetMailServerProperty("ServerName");
                    // A non-numeric port throws outside the SMTP handlers and lands in the outer
                    // catch, returning -1 without trying further servers.
                    int port = int.Parse(alertingSettings.GetMailServerProperty("Port"));
                    SmtpClient client = new SmtpClient(host, port);

                    // specify credentials if logon is required
                    if (alertingSettings.GetMailServerProperty("LogonRequired") == "1")
                    {
                        string password = alertingSettings.GetMailServerProperty("Password");
                        if (string.IsNullOrEmpty(password))
                        {
                            // use the encrypted password instead
                            password = alertingSettings.GetMailServerProperty("PasswordE");
                            ESECCrmi.Utils general = new ESECCrmi.Utils();
                            password = general.DecryptStr(SCRAMBLE_KEY, password);
                        }

                        NetworkCredential cred = new NetworkCredential(
                            alertingSettings.GetMailServerProperty("Username"),
                            password);
                        client.Credentials = cred;
                    }

                    // Reset before sending so that success or partial success ends the loop; only
                    // an SmtpException moves the cursor to another server.
                    currentMailServer = -1;
                    try
                    {
                        client.Send(mailMsg);
                        mailSent = true;
                    }
                    catch (SmtpFailedRecipientsException ex)
                    {
                        // some recipients don't have a valid email address
                        LandetroLogging.LANDETROLog.LogWarning("Unable to send the email to all the recipients.");
                        if (ex.InnerExceptions.Length > 0)
                            LandetroLogging.LANDETROLog.LogWarning("Status code: {0}", new object[] { ex.InnerExceptions[0].StatusCode });
                        // Returns at once without trying other servers; this handler must come
                        // before the SmtpException one because the exception type derives from it.
                        return 2;
                    }
                    catch (SmtpException e)
                    {
                        // Continue with the next mail server
                        LandetroLogging.LANDETROLog.LogWarning("Some errors occurred during mail send: {0}. Trying next mail server if exists.", new object[] { e.Message });
                        // A negative result ends the loop with mailSent still false, so the method
                        // returns -1.
                        currentMailServer = alertingSettings.MoveNextMailServer();
                    }
                } while (currentMailServer >= 0);

                return mailSent ? 1 : -1;
            }
            catch (Exception e)
            {
                LandetroLogging.LANDETROLog.LogError("Error sending mail: {0}", new object[] { e.Message });
                // Any other failure, such as a malformed address or missing sender setting, also
                // yields -1.
                return -1;
            }
        }

        private void GetEmailParts(MailMessage mailMsg, LicenseValidator licensing)
        {
            // localized strings
            ESECCrmi.ModuleStrings strings = new ESECCrmi.ModuleStrings();
            // Selects the module whose localized strings make up subject and body; GetStatistics
            // selects the same module for its status texts.
            strings.SetModule("Nware"); // Nware = NAGware

            string subject = "";
            // The body is assembled in order: general header, license state section, statistics
            // table, call to action and footer, and sent as HTML.
            string message = strings.GetString("IDS_EmailGeneralHeader");
            mailMsg.IsBodyHtml = true;

            // compute expiration date
            DateTime aux = DateTime.Now + new TimeSpan(licensing.EvaluationDays - licensing.DaysPassed, 0, 0, 0);
            String explDate = aux.ToString("d", Thread.CurrentThread.CurrentUICulture);
            // get product name from branding settings
            ESECCrmi.Branding branding = new ESECCrmi.Branding();
            string prodNameExtraShort = branding.GetProperty("ProductNameShort");

            // Running evaluations get the remaining day count in subject and header;
            // "[PRODUCT_NAME]" in each string is replaced by the short product name from branding.
            if (licensing.IsShortEval || licensing.IsExtEval || licensing.IsResellEval)
            {
                // short evaluation about to expire, extended evaluation about to expire or
                // Reseller evaluation about to expire
                subject = strings.GetFormatedString("IDS_StatusLicAboutToExpire", new object[] { (licensing.EvaluationDays - licensing.DaysPassed).ToString() }).Replace("[PRODUCT_NAME]", prodNameExtraShort);
                message += strings.GetFormatedString("IDS_EmailAboutToExpireHeader", new object[] { (licensing.EvaluationDays - licensing.DaysPassed).ToString(), explDate }).Replace("[PRODUCT_NAME]", prodNameExtraShort);
                message += strings.GetString("IDS_EmailEvalAboutToExpire").Replace("[PRODUCT_NAME]", prodNameExtraShort);
            }
            else if (licensing.IsShortEvalExp || licensing.IsExtEvalExp || licensing.IsResellEvalExp || !licensing.IsValid)
            {
                // short evaluation expired, extended evaluation expired or invalid license
                // message about product license expired.
                subject = strings.GetString("IDS_StatusLicExpired").Replace("[PRODUCT_NAME]", prodNameExtraShort);
                // If neither branch matches, as for a full license, the subject stays empty and
                // only header, statistics and footer are added.
                message += strings.GetFormatedString("IDS_EmailExpiredHeader", new object[] { explDate }).Replace("[PRODUCT_NAME]", prodNameExtraShort);
                message += strings.GetString("IDS_EmailEvalExpired").Replace("[PRODUCT_NAME]", prodNameExtraShort);
            }

            // get statistics parameters
            string strControlledCom, strAccesses, strAllowed, strBlocked;
            // Each output is either a formatted number or a localized text saying the database is
            // not configured or could not be read.
            GetStatistics(out strControlledCom, out strAccesses, out strAllowed, out strBlocked);
            message += strings.GetFormatedString("IDS_EmailStatisticsTable", new object[] { strControlledCom, strAccesses, strAllowed, strBlocked });

            // add the links and call for action
            if (licensing.IsShortEval || licensing.IsShortEvalExp || licensing.IsExtEval || licensing.IsExtEvalExp || !licensing.IsValid)
            {
                if (licensing.IsShortEval || licensing.IsShortEvalExp)
                {
                    // A short evaluation, running or expired, gets the extend-evaluation link in
                    // addition to the purchase link below; extended evaluations get only the
                    // purchase link.
                    message += strings.GetFormatedString("IDS_EmailShortEval", new object[] { GetBuyPageUrl(true) });
                }
                if (licensing.IsShortEval || licensing.IsExtEval)
                {
                    // short eval or extend eval about to expire
                    message += strings.GetFormatedString("IDS_EmailBuyNowAboutToExpire", new object[] { GetBuyPageUrl(false) });
                }
                else if (licensing.IsShortEvalExp || licensing.IsExtEvalExp || !licensing.IsValid)
                {
                    // short eval or extend eval expired
                    message += strings.GetFormatedString("IDS_EmailBuyNowExpired", new object[] { GetBuyPageUrl(false) });
                }
            }
            else if (licensing.IsResellEval)
            {
                // reseller evaluation about to expire
                message += strings.GetFormatedString("IDS_EmailResellerAboutToExpire", new object[] { GetResellerPageUrl() });
            }
            else if (licensing.IsResellEvalExp)
            {
                // reseller evaluation expired
                message += strings.GetFormatedString("IDS_EmailResellerExpired", new object[] { GetResellerPageUrl() });
            }

            // add the footer of the message
            message += strings.GetString("IDS_EmailFooter");
            mailMsg.Subject = subject;
            mailMsg.Body = message;
        }

        /* Computes the statistics shown in the email */
        public void GetStatistics(out string controlledComp, out string accessesCount, out string allowedCount, out string deniedCount)
        {
            LandetroLogging.LANDETROLog.LogInfo("Get statistics to display in startup dialog.");

            // count the controlled computers
            int computersCount = 0;
            // Counts each computer except those still pending deployment with DeploymentType 0.
            Computers computers = new Computers();
            Computer computer = computers.GetFirstComputer("");
            while (computer != null)
            {
                if (!computer.PendingDeployment || computer.DeploymentType != 0)
                    computersCount++;

                computer = computers.GetNextComputer("");
            }
            controlledComp = FormatNumber(computersCount);

            // build the connection string from the database settings
            string connectionString;
            DatabaseSettings dbSettings = new DatabaseSettings();
            string server = dbSettings.GetProperty("Server");
            string database = dbSettings.GetProperty("Database");
            string user = dbSettings.GetProperty("User");
            string pass = dbSettings.GetProperty("Pass");

            // Without a user, Windows integrated security is used, otherwise a SQL login with the
            // stored user and password, both with a 5-second connection timeout; an empty string
            // marks the database as not configured.
            if (!string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(database))
            {
                if (string.IsNullOrEmpty(user))
                    connectionString = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=5", server, database);
                else
                    connectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Connection Timeout=5",
                        new object[] { server, database, user, pass });
            }
            else
                connectionString = "";

            ESECCrmi.ModuleStrings strings = new ESECCrmi.ModuleStrings();
            strings.SetModule("Nware");

            if (string.IsNullOrEmpty(connectionString))
            {
                LandetroLogging.LANDETROLog.LogInfo("The database is not configured.");
                accessesCount = strings.GetString("IDS_DbNotConfigured");
                allowedCount = strings.GetString("IDS_DbNotConfigured");
                deniedCount = strings.GetString("IDS_DbNotConfigured");
                return;
            }

            // Placeholder text set before the query; it is replaced below either by error text or
            // by the numbers.
            accessesCount = strings.GetString("IDS_ReadingStatisticData");
            allowedCount = strings.GetString("IDS_ReadingStatisticData");
            deniedCount = strings.GetString("IDS_ReadingStatisticData");

            LandetroLogging.LANDETROLog.LogInfo("Get data from database.");
            ESECDbOperations.DbOperationsPlugin dbOperations = new ESECDbOperations.DbOperationsPlugin();
            DataTable table = new DataTable();
            // The query sums allowed and blocked counts over STATUS rows with ISCATEGORYID 1 and
            // CATEGORY_PORT_ID not -1; SUM over no rows yields NULL, which the IsNull checks below
            // turn into 0.
            ESECDbOperations.returnCodes result = dbOperations.ExecuteSelectQuery("SELECT SUM([ALLOWED_COUNT]) AS TOTAL_ALLOWED, SUM([BLOCKED_COUNT]) AS TOTAL_DENIED FROM [STATUS] WHERE [ISCATEGORYID] = 1 AND [CATEGORY_PORT_ID]<>-1", ref table);
            if (table == null || result != 0)
            {
                LandetroLogging.LANDETROLog.LogInfo("Error executing query or no data exists.");
                accessesCount = strings.GetString("IDS_ErrorGettingStatistics");
                allowedCount = strings.GetString("IDS_ErrorGettingStatistics");
                deniedCount = strings.GetString("IDS_ErrorGettingStatistics");
                return;
            }

            LandetroLogging.LANDETROLog.LogInfo("Data retrieved.");
            // An aggregate query without GROUP BY returns exactly one row, so the first row holds
            // both totals.
            DataRow row = table.Rows[0];
            int totalAllowed = 0;
            int totalDenied = 0;
            if (!row.IsNull("TOTAL_ALLOWED"))
                totalAllowed = (int)row["TOTAL_ALLOWED"];
            if (!row.IsNull("TOTAL_DENIED"))
                totalDenied = (int)row["TOTAL_DENIED"];
            // Accesses are the sum of allowed and denied, e.g. 120 allowed and 30 denied give 150.
            int totalAccesses = totalAllowed + totalDenied;

            allowedCount = FormatNumber(totalAllowed);
            deniedCount = FormatNumber(totalDenied);
            accessesCount = FormatNumber(totalAccesses);
            LandetroLogging.LANDETROLog.LogInfo("Data fields set.");
        }

        /* Formats a number without decimals using the UI culture */
        public string FormatNumber(int number)
        {
            // Cloned because a culture's NumberFormat may be read-only, while the clone is
            // writable; with zero decimals 1234567 becomes "1,234,567" under en-US and "1.234.567"
            // under de-DE.
            NumberFormatInfo format = (NumberFormatInfo)Thread.CurrentThread.CurrentUICulture.NumberFormat.Clone();
            format.NumberDecimalDigits = 0;
            return number.ToString("N", format);
        }

        /* Reads the link of the resellers page */
        private static string GetResellerPageUrl()
        {
            LandetroLogging.LANDETROLog.LogInfo("Show the page with resellers.");

            ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
            misc.SetModule("Autocheck");
            // Returned exactly as stored; no query parameters are added.
            return misc.GetProperty("ResellersLink");
        }

        /* Compute name of buy page for the email */
        private static string GetBuyPageUrl(bool isExtend)
        {
            LandetroLogging.LANDETROLog.LogInfo("Show the buy page.");

            ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
            misc.SetModule("Autocheck");

            // read the buy link and the installation id
            string buyPage = misc.GetProperty("BuyLink");
            string instID = misc.GetProperty("InstallationId");

            ESECCrmi.Branding branding = new ESECCrmi.Branding();
            string prodNameExtraShort = branding.GetProperty("ProductNameExtraShort");
            string majorVer = branding.GetProperty("ProductMajorVer");
            // "NA" is used when branding has no major version.
            if (majorVer == null)
                majorVer = "NA";

            // get language and map it to a two-letter code
            CRMIIni crmiIni = new CRMIIni();
            string lang = crmiIni.GetProperty("LanguageID");
            // Maps "1033" to "en" and "1031" to "de"; any other value is passed through unchanged,
            // e.g. "1036" stays "1036".
            switch (lang)
            {
                case "1033": // lang_eng:
                    lang = "en";
                    break;
                case "1031": // lang_de:
                    lang = "de";
                    break;
            }

            String link = "";
            if (isExtend)
            {
                link = String.Format(extendEvalLink, new object[] { buyPage,
                    "exteval", instID, prodNameExtraShort, lang, majorVer});

                link += "&src=1";
            }
            else
            {
                Licensing lic = new Licensing();
                // Same layout with page "shop" and the current license key added as the key
                // parameter.
                link = String.Format(buyNowLink, new object[] { buyPage,
                    "shop", instID, prodNameExtraShort, lang, majorVer, lic.GetLicenseKey()});
            }
            return link;
        }

        /* internal thread: calls the licensing key service once a day */
        private void ManagerThread()
        {
            // Starting at the interval makes the first pass call the key service immediately;
            // afterwards count reaches 17280 again after 17280 sleeps of 5 seconds, one day.
            long count = CALL_LANDETRO_KEY_INTERVAL;

            try
            {
                while (true)
                {
                    count++;
                    if (count >= CALL_LANDETRO_KEY_INTERVAL)
                    {
                        LandetroLogging.LANDETROLog.LogInfo("Call LANDETROKey");
                        LANDETROKey.CallLandetroKey();
                        count = 0;
                    }
                    Thread.Sleep(SLEEP_TIME * 1000);
                }
            }
            catch (ThreadAbortException e)
            {
                // Reached when OnStop aborts the thread; the runtime re-raises the abort after
                // this block and the thread ends.
                LandetroLogging.LANDETROLog.LogInfo(" the l thread is requested to stop: {0}", e.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container, if any, before the base class disposes
            // the service.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The name set here is the one ServiceBase.Run uses for this service.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "EsecSvc";
        }

    }
}
