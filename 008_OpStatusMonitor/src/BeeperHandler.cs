using System;

using GfiLogging;
using ESECCrmi;
using OpCommon;

namespace OpStatusMonitor
{
    #region CLASSES

    /// <summary>
    /// The structure returned from Beeper checks.
    /// </summary>
    struct BeepResult
    {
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
        internal UInt32 AdvSettingsCRC;
        internal UInt32 LicensingCRC;
        internal UInt32 LoggingCRC;
    }

    #endregion
}
