/*
 * Reads a license key's status through a native library. The constructor stores the key and fills
 * an ExData struct by calling ProcessDataEx. Before that call it sets defaults, so a failed call
 * leaves the license invalid, expired and marked as an evaluation. Every public property reads
 * that one struct, and OperationType folds the flags into a single number.
 */
using System;
using System.Runtime.InteropServices;
using LandetroLogging;

namespace General
{
   
    internal class LicenseValidator
    {
        private string key;
        
        /// <summary>
        /// The native call fills this struct in place. Its field order and marshaled sizes (Bool as
        /// a 4-byte BOOL, I4 as a 32-bit int) must match the native layout, and C# structs are laid
        /// out sequentially by default.
        /// </summary>
        private struct ExData
        {
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsValid;
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsExpired;
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsEvaluation;
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsUnlimited;
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsForReseller;
            [MarshalAs(UnmanagedType.I4)]
            public int EvaluationDays;
            [MarshalAs(UnmanagedType.I4)]
            public int ComputersAllowed;
            [MarshalAs(UnmanagedType.I4)]
            public int DaysPassed;
            [MarshalAs(UnmanagedType.Bool)]
            public bool HasReportPack;
            [MarshalAs(UnmanagedType.Bool)]
            public bool HasNFR;
        };
        
        [DllImport("plmodlop.dll", EntryPoint = "ProcessDataEx")]
        static extern private int ProcessDataEx([MarshalAs(UnmanagedType.LPStr)]string p_strSerial, ref ExData exData);

        [DllImport("plmodlop.dll", EntryPoint = "Initialize")]
        static extern public int Initialize([MarshalAs(UnmanagedType.I4)]int dwevalperiod);

        [DllImport("plmodlop.dll", EntryPoint = "Uninitialize")]
        static extern public void Uninitialize(int p_handle);

        public int InitializeEx()
        {
            // An invalid license returns 0 without calling the native Initialize.
            if (IsValid) return Initialize(EvaluationDays);
            return 0;
        }

        public LicenseValidator(String key)
        {
            this.key = key;
            ValidateLicense(key);
        }
        
        private void InitializeResult(ref ExData data)
        {
            // IsForReseller and HasNFR stay false from new ExData().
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

        private void ValidateLicense(String key)
        {
            InitializeResult(ref exData);
            try 
            {
                // A throw, for example when the DLL can't be loaded, is logged and the defaults
                // set above remain.
                ProcessDataEx(key, ref exData);
            } 
            catch (Exception e) 
            {
                LandetroLogging.LANDETROLog.LogError(e.Message);
            }
        }

        private ExData exData;
        
        // The published interface ---------------------------
        public int EvaluationDays { get { return exData.EvaluationDays; } }
        public bool IsExpired { get { return exData.IsExpired; } }
        public bool IsValid { get { return exData.IsValid; } }

        public bool IsEvaluation { get { return exData.IsEvaluation; } }

        public bool IsUnlimited { get { return exData.IsUnlimited; } }

        public int ComputersAllowed { get { return exData.ComputersAllowed; } }

        public int DaysPassed { get { return exData.DaysPassed; } }
        public bool HasReportPack { get { return exData.HasReportPack; } }
        
        // A simple status interface --------
        public bool IsLicensed { get { return (exData.IsValid && !exData.IsExpired) && !exData.IsEvaluation; } }
        /// <summary>
        /// The short and extended checks differ only in whether the key equals "evaluation",
        /// ignoring case. The short checks don't look at IsForReseller.
        /// </summary>
        public bool IsShortEval { get { return exData.IsValid && (String.Compare(this.key, "evaluation", true) == 0) && exData.IsEvaluation && !exData.IsExpired; } }
        public bool IsShortEvalExp { get { return exData.IsValid && (String.Compare(this.key, "evaluation", true) == 0) && exData.IsEvaluation && exData.IsExpired; } }
        public bool IsExtEval { get { return exData.IsValid && (String.Compare(this.key, "evaluation", true) != 0) && exData.IsEvaluation && !exData.IsExpired && !exData.IsForReseller; } }
        public bool IsExtEvalExp { get { return exData.IsValid && (String.Compare(this.key, "evaluation", true) != 0) && exData.IsEvaluation && exData.IsExpired && !exData.IsForReseller; } }        
        public bool IsResellEval { get { return exData.IsValid && exData.IsEvaluation && !exData.IsExpired && exData.IsForReseller; } }
        public bool IsResellEvalExp { get { return exData.IsValid && exData.IsEvaluation && exData.IsExpired && exData.IsForReseller; } }

        public int OperationType 
        {
            get
            {
                // The first match wins. A valid, unexpired evaluation with key "EVALUATION" gives
                // 1 even for a reseller. A valid, expired reseller evaluation under another key
                // fails check 4 and gives 6. Any invalid license gives 7, and valid non-evaluation
                // licenses keep 0.
                int res = 0;
                if (IsShortEval) res = 1;
                else if (IsShortEvalExp) res = 2;
                else if (IsExtEval) res = 3;
                else if (IsExtEvalExp) res = 4;
                else if (IsResellEval) res = 5;
                else if (IsResellEvalExp) res = 6;
                else if (!IsValid) res = 7;

                return res;
            }
        }
    }
}
