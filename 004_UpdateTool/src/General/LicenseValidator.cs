/*
 * Wraps a native license library. The constructor passes the key to ProcessDataEx, which fills an
 * ExData block, and the properties read that block or combine its flags into license categories.
 * OperationType reduces those categories to a single code. InitializeEx calls the native
 * Initialize with the evaluation days, but only for a valid license. The result is computed once
 * per instance, and the key cannot be changed afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace General
{
    internal class LicenseValidator
    {
        #region API

        /// <summary>
        /// Sequential layout lets the native side fill the fields in the declared order; by default
        /// each bool marshals as a 4-byte Win32 BOOL.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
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
        };

        [DllImport("plmodlop.dll")]
        private static extern int ProcessDataEx([MarshalAs(UnmanagedType.LPStr)] string p_strSerial, ref ExData exData);

        [DllImport("plmodlop.dll")]
        public static extern int Initialize([MarshalAs(UnmanagedType.I4)] int dwevalperiod);

        [DllImport("plmodlop.dll")]
        public static extern void Uninitialize(int p_handle);

        #endregion

        public int InitializeEx()
        {
            // An invalid license skips the native call and returns 0.
            if (IsValid)
                return Initialize(EvaluationDays);

            return 0;
        }


        public LicenseValidator(string key)
        {
            this.key = key;
            ValidateLicense(key);
        }

        /// <summary>
        /// Sets pessimistic defaults. If ProcessDataEx throws, for example when the library cannot
        /// be loaded, the instance reports an invalid, expired evaluation with -1 counts.
        /// IsForReseller and HasNFR stay false from the new struct.
        /// </summary>
        private void InitializeResult(ref ExData data)
        {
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
            InitializeResult(ref this.exData);
            try
            {
                ProcessDataEx(key, ref this.exData);
            }
            catch (System.Exception ex)
            {
                GfiLogging.GFILog.LogError(ex.Message);
            }
        }

        public int EvaluationDays
        {
            get { return exData.EvaluationDays; }
        }

        public bool IsExpired
        {
            get { return exData.IsExpired; }
        }

        public bool IsValid
        {
            get { return exData.IsValid; }
        }

        public bool IsEvaluation
        {
            get { return exData.IsEvaluation; }
        }

        public bool IsUnlimited
        {
            get { return exData.IsUnlimited; }
        }

        public int ComputersAllowed
        {
            get { return this.exData.ComputersAllowed; }
        }

        public int DaysPassed
        {
            get { return exData.DaysPassed; }
        }

        public bool HasReportPack
        {
            get { return exData.HasReportPack; }
        }

        public bool IsLicensed
        {
            // Requires a valid, unexpired, non-evaluation license; the reseller flag is not
            // checked.
            get { return exData.IsValid && !exData.IsExpired && !exData.IsEvaluation; }
        }

        public bool IsShortEval
        {
            // The key test ignores case, so "Evaluation" or "EVALUATION" also counts as the
            // evaluation key. A null key never matches.
            get { return exData.IsValid && string.Compare(this.key, "evaluation", true) == 0 && exData.IsEvaluation && !exData.IsExpired; }
        }

        public bool IsShortEvalExp
        {
            get { return exData.IsValid && string.Compare(this.key, "evaluation", true) == 0 && exData.IsEvaluation && exData.IsExpired; }
        }

        public bool IsExtEval
        {
            // Extended evaluations exclude reseller licenses, which fall to IsResellEval and
            // IsResellEvalExp instead.
            get { return exData.IsValid && string.Compare(this.key, "evaluation", true) != 0 && exData.IsEvaluation && !exData.IsExpired && !exData.IsForReseller; }
        }

        public bool IsExtEvalExp
        {
            get { return exData.IsValid && string.Compare(this.key, "evaluation", true) != 0 && exData.IsEvaluation && exData.IsExpired && !exData.IsForReseller; }
        }

        public bool IsResellEval
        {
            get { return exData.IsValid && exData.IsEvaluation && !exData.IsExpired && exData.IsForReseller; }
        }

        public bool IsResellEvalExp
        {
            get { return exData.IsValid && exData.IsEvaluation && exData.IsExpired && exData.IsForReseller; }
        }

        public int OperationType
        {
            get
            {
                // Cases are tried in order and the first match wins. A valid evaluation always
                // lands in 1 to 6, an invalid license gives 7, and a valid non-evaluation license
                // keeps 0. Example: with the key "evaluation", a license that is valid, an
                // evaluation and expired gives 2, even for a reseller, because IsShortEvalExp is
                // checked before IsResellEvalExp.
                int result = 0;

                if (this.IsShortEval)
                    result = 1;
                else if (this.IsShortEvalExp)
                    result = 2;
                else if (this.IsExtEval)
                    result = 3;
                else if (this.IsExtEvalExp)
                    result = 4;
                else if (this.IsResellEval)
                    result = 5;
                else if (this.IsResellEvalExp)
                    result = 6;
                else if (!this.IsValid)
                    result = 7;

                return result;
            }

        }

        private string key;
        private ExData exData;
    }
}
