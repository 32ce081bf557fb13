/*
 * Wraps a native scanner engine DLL behind static methods, and each of them passes one shared
 * manager handle. Initialize creates that handle on first use and sets up logging from the CRMIIni
 * LogDir and Branding ProductNameLong properties. SetParameters turns '1'/'0' strings into device
 * and port bitmasks before handing everything to the engine. SetCallback, StartScan and StopScan
 * then drive the scan. Every call after Initialize uses the handle it stored, so if Initialize has
 * not run first, the engine receives IntPtr.Zero.
 */
namespace DeviceScan
{
    using System.Runtime.InteropServices;
    using System;
    using System.Text;


    class ScanEngine
    {
        // Messages send from the library to the external stats delegate
        public const int CALLBACK_STATUS_REPORT = 1;
        public const int CALLBACK_MANAGER_ENDED = 2;

        /// <summary>
        /// These codes share the numbers 10 to 12 with CustomScannerErrors, so a code's meaning
        /// depends on which set the caller checks it against.
        /// </summary>
        public const int INVALID_COMPUTERNAME_OR_IP = 10;
        public const int INVALID_IP = 11;
        public const int FILE_NOT_FOUND = 12;
        public const int UNKNOWN_FILE_FORMAT = 13;
        public const int INVALID_IP_RANGE = 14;
        
        public enum CustomScannerErrors
        {
            RegistryFailure = 10,
            UserInterruption = 11,
            OfflineComputer = 12, 
            UnspecifiedDevicesError = 20,
            SpecifiedDevicesError = 21
        };
        /// <summary>
        /// Once this delegate is passed to SetCallbackManager, managed code must keep a reference
        /// to it for as long as the engine may call it, because marshalling a delegate does not
        /// keep it alive.
        /// </summary>
        public delegate bool ExtManagerCallBack(int iCallbackType, ref IntPtr szXMLResult, IntPtr hManager, IntPtr hUserData);

        [DllImport("scannerengine.dll")]
        static extern void CreateNewManagerInstance(out IntPtr hManager, IntPtr hUserData);
        
        [DllImport("scannerengine.dll")]
        static extern void ReleaseManagerInstance(out IntPtr hManager);
        
        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern void InitializeLoggingForManager(IntPtr hManager, StringBuilder lpszAppName, StringBuilder lpszDebugFile);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern void SetCallbackManager(IntPtr hManager, ExtManagerCallBack lpReturnStats);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern bool SetManagerParams(IntPtr hManager, StringBuilder szScanTarget, StringBuilder szUser, StringBuilder szPassword, int iTotalThreads, int dwDeviceClasses, int dwPorts, StringBuilder szScanFileFolder, bool bDebug);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern int GetInitializationError(IntPtr hManager);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern bool StartManager(IntPtr hManager);
        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern int GetItemsCount(IntPtr hManager);
        
        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern void StopManager(IntPtr hManager, bool bBlock);

        /// <summary>
        /// Position i of the deviceCategories string maps to DeviceFlags[i]. The first nine
        /// positions are bits 0 to 8 and the tenth is bit 31. That last one needs unchecked because
        /// 1u &lt;&lt; 31 exceeds int.MaxValue and becomes int.MinValue.
        /// </summary>
        public static int[] DeviceFlags = new int[10] {1 << 0, 1 << 1, 1 << 2, 1 << 3, 1 << 4, 
                                                        1 << 5, 1 << 6, 1 << 7, 1 << 8, unchecked((int)(1u << 31))};
        /// <summary>
        /// Same scheme for connectionPorts: eight positions, mapping to bits 0 to 6 and then bit
        /// 31.
        /// </summary>
        public static int[] PortFlags = new int[8] {1 << 0, 1 << 1, 1 << 2, 1 << 3, 1 << 4, 
                                                        1 << 5, 1 << 6, unchecked((int)(1u << 31))};

        /// <summary>
        /// Shared by every method below and set only by Initialize.
        /// </summary>
        static private IntPtr hManager = IntPtr.Zero;
        static public void Initialize()
        {
            // The handle is created only once. Calling Initialize again reuses it and only repeats
            // the logging setup.
            if (hManager == IntPtr.Zero)
            {
                CreateNewManagerInstance(out hManager, IntPtr.Zero);
            }
            ESECCrmi.CRMIIni crmiIni = new ESECCrmi.CRMIIni();
            string logDir = crmiIni.GetProperty("LogDir");
            // Plain concatenation, so the path is correct only when LogDir already ends with a
            // directory separator.
            string logFile = logDir + "logScannerEngine.csv";

            ESECCrmi.Branding branding = new ESECCrmi.Branding();
            string productName = branding.GetProperty("ProductNameLong");
            InitializeLoggingForManager(hManager, new System.Text.StringBuilder(productName), new System.Text.StringBuilder(logFile));            
        }

        /// <summary>
        /// Only '1' characters set bits; any other character is skipped. A '1' beyond index 9 of
        /// deviceCategories or beyond index 7 of connectionPorts throws IndexOutOfRangeException.
        /// Example: deviceCategories "1001" gives 1 | 8 = 9, and connectionPorts "00000001" gives
        /// bit 31, which is int.MinValue.
        /// </summary>
        static public bool SetParameters(string scanTarget, string userName, string password, int totalThreads,                                 
                                        string deviceCategories, string connectionPorts, string defaultScanFolder, bool debug)
        {
            int conCategories = 0;
            for (int i = 0; i < deviceCategories.Length; ++i)
            {
                if (deviceCategories[i] == '1')
                {
                    conCategories |= DeviceFlags[i];
                }
            }
            int conPorts = 0;
            for (int i = 0; i < connectionPorts.Length; ++i)
            {
                if (connectionPorts[i] == '1')
                {
                    conPorts |= PortFlags[i];
                }
            }
            // The strings travel as StringBuilder under CharSet.Unicode, so the engine receives
            // wide-character buffers. The engine's bool result is returned unchanged.
            return SetManagerParams(hManager, new System.Text.StringBuilder(scanTarget), new System.Text.StringBuilder(userName), new System.Text.StringBuilder(password), 
                totalThreads, conCategories, conPorts, new System.Text.StringBuilder(defaultScanFolder), debug);
        }

        static public int GetInitError()
        {
            return GetInitializationError(hManager);    
        }
        static public int GetTargetsCount()
        {
            return GetItemsCount(hManager);
        }

        static public void SetCallback(ExtManagerCallBack lpReturnStats)
        {
            SetCallbackManager(hManager, lpReturnStats);
        }
        static public void StartScan()
        {
            StartManager(hManager);
        }
        static public void StopScan()
        {
            StopManager(hManager, false);
        }
    }
}
