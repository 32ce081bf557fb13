/*
 * Runs a database change as a modal progress dialog. On load it starts a background worker that
 * stops the product's Windows service, then checks, creates or upgrades the main database, then
 * does the same for a backup database named with a "Bkp" suffix, and finally restarts the service
 * if it had been running. Each step reports a StatusNotification through the worker's progress
 * event, and the UI thread turns it into label text, a log line, a tree node grouped by database
 * and a progress bar value. When an older main database cannot be upgraded, the worker finds a
 * free numbered name and waits while the UI thread asks the user to accept it, using lock-guarded
 * fields shared by both threads. The completion handler stores the outcome in Result, shows a
 * summary and closes the form when ChangeDBDialog is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConfigDatabase
{
    /// <summary>
    /// Callers pass the database settings to the constructor and may set ChangeDBDialog before
    /// showing the form; Result holds the outcome once the worker has finished.
    /// </summary>
    public class DChangeDatabase : Form
    {
        /// <summary>
        /// Holds the free numbered name found by CreateDifferentName; AskUserQuestion puts it into
        /// the question text, and Shown clears it.
        /// </summary>
        public string canditateDatabaseName = "";
        /// <summary>
        /// Handed to the worker as its argument in Load; the worker edits its DatabaseName in
        /// place, so after a run it no longer holds the name it came in with.
        /// </summary>
        private ESECDataProtocols.CheckDatabase checkDatabase;
        
        /// <summary>
        /// Outcome of the whole run, set only in the completion handler from the worker's boolean
        /// result.
        /// </summary>
        private bool result;

        /// <summary>
        /// Only tested for null: when set, completion shows a message box and closes the form; when
        /// null the form stays open.
        /// </summary>
        ChangeDBProperty changeDBDialog;
                
        /// <summary>
        /// Captured on the thread that builds the form, so the worker thread can be given the same
        /// UI culture for its resource lookups.
        /// </summary>
        private System.Globalization.CultureInfo mainCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
        
        /// <summary>
        /// Group nodes created lazily by GetParentNodes on the first main or backup status; null
        /// until then.
        /// </summary>
        TreeNode tvnMainDatabase = null;
        TreeNode tvnBackupDatabase = null;

        /// <summary>
        /// Version string last read by ChangeDatabase for an existing database; empty until a check
        /// succeeds, and used only to format the question.
        /// </summary>
        string databaseVersion = "";

        /// <summary>
        /// Guards userHasAnswered and questionNumber, which the worker thread and the UI thread
        /// both read and write.
        /// </summary>
        private object lockOpbject = new object();

        /// <summary>
        /// Cleared by the worker before it asks and set by AskUserQuestion on the UI thread; the
        /// worker polls it.
        /// </summary>
        private bool userHasAnswered = false;

        private int questionNumber = 0;

        /// <summary>
        /// Button the user picked in the rename question; it starts as OK so a run without a
        /// question is not treated as cancelled, and a Cancel suppresses the failure prompt in the
        /// completion handler.
        /// </summary>
        private DialogResult questionResult = DialogResult.OK;

        /// <summary>
        /// Question kinds for QuestionNumber; the single member has the value 0.
        /// </summary>
        public enum QuestionOptions
        {
            ProposeDifferentName
        }

        // Handles the service status
        private System.ServiceProcess.ServiceController serviceEngine = null;
        /// <summary>
        /// Set by StopService only when it found the service running or starting, so StartService
        /// restarts only a service this form stopped.
        /// </summary>
        private bool engineWasRunning = false;

        // Designer components
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.BackgroundWorker backgroundWorkerChangeDatabase;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TreeView tvStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ImageList imageList;
        
        /// <summary>
        /// Builds the controls, keeps the settings for Load, and looks up the service by its
        /// branded name; if that lookup throws, serviceEngine stays null and both service methods
        /// return at once.
        /// </summary>
        public DChangeDatabase(ESECDataProtocols.CheckDatabase checkDb)
        {
            this.InitializeComponent();

            checkDatabase = checkDb;

            ESECCrmi.Branding productData = new ESECCrmi.Branding();

            try
            {
                serviceEngine = new System.ServiceProcess.ServiceController(productData.GetProperty("ServiceName"));
            }
            catch
            {
                serviceEngine = null;
            }

        }

        public ChangeDBProperty ChangeDBDialog
        {
            get
            {
                return changeDBDialog;
            }

            set
            {
                changeDBDialog = value;
            }
        }

        /// <summary>
        /// Read after the dialog closes; false until the worker completes.
        /// </summary>
        public bool Result
        {
            get
            {
                return result;
            }

            set
            {
                result = value;
            }
        }


        /// <summary>
        /// Gets the formated product database version.
        /// </summary>
        /// <returns></returns>
        private string GetFormateDatabaseVersion()
        {
            // An empty version means no existing database was read, so the question shows an empty
            // version.
            if (databaseVersion.Length == 0)
            {
                return "";
            }

            // A version without a dot is read as two characters, so "42" becomes "4.2"; one that
            // has a dot, such as "3.0", is returned unchanged.
            string dbver = databaseVersion.Contains(".") ? databaseVersion : databaseVersion[0] + "." + databaseVersion[1];

            return dbver;
        }

        #region BackgroundWorkers & DBButtonProgressIndicator & PictureChanger & ExternalLogEvent events

        /// <summary>
        /// Handles the DoWork event of the backgroundWorkerChangeDatabase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private void backgroundWorkerChangeDatabase_DoWork(
            object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Gives the worker thread a copy of the captured UI culture, so resource strings
            // looked up here match the language of the form.
            System.Threading.Thread.CurrentThread.CurrentUICulture = mainCultureInfo.Clone() as System.Globalization.CultureInfo;
            
            // The service is stopped before any database work and started again at the end of this
            // method, whatever the outcome.
            StopService();

            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    "Change main database...");

            // Populate main database
            bool mainDbSuccess = ChangeDatabase(
                e.Argument as ESECDataProtocols.CheckDatabase, false, true);

            // The backup database is processed only when the main one succeeded; otherwise the
            // worker result is false straight away.
            if (mainDbSuccess)
            {
                //Upadte backup database
                GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                        "Change backup database...");

                // This is the same object that was passed in, so appending "Bkp" changes the
                // caller's settings; any numbered name CreateDifferentName chose is kept, e.g.
                // "Main" replaced by "Main1" gives a backup named "Main1Bkp".
                ESECDataProtocols.CheckDatabase checkBkpDatabase = e.Argument as ESECDataProtocols.CheckDatabase;
                checkBkpDatabase.DatabaseName = checkBkpDatabase.DatabaseName + "Bkp";

                // For the backup, isBackup is true and promptUser is false, so no question is
                // asked and its progress is shifted into the upper half of the bar.
                e.Result = ChangeDatabase(
                    checkBkpDatabase, true, false);
            }
            else
            {
                e.Result = false;
            }

            // Reached on every path, since ChangeDatabase catches its own exceptions; StartService
            // also sends the final progress of 100.
            StartService();
        }


        /// <summary>
        /// Gets or sets a value indicating whether [user has answered].
        /// </summary>
        /// <value><c>true</c> if [user has answered]; otherwise, <c>false</c>.</value>
        public bool UserHasAnswered
        {
            get
            {
                lock (lockOpbject)
                {
                    return userHasAnswered;
                }
            }
            set
            {
                lock (lockOpbject)
                {
                    userHasAnswered = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the question number.
        /// </summary>
        /// <value>The question number.</value>
        public int QuestionNumber
        {
            get
            {
                lock (lockOpbject)
                {
                    return questionNumber;
                }
            }
            set
            {
                lock (lockOpbject)
                {
                    questionNumber = value;
                }
            }
        }

        /// <summary>
        /// Signature used to marshal AskUserQuestion onto the UI thread with Invoke.
        /// </summary>
        private delegate void InvokeFromThread();

        /// <summary>
        /// Asks the user question.
        /// </summary>
        private void AskUserQuestion()
        {
            // The message names the product, the formatted version of the existing database and
            // the candidate name, and offers OK or Cancel.
            if (QuestionNumber == (int)QuestionOptions.ProposeDifferentName)
            {
                questionResult = CommonUtils.MsgBox.Show(
                    string.Format(Properties.Resources.QuestionAlternateName
                        .Replace("[PRODUCT_NAME]", (new ESECCrmi.Branding()).GetProperty("ProductNameShort")), GetFormateDatabaseVersion(), canditateDatabaseName),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                // Set only after the message box returns, which releases the worker's polling loop
                // in CreateDifferentName.
                UserHasAnswered = true;
            }
        }

        /// <summary>
        /// Checks one database and brings it to a usable state, returning true on success. A
        /// missing database is created; an existing one whose version reads "4.2" is accepted; any
        /// other version is upgraded unless it is "3.0", and when promptUser is true and no upgrade
        /// succeeded, a new numbered database is offered. Failure paths report an error status at
        /// progress 100, and exceptions are caught, reported and logged so the worker carries on.
        /// </summary>
        private bool ChangeDatabase(
            ESECDataProtocols.MaintenanceDPBase dbCheck, bool isBackup, bool promptUser)
        {
            bool success = false;

            try
            {
                GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info, ">>");
                //Get db plugin
                ESECDbOperations.DatabaseManager plugin = new ESECDbOperations.DatabaseManager();

                // Now check and see what the return code was.
                backgroundWorkerChangeDatabase.ReportProgress(
                    10,
                    new StatusNotification(Properties.Resources.ChangeDBCheckDatabaseExists, StatusType.Run, isBackup));
                string dbversion = "";
                // The ref argument receives the version of an existing database, and the return
                // code selects which branch runs.
                ESECDbOperations.returnCodes result = plugin.CheckDatabase(dbCheck, true, ref dbversion);

                if (result == ESECDbOperations.returnCodes.DatabaseDoesNotExist)
                {
                    backgroundWorkerChangeDatabase.ReportProgress(
                        20,
                        new StatusNotification(Properties.Resources.ChangeDBDatabaseDoesntExist, StatusType.Warning, isBackup));

                    //Create db
                    backgroundWorkerChangeDatabase.ReportProgress(
                        30,
                        new StatusNotification(Properties.Resources.ChangeDBCreatingDatabase, StatusType.Run, isBackup));

                    result = plugin.CreateDatabase(dbCheck);
                    if (result == ESECDbOperations.returnCodes.OK)
                    {
                        backgroundWorkerChangeDatabase.ReportProgress(
                            40,
                            new StatusNotification(Properties.Resources.ChangeDBDatabaseCreated, StatusType.Complete, isBackup));
                        success = true;
                    }
                    else
                    {
                        ReportError(result, isBackup, DBOperationType.Create);
                    }
                }
                else if (result == ESECDbOperations.returnCodes.OK)
                {
                    // save database version
                    databaseVersion = dbversion;

                    // The version is compared as an exact string; "4.2" is the only value that
                    // needs no change.
                    if (dbversion == "4.2")
                    {
                        backgroundWorkerChangeDatabase.ReportProgress(
                            40,
                            new StatusNotification(Properties.Resources.ChangeDBDatabaseExistCorrect, StatusType.Complete, isBackup));
                        success = true;
                    }
                    else // Update, Create, Use existing
                    {
                        backgroundWorkerChangeDatabase.ReportProgress(
                            20,
                            new StatusNotification(
                                Properties.Resources.ChangeDBDatabasePrevVersion
                                    .Replace("[PRODUCT_NAME]", (new ESECCrmi.Branding()).GetProperty("ProductNameShort")),// Back-end placeholder
                                StatusType.Complete, isBackup));

                        // In the two calls made from DoWork, either promptUser or isBackup is
                        // true, so the upgrade is tried for every other version except "3.0".
                        if (dbversion != "3.0" && (promptUser || isBackup))
                        {
                            success = UpdateExisting(plugin, dbCheck, isBackup);
                        }

                        // For the main database, a failed or skipped upgrade falls back to
                        // offering a new name. The backup has promptUser false, so it ends here
                        // with false, and for "3.0" no error status is added after the earlier
                        // notice.
                        if (!success)
                        {
                            if (promptUser)
                            {
                                success = CreateDifferentName(plugin, dbCheck, isBackup);
                            }
                        }
                    }
                }
                else if (result == ESECDbOperations.returnCodes.DifferentStructureDiscontinued)
                {
                    // Gets its own two-message report; neither an upgrade nor a new name is tried.
                    ReportError(ESECDbOperations.returnCodes.DifferentStructureDiscontinued,
                            isBackup, DBOperationType.Update, LocalErrorStates.DifferentStructureDiscontinued);
                }
                else
                {
                    ReportError(result, isBackup, DBOperationType.Check);
                }
            }
            catch (System.Exception ex)
            {
                // Reported at progress 100 with the generic error text; only the exception message
                // is logged.
                backgroundWorkerChangeDatabase.ReportProgress(
                    100,
                    new StatusNotification(Properties.Resources.ChangeDBErrorEncounter, StatusType.Error, isBackup));
                GfiLogging.GFILog.LogError( ex.Message);
            }

            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    "<< {0}", success);
            return success;
        }

        /// <summary>
        /// Creates the database with different name.
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="dbCheck">The db check.</param>
        /// <param name="isBackup">if set to <c>true</c> [is backup].</param>
        /// <returns></returns>
        private bool CreateDifferentName(ESECDbOperations.DatabaseManager plugin, ESECDataProtocols.MaintenanceDPBase dbCheck,
            bool isBackup)
        {
            // Finds the first unused numbered name, asks the user on the UI thread whether to
            // create it, and creates it if they agree; returns true only when the create succeeds.
            bool success = false;

            ESECDbOperations.returnCodes result = ESECDbOperations.returnCodes.OK;

            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    ">> CreateDifferentName");

            // The base name is kept so that each try appends its number to the original name and
            // not to the previous try.
            string currentDBName = dbCheck.DatabaseName;
            bool foundFreeDB = false;
            int i = 0;
            // Tries suffixes 1 to 999 in order: with "Main1" and "Main2" taken, the loop stops on
            // "Main3". The name tried last stays in dbCheck whether or not a free one was found.
            for ( i = 1; i < 1000; i++)
            {
                dbCheck.DatabaseName = currentDBName + i.ToString();

                // Any code other than DatabaseDoesNotExist, including a failed connection, is
                // treated as a taken name and the loop moves on.
                result = plugin.CheckIfDatabaseExists(dbCheck);

                // If the new name dont exist, then we are ok to hold this DB
                if (result == ESECDbOperations.returnCodes.DatabaseDoesNotExist)
                {
                    foundFreeDB = true;
                    break;
                }
                // else, go over and check the next database in line
            }

            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    "CreateDifferentName - 1");
            if (foundFreeDB)
            {
                GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                        "CreateDifferentName - 2");
                // Cleared before invoking so that the loop below cannot see an answer left over
                // from an earlier question.
                UserHasAnswered = false;
                QuestionNumber = (int)QuestionOptions.ProposeDifferentName;
                canditateDatabaseName = dbCheck.DatabaseName;
                //Open dialog for user answer
                InvokeFromThread openMessageDelegate = new InvokeFromThread(this.AskUserQuestion);
                // Invoke runs AskUserQuestion on the UI thread, which owns the form, and does not
                // return until that method has finished.
                this.Invoke(openMessageDelegate);

                // Polls the lock-guarded flag every 300 ms; AskUserQuestion sets it after the user
                // clicks.
                while (!UserHasAnswered)
                {
                    System.Threading.Thread.Sleep(300);
                }

                GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                        "CreateDifferentName - 3");
                // questionResult is written on the UI thread inside AskUserQuestion and read here
                // once the flag shows the answer is in.
                if (questionResult == DialogResult.OK)
                {
                    GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                            "CreateDifferentName - 4");
                    backgroundWorkerChangeDatabase.ReportProgress(
                        30,
                        new StatusNotification(Properties.Resources.ChangeDBCreatingDatabase, StatusType.Run, isBackup));
                    result = plugin.CreateDatabase(dbCheck);
                    if (result == ESECDbOperations.returnCodes.OK)
                    {
                        backgroundWorkerChangeDatabase.ReportProgress(
                            40,
                            new StatusNotification(Properties.Resources.ChangeDBDatabaseCreated, StatusType.Complete, isBackup));
                        success = true;
                    }
                    else
                    {
                        ReportError(result, isBackup, DBOperationType.Create);
                    }
                }
                else
                {
                    // A Cancel is reported as a user cancellation, and questionResult stays
                    // Cancel, so the completion handler skips its help prompt.
                    ReportError(result, isBackup, DBOperationType.Create, LocalErrorStates.UserHasCancelled);
                }
            }
            else
            {
                // When all 999 names are taken, no question is asked and the user-cancelled status
                // is reported.
                ReportError(result, isBackup, DBOperationType.Create, LocalErrorStates.UserHasCancelled);
            }

            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                        "<< CreateDifferentName {0}", success);
            return success;
        }

        /// <summary>
        /// Updates the existing database.
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="dbCheck">The db check.</param>
        /// <param name="isBackup">if set to <c>true</c> [is backup].</param>
        /// <returns></returns>
        private bool UpdateExisting(
            ESECDbOperations.DatabaseManager plugin, 
            ESECDataProtocols.MaintenanceDPBase dbCheck, bool isBackup)
        {
            bool success = false;
            ESECDbOperations.returnCodes result = ESECDbOperations.returnCodes.OK;

            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    ">> UpdateExisting");
            // Update
            backgroundWorkerChangeDatabase.ReportProgress(
                30,
                new StatusNotification(Properties.Resources.ChangeDBUpdatingDatabase, StatusType.Run, isBackup));

            // Runs the upgrade on the database named in dbCheck; OK is the only success code, and
            // any other code goes to ReportError as an Update failure, so FailedToCreate is shown
            // with the update-failure text.
            result = plugin.UpdateDatabase(dbCheck);
        
            if (result == ESECDbOperations.returnCodes.OK)
            {
                backgroundWorkerChangeDatabase.ReportProgress(
                    40,
                    new StatusNotification(Properties.Resources.ChangeDBDatabaseUpdated, StatusType.Complete, isBackup));
                success = true;
            }
            else
            {
                ReportError(result, isBackup, DBOperationType.Update);
            }
            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    "<< UpdateExisting {0}", success);
            return success;
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the backgroundWorkerChangeDatabase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void backgroundWorkerChangeDatabase_RunWorkerCompleted(
            object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // DoWork stores a bool on both of its branches, and that value becomes the dialog's
            // Result.
            Result = ((bool)e.Result);

            // Fills the bar even if the last progress report was lower.
            this.progressBar.Value = 100;

            if (Result)
            {
                lblStatus.Text = Properties.Resources.ChangeDBCompletedSuccessfully;

                // Message boxes and the automatic close happen only when ChangeDBDialog is set.
                if (ChangeDBDialog != null)
                {
                    CommonUtils.MsgBox.Show(this, Properties.Resources.ChangeDBDatabaseChangedSuccessfully,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                lblStatus.Text = Properties.Resources.ChangeDBCompletedWithErrors;

                // Skipped when the user cancelled the rename question; a Yes opens a help article
                // in the default browser.
                if (ChangeDBDialog != null && questionResult != DialogResult.Cancel)
                {
                    if (CommonUtils.MsgBox.Show(this, string.Format(
                        Properties.Resources.ChangeDBFailedToChangeTheDatabase, "\n\n"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(
                             "http://kb.vendor.example/articles/Error-Failed-to-connect-to-database-when-attempting-to-connect-to-SQL-database");
                    }
                }
            }

            if (ChangeDBDialog != null)
            {
                // Close goes through here because FormClosing only cancels while the worker is
                // busy, and the worker is no longer busy when this handler runs.
                Close();
            }

        }

        private delegate void SaveDbSettingsDelegate();

        /// <summary>
        /// Handles the ProgressChanged event of the backgroundWorkerChangeDatabase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void backgroundWorkerChangeDatabase_ProgressChanged(
            object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // A null state comes only from StartService when no restart was needed, and it just
            // sets the bar.
            if (e.UserState != null)
            {
                StatusNotification status = e.UserState as StatusNotification;

                // Display the message
                if (status.Type == StatusType.Run)
                {
                    lblStatus.Text = status.Message;
                }

                // Log the message
                GfiLogging.GFILog.LogInfo(
                        ( status.IsBackupDatabase ? "BackupDatabase: ": "MainDatabase: ") + status.Message);

                // Update treeview
                TreeNodeCollection tvCollection = GetParentNodes(status);

                // Each status becomes a new node; selecting it and making it visible keeps the
                // latest line in view.
                TreeNode tvNode = tvCollection.Add(status.Message);
                tvNode.ImageIndex = GetImageIndex(status);
                tvNode.SelectedImageIndex = tvNode.ImageIndex;
                tvNode.EnsureVisible();
                tvStatus.SelectedNode = tvNode;
                if (tvNode.Parent != null)
                {
                    tvNode.Parent.Expand();
                }

                // Update status
                this.progressBar.Value = Math.Min(100, e.ProgressPercentage + (status.IsBackupDatabase ? 50 : 0));
            }
            else
            {
                this.progressBar.Value = e.ProgressPercentage;
            }
        }


        /// <summary>
        /// Gets the parent nodes.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        private TreeNodeCollection GetParentNodes(StatusNotification status)
        {
            // Service-level statuses go at the root; all others go under one group node per
            // database, created on first use with image 4.
            TreeNodeCollection tvParentCollection = tvStatus.Nodes;
            if (!status.IsMainStatus)
            {
                if (!status.IsBackupDatabase)
                {
                    if (tvnMainDatabase == null)
                    {
                        tvnMainDatabase = tvStatus.Nodes.Add(Properties.Resources.ChangeDBMainDatabase);
                        tvnMainDatabase.ImageIndex = 4;
                        tvnMainDatabase.SelectedImageIndex = 4;
                    }
                    tvParentCollection = tvnMainDatabase.Nodes;
                }
                else
                {
                    if (tvnBackupDatabase == null)
                    {
                        tvnBackupDatabase = tvStatus.Nodes.Add(Properties.Resources.ChangeDBBackupDatabase);
                        tvnBackupDatabase.ImageIndex = 4;
                        tvnBackupDatabase.SelectedImageIndex = 4;
                    }
                    tvParentCollection = tvnBackupDatabase.Nodes;
                }
            }

            return tvParentCollection;
        }

        /// <summary>
        /// Gets the image index by message type.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        private int GetImageIndex(StatusNotification status)
        {
            // Indexes follow the image list order set in InitializeComponent: 0 run arrow, 1
            // check, 2 error and 4 the database icon; Warning uses 3.
            switch (status.Type)
            {
                case StatusType.Complete:
                    return 1;
                case StatusType.Error:
                    return 2;
                case StatusType.Run:
                    return 0;
                case StatusType.Warning:
                    return 3;
                default:
                    // Reached only by a value outside the four members.
                    return -1;
            }
        }


        /// <summary>
        /// Local database error state descriptions
        /// </summary>
        enum LocalErrorStates
        { 
            /// <summary>
            /// NotSet routes ReportError to the return-code switch; the other values choose a fixed
            /// message whatever the return code.
            /// </summary>
            NotSet = 0,
            UserHasCancelled = 1,
            DifferentStructureDiscontinued
        }

        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="errorType">Type of the error.</param>
        /// <returns></returns>
        private bool ReportError(ESECDbOperations.returnCodes errorType, bool isBackup, DBOperationType opType)
        {
            // Overload without a local state, so the message comes from the return code.
            return ReportError(errorType, isBackup, opType, LocalErrorStates.NotSet);
        }

        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="errorType">Type of the error.</param>
        /// <param name="isBackup">if set to <c>true</c> [is backup].</param>
        /// <returns></returns>
        private bool ReportError(
            ESECDbOperations.returnCodes errorType, bool isBackup, DBOperationType opType, LocalErrorStates localErrors)
        {
            // Returns false on every path, and the callers here ignore the value; each branch
            // posts an Error status at progress 100.
            if (localErrors == LocalErrorStates.NotSet)
            {
                switch (errorType)
                {
                    case ESECDbOperations.returnCodes.FailedToConnect:
                        backgroundWorkerChangeDatabase.ReportProgress(
                            100,
                            new StatusNotification(Properties.Resources.ChangeDBFailedToConnect, StatusType.Error, isBackup));
                        return false;
                    // Create
                    case ESECDbOperations.returnCodes.FailedToCreate:
                        // FailedToCreate is worded by the operation: create or update failure
                        // text, and for a Check it falls through to the generic text with the code
                        // name appended, as in "(FailedToCreate)".
                        if(opType == DBOperationType.Create)
                        {
                            backgroundWorkerChangeDatabase.ReportProgress(
                                100,
                                new StatusNotification(Properties.Resources.ChangeDBFailedToCreate, StatusType.Error, isBackup));
                            return false;
                        }
                        else if (opType == DBOperationType.Update)
                        {
                            backgroundWorkerChangeDatabase.ReportProgress(
                                100,
                                new StatusNotification(Properties.Resources.ChangeDBFailedToUpdate, StatusType.Error, isBackup));
                            return false;
                        }

                        backgroundWorkerChangeDatabase.ReportProgress(
                            100,
                            new StatusNotification(Properties.Resources.ChangeDBErrorEncounter + " (" + errorType.ToString() + ")", StatusType.Error, isBackup));
                        return false;
                    default:
                        backgroundWorkerChangeDatabase.ReportProgress(
                            100,
                            new StatusNotification(Properties.Resources.ChangeDBErrorEncounter + " (" + errorType.ToString() + ")", StatusType.Error, isBackup));
                        return false;
                }
            }
            else
            {
                switch (localErrors)
                {
                    case LocalErrorStates.UserHasCancelled:
                        backgroundWorkerChangeDatabase.ReportProgress(
                            100,
                            new StatusNotification(Properties.Resources.ChangeDBFailedUserCancelled, StatusType.Error, isBackup));
                        return false;
                    case LocalErrorStates.DifferentStructureDiscontinued:
                        backgroundWorkerChangeDatabase.ReportProgress(
                            100,
                            new StatusNotification(Properties.Resources.ChangeDBDatabaseExistsIncorrect, StatusType.Error, isBackup));
                        // Two separate nodes are added, one for the wrong structure and one
                        // stating that it will not be upgraded.
                        backgroundWorkerChangeDatabase.ReportProgress(
                            100,
                            new StatusNotification(Properties.Resources.ChangeDBFailedWillnotUpgrade, StatusType.Error, isBackup));
                        return false;
                }
            }
            // Reached only for a local state that has no case above.
            return false;
        }

        #endregion BackgroundWorkers events

        #region Service control

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            // Null when the service lookup failed in the constructor; nothing is then stopped or
            // restarted.
            if (this.serviceEngine == null)
            {
                return;
            }

            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    "Stopping service (if started)...");

            try
            {
                // Check whether the service is running
                serviceEngine.Refresh();

                // StartPending counts as running, so a service that is still starting is also
                // stopped and later restarted.
                bool isRunning = this.serviceEngine.Status == System.ServiceProcess.ServiceControllerStatus.Running
                    || this.serviceEngine.Status == System.ServiceProcess.ServiceControllerStatus.StartPending;

                if (isRunning)
                {
                    this.engineWasRunning = true;
                    backgroundWorkerChangeDatabase.ReportProgress(
                        0,
                        new StatusNotification(Properties.Resources.ChangeDBStoppingService, StatusType.Run));

                    this.serviceEngine.Stop();
                }

                // Need to refresh
                serviceEngine.Refresh();

                // Wait for the service to stop
                while (this.serviceEngine.Status == System.ServiceProcess.ServiceControllerStatus.StopPending)
                {
                    // Polls every 500 ms, with no time limit, until the status leaves StopPending.
                    System.Threading.Thread.Sleep(500);

                    serviceEngine.Refresh();
                }

                // Reported even when the service was not running, so the tree always shows a
                // stopped line once the checks succeed.
                backgroundWorkerChangeDatabase.ReportProgress(
                    10,
                    new StatusNotification(Properties.Resources.ChangeDBServiceStopped, StatusType.Complete));
            }
            catch (Exception ex)
            {
                // NOTE: this happens when the product is installed programmatically
                GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Error,
                        "Exception ({0}). Possible cause the service is not installed properly.", ex.Message);
            }

            // Written after the catch as well, so it appears in the log even when an exception was
            // logged.
            GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                    "Service stopped.");
        }

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void StartService()
        {
            if (this.serviceEngine == null)
            {
                return;
            }

            try
            {
                if (this.engineWasRunning)
                {
                    GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                            "Starting service...");

                    // Need to refresh
                    serviceEngine.Refresh();

                    // StopPending counts as stopped, so Start is also requested for a service that
                    // is still stopping.
                    bool isStopped = this.serviceEngine.Status == System.ServiceProcess.ServiceControllerStatus.Stopped
                        || this.serviceEngine.Status == System.ServiceProcess.ServiceControllerStatus.StopPending;

                    if (isStopped)
                    {
                        backgroundWorkerChangeDatabase.ReportProgress(
                            90,
                            new StatusNotification(Properties.Resources.ChangeDBStartingService, StatusType.Run));

                        // Start is not waited on; the started status is reported straight after
                        // the request.
                        this.serviceEngine.Start();

                        backgroundWorkerChangeDatabase.ReportProgress(
                            100,
                            new StatusNotification(Properties.Resources.ChangeDBServiceStarted, StatusType.Complete));
                    }

                    GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Info,
                            "Service started.");
                }
                else
                {
                    // Nothing to restart; the null-state progress just fills the bar.
                    backgroundWorkerChangeDatabase.ReportProgress(100, null);
                }
            }
            catch (Exception ex)
            {
                // NOTE: this happens when the product is installed programmatically
                GfiLogging.GFILog.LogEntry( GfiLogging.GFILogType.Error,
                        "Exception ({0}). Possible cause the service is not installed properly.", ex.Message);
            }
        }


        #endregion Service control

        #region DChangeDatabase form events

        /// <summary>
        /// Handles the Load event of the DChangeDatabase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DChangeDatabase_Load(object sender, EventArgs e)
        {
            // The form's settings object becomes the worker argument, so the worker changes this
            // same instance.
            backgroundWorkerChangeDatabase.RunWorkerAsync(checkDatabase);
        }


        /// <summary>
        /// Handles the FormClosing event of the DChangeDatabase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void DChangeDatabase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Dont allow the user to close the dialog if the update work is being carried
            e.Cancel = backgroundWorkerChangeDatabase.IsBusy;
        }


        /// <summary>
        /// Resets the question state each time the form is shown, so a Cancel from an earlier
        /// showing does not hide the failure prompt.
        /// </summary>
        private void DChangeDatabase_Shown(object sender, EventArgs e)
        {
            canditateDatabaseName = "";
            questionResult = DialogResult.OK;
        }


        #endregion DChangeDatabase form events

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container's components are disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: turns on progress reporting, which every ReportProgress call
        /// needs, wires the worker's three events and the form's Load, Shown and FormClosing
        /// handlers, and fills the image list in the order GetImageIndex relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DChangeDatabase));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.backgroundWorkerChangeDatabase = new System.ComponentModel.BackgroundWorker();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tvStatus = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = Properties.Resources.db32;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AccessibleDescription = null;
            this.lblStatus.AccessibleName = null;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Font = null;
            this.lblStatus.Name = "lblStatus";
            // 
            // backgroundWorkerChangeDatabase
            // 
            this.backgroundWorkerChangeDatabase.WorkerReportsProgress = true;
            this.backgroundWorkerChangeDatabase.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerChangeDatabase_DoWork);
            this.backgroundWorkerChangeDatabase.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerChangeDatabase_RunWorkerCompleted);
            this.backgroundWorkerChangeDatabase.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerChangeDatabase_ProgressChanged);
            // 
            // progressBar
            // 
            this.progressBar.AccessibleDescription = null;
            this.progressBar.AccessibleName = null;
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.BackgroundImage = null;
            this.progressBar.Font = null;
            this.progressBar.Name = "progressBar";
            // 
            // tvStatus
            // 
            this.tvStatus.AccessibleDescription = null;
            this.tvStatus.AccessibleName = null;
            resources.ApplyResources(this.tvStatus, "tvStatus");
            this.tvStatus.BackgroundImage = null;
            this.tvStatus.Font = null;
            this.tvStatus.ImageList = this.imageList;
            this.tvStatus.Name = "tvStatus";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "runarrow.ico");
            this.imageList.Images.SetKeyName(1, "check.ico");
            this.imageList.Images.SetKeyName(2, "error.ico");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "db16.ico");
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // DChangeDatabase
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tvStatus);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pictureBox1);
            this.Font = null;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DChangeDatabase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.DChangeDatabase_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DChangeDatabase_FormClosing);
            this.Load += new System.EventHandler(this.DChangeDatabase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Status Change Notificator

        /// <summary>
        /// GetImageIndex maps each member to an image explicitly, so reordering these values does
        /// not change the icons.
        /// </summary>
        private enum StatusType
        {
            Run = 0,
            Complete,
            Warning,
            Error
        }

        /// <summary>
        /// Progress payload passed from the worker to the UI thread in ReportProgress.
        /// </summary>
        private class StatusNotification
        {
            public string Message;     // actual status message to the user
            public StatusType Type; // message type
            public bool IsBackupDatabase; // is messsage for the backup database
            public bool IsMainStatus;   // is global message

            /// <summary>
            /// Per-database constructor: IsBackupDatabase picks the tree group and the progress
            /// offset.
            /// </summary>
            public StatusNotification(string message, StatusType type, bool isBackup)
            {
                this.Message = message;
                this.Type = type;
                this.IsBackupDatabase = isBackup;
                this.IsMainStatus = false;
            }

            /// <summary>
            /// Service-level constructor: IsBackupDatabase stays false and IsMainStatus is true, so
            /// the node goes at the root and the progress gets no backup offset.
            /// </summary>
            public StatusNotification(string message, StatusType type)
            {
                this.Message = message;
                this.Type = type;
                this.IsMainStatus = true;
            }
        }
       
        #endregion Status Change Notificator
    }
}
