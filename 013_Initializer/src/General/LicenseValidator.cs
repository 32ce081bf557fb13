/*
 * Wraps a native licensing library. The constructor resets a private result record to pessimistic
 * defaults, then passes the key to the native ProcessDataEx, which fills that record in place.
 * Every property reads the record, and the evaluation properties also check whether the key equals
 * "evaluation" in any letter case. OperationType folds those properties into one code, and
 * InitializeEx starts the native library with the evaluation period only when the record is valid.
 * Exceptions from the native call are logged and leave the defaults in place.
 */
using System;
using System.Runtime.InteropServices;
using LandetroLogging;

namespace General
{
    internal class LicenseValidator
    {
        #region Members
        private string key;
        /// <summary>
        /// Filled once by the constructor and read by every property, so it keeps the
        /// InitializeResult defaults unless the native call overwrites them.
        /// </summary>
        private ExData exData;
        #endregion


        #region PLModLop functions
        [DllImport("plmodlop.dll")]
        static extern int ProcessDataEx([MarshalAs(UnmanagedType.LPStr)]string p_strSerial, ref ExData exData);

        [DllImport("plmodlop.dll")]
        public static extern int Initialize([MarshalAs(UnmanagedType.I4)]int dwevalperiod);

        [DllImport("plmodlop.dll")]
        public static extern void Uninitialize(int p_handle);

        #endregion

        #region Public functions        



        /// <summary>
        /// Returns 0 without touching the native library when the license is not valid; otherwise
        /// it returns whatever Initialize returns for the stored evaluation days.
        /// </summary>
        public int InitializeEx()
        {
            if (IsValid)
            {
                return Initialize(EvaluationDays);
            }
            else
            {
                return 0;
            }
        }

        public LicenseValidator(string key)
        {
            this.key = key;
            // Validation runs inside the constructor, so every property already has its final
            // value when the object exists.
            ValidateLicense(key);
        }
        #endregion

        #region Private functions
        private void InitializeResult(ref ExData data)
        {
            // The defaults describe an invalid, expired evaluation with counts of -1, so if the
            // native call throws, IsLicensed is false and OperationType is 7.
            data = new ExData();

            data.IsValid = false;
            data.IsExpired = true;
            data.IsEvaluation = true;
            data.IsUnlimited = false;

            data.EvaluationDays = -1;
            data.ComputersAllowed = -1;
            data.DaysPassed = -1;

            data.HasReportPack = false;
        }

        private void ValidateLicense(string key)
        {
            InitializeResult(ref exData);
            try
            {
                // Exceptions here, such as DllNotFoundException or EntryPointNotFoundException,
                // are logged and swallowed, so construction still succeeds.
                ProcessDataEx(key, ref exData);
            }
            catch (Exception exc)
            {
                LANDETROLog.LogError(exc.Message);
            }

        }
        #endregion

        #region Properties
        public int EvaluationDays
        {
            get
            {
                return exData.EvaluationDays;
            }
        }

        public bool IsExpired
        {
            get
            {
                return exData.IsExpired;
            }
        }

        public bool IsValid
        {
            get
            {
                return exData.IsValid;
            }
        }

        public bool IsEvaluation
        {
            get
            {
                return exData.IsEvaluation;
            }
        }

        public bool IsUnlimited
        {
            get
            {
                return exData.IsUnlimited;
            }
        }

        public int ComputersAllowed
        {
            get
            {
                return exData.ComputersAllowed;
            }
        }

        public int DaysPassed
        {
            get
            {
                return exData.DaysPassed;
            }
        }

        public bool HasReportPack
        {
            get
            {
                return exData.HasReportPack;
            }
        }

        public bool IsLicensed
        {
            get
            {
                // A valid, unexpired evaluation key is not licensed, because any evaluation status
                // fails this test.
                return exData.IsValid && !exData.IsExpired && !exData.IsEvaluation;
            }
        }

        public bool IsShortEval
        {
            get
            {
                // Reseller status is not checked here, so a valid, unexpired reseller evaluation
                // whose key is "evaluation" counts as a short evaluation.
                return exData.IsValid && string.Compare(key, "evaluation", true) == 0 && exData.IsEvaluation && !exData.IsExpired;
            }
        }

        public bool IsShortEvalExp
        {
            get
            {
                return exData.IsValid && string.Compare(key, "evaluation", true) == 0 && exData.IsEvaluation && exData.IsExpired;
            }
        }

        public bool IsExtEval
        {
            get
            {
                // Any key other than "evaluation" with evaluation status falls here, unless it is
                // a reseller key, which belongs to IsResellEval instead.
                return exData.IsValid && string.Compare(key, "evaluation", true) != 0 && exData.IsEvaluation && !exData.IsExpired && !exData.IsForReseller;
            }
        }

        public bool IsExtEvalExp
        {
            get
            {
                return exData.IsValid && string.Compare(key, "evaluation", true) != 0 && exData.IsEvaluation && exData.IsExpired && !exData.IsForReseller;
            }
        }

        public bool IsResellEval
        {
            get
            {
                return exData.IsValid && exData.IsEvaluation && !exData.IsExpired && exData.IsForReseller;
            }
        }

        public bool IsResellEvalExp
        {
            get
            {
                return exData.IsValid && exData.IsEvaluation && exData.IsExpired && exData.IsForReseller;
            }
        }
        #endregion

        #region internal struct
        /// <summary>
        /// The library writes into these fields, so their order and types set the marshalled
        /// layout; by default each bool marshals as a 4-byte Win32 BOOL.
        /// </summary>
        private struct ExData
        {
            public bool IsValid;
            public bool IsExpired;
            public bool IsEvaluation;
            public bool IsUnlimited;
            public bool IsForReseller;
            public int EvaluationDays;
            public int ComputersAllowed;
            public int DaysPassed;
            public bool HasReportPack;
            public bool HasNFR;
        }
        #endregion

        /// <summary>
        /// Checks run in order and the first match wins. For example, a valid, unexpired reseller
        /// evaluation keyed "Evaluation" gives 1, not 5. The result is 0 when nothing matches, as
        /// for a licensed key or a valid, expired non-evaluation key.
        /// </summary>
        public int OperationType
        {
            get
            {
                int retValue = 0;
                if (IsShortEval)
                {
                    retValue = 1;
                }
                else if (IsShortEvalExp)
                {
                    retValue = 2;
                }
                else if (IsExtEval)
                {
                    retValue = 3;
                }
                else if (IsExtEvalExp)
                {
                    retValue = 4;
                }
                else if (IsResellEval)
                {
                    retValue = 5;
                }
                else if (IsResellEvalExp)
                {
                    retValue = 6;
                }
                else if (!IsValid)
                {
                    retValue = 7;
                }
                return retValue;
            }
        }
    }
}
