using System;
using Microsoft.Win32;
using LandetroLogging;

namespace Deployment.NetUtils
{
	/// <summary>
	/// Provides communication with the remote computer registry.
	/// </summary>
	internal class RemoteRegistry
	{
		const string remoteRegistry = "RemoteRegistry";
		/// <summary>
		/// True only when this instance started the RemoteRegistry service itself, which makes it
		/// responsible for stopping it.
		/// </summary>
		bool remoteRegistryStarted;
		string computer;
		RegistryKey rootKey;

		/// <summary>
		/// Connects to the remote computer registry specified.
		/// </summary>
		/// <param name="computer">The remote computer name.</param>
		/// <remarks>
		/// To disconnect from the remote registry use the DisconnectRegistry method.
		/// </remarks>
		public void ConnectRegistry(string computer)
		{
			// Just in case if we already have a connection to the remote registry,
			// close the old connection before reconnecting.
			DisconnectRegistry();

			// For the local machine HKLM is used directly and the remote-service start/stop logic
			// is never involved.
			if (RemoteConnection.IsLocalComputer(computer))
			{
				// If the local computer is the target computer, then we do not have to 
				// connect to the remote computer's registry.
				rootKey = Registry.LocalMachine;
				return;
			}

			try
			{
				LANDETROLog.LogInfo("Open registry...");

				// Try to connect to the remote computer registry and access the
				// local machine pathnames.
				rootKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, computer);
				LANDETROLog.LogInfo("Registry opened.");
			}
			catch (Exception e)
			{
				// It's possible that we do not have access to the remote registry if the
				// service is not running in the remote computer. 
				// Just in case, try to start the service and open the registry again.
				remoteRegistryStarted = this.StartRemoteRegistry(computer);

				// If we already started the service, try to open the registry again, if not no point to try it.
				if (remoteRegistryStarted)
				{
					LANDETROLog.LogInfo("Retry to connect the registry...");

					// If we have start the remote registry, then we will need to
					// stop it when we are done.
					this.computer = computer;

					try
					{
						// Open the registry again.
						rootKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, computer);
						return;
					}
					catch (Exception ex)
					{
						// Now things are very bad.
						LANDETROLog.LogError(ex.Message);
						throw new RegistryException("Failed to open registry connection", ex);
					}
				}
				else
				{
					throw new RegistryException("Failed to open registry connection", e);
				}
			}
		}

		/// <summary>
		/// Disconnects from the remote registry.
		/// </summary>
		public void DisconnectRegistry()
		{
			if (rootKey != null)
			{
				// Closing the key before stopping the service lets the handle be released while
				// the service is still running.
				rootKey.Close();
				LANDETROLog.LogInfo("Rootkey closed.");
				rootKey = null;
			}

			// computer is only assigned when the service was started, so the flag check guards
			// against reading it while null.
			if (remoteRegistryStarted && computer.Length > 0)
			{
				// If we started the remote registry service, stop it now that we are done.
				this.StopRemoteRegistry(computer);
				remoteRegistryStarted = false;
				computer = string.Empty;
			}
		}

		/// <summary>
		/// Retrieves the subKey specified.
		/// </summary>
		/// <param name="name">The full path of the subkey to retrieve.</param>
		/// <returns></returns>
		public RegistryKey OpenSubKey(string name)
		{
			return OpenSubKey(name, false);
		}

		/// <summary>
		/// Retrieves the subKey specified.
		/// </summary>
		/// <param name="name">The full path of the subkey to retrieve.</param>
		/// <param name="writable">Specify whether the subkey will be open as readonly or no.</param>
		/// <returns></returns>
		public RegistryKey OpenSubKey(string name, bool writable)
		{
			// Returns null both when the key is missing and when there is no connection, so
			// callers cannot tell these apart.
			RegistryKey subKey = null;

			// Verify that the root key is not null
			if (rootKey != null)
			{
				LANDETROLog.LogInfo("Opening registry subkey {0}...", name);
				subKey = rootKey.OpenSubKey(name, writable);

				if (subKey != null)
				{
					LANDETROLog.LogInfo("Registry subkey opened.");
				}
				else
				{
					LANDETROLog.LogInfo("Failed to open subkey opened.");
				}
			}

			return subKey;
		}

		/// <summary>
		/// Checks whether the subkey exists in the remote computer registry or not.
		/// </summary>
		/// <param name="name">The full path of the subkey we are checking its existance.</param>
		/// <returns></returns>
		public bool KeyExists(string name)
		{
			// Verify that the root key is not null
			if (rootKey != null)
			{
				LANDETROLog.LogInfo("Checking if registry subkey {0} exists...", name);

				RegistryKey key = rootKey.OpenSubKey(name);

				if (key != null)
				{
					LANDETROLog.LogInfo("Registry key exists.");
					key.Close();
					return true;
				}

				LANDETROLog.LogInfo("Registry key doesn't exist.");
			}

			return false;
		}

        public bool DeleteValue(string keyName, string name)
        {
            // Returns true when the key is missing, because then there is nothing to delete; false
            // means only that there is no connection.
            if (rootKey == null) 
				return false;

            RegistryKey subKey = rootKey.OpenSubKey(keyName, true);

		    if (subKey == null)
		    {
                LANDETROLog.LogInfo("Cache installation key does not exist.");
			    return true;
		    }
		    // With throwOnMissingValue false, a missing value does not throw.
		    subKey.DeleteValue(name, false);
            subKey.Close();
            LANDETROLog.LogInfo("Cache installation value deleted.");
		    return true;
        }

		/// <summary>
		/// Starts the remote registry service in the specified machine.
		/// </summary>
		/// <param name="computer">The remote computer name.</param>
		/// <returns></returns>
		private bool StartRemoteRegistry(string computer)
		{
			try
			{
				LANDETROLog.LogInfo("Starting remote registry...");
				// Any failure is reduced to false and only logged, so ConnectRegistry then throws
				// with the original connection error.
				RemoteService.StartService(computer, remoteRegistry);
				LANDETROLog.LogInfo("Remote registry started.");
			}
			catch (Exception e)
			{
				LANDETROLog.LogInfo("Faile to start remote registry. " + e.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Stops the remote registry service in the specified machine.
		/// </summary>
		/// <param name="computer">The remote computer name.</param>
		/// <returns></returns>
		private bool StopRemoteRegistry(string computer)
		{
			try
			{
				// A failure to stop is swallowed, so disconnecting never throws because of the
				// service.
				RemoteService.StopService(computer, remoteRegistry);
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
