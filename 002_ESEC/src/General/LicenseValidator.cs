using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

using LandetroLogging;
using CommonUtils;

namespace General
{
    ///<summary>
    ///  class for license validation
    ///</summary>
    internal class LicenseValidator
    {
        private string key;

        /// <summary>
        /// Layout is passed by ref to the native ProcessDataEx, so field order and types must match
        /// what that library expects; reordering or adding fields here breaks marshalling.
        /// </summary>
        struct ExData
        {
            public bool   IsValid;                
            public bool   IsExpired;              
            public bool   IsEvaluation;           
            public bool   IsUnlimited;
            public bool   IsForReseller;
            public int    EvaluationDays;
            public int    ComputersAllowed;      
            public int    DaysPassed;            
            public bool   HasReportPack;    
            public bool   HasNFR; //NFR -> Not For Resale
        };
		private ExData exData;

		[DllImport("plmodlop.dll")]
        static extern private int ProcessDataEx([MarshalAs(UnmanagedType.LPStr)] string p_strSerial, ref ExData exData);
        
        [DllImport("plmodlop.dll")]
        public static extern int Initialize([MarshalAs(UnmanagedType.I4)] int dwevalperiod);

        [DllImport("plmodlop.dll")]
        public static extern void Uninitialize(int p_handle);

        public int InitializeEx()
        {
            // Only a valid licence initializes the native module; otherwise 0 is returned and
            // Initialize is never called.
            return (IsValid ? Initialize(this.EvaluationDays) : 0);
        }

        /// <summary>
        /// LicenseValidator class constructor
        /// </summary>
        /// <param name="key"></param>
        public LicenseValidator(string key)
        {            
            this.key = key;
            ValidateLicense(key);
        }

        private void InitializeResult(ref ExData data)
        {
            // Defaults describe a failed check: invalid, expired, evaluation, with -1 counts. If
            // ProcessDataEx throws, these values stay in place and every property reports an
            // unlicensed state.
            data = default(ExData);

            data.IsValid           = false;
            data.IsExpired         = true;
            data.IsEvaluation      = true;
            data.IsUnlimited       = false;
            data.EvaluationDays    = -1;
            data.ComputersAllowed  = -1;
            data.DaysPassed        = -1;
            data.HasReportPack     = false;
        }

        /// <summary>
        /// validates the license key
        /// </summary>
        private void ValidateLicense(string key)
        {
            InitializeResult(ref exData);

            try
            {
                // The return code is ignored; only the fields filled into exData decide the
                // licence state.
                int result = ProcessDataEx(key, ref exData);
            }
            catch (Exception ex)
            {
                // A missing or broken native library lands here, leaving the pessimistic defaults
                // from InitializeResult.
                LANDETROLog.LogError(ex.Message);
            }
        }       

        ///<summary>
        /// property for returning evaluation days
        ///</summary>
        public int EvaluationDays
        {
            get { return exData.EvaluationDays; }            
        }

        ///<summary>
        /// property for returning expire status
        ///</summary>
        public bool IsExpired
        {
            get { return exData.IsExpired; }           
        }

        /// <summary>
        /// property for returning the validity of the license
        /// </summary>
        public bool IsValid
        {
            get { return exData.IsValid; }
        }

        /// <summary>
        /// property for returning true if evaluation license is used
        /// </summary>
        public bool IsEvaluation
        {
            get { return exData.IsEvaluation; }           

        }

        ///<summary>
        /// property for checking if number of computers is unlimited
        ///</summary>
        public bool IsUnlimited
        {
            get { return exData.IsUnlimited; }
        }

        ///<summary>
        /// property for returning number of computers allowed
        ///</summary>
        public int ComputersAllowed
        {
            get { return exData.ComputersAllowed; }
        }

        ///<summary>
        /// property for returning number of days passed
        ///</summary>
        public int DaysPassed
        {
            get { return exData.DaysPassed; }            
        }

        /// <summary>
        /// property for returning if report pack is enabled or not
        /// </summary>
        public bool HasReportPack
        {
            get { return exData.HasReportPack;}            
        }

        /// <summary>
        /// property for checking for full license
        /// </summary>
        public bool IsLicensed
        {
            get { return IsValid && !IsExpired && !IsEvaluation; }
        }

        /// <summary>
        /// property for checking for short evaluation
        /// </summary>
        public bool IsShortEval
        {
            // The literal key "evaluation", compared case-insensitively, marks the short
            // evaluation; any other key that the library reports as evaluation counts as extended
            // or reseller.
            get { return IsValid && (String.Compare(key, "evaluation", true) == 0) && IsEvaluation && !IsExpired; }
        }

        /// <summary>
        /// property for checking for expired short evaluation
        /// </summary>
        public bool IsShortEvalExp
        {
            get { return IsValid && (String.Compare(key, "evaluation", true) == 0) && IsEvaluation && IsExpired; }
        }

        /// <summary>
        /// property for checking for extended evaluation
        /// </summary>
        public bool IsExtEval
        {
            // Reseller evaluations are excluded here so they fall to IsResellEval instead.
            get { return IsValid && (String.Compare(key, "evaluation", true) != 0) && IsEvaluation && !IsExpired && !exData.IsForReseller; }
        }

        /// <summary>
        /// property for checking for expired extended evaluation
        /// </summary>
        public bool IsExtEvalExp
        {
            get { return IsValid && (String.Compare(key, "evaluation", true) != 0) && IsEvaluation && IsExpired && !exData.IsForReseller; }
        }

        /// <summary>
        /// property for checking for extended evaluation for Resellers
        /// </summary>
        public bool IsResellEval
        {
            // Unlike the extended checks, the key text is not compared, so a reseller flag wins
            // over the short-evaluation key only when the short checks above are false first in
            // OperationType.
            get { return IsValid && IsEvaluation && !IsExpired && exData.IsForReseller; }
        }

        /// <summary>
        /// property for checking for expired extended evaluation for Resellers
        /// </summary>
        public bool IsResellEvalExp
        {
            get { return IsValid && IsEvaluation && IsExpired && exData.IsForReseller; }
        }

        /// <summary>
        /// returns the GUI popup type
        /// </summary>
        public int OperationType
        {
            get
            {
                // 0 means none of the cases apply, such as a valid full licence or an expired
                // non-evaluation one.
                int type = 0;

                // Order matters: the first true check wins, e.g. a valid "evaluation" key that is
                // not expired gives 1 even if the reseller flag is set. Invalid licences reach 7
                // only after all evaluation checks, which all require IsValid.
                if (this.IsShortEval)
                    type = 1;
                else if (this.IsShortEvalExp)
                    type = 2;
                else if (this.IsExtEval)
                    type = 3;
                else if (this.IsExtEvalExp)
                    type = 4;
                else if (this.IsResellEval)
                    type = 5;
                else if (this.IsResellEvalExp)
                    type = 6;
                else if (!this.IsValid)
                    type = 7;

                return type;
            }
        }
    }
}
