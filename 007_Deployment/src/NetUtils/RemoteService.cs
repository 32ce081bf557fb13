using System;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using LandetroLogging;

namespace Deployment.NetUtils
{
    /// <summary>
    /// Provides method for controlling remote services.
    /// </summary>
    internal class RemoteService
    {
        #region External Method Declarations

        [DllImport("advapi32.dll", EntryPoint = "OpenSCManager")]
        private static extern IntPtr OpenSCManager(
            string lpMachineName,
            string lpSCDB,
            int scParameter);

        [DllImport("Advapi32.dll", EntryPoint = "CreateService", SetLastError = true)]
        private static extern IntPtr CreateService(
            IntPtr SC_HANDLE,
            string lpSvcName,
            string lpDisplayName,
            int dwDesiredAccess,
            int dwServiceType,
            int dwStartType,
            int dwErrorControl,
            string lpPathName,
            string lpLoadOrderGroup,
            int lpdwTagId,
            string lpDependencies,
            string lpServiceStartName,
            string lpPassword);

        [DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle")]
        private static extern void CloseServiceHandle(IntPtr SCHANDLE);

        [DllImport("advapi32.dll", EntryPoint = "StartService", SetLastError = true)]
        private static extern int StartService(
            IntPtr SVHANDLE,
            int dwNumServiceArgs,
            string lpServiceArgVectors);

        [DllImport("advapi32.dll", EntryPoint = "OpenService", SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr SCHANDLE, string lpSvcName, int dwNumServiceArgs);

        [DllImport("advapi32.dll", EntryPoint = "DeleteService")]
        private static extern int DeleteService(IntPtr SVHANDLE);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool QueryServiceStatus(IntPtr hService, ref SERVICE_STATUS dwServiceStatus);
        #endregion

        [Flags]
        private enum SERVICE_TYPE : uint
        {
            SERVICE_KERNEL_DRIVER = 0x00000001,
            SERVICE_FILE_SYSTEM_DRIVER = 0x00000002,
            SERVICE_WIN32_OWN_PROCESS = 0x00000010,
            SERVICE_WIN32_SHARE_PROCESS = 0x00000020,
            SERVICE_INTERACTIVE_PROCESS = 0x00000100,
        }

        private enum SERVICE_START : uint
        {
            SERVICE_BOOT_START = 0x00000000,
            SERVICE_SYSTEM_START = 0x00000001,
            SERVICE_AUTO_START = 0x00000002,
            SERVICE_DEMAND_START = 0x00000003,
            SERVICE_DISABLED = 0x00000004
        }

        [Flags]
        enum SCM_ACCESS : int
        {
            STANDARD_RIGHTS_REQUIRED = 0xF0000,

            SC_MANAGER_CONNECT = 0x00001,
            SC_MANAGER_CREATE_SERVICE = 0x00002,
            SC_MANAGER_ENUMERATE_SERVICE = 0x00004,
            SC_MANAGER_LOCK = 0x00008,
            SC_MANAGER_QUERY_LOCK_STATUS = 0x00010,
            SC_MANAGER_MODIFY_BOOT_CONFIG = 0x00020,
            SC_MANAGER_ALL_ACCESS = 0xF003F
        }

        // Used for controlling access to the services files and registry entries.
        // Services DLL and EXE files and registry entries also have ACLs associated
        // with them. The OpenService() function uses the ACLs to determine the 
        // access control list rights that the callers token should have to create 
        // the service files. 
        [Flags]
        private enum ACCESS_MASK : uint
        {
            DELETE = 0x00010000,
            READ_CONTROL = 0x00020000,
            WRITE_DAC = 0x00040000,
            WRITE_OWNER = 0x00080000,
            SYNCHRONIZE = 0x00100000,
            STANDARD_RIGHTS_REQUIRED = 0x000F0000,
            STANDARD_RIGHTS_READ = 0x00020000,
            STANDARD_RIGHTS_WRITE = 0x00020000,
            STANDARD_RIGHTS_EXECUTE = 0x00020000,
            STANDARD_RIGHTS_ALL = 0x001F0000,
            SPECIFIC_RIGHTS_ALL = 0x0000FFFF,
            ACCESS_SYSTEM_SECURITY = 0x01000000,
            MAXIMUM_ALLOWED = 0x02000000,
            GENERIC_READ = 0x80000000,
            GENERIC_WRITE = 0x40000000,
            GENERIC_EXECUTE = 0x20000000,
            GENERIC_ALL = 0x10000000,
            DESKTOP_READOBJECTS = 0x00000001,
            DESKTOP_CREATEWINDOW = 0x00000002,
            DESKTOP_CREATEMENU = 0x00000004,
            DESKTOP_HOOKCONTROL = 0x00000008,
            DESKTOP_JOURNALRECORD = 0x00000010,
            DESKTOP_JOURNALPLAYBACK = 0x00000020,
            DESKTOP_ENUMERATE = 0x00000040,
            DESKTOP_WRITEOBJECTS = 0x00000080,
            DESKTOP_SWITCHDESKTOP = 0x00000100,
            WINSTA_ENUMDESKTOPS = 0x00000001,
            WINSTA_READATTRIBUTES = 0x00000002,
            WINSTA_ACCESSCLIPBOARD = 0x00000004,
            WINSTA_CREATEDESKTOP = 0x00000008,
            WINSTA_WRITEATTRIBUTES = 0x00000010,
            WINSTA_ACCESSGLOBALATOMS = 0x00000020,
            WINSTA_EXITWINDOWS = 0x00000040,
            WINSTA_ENUMERATE = 0x00000100,
            WINSTA_READSCREEN = 0x00000200,
            WINSTA_ALL_ACCESS = 0x0000037F
        }

        /// <summary>
        /// Specifies the type of control access or control that can be applied to a service object.
        /// </summary>
        [Flags]
        private enum SERVICE_ACCESS : uint
        {
            SERVICE_QUERY_CONFIG = 0x00001,
            SERVICE_CHANGE_CONFIG = 0x00002,
            SERVICE_QUERY_STATUS = 0x00004,
            SERVICE_ENUMERATE_DEPENDENTS = 0x00008,
            SERVICE_START = 0x00010,
            SERVICE_STOP = 0x00020,
            SERVICE_PAUSE_CONTINUE = 0x00040,
            SERVICE_INTERROGATE = 0x00080,
            SERVICE_USER_DEFINED_CONTROL = 0x00100,

            // Standard rights required (0x000F0000) plus all service specific rights.
            SERVICE_ALL_ACCESS = (
                0x000F0000 |
                SERVICE_QUERY_CONFIG |
                SERVICE_CHANGE_CONFIG |
                SERVICE_QUERY_STATUS |
                SERVICE_ENUMERATE_DEPENDENTS |
                SERVICE_START |
                SERVICE_STOP |
                SERVICE_PAUSE_CONTINUE |
                SERVICE_INTERROGATE |
                SERVICE_USER_DEFINED_CONTROL),

            GENERIC_READ =
                READ_CONTROL |
                SERVICE_QUERY_CONFIG |
                SERVICE_QUERY_STATUS |
                SERVICE_INTERROGATE |
                SERVICE_ENUMERATE_DEPENDENTS,

            GENERIC_WRITE =
                READ_CONTROL |
                SERVICE_CHANGE_CONFIG,

            GENERIC_EXECUTE =
                READ_CONTROL |
                SERVICE_START |
                SERVICE_STOP |
                SERVICE_PAUSE_CONTINUE |
                SERVICE_USER_DEFINED_CONTROL,

            ACCESS_SYSTEM_SECURITY = 0x01000000,
            DELETE = 0x00010000,
            READ_CONTROL = 0x00020000,
            WRITE_DAC = 0x00040000,
            WRITE_OWNER = 0x00080000
        }

        [Flags]
        public enum SERVICE_TYPES : int
        {
            SERVICE_KERNEL_DRIVER = 0x00000001,
            SERVICE_FILE_SYSTEM_DRIVER = 0x00000002,
            SERVICE_ADAPTER = 0x00000004,
            SERVICE_RECOGNIZER_DRIVER = 0x00000008,

            SERVICE_DRIVER = (SERVICE_KERNEL_DRIVER | SERVICE_FILE_SYSTEM_DRIVER | SERVICE_RECOGNIZER_DRIVER),

            SERVICE_WIN32_OWN_PROCESS = 0x00000010,
            SERVICE_WIN32_SHARE_PROCESS = 0x00000020,
            SERVICE_WIN32 = (SERVICE_WIN32_OWN_PROCESS | SERVICE_WIN32_SHARE_PROCESS),
        }

        public enum SERVICE_STATE : uint
        {
            SERVICE_STOPPED = 0x00000001,
            SERVICE_START_PENDING = 0x00000002,
            SERVICE_STOP_PENDING = 0x00000003,
            SERVICE_RUNNING = 0x00000004,
            SERVICE_CONTINUE_PENDING = 0x00000005,
            SERVICE_PAUSE_PENDING = 0x00000006,
            SERVICE_PAUSED = 0x00000007,
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SERVICE_STATUS
        {
            public SERVICE_TYPES dwServiceType;
            public SERVICE_STATE dwCurrentState;
            public uint dwControlsAccepted;
            public uint dwWin32ExitCode;
            public uint dwServiceSpecificExitCode;
            public uint dwCheckPoint;
            public uint dwWaitHint;

            public static readonly int SizeOf = Marshal.SizeOf(typeof(SERVICE_STATUS));
        }

        /// <summary>
        /// Installs specified service in the specified computer.
        /// </summary>
        /// <param name="machine">The machine where the service will be installed.</param>
        /// <param name="svcPath">Local path to the service's EXE file in the remote machine.</param>
        /// <param name="svcName">Name of the service.</param>
        /// <param name="svcDispName">Display name of the service in the computer.</param>
        public static void InstallService(string machine, string svcPath, string svcName, string svcDispName)
        {
            LANDETROLog.LogInfo("Install service on machine {0} Service Path is {1} Service Name {2}",
                machine, svcPath, svcName);

            // Open a service handle on the remote machine
            IntPtr SCHandle = OpenSCManager(machine, null, (int)SCM_ACCESS.SC_MANAGER_CREATE_SERVICE);

            // A null handle from OpenSCManager signals failure, and the Win32 error is reported in
            // the exception.
            if (SCHandle != IntPtr.Zero)
            {
                // Check if a service already exists on the remote machine
                IntPtr svcHandle = OpenService(SCHandle, svcName, (int)SCM_ACCESS.SC_MANAGER_ALL_ACCESS);

                if (svcHandle != IntPtr.Zero)
                {
                    // A service already exists on the remote machine.
                    // If it is stopped, remove it first.
                    SERVICE_STATUS status = new SERVICE_STATUS();
                    // An existing service is deleted only when it is reported as stopped; if it is
                    // running or the query fails, installation is refused.
                    if (QueryServiceStatus(svcHandle, ref status) && status.dwCurrentState == SERVICE_STATE.SERVICE_STOPPED)
                    {
                        // Service exists but isn't running
                        DeleteService(svcHandle);
                        // The deleted service is only marked for deletion while handles to it are
                        // open, so its handle is closed before CreateService reuses the name.
                        CloseServiceHandle(svcHandle);
                    }
                    else
                    {
                        // Service exists and running. Let's keep it that way.
                        CloseServiceHandle(SCHandle);
                        throw new ServiceException("Service already exists");
                    }
                }

                // Install the new service.
                IntPtr iPtr = CreateService(SCHandle, svcName, svcDispName,
                                            (int)SERVICE_ACCESS.SERVICE_ALL_ACCESS,
                                            (int)SERVICE_TYPE.SERVICE_WIN32_OWN_PROCESS,
                                            (int)SERVICE_START.SERVICE_AUTO_START,
                                            1, // Normal error control.
                                            svcPath,
                                            null,
                                            0,
                                            null,
                                            null,
                                            null);

                if (iPtr == IntPtr.Zero)
                {
                    CloseServiceHandle(SCHandle);

                    // Failed to create the service.
                    throw new ServiceException("Failed to create the service", Marshal.GetLastWin32Error());
                }

                // Start the service.
                int bStartStatus = StartService(iPtr, 0, null);
                // The service handle is closed before the start result is checked, so
                // GetLastWin32Error may no longer hold StartService's error when it is read.
                CloseServiceHandle(iPtr);

                CloseServiceHandle(SCHandle);

                if (bStartStatus == 0)
                {
                    // Failed to start the service.
                    throw new ServiceException("Failed to start the service", Marshal.GetLastWin32Error());
                }
            }
            else
            {
                // Failed to open the service manager.
                throw new ServiceException("Failed to open the service manager", Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Starts the specified service in the specified computer.
        /// </summary>
        /// <param name="machine">The machine where the service will be started.</param>
        /// <param name="svcName">The name of the service to start.</param>
        public static void StartService(string machine, string svcName)
        {
            try
            {
                ServiceController svc = new ServiceController(svcName, machine);
                // A service in StopPending is started straight away; Start may throw if the stop
                // has not completed, which surfaces as ServiceException.
                if (svc.Status == ServiceControllerStatus.Stopped || svc.Status == ServiceControllerStatus.StopPending)
                {
                    svc.Start();
                    // A service that never reaches Running (one that stops again while starting)
                    // ends the wait after two minutes with a timeout, reported as a failed start.
                    svc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2));
                }
                else if (svc.Status == ServiceControllerStatus.Paused || svc.Status == ServiceControllerStatus.PausePending)
                {
                    svc.Continue();
                    svc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2));
                }
            }
            catch (Exception e)
            {
                // Failed to start the service.
                throw new ServiceException("Failed to start the service", e);
            }
        }

        /// <summary>
        /// Stops the specified service in the specified computer.
        /// </summary>
        /// <param name="machine">The machine where the service installed.</param>
        /// <param name="svcName">Name of the service to stop.</param>
        public static void StopService(string machine, string svcName)
        {
            try
            {
                ServiceController svc = new ServiceController(svcName, machine);
                // Only a Running service is stopped, and the call returns without waiting for it
                // to reach Stopped.
                if (svc.Status == ServiceControllerStatus.Running)
                {
                    svc.Stop();
                }
            }
            catch (Exception e)
            {
                // Failed to stop the service.
                throw new ServiceException("Failed to stop the service", e);
            }
        }

        /// <summary>
        /// Determines if the given service is installed on this system
        /// </summary>
        /// <param name="svcName">Name of the service to check</param>
        /// <returns>True if the service is installed. False otherwise.</returns>
        public static bool IsServiceInstalled(string machine, string svcName)
        {
            bool bRetVal = true;

            // attempt to create the service controller object
            try
            {
                // no exception thrown from creating the instance, make sure it's valid.
                ServiceController svc = null;
                // A null or empty machine name means the local computer.
                if (!String.IsNullOrEmpty(machine))
                {
                    svc = new ServiceController(svcName, machine);
                }
                else
                {
                    svc = new ServiceController(svcName);
                }
                // Reading ServiceHandle forces the service to be opened, which is what raises the
                // "does not exist" error caught below.
                bRetVal = !svc.ServiceHandle.IsInvalid;
            }
            catch (System.InvalidOperationException x)
            {
                // operation not allowed, but we want to check the inner exception to see if we got an error
                // indicating the service doesn't exist
                if (x.InnerException is System.ComponentModel.Win32Exception)
                {
                    System.ComponentModel.Win32Exception innerException = (System.ComponentModel.Win32Exception)x.InnerException;

                    // check for the error code that indicates the service doesn't exist, and if we've got it
                    // then this is no error - just return false
                    if (innerException.NativeErrorCode == 1060)
                    {
                        return false;
                    }
                }

                // other error - rethrow
                throw x;
            }

            return bRetVal;

        }

		public delegate void StopCheckDelegate();

		/// <summary>
		/// Polls once a second until the service reports Stopped. It returns false on timeout and
		/// true when the service stopped or no longer exists. StopCheck is called on every poll
		/// and ends the wait by throwing; other errors are thrown as ServiceException.
		/// </summary>
		public static bool WaitForService(string machine, string svcName, int timeout, StopCheckDelegate StopCheck)
		{
			bool bRetVal = true;

			try
			{
				IntPtr SCHandle = OpenSCManager(machine, null, 
					(int)SCM_ACCESS.SC_MANAGER_CREATE_SERVICE);

				if (SCHandle != IntPtr.Zero)
				{
					IntPtr svcHandle = OpenService(SCHandle, svcName, 
						(int)SCM_ACCESS.SC_MANAGER_ALL_ACCESS);

					if (svcHandle != IntPtr.Zero)
					{
						SERVICE_STATUS status = new SERVICE_STATUS();
						int waitTime = timeout;

						while (QueryServiceStatus(svcHandle, ref status) 
							&& status.dwCurrentState != SERVICE_STATE.SERVICE_STOPPED)
						{
							LANDETROLog.LogInfo("Service Status is: {0} Time remaining: {1}",status.dwCurrentState, waitTime);
							StopCheck();
							System.Threading.Thread.Sleep(1000);
							// The timeout is in milliseconds and is counted down by sleep
							// intervals, so the real wait slightly exceeds it; for example 5000
							// allows five polls.
							waitTime = waitTime - 1000;

							// check if we're time out
							if (waitTime <= 0)
							{
								CloseServiceHandle(svcHandle);
								CloseServiceHandle(SCHandle);
								throw new System.ServiceProcess.TimeoutException();
							}
						}

						CloseServiceHandle(svcHandle);
					}

					CloseServiceHandle(SCHandle);
					bRetVal = true;
				}
				else
				{
					// Failed to open the service manager.
					throw new ServiceException("Failed to open the service manager", Marshal.GetLastWin32Error());
				}
			}
			catch (System.ServiceProcess.TimeoutException)
			{ 
				LANDETROLog.LogInfo("Timeout while waiting for service to stop.");
				bRetVal = false;
			}
			catch (ServiceException)
			{
				throw;
			}
			catch (AborException)
			{
				throw;
			}
			catch (Exception e)
			{
				LANDETROLog.LogInfo("Exception occured while waiting for the service to stop. {0}", e.Message);
				throw new ServiceException("Failed to wait for the service", e);
			}

			return bRetVal;
		}
    }
}
