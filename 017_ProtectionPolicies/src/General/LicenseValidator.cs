/*
 * Wraps a native license check. The constructor resets a result struct to pessimistic defaults,
 * passes the key and the struct by reference to ProcessDataEx, and keeps whatever the call wrote.
 * The read-only properties expose single struct fields, or combine them with a case-insensitive
 * comparison of the key against "evaluation" to classify the license. OperationType folds those
 * classes into one code, and InitializeEx forwards the evaluation day count to the native
 * Initialize only for a valid license.
 */
using System;
using System.Runtime.InteropServices;
using ESECCrmi;
using GfiLogging;
using GfiLogging.Layouts;

namespace General
{
    class LicenseValidator
    {
        string key;

        /// <summary>
        /// The native call fills this struct in place, so field order and types must match its
        /// layout. With default marshaling, each bool here travels as a 4-byte Win32 BOOL.
        /// </summary>
        struct ExData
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

        ExData exData;

        [DllImport("plmodlop.dll")]
        private static extern int ProcessDataEx([MarshalAs(UnmanagedType.LPStr)] string p_strSerial,
                                ref ExData exData);

        [DllImport("plmodlop.dll")]
        public static extern int Initialize([MarshalAs(UnmanagedType.I4)] int dwevalperiod);

        [DllImport("plmodlop.dll")]
        public static extern void Uninitialize(int p_handle);

        //-------------------------------------------------------------------------------
        public int InitializeEx()
        {
            // Returns 0 without calling native code when the key did not validate. Otherwise it
            // passes EvaluationDays, which holds -1 unless the native call wrote it.
            if (IsValid)
            {
                return Initialize(EvaluationDays);
            }

            return 0;
        }

        //-------------------------------------------------------------------------------
        public LicenseValidator(string key)
        {
            this.key = key;
            ValidateLicense(key);
        }
        
        //-------------------------------------------------------------------------------
        void InitializeResult(ref ExData data)
        {
            // Assigning a fresh struct first zeroes every field, so fields not set below, such as
            // IsForReseller and HasNFR, start false. The rest are set so an unprocessed result
            // reads as an invalid, expired evaluation with -1 counts.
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
        //-------------------------------------------------------------------------------
        void ValidateLicense(string key)
        {
            InitializeResult(ref exData);

            try
            {
                // The native return value is ignored, and results arrive only through exData. If
                // the call throws, for example because the library cannot be loaded, the exception
                // is logged and swallowed, and the properties keep the defaults set above.
                ProcessDataEx(key, ref exData);
            }
            catch (Exception ex)
            {
                GFILog.LogError(ex.Message);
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
            get { return exData.ComputersAllowed; }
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
            get 
            { 
                return (exData.IsValid && !exData.IsExpired && !exData.IsEvaluation); 
            }
        }

        public bool IsShortEval
        {
            // The six evaluation classes split on three axes: the literal key "evaluation" (short)
            // versus any other key (extended or reseller), expiry, and IsForReseller. The short
            // classes ignore IsForReseller.
            get { return IsValid && string.Compare(key, "evaluation", true) == 0 &&
                                       exData.IsEvaluation && !exData.IsExpired; }
        }

        public bool IsShortEvalExp
        {
            get { return IsValid && string.Compare(key, "evaluation", true) == 0 && 
                                       exData.IsEvaluation && exData.IsExpired; }
        }

        public bool IsExtEval
        {
            get { return IsValid && string.Compare(key, "evaluation", true) != 0 && 
                                       exData.IsEvaluation && !exData.IsExpired &&
                                       !exData.IsForReseller;}
        }

        public bool IsExtEvalExp
        {
            get { return IsValid && string.Compare(key, "evaluation", true) != 0 && 
                                       exData.IsEvaluation && exData.IsExpired && 
                                       !exData.IsForReseller; }
        }

        public bool IsResellEval
        {
            get { return IsValid &&
                                       exData.IsEvaluation && !exData.IsExpired &&
                                       exData.IsForReseller; }            
                                       
        }

        public bool IsResellEvalExp
        {
            get { return IsValid &&
                                       exData.IsEvaluation && exData.IsExpired &&
                                       exData.IsForReseller; }                                                   
        }

        public int OperationType
        {
            get
            {
                // Checks run in order and the first match wins. A valid, non-expired,
                // non-evaluation license matches none of the six classes and is still valid, so it
                // stays 0. Any invalid key gives 7. The key "Evaluation" with IsEvaluation true
                // and not expired gives 1, because the compare ignores case.
                int type = 0;

                        // short eval
                        if (IsShortEval)
                        {
                            type = 1;
                        }

                        // short eval exp
                        else if (IsShortEvalExp)
                        {
                            type = 2;
                        }

                        // ext evals
                        else if (IsExtEval)
                        {
                            type = 3;
                        }

                        // ext eval exp
                        else if (IsExtEvalExp)
                        {
                            type = 4;
                        }

                        // re-sell
                        else if (IsResellEval && IsValid)
                        {
                            type = 5;
                        }

                        // re-sell exp
                        else if (IsResellEvalExp && IsValid)
                        {
                            type = 6;
                        }

                        // invalid
                        else if (!IsValid)
                        {
                            type = 7;
                        }

                return type;
            }
        }
    }
}
