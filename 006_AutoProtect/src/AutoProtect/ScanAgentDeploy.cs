using System;
using System.Collections.Generic;
using Deployment.NetUtils;
using Microsoft.Win32;
using System.IO;
using Deployment;
using ESECCrmi;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Management;
using System.Xml;
using System.Threading;
using System.Runtime.InteropServices;
using LandetroLogging;

namespace AutoProtect
{
    internal class ScanAgentDeploy
    {
        private const string AgentInstallerApp = "agentinstaller.exe";
        private const string AgentInstaller64App = "agentinstaller64.exe";
        private const string scannerengineFile = "scannerengine.dll";
        private const string scanagentFile = "scanagent.exe";
        private const string crmiiniFile = "crmiini.xml";
        private const string riskCriteriasFile = "toolcfg_riskCriterias.xml";
        private const string commandsFile = "commands.xml";
        private const string dataFolder = "Data";
        private const string policiesFolder = "Policies";
        private string remoteScanAgentFolder = "\\EndPointSecurity ScanAgent";
        private string computerName;
        private string realComputerName;
        private string realComputerIp;
        private string user;
        private string password;
        private bool inheritSecContext;
        private bool canceled;
        private int timeOut;
        private StringBuilder scanResultString = new StringBuilder();
        private bool stopSignaled;
        private string remoteTestFile = "";
        private string resultFile = "";
        private string logFile = "";
        private string remotePath = "";
        private string previouseExtraData;
        private bool adminShareCreated;
        private List<FileToDeploy> filesToDeploy;
        private string resultMessage;
        private object crmiComputersLock;
        private Computers crmiComputers;

        /// <summary>
        /// Creates the list that PrepareInstallationFiles clears and fills, and sets the 150 second
        /// service wait.
        /// </summary>
        public ScanAgentDeploy()
        {
            this.filesToDeploy = new List<FileToDeploy>();
            this.TimeOut = 150;
        }

        public object CrmiComputersLock
        {
            set { this.crmiComputersLock = value; }
        }

        public Computers CrmiComputers
        {
            set { this.crmiComputers = value; }
        }

        public string ComputerName
        {
            get { return computerName; }
            set { computerName = value; }
        }

        public string User
        {
            get { return user; }
            set { user = value; }
        }

        public StringBuilder ScanResultString
        {
            get { return this.scanResultString; }
            set { this.scanResultString = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public bool InheritSecContext
        {
            get { return inheritSecContext; }
            set { inheritSecContext = value; }
        }

        public List<FileToDeploy> FilesToDeploy
        {
            get { return filesToDeploy; }
            set { filesToDeploy = value; }
        }

        public bool Canceled
        {
            get { return canceled; }
            set { canceled = value; }
        }

        public int TimeOut
        {
            get { return timeOut; }
            // The value is given in seconds and stored in milliseconds, so setting 150 stores
            // 150000. WaitForService receives the stored value.
            set { timeOut = value * 1000; }
        }

        public string PreviouseExtraData
        {
            get { return this.previouseExtraData; }
            set { this.previouseExtraData = value; }
        }

        public string ResultMessage
        {
            get { return this.resultMessage; }
            set { this.resultMessage = value; }
        }

        private string GetRemoteBasePath(string remoteBasePath)
        {
            return remoteBasePath + remoteScanAgentFolder;
        }


        private void SetTestFiles()
        {
            remoteTestFile = this.remotePath + "\\scanagent.exe";
            resultFile = this.remotePath + "\\scanResult.xml";
            logFile = this.remotePath + "\\logScanAgent.csv";
        }

        public bool Execute()
        {
            if (Canceled)
            {
                LANDETROLog.LogInfo("Canceled");
                return false;
            }

            // Check ComputerName for localhost constants
            if (RemoteConnection.IsLocalComputer(ComputerName))
            {
                LANDETROLog.LogInfo("Local computer name");
                // Localhost aliases are replaced with the real machine name, so later UNC paths
                // and WMI scopes use a usable host name.
                computerName = Environment.MachineName;
            }

            // First, check if the computer is active
            if (Ping() == false)
            {
                LANDETROLog.LogInfo("Ping failed for computer {0}.", computerName);
                return false;
            }

            LANDETROLog.LogInfo("Get remote informations");


            RemoteConnection remote = new RemoteConnection();
            RemoteInformation information = new RemoteInformation();
            RemoteRegistry registry = new RemoteRegistry();

            LANDETROLog.LogInfo("Open connection");



            // An explicit connection is opened only for a remote target with a user name.
            // Otherwise the current credentials are used.
            if (!RemoteConnection.IsLocalComputer(ComputerName) && (String.IsNullOrEmpty(User) == false))
            {
                LANDETROLog.LogInfo("Local computer 2");
                try
                {
                    // Open connection to computer
                    LANDETROLog.LogInfo("Opening connection to computer {0}...", computerName);
                    StockEx st = new StockEx();
                    remote.OpenConnection(ComputerName, InheritSecContext, User, password);
                    LANDETROLog.LogInfo("Connection opened for computer {0}.", computerName);
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError(ExtractExceptionMessage(ex));
                    LANDETROLog.LogInfo("Connection not opened");
                    return false;
                }
            }


            LANDETROLog.LogInfo("Execute scan agent deployment for computer {0}", ComputerName);
            try
            {
                registry.ConnectRegistry(ComputerName);

                information.GatherInformation(registry);
                DoInstallation(information, registry);
            }
            catch
            {
                LANDETROLog.LogInfo("Error at execute deployment for computer {0}", ComputerName);
                return false;
            }

            registry.DisconnectRegistry();
            remote.CloseConnection();
            return true;
        }

        private void StopCheck()
        {
            // Throwing is the only way to stop a wait that is in progress.
            if (stopSignaled)
                throw new Exception("Stop signaled");
        }

        protected void DoInstallation(RemoteInformation information, RemoteRegistry registry)
        {
            LANDETROLog.LogInfo("Start PrepareInstallationFiles for computer {0}.", computerName);
            PrepareInstallationFiles(information);

            LANDETROLog.LogInfo("Start CopyInstallationFiles for computer {0}.", computerName);
            CopyInstallationFiles(information);

            LANDETROLog.LogInfo("Start SetupAgentInsallerService for computer {0}.", computerName);
            SetupAgentInstallerService(information);

            // WaitToFinalize waits up to TimeOut for the installer service. StopCheck can end the
            // wait early by throwing.
            if (!WaitToFinalize(true, information, registry))
            {
                throw new System.TimeoutException("Installation timeout");
            }

            // remotePath is set during the copy step, so the test file paths must be built after
            // it.
            SetTestFiles();

            if (WaitForResult() == true)
            {
                LANDETROLog.LogInfo("Scan succesful for computer {0}.", computerName);
                LANDETROLog.LogInfo(this.computerName + ">> Collecting logScanAgent remote logs...");
                CollectLogs(logFile);
                try
                {
                    using (StreamReader sr = new StreamReader(resultFile))
                    {
                        string line = sr.ReadLine();
                        // Reading stops at the first line starting with <Time> or </ScanResult>.
                        // Only lines that contain both "<Result><Computer" and "<Devices>" are
                        // kept, one result line per computer.
                        while ((line != null) && (!line.StartsWith("<Time>")) && (!line.StartsWith("</ScanResult>")))
                        {
                            if (line.IndexOf("<Result><Computer") != -1)
                            {
                                if (line.IndexOf("<Devices>") != -1)
                                {
                                    scanResultString.Append(line);
                                }
                            }
                            line = sr.ReadLine();
                        }
                    }
                    scanResultString.Append("\r\n");

                    string optionsDetails = " RealComputerName=\"" + realComputerName + "\" RealComputerIp=\"" + realComputerIp + "\">" + computerName;
                    this.scanResultString.Replace(">127.0.0.1", optionsDetails);

                    // The remote folder is removed only after the result has been read. Any
                    // failure here is swallowed, so the scan still counts as successful.
                    Directory.Delete(remotePath, true);
                    LANDETROLog.LogInfo("Scan result collected for computer {0}", computerName);
                }
                catch
                {
                }
            }
            else
            {
                LANDETROLog.LogInfo("Scan failed for computer {0}.", computerName);
                LANDETROLog.LogInfo(this.computerName + ">> Collecting logScanAgent remote logs...");
                CollectLogs(logFile);
                // Throwing here makes Execute log a deployment error and return false. The remote
                // logs have already been collected.
                throw new System.TimeoutException("Installation timeout");
            }
        }

        private bool Ping()
        {
            Ping pingSender = new Ping();

            try
            {
                PingReply reply = pingSender.Send(computerName);
                // A second echo is sent before the host is treated as unreachable. An exception
                // counts as unreachable.
                if (reply.Status != IPStatus.Success)
                {
                    //send again
                    reply = pingSender.Send(computerName);
                }
                return (reply.Status == IPStatus.Success);
            }
            catch
            {
            }
            return false;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private class WKSTA_INFO_100
        {
            public int wki100_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wki100_computername;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wki100_langroup;
            public int wki100_ver_major;
            public int wki100_ver_minor;
        }

        [DllImport("netapi32.dll", CharSet = CharSet.Auto)]
        private static extern int NetWkstaGetInfo(string server, int level, out IntPtr info);
        [DllImport("netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr pBuf);

        private string getNameFromIp(string ip)
        {
            string name = ip;
            try
            {
                IntPtr ptr = IntPtr.Zero;
                WKSTA_INFO_100 info;
                int status;
                status = NetWkstaGetInfo(ip, 100, out ptr);

                if (status == 0)
                {
                    info = (WKSTA_INFO_100)Marshal.PtrToStructure(
                    ptr, typeof(WKSTA_INFO_100));
                    name = info.wki100_computername;
                    // The buffer from NetWkstaGetInfo is allocated by the API and must be released
                    // with NetApiBufferFree after marshaling.
                    NetApiBufferFree(ptr);
                    return name;
                }

            }
            catch (Exception)
            {
            }
            return name;
        }
        protected void PrepareInstallationFiles(RemoteInformation information)
        {
            string commandLineParams;
            string policyFileRelativePath = "";
            string policyFileName = "";
            realComputerName = this.computerName;
            realComputerIp = "";

            IPAddress ipaddr = null;
            // An IP target is turned into a computer name through NetWkstaGetInfo level 100. The
            // IP is kept if the call fails.
            if (IPAddress.TryParse(this.computerName, out ipaddr))
            {
                realComputerName = getNameFromIp(this.computerName);
            }
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(realComputerName);
                for (int i = 0; i < hostEntry.AddressList.Length; i++)
                {
                    // Only the first IPv4 address is reported. IPv6 entries are skipped, and the
                    // value stays empty if resolution fails.
                    if (hostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        realComputerIp = hostEntry.AddressList[i].ToString();
                        break;
                    }
                }
            }
            catch
            {
            }
            //get policy guid

            try
            {

                // The computer is looked up by the given name, then the resolved name, then the
                // IPv4 address. If none matches, the null access throws, the error is caught, and
                // the scan runs without a policy.
                Computer crmiComputer = this.crmiComputers.GetComputerByName(this.computerName);

                if (crmiComputer == null)
                {
                    crmiComputer = this.crmiComputers.GetComputerByName(realComputerName);
                }
                if (crmiComputer == null)
                {
                    crmiComputer = this.crmiComputers.GetComputerByName(realComputerIp);
                }
                policyFileName = crmiComputer.PolicyGuid;
                // A policy file is used only for a 36-character GUID with dashes. The file name
                // drops the dashes, giving 32 characters plus ".xml".
                if (policyFileName.Length == 36)
                {
                    policyFileRelativePath = crmiComputer.PolicyGuid.Replace("-", "") + ".xml";
                }
                
            }
            catch
            {
            }
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(Config.ScanXml);
                XmlNode configuration = document.SelectSingleNode("ESECConfiguration");

                XmlNode ports = configuration.SelectSingleNode("SelectedPorts");
                XmlNode categories = configuration.SelectSingleNode("SelectedDeviceCategories");

                commandLineParams = "-c:" + categories.InnerText.ToString() + " -p:" + ports.InnerText.ToString();
                if (policyFileRelativePath != "")
                {
                    // The agent gets the policy GUID with dashes. The deployed file name has the
                    // dashes removed.
                    commandLineParams += " -o:" + policyFileName;
                }
            }
            catch
            {
                LANDETROLog.LogError("Error at reading ports and categories. Default settings selected.");
                // These fallback flags are used when the scan configuration cannot be read or
                // lacks either node.
                commandLineParams = "-c:1111111101 -p:11111111";
            }

            // A GUID in the temporary name keeps parallel deployments from overwriting each
            // other's command file.
            string commandsFile = String.Format(@"{0}\Commands{1}.tmp", CommonInfo.AgentFolderPath, Guid.NewGuid());
            ScanAgentCommandFile.BuildCommandsFile(commandsFile, information, commandLineParams);
            string agentInstallerApp;
            if (information.IsX64System)
            {
                agentInstallerApp = ScanAgentDeploy.AgentInstaller64App;
            }
            else
            {
                agentInstallerApp = ScanAgentDeploy.AgentInstallerApp;
            }


            FilesToDeploy.Clear();

            LANDETROLog.LogInfo("Add files");

            FilesToDeploy.Add(new FileToDeploy(Path.Combine(CommonInfo.HomePath, scannerengineFile), scannerengineFile));
            FilesToDeploy.Add(new FileToDeploy(Path.Combine(CommonInfo.HomePath, scanagentFile), scanagentFile));
            FilesToDeploy.Add(new FileToDeploy(Path.Combine(CommonInfo.HomePath, crmiiniFile), crmiiniFile));
            FilesToDeploy.Add(new FileToDeploy(Path.Combine(CommonInfo.AgentFolderPath, agentInstallerApp), agentInstallerApp));
            FilesToDeploy.Add(new FileToDeploy(Path.Combine(CommonInfo.DataFolderPath, riskCriteriasFile), Path.Combine(dataFolder, riskCriteriasFile)));
            FilesToDeploy.Add(new FileToDeploy(commandsFile, ScanAgentDeploy.commandsFile));
            if (policyFileRelativePath != "")
            {
                FilesToDeploy.Add(new FileToDeploy(Path.Combine(CommonInfo.DataFolderPath, policiesFolder, policyFileRelativePath), Path.Combine(dataFolder, policiesFolder, policyFileRelativePath)));
            }

            LANDETROLog.LogInfo("Files Added");

        }

        protected void CopyInstallationFiles(RemoteInformation information)
        {
            try {
                LANDETROLog.LogInfo("Start CopyInstallationFiles");
                // An empty Windows folder leaves no drive letter to build a share from, so nothing
                // is copied.
                if (information.WindowsFolder.Length == 0)
                {
                    LANDETROLog.LogInfo("WindowsFolder invalid");
                    return;
                }
                string newShareName = "";
                if (!RemoteConnection.IsLocalComputer(ComputerName))
                {
                    LANDETROLog.LogInfo("Prepare RemoteShares");
                    PrepareRemoteShares(information, ref newShareName);
                }
                else
                {
                    // The local computer's folder is written directly, as the deployment does.
                    this.remotePath = GetRemoteBasePath(information.WindowsFolder);
                    CreateRemoteFolder(this.computerName);
                }
                LANDETROLog.LogInfo("RemotePath: " + this.remotePath);
                foreach (FileToDeploy fileToDeploy in FilesToDeploy)
                {
                    try
                    {
                        File.Copy(fileToDeploy.LocalPath, this.remotePath + "\\" + fileToDeploy.RemoteFileName, true);
                        // Only the per-run Commands*.tmp file is deleted locally after copying.
                        // The other sources are shared program files and must stay.
                        if (Path.GetFileName(fileToDeploy.LocalPath).StartsWith("Commands"))
                        {
                            File.Delete(fileToDeploy.LocalPath);
                        }

                    }
                    catch (Exception ex)
                    {
                        LANDETROLog.LogError("Error at copy files: {0}", ex);
                        // A failed copy ends the whole copy step. When this happens, the temporary
                        // share is not deleted here.
                        return;
                    }

                }
                if (newShareName.Length > 0)
                {
                    LANDETROLog.LogInfo("Delete share");
                    RemoteShares.DeleteShare(ComputerName, newShareName);
                }

            } catch (Exception ex){
                LANDETROLog.LogError("Error at CopyInstallationFiles: {0}", ex);
            }
        }

        private void PrepareRemoteShares(RemoteInformation information, ref string newShareName)
        {
            this.remotePath = "";
            this.adminShareCreated = false;
            List<RemoteShares.SHARE_INFO_502> shares = RemoteShares.EnumerateShares(ComputerName);

            // The administrative share name comes from the drive letter of the Windows folder. For
            // example, "C:\Windows" gives "C$".
            string adminShareName = information.WindowsFolder.Substring(0, 1) + "$";

            bool adminShareExists = false;
            foreach (RemoteShares.SHARE_INFO_502 share in shares)
            {
                if (String.Compare(share.shi502_netname, adminShareName, true) == 0)
                {
                    adminShareExists = true;
                    break;
                }
            }

            if (adminShareExists == true)
            {
                // Replacing ":" with "$" turns "C:\Windows" into "C$\Windows", which is reachable
                // through the existing administrative share.
                this.remotePath = String.Format(@"\\{0}\{1}\{2}", ComputerName, information.WindowsFolder.Replace(":", @"$"), remoteScanAgentFolder);
                CreateRemoteFolder(this.computerName);
            }
            else
            {
                // If there is no administrative share, a temporary share is made on the Windows
                // folder. Its name is a new GUID ending in "$". After the files are copied,
                // CopyInstallationFiles removes the share by this name.
                string shareName = Guid.NewGuid().ToString() + "$";

                string increment = "";
                RemoteShares.AddShare(ComputerName, shareName, information.WindowsFolder);
                if (this.adminShareCreated == false)
                {
                    this.remotePath = String.Format(@"\\{0}\{1}\{2}", ComputerName, shareName, remoteScanAgentFolder);
                }
                else
                {
                    this.remotePath = String.Format(@"\\{0}\{1}\{2}", ComputerName, shareName + increment, remoteScanAgentFolder);
                }
                CreateRemoteFolder(this.computerName);
                newShareName = shareName;
            }
        }

        private void CreateRemoteFolder(string machineName)
        {
            string path = this.remotePath;

            // A folder left by an earlier run is cleared first. Running agentinstaller* and
            // scanagent* processes are ended through WMI so their files are no longer in use. The
            // old logs are recovered, and then the folder is deleted. Failures in either step are
            // ignored, and creation continues.
            if (Directory.Exists(path) == true)
            {
                try
                {
                    ConnectionOptions co = new ConnectionOptions();
                    co.Username = user;
                    co.Password = password;
                    ManagementScope scope = new ManagementScope("\\\\" + machineName + "\\root\\cimv2", co);
                    ObjectQuery oq_ = new ObjectQuery("Select * from Win32_Process");
                    ManagementObjectSearcher mos = new ManagementObjectSearcher(scope, oq_);
                    ManagementObjectCollection moc = mos.Get();
                    foreach (ManagementObject mo in moc)
                    {
                        if (mo["Name"].ToString().StartsWith("agentinstaller") || mo["Name"].ToString().StartsWith("scanagent"))
                        {
                            object[] mparams = new object[] { 0};
                            mo.InvokeMethod("Terminate", mparams);
                        }

                    }
                }
                catch
                {
                }

                try
                {
                    if (Directory.Exists(path))
                    {
                        SetTestFiles();
                        LANDETROLog.LogInfo("Old scan traces found on computer {0}.", computerName);
                        LANDETROLog.LogInfo(this.computerName + ">> Recovering logScanAgent remote logs...");
                        CollectLogs(this.logFile);
                        Directory.Delete(path, true);
                    }
                }
                catch
                {
                }
            }
            // Data and Data\Policies must exist before copying, because the risk criteria and
            // policy files are copied into those subfolders.
            Directory.CreateDirectory(path);
            Directory.CreateDirectory(path + @"\" + dataFolder);
            Directory.CreateDirectory(path + @"\" + dataFolder + @"\" + policiesFolder);

            LANDETROLog.LogInfo("Created remote folder");
        }

        protected void SetupAgentInstallerService(RemoteInformation information)
        {
            string agentInstallerApp;
            if (information.IsX64System)
            {
                agentInstallerApp = ScanAgentDeploy.AgentInstaller64App;
            }
            else
            {
                agentInstallerApp = ScanAgentDeploy.AgentInstallerApp;
            }
            // The service path is local to the remote machine, under its Windows folder, and
            // matches the folder the files were copied to.
            RemoteService.InstallService(ComputerName, GetRemoteBasePath(information.WindowsFolder) + @"\" + agentInstallerApp, "ScanAgentInstaller", "LANDETRO EndPointSecurity Scan Agent Installer Service");
        }

        private bool WaitToFinalize(bool install, RemoteInformation information, RemoteRegistry registry)
        {
            return RemoteService.WaitForService(computerName, "ScanAgentInstaller", this.timeOut, new RemoteService.StopCheckDelegate(StopCheck));
        }

        public delegate bool RunRemoteProcessCallback();

        private bool WaitForResult()
        {
            LANDETROLog.LogInfo("Waiting for scan result from {0}", ComputerName);
            DateTime dt = DateTime.Now;
            // This local value is in minutes and hides the field, so the result wait is always 10
            // minutes, whatever TimeOut is set to. It is polled every 250 ms.
            int timeOut = 10;
            while (dt.AddMinutes(timeOut) > DateTime.Now)
            {
                // The scan counts as done only when scanagent.exe is gone from the remote folder
                // and scanResult.xml exists. A result file alone is not enough while the
                // executable is still present.
                if (!File.Exists(this.remoteTestFile))
                {
                    if (File.Exists(resultFile))
                    {
                        return true;
                    }
                }
                Thread.Sleep(250);

            }
            LANDETROLog.LogInfo("Scan result timeout for computer {0}", ComputerName);
            return false;

        }
        private void CollectLogs(string logFileName)
        {
            try
            {
                using (StreamReader sr = new StreamReader(logFileName))
                {
                    string line = sr.ReadLine();
                    // The first line is skipped as a header. The second line must have all 9
                    // fields, or nothing is logged beyond a warning. With the limit of 9, the last
                    // field keeps any commas it contains.
                    string[] param = sr.ReadLine().Split(new char[] { ',' }, 9);
                    if (param.Length < 9)
                    {
                        throw new Exception();
                    }
                    LANDETROLog.LogInfo(computerName + ">> Start date and time: " + param[0] + ", " + param[1]);

                    while (!sr.EndOfStream)
                    {
                        param = sr.ReadLine().Split(new char[] { ',' }, 9);
                        if (param.Length >= 9)
                        {
                            try
                            {
                                LANDETROLog.LogInfo(computerName + ">>" + param[6] + ", " + param[8]);
                            }
                            catch
                            {
                                LANDETROLog.LogWarning(computerName + ">> Log too long to display!");
                            }
                        }
                    }
                    // The end time comes from the last line read, even if that line had fewer than
                    // 9 fields.
                    LANDETROLog.LogInfo(computerName + ">> End date and time: " + param[0] + ", " + param[1]);
                }
            }
            catch
            {
                LANDETROLog.LogWarning("Error collecting logs for {0}!", ComputerName);
            }

        }

        internal static string ExtractExceptionMessage(Exception exp)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception ex = exp; ex != null; ex = ex.InnerException)
            {
                sb.Append(" | ");
                sb.Append(ex.Message);
            }
            // Trimming removes the leading " | " separator. An exception chain gives "outer |
            // inner".
            return sb.ToString().Trim(" |".ToCharArray());
        }
    }
}
