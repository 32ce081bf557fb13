using System;
using Microsoft.Win32;
using LandetroLogging;

namespace Deployment.NetUtils
{
	/// <summary>
	/// Collects information about the remote computer.
	/// </summary>
	/// <remarks>
	/// The information collected by this class, is the operating system that is installed 
	/// in the remote computer and the version of the security agent that is installed
	/// in it if any.
	/// </remarks>
	internal class RemoteInformation
	{
		/// <summary>
		/// Empty string means no known agent was found; IsAgentInstalled depends on this, so a null
		/// here would read as installed.
		/// </summary>
		string agentVersion;
		int agentBuildNumber;
		string agentFolder;
		string agentDataFolder;
		DateTime agentLastUpdated;
		string extraData;
		string windowsFolder;
		string windowsVersion;
		bool isRedirectionRequired;
		bool isX64;

		public string AgentVersion
		{
			get { return agentVersion; }
		}

		public int AgentBuildNumber
		{
			get { return agentBuildNumber; }
		}

		public string AgentFolder
		{
			get { return agentFolder; }
		}

		public string AgentDataFolder
		{
			get { return agentDataFolder; }
		}

		public string WindowsFolder
		{
			get { return windowsFolder; }
		}

		public string WindowsVersion
		{
			get { return windowsVersion; }
		}

		public DateTime AgentLastUpdated
		{
			get { return agentLastUpdated; }
		}

		public bool IsAgentInstalled
		{
			get { return agentVersion != ""; } 
		}

		public string ExtraData
		{
			get { return extraData; }
		}

		public bool IsX64System
		{
			get { return isX64; }
		}

		/// <summary>
		/// Gathers information about the remote computer.
		/// </summary>
		/// <param name="registry">The remote registry.</param>
		public void GatherInformation(RemoteRegistry registry)
		{
			// Reset the variables.
			agentVersion = "";
			// -1 marks "no build read"; it stays -1 when the AgentSettings key is missing, and
			// then sorts below every version threshold used in LoadESECInformation.
			agentBuildNumber = -1;
			agentFolder = "";
			agentDataFolder = "";
			windowsFolder = "";
			isRedirectionRequired = false;

			// Any failure while reading is rethrown as RemoteInformationException, so callers only
			// need to handle that one type.
			try
			{
				LANDETROLog.LogInfo("Gathering windows information...");
				// Gather information about the operating system installed in the remote computer.
				LoadWindowsInformation(registry);

				LANDETROLog.LogInfo("Gathering information about ESEC...");
				// Gather information about ESEC.
				LoadESECInformation(registry);
			}
			catch (Exception e)
			{
				throw new RemoteInformationException(e.Message, e);
			}
		}

		/// <summary>
		/// Saves the Stage 1 ID in remote computer registry.
		/// </summary>
		/// <param name="registry">Remote registry</param>
		/// <param name="extraData">Stage 1 ID</param>
		public void SaveExData(RemoteRegistry registry, string extraData)
		{
			try
			{
				String baseKey = "";

				// Must match the branch LoadESECInformation read from, so GatherInformation has to
				// run first or the value lands under the wrong key.
				if (isRedirectionRequired)
				{
					baseKey = "SOFTWARE\\Wow6432Node\\";
				}
				else
				{
					baseKey = "SOFTWARE\\";
				}
				// Failures here are only logged, never thrown, so a missing AgentSettings key or a
				// denied write silently leaves the value unset.
				SaveESECExtraData(registry, extraData, baseKey + @"LANDETRO\EndPointSecurity5\");
			}
			catch (Exception e)
			{
				LANDETROLog.LogError(e.Message);
			}
		}

		/// <summary>
		/// Saves the computer ID in remote computer registry.
		/// </summary>
		/// <param name="registry">Remote registry</param>
		/// <param name="computerID">Computer ID</param>
		public void SaveData(RemoteRegistry registry, string computerID)
		{
			try
			{
				String baseKey = "";

				if (isRedirectionRequired)
				{
					baseKey = "SOFTWARE\\Wow6432Node\\";
				}
				else
				{
					baseKey = "SOFTWARE\\";
				}
				// Writes under AgentSettings\Config; if that key does not exist nothing is created
				// and nothing is reported.
				SaveComputerId(registry, computerID, baseKey + @"LANDETRO\EndPointSecurity5\");
			}
			catch (Exception e)
			{
				LANDETROLog.LogError(e.Message);
			}
		}

		/// <summary>
		/// Represents the current instance of the object as a string formatted
		/// according to the specified format specifier.
		/// </summary>
		/// <returns>A string formatted according to the specified format specifier.</returns>
		public override string ToString()
		{
			return String.Format("AgentVersion: {0} AgentBuildNumber: {1} AgentDataFolder: {2} WindowsVersion: {3} WindowsFolder: {4}",
				agentVersion, agentBuildNumber, agentDataFolder, windowsVersion, windowsFolder);
		}

		/// <summary>
		/// Loads the information of the OS installed in the remote machine.
		/// </summary>
		/// <param name="registry">Remote registry</param>
		/// <remarks>
		/// Information loaded from remote computer registry includes
		/// the Windows folder and Windows version.
		/// </remarks>
		private void LoadWindowsInformation(RemoteRegistry registry)
		{
			RegistryKey key;

			// A missing key leaves windowsFolder empty and windowsVersion unchanged from any
			// earlier call.
			key = registry.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");

			if (key != null)
			{
				windowsFolder = (string)key.GetValue("SystemRoot", "");
				windowsVersion = (string)key.GetValue("CurrentVersion", "");
				key.Close();
			}

			key = registry.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0");

			if (key != null)
			{
				string processorIdentifier = (string)key.GetValue("Identifier", "");
				LANDETROLog.LogInfo("Processor identifier {0}", processorIdentifier);

				// The processor architecture is taken as the first word of the identifier, and a
				// "64" in that word marks a 64-bit system.
				int idx = processorIdentifier.IndexOf(' ');
				// If the identifier contains no space, the whole identifier is that word.
				isX64 = (idx == -1 ? processorIdentifier : processorIdentifier.Substring(0, idx)).IndexOf("64") == -1 ? false : true;
				// On a 64-bit target this starts out true, meaning the Wow6432Node branch is read
				// explicitly.
				isRedirectionRequired = isX64;

				LANDETROLog.LogInfo("Processor is64 {0}", isRedirectionRequired);

				if (isRedirectionRequired)
				{
					LANDETROLog.LogInfo("Target OS {0}", windowsVersion);

					// The test uses the target's Windows version, combined as Major*10+Minor; for
					// example 5.2 gives 52 and 6.1 gives 61.
					Version targetVersion;
					if (Version.TryParse(windowsVersion, out targetVersion) && (targetVersion.Major * 10 + targetVersion.Minor) >= 52)
					{
						LANDETROLog.LogInfo("Registry redirection is enabled");
						// From 52 upward the explicit Wow6432Node prefix is dropped and the plain
						// SOFTWARE path is used instead.
						isRedirectionRequired = false;
					}
				}

				key.Close();
			}
		}

		/// <summary>
		/// Loads the ESEC information.
		/// </summary>
		/// <param name="registry">Remote registry.</param>
		/// <remarks>
		/// Information loaded from remote machine registry 
		/// includes the Agent version and build number.
		/// </remarks>
		private void LoadESECInformation(RemoteRegistry registry)
		{
			String baseKey = "";
			String classesBaseKey = "";

			// Both the uninstall keys and the installer product keys sit in the same 32-bit or
			// native branch chosen by LoadWindowsInformation.
			if (isRedirectionRequired)
			{
				baseKey = "SOFTWARE\\Wow6432Node\\";
				classesBaseKey = "SOFTWARE\\Classes\\Wow6432Node\\";
			}
			else
			{
				baseKey = "SOFTWARE\\";
				classesBaseKey = "SOFTWARE\\Classes\\";
			}

			// Check if the ESEC50 Product ID key exists in the registry
			if (registry.KeyExists(classesBaseKey + @"Installer\Products\5AA82EF304184E740A3D79F442385165"))
			{
				LANDETROLog.LogInfo("The ESEC50 Product ID key was found in the registry.");
			}
			// Check if the ESEC42 Product ID key exists in the registry
			else if (registry.KeyExists(classesBaseKey + @"Installer\Products\505AD1BC44D34744B81ED6B0071A1E23"))
			{
				LANDETROLog.LogInfo("The ESEC42 Product ID key was found in the registry.");
			}
			// Check if the ESEC4 Product ID key exists in the registry
			else if (registry.KeyExists(classesBaseKey + @"Installer\Products\09F8D729D7CAB5946B6907B2AD8DDEC7"))
			{
				LANDETROLog.LogInfo("The ESEC4 Product ID key was found in the registry");
			}
			// Check if the ESEC3 Product ID key exists in the registry
			else if (registry.KeyExists(classesBaseKey + @"Installer\Products\FF78C672A29003F4F9B247F554856246"))
			{
				LANDETROLog.LogInfo("The ESEC3 Product ID key was found in the registry");
			}

			// Check if ESEC version 5 is installed.
			if (registry.KeyExists(baseKey + @"Microsoft\Windows\CurrentVersion\Uninstall\{3FE28AA5-8140-47E4-A0D3-974F24831556}"))
			{
				// Ok, ESEC version 5 is installed.
				agentVersion = "5.0";
				// Load the build information.
				LoadESECBuildInformation(registry, baseKey + @"LANDETRO\EndPointSecurity5\");
			}
			// Check if ESEC4 Hotfix was installed.
			else if (registry.KeyExists(baseKey + @"Microsoft\Windows\CurrentVersion\Uninstall\{CB1DA505-3D44-4474-8BE1-6D0B70A1E132}"))
			{
				// Load the build information.
				LoadESECBuildInformation(registry, baseKey + @"LANDETRO\EndpointSecurity4\");

				// This is how we distinguish between 4.2 and 4.3
				if (agentBuildNumber >= 20100223)
					agentVersion = "4.3";
				else
					agentVersion = "4.2";
			}
			// Check if ESEC4 is installed.
			else if (registry.KeyExists(baseKey + @"Microsoft\Windows\CurrentVersion\Uninstall\{927D8F90-AC7D-495B-B696-702BDAD8ED7C}"))
			{
				// Load the build information.
				LoadESECBuildInformation(registry, baseKey + @"LANDETRO\EndpointSecurity4\");

				// This is how we distinguish between 4 and 4.1
				if (agentBuildNumber >= 20090217)
					agentVersion = "4.1";
				else
					agentVersion = "4.0";
			}
			// Check if ESEC3 is installed.
			else if (registry.KeyExists(baseKey + @"Microsoft\Windows\CurrentVersion\Uninstall\{276C87FF-092A-4F30-9F2B-745F45582664}"))
			{
				// If none of these uninstall keys exist, agentVersion stays empty and
				// IsAgentInstalled reports false.
				agentVersion = "3.0";
				LoadESECBuildInformation(registry, baseKey + @"LANDETRO\EndpointSecurity3\");
			}
			// Check if ESEC2 is installed.
			else if (registry.KeyExists(baseKey + @"Microsoft\Windows\CurrentVersion\Uninstall\{B80297F3-25E4-4F86-9F8B-A0A2034B1796}"))
			{
				agentVersion = "2.0";
				LoadESECBuildInformation(registry, baseKey + @"LANDETRO\LPSC2\");
			}
		}

		/// <summary>
		/// Loads remote ESEC build information from the registry.
		/// </summary>
		/// <param name="registry">The remote registry.</param>
		/// <param name="registryBaseKey">Registry base key.</param>
		private void LoadESECBuildInformation(RemoteRegistry registry, string registryBaseKey)
		{
			RegistryKey key;

			// The key path is registryBaseKey + @"AgentSettings"
			key = registry.OpenSubKey(registryBaseKey + "AgentSettings");

			if (key != null)
			{
				// Load the ESEC build.
				agentBuildNumber = (Int32)key.GetValue("Build", 0);

                // Get extra data
                extraData = (string)key.GetValue("ExtraData", "-");

				// Load installation folder
				agentFolder = (string)key.GetValue("Path", "");

				RegistryKey configKey;
				// The key path is registryBaseKey + @"AgentSettings\Config"
				configKey = key.OpenSubKey("Config");

				if (configKey != null)
				{
					agentDataFolder = (string)configKey.GetValue("DataDir", "");

					int lastUpdated = (Int32)configKey.GetValue("LastUpdated", 0);
					// 0 means "never updated" and maps to DateTime.MinValue instead of the Unix
					// epoch.
					if (lastUpdated != 0)
					{
						agentLastUpdated = ConvertToDateTime(lastUpdated);
					}
					else
					{
						agentLastUpdated = DateTime.MinValue;
					}
					configKey.Close();
				}

				key.Close();
			}
		}

		/// <summary>
		/// Converts the unix time to date.
		/// </summary>
		/// <param name="unixTime">Unix time.</param>
		/// <returns></returns>
		private DateTime ConvertToDateTime(int unixTime)
		{
			// The seconds are counted from 1970-01-01 with unspecified kind; for example 86400
			// gives 1970-01-02 00:00.
			DateTime date = new DateTime(1970, 1, 1);
			date = date.AddSeconds(unixTime);
			return date;
		}

		/// <summary>
		/// Saves the extra data retrieved from Stage 1 ESEC installer.
		/// </summary>
		/// <param name="registry">Remote registry</param>
		/// <param name="registryBaseKey">Base registry key string relative to the machine.</param>
		/// <param name="extraData">Stage 1 deployment ID.</param>
		private void SaveESECExtraData(RemoteRegistry registry, string extraData, string registryBaseKey)
		{
			RegistryKey key;
			// Opened writable and never created, so the write only happens on a machine that
			// already has an agent.
			key = registry.OpenSubKey(registryBaseKey + "AgentSettings", true);
			if (key != null)
			{
				key.SetValue("ExtraData", extraData, RegistryValueKind.String);
				key.Close();
			}
		}

		/// <summary>
		/// Saves the computer ID in the registry.
		/// </summary>
		/// <param name="registry">Remote registry</param>
		/// <param name="computerId">Computer ID</param>
		/// <param name="registryBaseKey">Base registry key string relative to the machine.</param>
		private void SaveComputerId(RemoteRegistry registry, string computerId, string registryBaseKey)
		{
			RegistryKey key;
			key = registry.OpenSubKey(registryBaseKey + @"AgentSettings\Config", true);
			if (key != null)
			{
				key.SetValue("ComputerID", computerId, RegistryValueKind.String);
				key.Close();
			}
		}
	}
}
