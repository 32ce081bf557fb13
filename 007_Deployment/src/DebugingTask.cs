/*
 * Collects agent debug logs from a local or remote computer into the server's debug folder.
 * ExecuteTask pings remote machines and may open an authenticated connection. It then connects the
 * remote registry and gathers agent information. GatherLogs copies files only when the installed
 * agent matches the server's version. Progress and errors go out through StatusChanged as message
 * keys, and the result is kept in status for IsSuccessfull. computerName and debugFiles are set
 * during ExecuteTask and used by the copy helpers, so those helpers depend on ExecuteTask having
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GfiLogging;
using System.IO;
using System.Net.NetworkInformation;
using Deployment.NetUtils;
using DeploymentComm;
using ESECCrmi;

namespace Deployment
{
    /// <summary>
    /// Collection of agent debug logs from remote computers.
    /// </summary>
    public class DebugingTask
    {
        /// <summary>
        /// Set to InProgress at the start; only the matching-version path in GatherLogs sets
        /// Success, and every other outcome leaves Failure.
        /// </summary>
        private DeploymentStatus status;
        /// <summary>
        /// Keeps the name exactly as the caller passed it. The local-machine replacement below
        /// changes only the local variable, so the share logic and file prefix use this original
        /// name.
        /// </summary>
        private string computerName;
        private List<string> debugFiles;
        
        // status notification
        public delegate void StatusDelegate(ESECCrmi.DeploymentHistory.StatusType type, int progress, string message);
        /// <summary>
        /// Null when nobody subscribes, which is why OnStatus checks it before raising.
        /// </summary>
        public event StatusDelegate StatusChanged;

        /// <summary>
        /// Start the debuging process.
        /// </summary>
        /// <param name="computer">The remote computer name to debug</param>
        /// <param name="inheritSecContext">True if the credentials of the opconsole admin are to be used.</param>
        /// <param name="user">Account to use in order to authenticate to the remote computer file share.</param>
        /// <param name="password">Account's encrypted password</param>
        public void ExecuteTask(string computer, bool inheritSecContext, string user, string password)
        {

            // Returns at once if CommonInfo is already loaded; DebugFolderPath and CurrentVersion
            // are needed later in the copy step.
            CommonInfo.Initialize();
            
            computerName = computer;
            status = DeploymentStatus.InProgress;
            RemoteConnection conn = null;
            RemoteInformation information = null;
            RemoteRegistry registry = null;
            
            if (RemoteConnection.IsLocalComputer(computer))
            {
                computer = Environment.MachineName;
            }
            else
            {

                // ping the computer
                GFILog.LogInfo("Ping computer {0}...", computer);

                // Only remote computers are pinged. An unreachable one ends the task as Failure at
                // progress 100 before any connection or registry object exists.
                if (!this.Ping(computer))
                {
                    GFILog.LogInfo("Ping failed for computer {0}.", computer);
                    status = DeploymentStatus.Failure;
                    OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "StatusComputerOffline");
                    return;
                }
            }

            // create the remote connection and the registry access
            conn = new RemoteConnection();
            information = new RemoteInformation();
            registry = new RemoteRegistry();

            // A connection is opened only for a remote computer with an explicit user; otherwise
            // the current security context is used. A failed open is only logged, and the registry
            // step that follows reports the problem.
            if (!RemoteConnection.IsLocalComputer(computer) && !String.IsNullOrEmpty(user))
            {
                try
                {
                    OnStatus(ESECCrmi.DeploymentHistory.StatusType.Completed, 5, "StatusConnectingComputer");
                    GFILog.LogInfo("Opening connection to computer {0}...", computer);

                    StockEx stock = new StockEx();
                    // The password parameter arrives in its encrypted form and is converted here
                    // before it is handed to OpenConnection.
                    string pass = stock.GetData(password, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 5, "0123456789012345", 256);

                    conn.OpenConnection(computer, inheritSecContext, user, pass);

                    GFILog.LogInfo("Connection opened for computer {0}.", computer);
                }
                catch (Exception ex)
                {
                    GFILog.LogError(DeploymentTask.ExtractExceptionMessage(ex));
                }
            }

            try
            {
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Completed, 10, "StatusCollectingInformation");
                GFILog.LogInfo("Connecting remote registry...");
                // The registry must be connected before GatherInformation reads from it, and
                // GatherLogs relies on the information gathered here.
                registry.ConnectRegistry(computer);

                GFILog.LogInfo("Gathering information...");
                information.GatherInformation(registry);

                GFILog.LogInfo("Information gathered {0}", information.ToString());
                // do the job here
                GatherLogs(information, registry);

            }
            catch (RegistryException rex)
            {
                GFILog.LogError(DeploymentTask.ExtractExceptionMessage(rex));
                // Status messages are a key, then a pipe, then an argument that OnStatus fills in;
                // for example, an inner message "Access denied" gives
                // "StatusFailedConnectRegistry|Access denied".
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "StatusFailedConnectRegistry|{0}", DeploymentTask.ExtractTopExceptionMessage(rex));
                status = DeploymentStatus.Failure;
            }
            catch (RemoteInformationException riex)
            {
                GFILog.LogError(DeploymentTask.ExtractExceptionMessage(riex));
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "StatusFailedGatherInformation|{0}", DeploymentTask.ExtractTopExceptionMessage(riex));
                status = DeploymentStatus.Failure;
            }
            catch (RemoteFilesCopyException fcex)
            {
                GFILog.LogError(DeploymentTask.ExtractExceptionMessage(fcex));
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "StatusFailedCopyFiles|{0}", DeploymentTask.ExtractTopExceptionMessage(fcex));
                status = DeploymentStatus.Failure;
            }
            catch (TimeoutException tex)
            {
                GFILog.LogError(DeploymentTask.ExtractExceptionMessage(tex));
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "");
                status = DeploymentStatus.Failure;
            }
            catch (Exception ex)
            {
                GFILog.LogError(DeploymentTask.ExtractExceptionMessage(ex) + ex.StackTrace);
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "StatusUnknownException|{0}", DeploymentTask.ExtractTopExceptionMessage(ex));
                status = DeploymentStatus.Failure;
            }

            // Every path that gets past the ping reaches these two calls, because all exceptions
            // from the work above are caught.
            registry.DisconnectRegistry();

            conn.CloseConnection();
        }

        /// <summary>
        /// Formats message with args through String.Format, so "StatusOtherVersion|{0}" with "4.2"
        /// becomes "StatusOtherVersion|4.2". A message without placeholders passes through
        /// unchanged.
        /// </summary>
        private void OnStatus(ESECCrmi.DeploymentHistory.StatusType type, int progress, string message, params object[] args)
        {
            if (StatusChanged != null)
            {
                StatusChanged(type, progress, String.Format(message, args));
            }
        }

        public bool IsSuccessfull
        {
            get { return status == DeploymentStatus.Success; }
        }

        /// <summary>
        /// Any exception from Send, such as a name that cannot be resolved, counts as offline, the
        /// same as a non-success reply. Send uses the library's default timeout.
        /// </summary>
        private bool Ping(string computer)
        {
            Ping pingSender = new Ping();
            try
            {
                PingReply reply = pingSender.Send(computer);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        internal void GatherLogs(RemoteInformation information, RemoteRegistry registry)
        {
            // This is an exact string match against CommonInfo.CurrentVersion, which is
            // major.minor such as "5.0". Builds are not compared, so any 5.0 build qualifies,
            // while "4.2" reports StatusOtherVersion.
            if (information.IsAgentInstalled && information.AgentVersion == CommonInfo.CurrentVersion)
            {
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Completed, 50, "StatusCopyDebugFiles");
                this.CopyDegugLogs(information);
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Completed, 100, "StatusCopyComplete");
                status = DeploymentStatus.Success;
                return;
            }

            status = DeploymentStatus.Failure;

            if (information.IsAgentInstalled)
            {
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "StatusOtherVersion|{0}", information.AgentVersion);
            }
            else
            {
                OnStatus(ESECCrmi.DeploymentHistory.StatusType.Error, 100, "StatusFailedNotInstalled");
            }

        }

        /// <summary>
        /// Reads from the agent's DebugLogs subfolder through a UNC path for a remote computer, or
        /// directly for the local machine. Missing files are skipped and single-file copy errors
        /// become warnings. Any other failure is wrapped in RemoteFilesCopyException, which
        /// ExecuteTask catches.
        /// </summary>
        internal void CopyDegugLogs(RemoteInformation information)
        {
            try
            {
                this.FillDebugFiles();

                // first prepare the remote share
                string remotePath = "";
                string newShareName = "";
                if (!RemoteConnection.IsLocalComputer(computerName))
                {
                    this.PrepareRemoteShares(information, ref remotePath, ref newShareName);
                }
                else
                {
                    remotePath = information.AgentFolder;
                    // Adds a trailing backslash so the local path matches the remote form built by
                    // PrepareRemoteShares.
                    if (!remotePath.EndsWith("\\"))
                        remotePath += "\\";
                }

                GFILog.LogInfo("RemotePath " + remotePath);
                //get data
                string fileNamePref = String.Format("{0,2:d2}{1,2:d2}{2,2:d2}_{3}_",
                    System.DateTime.Now.Year,
                    System.DateTime.Now.Month,
                    System.DateTime.Now.Day,
                    computerName); 

                // copy the files
                string remoteFile;
                // Each copy is named prefix plus original name. The prefix pads month and day to
                // two digits (month 3 gives 03) and appends computerName, so different computers
                // and days do not collide, while a repeat on the same day overwrites.
                foreach (string fileName in debugFiles)
                {
                    GFILog.LogInfo("Copy file {0}...", fileName);
                    // remotePath ends with a backslash in both cases.
                    remoteFile = remotePath + "DebugLogs\\" + fileName;

                    // make sure the file exists
                    if (File.Exists(remoteFile))
                    {
                        try
                        {
                            // The third argument true allows an existing file at the destination
                            // in DebugFolderPath to be overwritten.
                            File.Copy(remoteFile, String.Format("{0}\\{1}{2}", CommonInfo.DebugFolderPath, fileNamePref, fileName), true);
                            GFILog.LogInfo("File copied.");
                        }
                        catch (Exception ex2)
                        {
                            GFILog.LogWarning("Failed to copy file: {0} Exception: {1}", fileName, ex2.Message);
                        }
                    }
                }

                // delete the share if one was created
                if (newShareName.Length > 0)
                {
                    // Only a share that PrepareRemoteShares created is removed; an existing
                    // administrative share is left alone.
                    RemoteShares.DeleteShare(computerName, newShareName);
                }


            }
            catch (Exception ex)
            {
                throw new RemoteFilesCopyException("Failed to copy debug files", ex);
            }
        }

        // prepares a remote shared path;
        // if a remote share for the C\ drive exists, then return that path
        // if not, a new share needs to be created
        private void PrepareRemoteShares(RemoteInformation information, ref string remotePath, ref string newShareName)
        {
            // Resets the path; newShareName stays as the caller initialized it (empty) unless a
            // share has to be created.
            remotePath = "";
            
            // enumerate the current shares
            List<RemoteShares.SHARE_INFO_502> shares = RemoteShares.EnumerateShares(computerName);

            // does the C$ exists?
            string csDollar = information.AgentFolder.Substring(0, 1) + "$";
            bool share_found = false;
            foreach (RemoteShares.SHARE_INFO_502 share in shares)
            {
                // The share name is compared without regard to case, so "c$" matches "C$".
                if (string.Compare(share.shi502_netname, csDollar, true) == 0)
                {
                    share_found = true;
                    break;
                }
            }

            // if the share is found just create the path
            if (share_found)
            {
                // Turns the drive colon into the administrative share, e.g. agent folder
                // C:\Program Files\Agent on PC1 gives \\PC1\C$\Program Files\Agent\.
                remotePath = String.Format(@"\\{0}\{1}\", computerName, information.AgentFolder.Replace(":", "$"));
            }
            else
            {
                // otherwise build a new share
                string shareName = System.Guid.NewGuid().ToString() + @"$";
                // A name ending in $ is a hidden Windows share. The GUID makes it unique, and the
                // share points straight at the agent folder.
                RemoteShares.AddShare(computerName, shareName, information.AgentFolder);

                // and add a path for this share
                remotePath = String.Format(@"\\{0}\{1}\", computerName, shareName);
                newShareName = shareName;
            }
        }
        
        // fill debug logs files names
        private void FillDebugFiles()
        {
            // Rebuilt on every copy, so the list always holds exactly these two names.
            debugFiles = new List<string>();
            debugFiles.Add("esecservice.csv");
            debugFiles.Add("esecservice.bak");
        }

    }
}
