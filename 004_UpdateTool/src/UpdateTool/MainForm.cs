using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ESECCrmi;
using LandetroLogging;

using UpdateTool.Models;
using UpdateTool.Properties;

namespace UpdateTool
{
    /// <summary>
    /// The update tool's window and workflow: checks the update server for updates, lists them,
    /// downloads, verifies and installs the chosen ones, stopping the service and the console
    /// around the install and starting them again, and resumes after the updater restarted itself.
    /// With the NoUI option the same steps run without the window ever being shown.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Constants
        /// <summary>
        /// Process name and file of the management console.
        /// </summary>
        private const string ConsoleProcessName = "ESEC";
        private const string ConsoleFileName = "ESEC.exe";
        /// <summary>
        /// Files the updater keeps in the download folder while it restarts itself.
        /// </summary>
        private const string ResumeFileName = "resume.dat";
        private const string BatchFileName = "update.bat";
        private const string ResumeArgument = "--resume";
        private const string NoUIArgument = "--noui";
        /// <summary>
        /// How long a service may take to stop or start.
        /// </summary>
        private static readonly TimeSpan ServiceTimeout = TimeSpan.FromMinutes(2);
        #endregion

        #region Fields
        /// <summary>
        /// Command line options.
        /// </summary>
        private readonly Options options;
        /// <summary>
        /// True when the licence is not valid: updates are listed but not installed.
        /// </summary>
        private readonly bool invalidLicence;
        /// <summary>
        /// The console was closed for this update (NotifyUI "2") and is started again afterwards.
        /// </summary>
        private readonly bool consoleClosedForUpdate;
        /// <summary>
        /// RestartTypes bits of the modules this run stopped.
        /// </summary>
        private int stoppedModules;
        private bool started;
        private bool busy;
        #endregion

        /// <summary>
        /// Exit code of the process: 0 when the last operation succeeded.
        /// </summary>
        public static int ExitCode { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        /// <param name="options">The command line options.</param>
        /// <param name="invalidLicence">True when the licence is not valid.</param>
        public MainForm(Options options, bool invalidLicence)
        {
            InitializeComponent();
            this.options = options;
            this.invalidLicence = invalidLicence;
            this.Text = Resources.ToolTitle;
            this.pictureLogo.Image = Resources.valvanix;
            this.consoleClosedForUpdate = new Updates().GetProperty("NotifyUI") == "2";
            if (consoleClosedForUpdate)
            {
                stoppedModules = (int)RestartTypes.Application;
            }
        }

        #region Start
        /// <summary>
        /// A silent run never shows the window: the work starts when the window would be shown.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (options.NoUI && value)
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                Start();
                return;
            }
            base.SetVisibleCore(value);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // An install is not left half done by closing the window.
            if (busy && !options.NoUI && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                return;
            }
            UpdateTool.Update.CancelGetUpdates();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Resumes an interrupted install, else checks for updates when asked to (always when silent).
        /// </summary>
        private void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            if (options.Resume)
            {
                UpdaterResumeInfo info = LoadResumeInfo();
                if (info != null)
                {
                    Resume(info);
                    return;
                }
            }
            if (options.AutoCheck || options.NoUI)
            {
                CheckForUpdates();
            }
        }

        /// <summary>
        /// Ends a silent run; the window stays open for the user otherwise. A run that ends without
        /// installing starts again what it stopped and resets NotifyUI, as InstallCompleted does.
        /// </summary>
        private void Finish()
        {
            if (stoppedModules != 0)
            {
                SetUpdateFlags("NotifyUI", "0");
                StartModules();
            }
            if (options.NoUI)
            {
                Close();
            }
        }
        #endregion

        #region Check
        private void CheckForUpdates()
        {
            lvUpdates.Items.Clear();
            btnInstall.Enabled = false;
            SetBusy(true, Resources.CheckingForNewUpdates);
            SetUpdateFlags("CheckInProgress", "1");
            RunInBackground(delegate
            {
                OperationStatus status = UpdateTool.Update.GetUpdates();
                BeginInvoke((MethodInvoker)delegate { CheckCompleted(status); });
            });
        }

        private void CheckCompleted(OperationStatus status)
        {
            SetBusy(false, string.Empty);
            lblStatus.Text = string.Empty;
            if (status.Succeeded && status.Updates.Count > 0)
            {
                SetUpdateFlags("CheckInProgress", "0", "LastCheck", DateTime.Now.ToString(CultureInfo.InvariantCulture), "NewUpdates", "1");
            }
            else
            {
                SetUpdateFlags("CheckInProgress", "0", "LastCheck", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }

            if (!status.Succeeded)
            {
                ExitCode = 1;
                lblStatus.Text = GetFailureText(status);
                ShowMessage(lblStatus.Text, Resources.Error, MessageBoxIcon.Error);
                Finish();
                return;
            }

            ExitCode = 0;
            foreach (Update update in status.Updates)
            {
                lvUpdates.Items.Add(new UpdateListItemAdapter(update).ToListViewItem());
            }
            if (status.Updates.Count > 0)
            {
                lblStatus.Text = Resources.UpdatesDetectedAlertMessage;
                LANDETROLog.LogInfo("{0}: {1}", Resources.NewUpdatesDetected, status.Updates.Count);
            }
            btnInstall.Enabled = status.Updates.Count > 0;

            // A silent check-only run (autocheck) leaves the install to the user.
            if (options.NoUI && !options.AutoCheck && status.Updates.Count > 0)
            {
                InstallUpdates(GetCheckedUpdates());
                return;
            }
            Finish();
        }

        /// <summary>
        /// The reasons the operation gives; a refused licence is named as such.
        /// </summary>
        private static string GetFailureText(OperationStatus status)
        {
            StringBuilder text = new StringBuilder();
            foreach (string reason in status.Reason)
            {
                if (reason.IndexOf("License Expired", StringComparison.OrdinalIgnoreCase) >= 0 && text.Length == 0)
                {
                    text.AppendLine(Resources.LicenseInvalidOrExpired);
                }
                text.AppendLine(reason);
            }
            if (status.Reason.Count == 0)
            {
                foreach (Exception exception in status.Exception)
                {
                    text.AppendLine(exception.Message);
                }
            }
            return text.ToString().Trim();
        }

        private List<Update> GetCheckedUpdates()
        {
            List<Update> updates = new List<Update>();
            foreach (ListViewItem item in lvUpdates.Items)
            {
                if (item.Checked)
                {
                    updates.Add(((UpdateListItemAdapter)item.Tag).AdaptedObject);
                }
            }
            return updates;
        }
        #endregion

        #region Install
        private void InstallUpdates(List<Update> updates)
        {
            // The licence check stays in force: without a valid licence nothing is installed.
            if (invalidLicence)
            {
                ExitCode = 1;
                ShowMessage(Resources.InvalidLicense, Resources.Error, MessageBoxIcon.Error);
                Finish();
                return;
            }
            UpdaterResumeInfo info = new UpdaterResumeInfo();
            info.Updates.AddRange(updates);
            Install(info, new List<Update>());
        }

        /// <summary>
        /// Continues an install after the updater replaced itself: the update that restarted it has
        /// been run by the restart batch and is recorded now.
        /// </summary>
        private void Resume(UpdaterResumeInfo info)
        {
            LANDETROLog.LogInfo("Resuming the update at {0} of {1}.", info.ResumeIndex, info.Updates.Count);
            stoppedModules = info.StoppedModules;
            List<Update> installed = new List<Update>();
            if (info.ResumeIndex > 0 && info.ResumeIndex <= info.Updates.Count)
            {
                Update update = info.Updates[info.ResumeIndex - 1];
                if (update.SaveToHistory().Succeeded)
                {
                    installed.Add(update);
                }
            }
            Install(info, installed);
        }

        /// <summary>
        /// Stops what the updates need stopped, then downloads, verifies and runs each update from
        /// info.ResumeIndex on.
        /// </summary>
        private void Install(UpdaterResumeInfo info, List<Update> installed)
        {
            RestartTypes restart = RestartTypes.None;
            for (int i = info.ResumeIndex; i < info.Updates.Count; i++)
            {
                restart |= info.Updates[i].RestartType;
            }
            if (!StopModules(restart))
            {
                ExitCode = 1;
                StartModules();
                Finish();
                return;
            }

            string folder = GetDownloadFolder();
            List<Update> failed = new List<Update>();
            btnInstall.Enabled = false;
            btnCheck.Enabled = false;
            SetBusy(true, Resources.VerifyingUpdates);
            RunInBackground(delegate
            {
                for (; info.ResumeIndex < info.Updates.Count; info.ResumeIndex++)
                {
                    Update update = info.Updates[info.ResumeIndex];
                    if ((update.RestartType & RestartTypes.Updater) == RestartTypes.Updater)
                    {
                        // The update replaces the updater: a batch runs its installer once this
                        // process has ended and starts the updater again to resume.
                        OperationStatus deployed = update.Deploy(folder);
                        if (deployed.Succeeded)
                        {
                            BeginInvoke((MethodInvoker)delegate { RestartUpdater(info, folder, deployed.Target); });
                            return;
                        }
                        update.UpdateErrors = string.Join(Environment.NewLine, deployed.Reason.ToArray());
                        failed.Add(update);
                        continue;
                    }
                    OperationStatus status = update.Execute(folder, Config.InstallerName);
                    if (status.Succeeded)
                    {
                        installed.Add(update);
                    }
                    else
                    {
                        update.UpdateErrors = string.Join(Environment.NewLine, status.Reason.ToArray());
                        failed.Add(update);
                    }
                }
                BeginInvoke((MethodInvoker)delegate { InstallCompleted(installed, failed); });
            });
        }

        private void InstallCompleted(List<Update> installed, List<Update> failed)
        {
            SetBusy(false, string.Empty);
            btnCheck.Enabled = true;
            DeleteResumeInfo();

            if (installed.Count > 0)
            {
                SetUpdateFlags("NewlyInstalledUpdates", "1", "NewUpdates", "0", "NotifyUI", "0");
            }
            else
            {
                SetUpdateFlags("NotifyUI", "0");
            }
            StartModules();

            ExitCode = failed.Count == 0 ? 0 : 1;
            StringBuilder text = new StringBuilder();
            RestartTypes restart = RestartTypes.None;
            if (installed.Count > 0)
            {
                text.AppendLine(Resources.UpdatesInstalledAlertMessage);
                foreach (Update update in installed)
                {
                    text.AppendLine(update.UpdateName);
                    restart |= update.RestartType;
                }
            }
            foreach (Update update in failed)
            {
                text.AppendLine();
                text.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1}", update.UpdateName, Resources.UpdateFailed));
                text.AppendLine(update.UpdateErrors);
            }
            lblStatus.Text = failed.Count == 0 ? Resources.UpdateSucceeded : Resources.UpdateFailed;
            ShowMessage(text.ToString().Trim(), installed.Count > 0 ? Resources.NewUpdatesInstalled : Resources.Error,
                        failed.Count == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Error);

            if ((restart & RestartTypes.Platform) == RestartTypes.Platform)
            {
                RestartSystem();
            }
            Finish();
        }

        /// <summary>
        /// Writes the restart batch and the resume information and ends this process; the batch
        /// runs the installer and starts the updater again with the resume option.
        /// </summary>
        private void RestartUpdater(UpdaterResumeInfo info, string folder, string target)
        {
            string starter = FindInstaller(target);
            string batch = Path.Combine(folder, BatchFileName);
            string updater = typeof(MainForm).Assembly.Location;
            Update update = info.Updates[info.ResumeIndex];
            try
            {
                // A silent run stays silent when the batch starts the updater again.
                BatchBuilder.CreateBatch(batch, updater, options.NoUI ? ResumeArgument + " " + NoUIArgument : ResumeArgument, starter);
                info.ResumeIndex++;
                info.StoppedModules = stoppedModules;
                SaveResumeInfo(info);

                using (Process process = new Process())
                {
                    process.StartInfo.FileName = batch;
                    // The batch names the updater by its file name only: it runs in the updater's folder.
                    process.StartInfo.WorkingDirectory = Path.GetDirectoryName(updater);
                    LANDETROLog.LogInfo("Restarting the updater through {0} in {1}.", batch, process.StartInfo.WorkingDirectory);
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.Start();
                }
                ExitCode = 0;
                busy = false;
                Close();
            }
            catch (Exception exception)
            {
                LANDETROLog.LogError("Failed to restart the updater: {0}", exception.Message);
                DeleteResumeInfo();
                ShowStopMessage(StopTarget.Updater, StopServiceStatus.StopFailed, Path.GetFileName(updater), MessageBoxButtons.OK);
                update.UpdateErrors = exception.Message;
                InstallCompleted(new List<Update>(), new List<Update> { update });
            }
        }

        private static string FindInstaller(string folder)
        {
            string installer = Path.GetFileNameWithoutExtension(Config.InstallerName);
            foreach (string extension in new string[] { ".exe", ".bat" })
            {
                string path = Path.Combine(folder, installer + extension);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return Path.Combine(folder, installer + ".exe");
        }

        /// <summary>
        /// Asks for the restart an update needs.
        /// </summary>
        private void RestartSystem()
        {
            if (options.NoUI)
            {
                LANDETROLog.LogWarning(Resources.SystemRestartRequired);
                return;
            }
            if (MessageBox.Show(this, Resources.RestartMessageText, Resources.RestartMessageCaption,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                Process.Start("shutdown", "/r /t 0");
            }
            catch (Exception exception)
            {
                LANDETROLog.LogError("Failed to restart the system: {0}", exception.Message);
                ShowStopMessage(StopTarget.Platform, StopServiceStatus.StopFailed, Environment.MachineName, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Folder the updates are downloaded and unpacked in: the DownloadLocation setting, else
        /// Updates beside the updater.
        /// </summary>
        private static string GetDownloadFolder()
        {
            ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
            misc.SetModule("UpdateTool");
            string folder = misc.GetProperty("DownloadLocation");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(CRMIIni.HomePath, "Updates");
            }
            Directory.CreateDirectory(folder);
            return folder;
        }
        #endregion

        #region Stop and start
        /// <summary>
        /// Stops the service and the console when the updates need it; false when the install
        /// cannot go on.
        /// </summary>
        private bool StopModules(RestartTypes restart)
        {
            if ((restart & RestartTypes.Service) == RestartTypes.Service &&
                !Stop(StopTarget.Service, new Branding().GetProperty("ServiceName")))
            {
                return false;
            }
            if ((restart & RestartTypes.Application) == RestartTypes.Application &&
                !Stop(StopTarget.Application, ConsoleFileName))
            {
                return false;
            }
            return true;
        }

        private bool Stop(StopTarget target, string name)
        {
            while (true)
            {
                StopServiceStatus status = target == StopTarget.Service ? StopService(name) : StopApplication();
                switch (status)
                {
                    case StopServiceStatus.Success:
                        stoppedModules |= (int)(target == StopTarget.Service ? RestartTypes.Service : RestartTypes.Application);
                        return true;
                    case StopServiceStatus.StoppedAlready:
                        return true;
                    case StopServiceStatus.NotFound:
                        ShowStopMessage(target, status, name, MessageBoxButtons.OK);
                        return true;
                    default:
                        if (ShowStopMessage(target, status, name, MessageBoxButtons.RetryCancel) != DialogResult.Retry)
                        {
                            ShowStopMessage(target, StopServiceStatus.Canceled, name, MessageBoxButtons.OK);
                            return false;
                        }
                        break;
                }
            }
        }

        private static StopServiceStatus StopService(string name)
        {
            using (ServiceController controller = new ServiceController(name))
            {
                try
                {
                    if (controller.Status == ServiceControllerStatus.Stopped)
                    {
                        return StopServiceStatus.StoppedAlready;
                    }
                }
                catch (InvalidOperationException)
                {
                    return StopServiceStatus.NotFound;
                }
                catch (Exception exception)
                {
                    LANDETROLog.LogError("Failed to query the service {0}: {1}", name, exception.Message);
                    return StopServiceStatus.StopFailed;
                }
                try
                {
                    if (!controller.CanStop)
                    {
                        return StopServiceStatus.CannotStop;
                    }
                    controller.Stop();
                    controller.WaitForStatus(ServiceControllerStatus.Stopped, ServiceTimeout);
                    return StopServiceStatus.Success;
                }
                catch (Exception exception)
                {
                    LANDETROLog.LogError("Failed to stop the service {0}: {1}", name, exception.Message);
                    return StopServiceStatus.StopFailed;
                }
            }
        }

        /// <summary>
        /// The console is closed by its user: the window asks for it, a silent run asks the console
        /// (NotifyUI "1"), which closes and starts the updater again.
        /// </summary>
        private StopServiceStatus StopApplication()
        {
            Process[] processes = Process.GetProcessesByName(ConsoleProcessName);
            if (processes.Length == 0)
            {
                return consoleClosedForUpdate ? StopServiceStatus.Success : StopServiceStatus.StoppedAlready;
            }
            if (options.NoUI)
            {
                LANDETROLog.LogInfo(Resources.ApplicationRestartRequired);
                SetUpdateFlags("NotifyUI", "1");
            }
            return StopServiceStatus.CannotStop;
        }

        /// <summary>
        /// Starts again what this run stopped.
        /// </summary>
        private void StartModules()
        {
            RestartTypes stopped = (RestartTypes)stoppedModules;
            stoppedModules = 0;
            if ((stopped & RestartTypes.Service) == RestartTypes.Service)
            {
                string name = new Branding().GetProperty("ServiceName");
                StartServiceStatus status = StartService(name);
                if (status == StartServiceStatus.NotFound)
                {
                    ShowMessage(string.Format(CultureInfo.CurrentCulture, Resources.StartServiceNotFoundText, name), Resources.StartServiceNotFoundCaption, MessageBoxIcon.Warning);
                }
                else if (status == StartServiceStatus.StartFailed)
                {
                    ShowMessage(string.Format(CultureInfo.CurrentCulture, Resources.StartServiceFailedText, name), Resources.StartServiceFailedCaption, MessageBoxIcon.Error);
                }
            }
            if ((stopped & RestartTypes.Application) == RestartTypes.Application)
            {
                StartServiceStatus status = StartApplication();
                if (status == StartServiceStatus.NotFound)
                {
                    ShowMessage(string.Format(CultureInfo.CurrentCulture, Resources.StartApplicationNotFoundText, ConsoleFileName), Resources.StartApplicationNotFoundCaption, MessageBoxIcon.Warning);
                }
                else if (status == StartServiceStatus.StartFailed)
                {
                    ShowMessage(string.Format(CultureInfo.CurrentCulture, Resources.StartApplicationFailedText, ConsoleFileName), Resources.StartApplicationFailedCaption, MessageBoxIcon.Error);
                }
            }
        }

        private static StartServiceStatus StartService(string name)
        {
            using (ServiceController controller = new ServiceController(name))
            {
                try
                {
                    if (controller.Status == ServiceControllerStatus.Running)
                    {
                        return StartServiceStatus.RunningAlready;
                    }
                }
                catch (InvalidOperationException)
                {
                    return StartServiceStatus.NotFound;
                }
                catch (Exception exception)
                {
                    LANDETROLog.LogError("Failed to query the service {0}: {1}", name, exception.Message);
                    return StartServiceStatus.StartFailed;
                }
                try
                {
                    controller.Start();
                    controller.WaitForStatus(ServiceControllerStatus.Running, ServiceTimeout);
                    return StartServiceStatus.Success;
                }
                catch (Exception exception)
                {
                    LANDETROLog.LogError("Failed to start the service {0}: {1}", name, exception.Message);
                    return StartServiceStatus.StartFailed;
                }
            }
        }

        private static StartServiceStatus StartApplication()
        {
            string path = Path.Combine(CRMIIni.HomePath, ConsoleFileName);
            if (!File.Exists(path))
            {
                return StartServiceStatus.NotFound;
            }
            try
            {
                Process.Start(path);
                return StartServiceStatus.Success;
            }
            catch (Exception exception)
            {
                LANDETROLog.LogError("Failed to start {0}: {1}", path, exception.Message);
                return StartServiceStatus.StartFailed;
            }
        }
        #endregion

        #region Resume information
        private static string GetResumeFile()
        {
            return Path.Combine(GetDownloadFolder(), ResumeFileName);
        }

        private static void SaveResumeInfo(UpdaterResumeInfo info)
        {
            using (FileStream stream = File.Open(GetResumeFile(), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new BinaryFormatter().Serialize(stream, info);
            }
        }

        private static UpdaterResumeInfo LoadResumeInfo()
        {
            string file = GetResumeFile();
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    return (UpdaterResumeInfo)new BinaryFormatter().Deserialize(stream);
                }
            }
            catch (Exception exception)
            {
                LANDETROLog.LogError("Failed to read the resume information: {0}", exception.Message);
                return null;
            }
        }

        private static void DeleteResumeInfo()
        {
            string file = GetResumeFile();
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Writes flags the console and the service read (pairs of key and value) in one transaction.
        /// </summary>
        private static void SetUpdateFlags(params string[] keysAndValues)
        {
            Updates updates = new Updates();
            updates.Begin();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                updates.SetProperty(keysAndValues[i], keysAndValues[i + 1]);
            }
            updates.Commit();
        }

        private void SetBusy(bool isBusy, string text)
        {
            busy = isBusy;
            progressBar.Visible = isBusy;
            if (isBusy || text.Length > 0)
            {
                lblStatus.Text = text;
            }
        }

        private void RunInBackground(ThreadStart work)
        {
            Thread thread = new Thread(delegate()
            {
                try
                {
                    work();
                }
                catch (Exception exception)
                {
                    LANDETROLog.LogError("Update failed: {0}", exception.Message);
                    BeginInvoke((MethodInvoker)delegate
                    {
                        SetBusy(false, string.Empty);
                        ExitCode = 1;
                        ShowMessage(exception.Message, Resources.ShowMessageExceptionCaption, MessageBoxIcon.Error);
                        Finish();
                    });
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Logs a message and shows it unless the run is silent.
        /// </summary>
        private void ShowMessage(string text, string caption, MessageBoxIcon icon)
        {
            if (icon == MessageBoxIcon.Error)
            {
                LANDETROLog.LogError("{0}: {1}", caption, text);
            }
            else
            {
                LANDETROLog.LogInfo("{0}: {1}", caption, text);
            }
            if (!options.NoUI)
            {
                MessageBox.Show(this, text, caption, MessageBoxButtons.OK, icon);
            }
        }

        /// <summary>
        /// The message of a module that did not stop: texts named after the target and the status
        /// (ServiceStopFailedText, ApplicationCannotStopCaption, ...). A silent run cancels.
        /// </summary>
        private DialogResult ShowStopMessage(StopTarget target, StopServiceStatus status, string name, MessageBoxButtons buttons)
        {
            string prefix = target == StopTarget.Platform ? "System" : target.ToString();
            string text = Resources.ResourceManager.GetString(prefix + status + "Text", Resources.Culture);
            string caption = Resources.ResourceManager.GetString(prefix + status + "Caption", Resources.Culture);
            text = string.Format(CultureInfo.CurrentCulture, text ?? status.ToString(), name);
            LANDETROLog.LogWarning("{0}: {1}", caption, text);
            if (options.NoUI)
            {
                return DialogResult.Cancel;
            }
            return MessageBox.Show(this, text, caption, buttons, MessageBoxIcon.Warning);
        }
        #endregion

        #region Event handlers
        private void btnCheck_Click(object sender, EventArgs e)
        {
            CheckForUpdates();
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            List<Update> updates = GetCheckedUpdates();
            if (updates.Count > 0)
            {
                InstallUpdates(updates);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Updates that are not optional stay chosen.
        /// </summary>
        private void lvUpdates_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            UpdateListItemAdapter adapter = lvUpdates.Items[e.Index].Tag as UpdateListItemAdapter;
            if (adapter != null && !adapter.AdaptedObject.Optional)
            {
                e.NewValue = CheckState.Checked;
            }
        }
        #endregion
    }
}
