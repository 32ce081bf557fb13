/*
 * Collects debug logs from the computer given through the Computer, User and Password setters,
 * which must be set before the dialog loads. Load starts the background worker; the task's status
 * events pass through ReportProgress to the UI thread, where each message key becomes display text
 * and is kept as lastMessage. When the worker ends, that message is shown and the dialog closes
 * with OK or Cancel, depending on the task's result.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CommonUtils;
using Deployment;
using ESECCrmi;
using GfiLogging;
using System.Threading;
using System.Globalization;

namespace StatusAgents
{
	public partial class DCollectDebugLogs : Form
	{
		private string computer;
		private string user;
		private string password;
		private string lastMessage;
		/// <summary>
		/// Captured on the UI thread when the form is built, so the worker thread can use the same
		/// UI language.
		/// </summary>
		private CultureInfo mainCultureInfo = Thread.CurrentThread.CurrentUICulture;

		#region Task variables.
		private DebugingTask task = null;
		#endregion

		#region Constructor.
		public DCollectDebugLogs()
		{
			InitializeComponent();
		}
		#endregion

		#region Control property

		public string Computer
		{
			set
			{
				computer = value;
			}
		}

		public string User
		{
			set
			{
				user = value;
			}
		}
		public string Password
		{
			set
			{
				password = value;
			}
		}

		#endregion

		#region Event handling.
		private void bgworkerCollectLogs_DoWork(object sender, DoWorkEventArgs e)
		{
			GFILog.LogInfo(">> Start collection logs...");
			try
			{

				// The worker thread starts with its own culture; copying the UI one makes resource
				// lookups made during the task use the same language.
				Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();

				task = new DebugingTask();
				task.StatusChanged += new DebugingTask.StatusDelegate(task_StatusChanged);
				// The second argument is true when no user was given, e.g. an empty User gives
				// true.
				task.ExecuteTask(computer, string.IsNullOrEmpty(user), user, password);
			}
			catch (Exception ex)
			{
				// The error is only logged, so RunWorkerCompleted still runs and decides by
				// task.IsSuccessfull.
				GFILog.LogError(ex.Message);
			}
			GFILog.LogInfo("<<");
		}

		private void task_StatusChanged(DeploymentHistory.StatusType type, int progress, string message)
		{
			// Raised on the worker thread; ReportProgress hands the progress and message to
			// ProgressChanged on the UI thread. The status type is not passed on.
			bgworkerCollectLogs.ReportProgress(progress, message);
		}

		/// <summary>
		///  Handle progess changed event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bgworkerCollectLogs_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			pbProgress.Value = e.ProgressPercentage;
			lblStatus.Text = FormatMessage((string)e.UserState);
			lastMessage = lblStatus.Text;
		}

		/// <summary>
		/// Hanlde worker completed event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bgworkerCollectLogs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// cancelled: the dialog was closed while the task ran
			if (!this.Visible)
				return;
			btnCancel.Text = Properties.Resources.OK;
			if (task.IsSuccessfull)
			{
				MsgBox.Show(lastMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				MsgBox.Show(lastMessage, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.DialogResult = DialogResult.Cancel;
			}
			Close();
		}
		#endregion

		#region Utility methods.
		/// <summary>
		/// Format messge from resource file before show them.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		private string FormatMessage(string message)
		{
			string resultMessage = "";

			// Split always yields at least one part: the first is a resource key and the rest are
			// format arguments, e.g. "Key|PC1" formats the "Key" resource with {0} = "PC1".
			string[] parameters = message.Split("|".ToCharArray());
			if (parameters.Length == 1)
			{
				resultMessage = Properties.Resources.ResourceManager.GetString(parameters[0]);
			}
			else if (parameters.Length > 1)
			{
				object[] paramObject = new object[parameters.Length - 1];
				for (int i = 1; i < parameters.Length; i++)
				{
					paramObject[i - 1] = parameters[i];
				}
				// An unknown key with arguments is used as the format string itself.
				resultMessage = String.Format(Properties.Resources.ResourceManager.GetString(parameters[0]) ?? parameters[0], paramObject);
			}
			// an unknown key, or the empty one of a timeout, is shown as it came
			if (resultMessage == null)
				resultMessage = message;

			// replace [PRODUCT_NAME]
			Branding brand = new Branding();
			resultMessage = resultMessage.Replace("[PRODUCT_NAME]", brand.GetProperty("ProductNameShort"));

			return resultMessage;
		}

		/// <summary>
		/// Handle form load event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DCollectDebugLogs_Load(object sender, EventArgs e)
		{
			// Pressing Esc now acts like a click on this button.
			CancelButton = btnCancel;
			bgworkerCollectLogs.RunWorkerAsync();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (bgworkerCollectLogs.IsBusy)
			{
				// Closes the dialog at once without stopping the worker; RunWorkerCompleted then
				// sees the form hidden and returns early.
				this.DialogResult = DialogResult.Cancel;
			}
			else
			{
				this.DialogResult = DialogResult.OK;
			}
		}
		#endregion
	}
}
