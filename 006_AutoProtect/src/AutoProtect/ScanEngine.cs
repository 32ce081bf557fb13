/*
 * Wraps a native scanner engine behind static methods that all share one manager handle.
 * Initialize creates the handle once and sets up engine logging. Every other method passes that
 * handle to its native counterpart, so Initialize must run first, or they pass IntPtr.Zero.
 * SetParameters turns per-category and per-port boolean lists into bit masks before handing the
 * scan settings over. The Set…Callback methods register managed delegates that the engine calls
 * back into.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ESECCrmi;

namespace AutoProtect
{
    class ScanEngine
    {
        [DllImport("scannerengine.dll")]
        static extern void CreateNewManagerInstance(out IntPtr hManager, IntPtr hUserData);

        [DllImport("scannerengine.dll")]
        static extern void ReleaseManagerInstance(out IntPtr hManager);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern void InitializeLoggingForManager(IntPtr hManager,
            StringBuilder lpszAppName, StringBuilder lpszDebugFile);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern void SetCallbackManager(IntPtr hManager, ExtManagerCallBack lpReturnStats);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern void SetRunRemoteProcessCallback(IntPtr hManager, RunRemoteProcessCallback runRemoteProcessCallback);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern bool SetDeployScanAgentCallback(IntPtr hManager, DeployScanAgentCallback deployScanAgentCallback);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern bool SetManagerParams(IntPtr hManager,
            StringBuilder szScanTarget, StringBuilder szUser, StringBuilder szPassword,
            int iTotalThreads, int dwDeviceClasses, int dwPorts, StringBuilder dwPolicy, StringBuilder szScanFileFolder, bool bDebug);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern int GetInitializationError(IntPtr hManager);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern bool StartManager(IntPtr hManager);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern int GetItemsCount(IntPtr hManager);

        [DllImport("scannerengine.dll", CharSet = CharSet.Unicode)]
        static extern void StopManager(IntPtr hManager, bool bBlock);

        /// <summary>
        /// A delegate handed to the engine must stay referenced by the caller for as long as the
        /// engine may call it, because the marshalled function pointer does not keep the delegate
        /// alive.
        /// </summary>
        public delegate IntPtr DeployScanAgentCallback([MarshalAs(UnmanagedType.LPWStr)] string machine,
            [MarshalAs(UnmanagedType.LPWStr)] string user, [MarshalAs(UnmanagedType.LPWStr)] string password);

        /// <summary>
        /// szXMLResult arrives by reference as a raw pointer, so any reading or writing of it is up
        /// to the callback.
        /// </summary>
        public delegate bool ExtManagerCallBack(int iCallbackType, ref IntPtr szXMLResult, IntPtr hManager, IntPtr hUserData);

        public delegate bool RunRemoteProcessCallback([MarshalAs(UnmanagedType.LPWStr)] string machine,
            [MarshalAs(UnmanagedType.LPWStr)] string cmdLine);

        public enum CustomScannerErrors
        {
            RegistryFailure = 10,
            UserInterruption = 11,
            OfflineComputer = 12,
            UnspecifiedDevicesError = 20,
            SpecifiedDevicesError = 21
        }

        public const int CALLBACK_STATUS_REPORT = 1;
        public const int CALLBACK_MANAGER_ENDED = 2;

        public const int INVALID_COMPUTERNAME_OR_IP = 10;
        public const int INVALID_IP = 11;
        public const int FILE_NOT_FOUND = 12;
        public const int UNKNOWN_FILE_FORMAT = 13;
        public const int INVALID_IP_RANGE = 14;

        /// <summary>
        /// Entry i is the bit for deviceCategories[i] in SetParameters, so that list may hold at
        /// most ten entries. The last value equals int.MinValue, the sign bit 0x80000000.
        /// </summary>
        public static int[] DeviceFlags = new int[] {
            0x1,				//SCAN_DEVICE_CAMERA				    0
		    0x2,				//SCAN_DEVICE_HUB					    1
		    0x4,				//SCAN_DEVICE_KEYBOARD				    2
		    0x8,				//SCAN_DEVICE_MEDIA					    3
		    0x10,				//SCAN_DEVICE_MODEM					    4
		    0x20,				//SCAN_DEVICE_MOUSE					    5
		    0x40,				//SCAN_DEVICE_PRINTER				    6
		    0x80,				//SCAN_DEVICE_SMARTCARD				    7
		    0x100,				//SCAN_DEVICE_STORAGE				    8
		    -0x7fffffff-1,		//SCAN_DEVICE_UNSPECIFIED			    9
        };

        /// <summary>
        /// Entry i is the bit for connectionPorts[i], so that list may hold at most eight entries.
        /// The last value is again the sign bit.
        /// </summary>
        public static int[] PortFlags = new int[] {
            0x1,				    //SCAN_USE_PORT_USB				        0
		    0x2,				    //SCAN_USE_PORT_BLUETOOTH				1
		    0x4,				    //SCAN_USE_PORT_FIREWIRE				2
		    0x8,				    //SCAN_USE_PORT_INFRARED				3
		    0x10,				    //SCAN_USE_PORT_PCMCIA			        4
		    0x20,				    //SCAN_USE_PORT_SERIAL			        5
		    0x40,				    //SCAN_USE_PORT_PARALLEL				6
		    -0x7fffffff-1,		    //SCAN_USE_PORT_UNSPECIFIED			    7
        };

        /// <summary>
        /// Shared by every method, and stays IntPtr.Zero until Initialize runs.
        /// </summary>
        private static IntPtr hManager = IntPtr.Zero;

        /// <summary>
        /// Repeated calls reuse the existing handle but set up logging again.
        /// </summary>
        public static void Initialize()
        {
            if (hManager == IntPtr.Zero)
            {
                CreateNewManagerInstance(out hManager, IntPtr.Zero);
            }
            
            CRMIIni crmiIni = new CRMIIni();
            // LogDir is concatenated directly with the file name, so it needs a trailing path
            // separator.
            string logFilePath = crmiIni.GetProperty("LogDir") + "logScannerEngine.csv";

            Branding brand = new Branding();
            string product = brand.GetProperty("ProductNameLong");

            InitializeLoggingForManager(hManager, new StringBuilder(product),
                                        new StringBuilder(logFilePath));
        }

        public static bool SetParameters(string scanTarget, string userName, string password,
                int totalThreads, System.Collections.Generic.List<bool> deviceCategories,
                System.Collections.Generic.List<bool> connectionPorts, string policy,
                string defaultScanFolder, bool debug)
        {
            int devices = 0;

            // ORs in the flag for each true position, so [true, false, true] yields 0x1 | 0x4 =
            // 0x5.
            for (int i = 0; i < deviceCategories.Count; i++)
            {
                if (deviceCategories[i])
                {
                    devices |= DeviceFlags[i];
                }
            }

            int ports = 0;
            for (int i = 0; i < connectionPorts.Count; i++)
            {
                if (connectionPorts[i])
                {
                    ports |= PortFlags[i];
                }
            }

            // Strings go to the engine as Unicode StringBuilder buffers, and the native result is
            // returned unchanged.
            return SetManagerParams(hManager, new StringBuilder(scanTarget), new StringBuilder(userName), new StringBuilder(password), totalThreads, devices, ports, new StringBuilder(policy), new StringBuilder(defaultScanFolder), debug);
        }

        public static int GetInitError()
        {
            return GetInitializationError(hManager);
        }

        public static int GetTargetsCount()
        {
            return GetItemsCount(hManager);
        }

        public static void SetCallback(ExtManagerCallBack lpReturnStats)
        {
            SetCallbackManager(hManager, lpReturnStats);
        }

        public static void SetRunRemoteProcessCallback(RunRemoteProcessCallback runRemoteProcessCallback)
        {
            SetRunRemoteProcessCallback(hManager, runRemoteProcessCallback);
        }

        public static void SetDeployScanAgentCallback(DeployScanAgentCallback deployScanAgentCallback)
        {
            SetDeployScanAgentCallback(hManager, deployScanAgentCallback);
        }

        public static void StartScan()
        {
            StartManager(hManager);
        }

        public static void StopScan()
        {
            // Passes true for the engine's bBlock argument.
            StopManager(hManager, true);
        }

    }
}
