/*
 * Dialog with a progress bar that runs as an endless marquee or a 0–100 block bar, a Cancel button
 * and a branded title.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ESECCrmi;

namespace CommonUtils {
	public class WaitForm : Form {
		private IContainer components;
		private ProgressBar progressBar;
		private Button btnCancel;
		private Label label1;
		private bool isMarquee = true;

		public WaitForm(bool isMarquee) {
			InitializeComponent();
			this.isMarquee = isMarquee;
			this.progressBar.Style = (isMarquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks);
			this.Text = new ESECCrmi.Branding().GetProperty("ProductNameShort");
		}

		public void ChangeProgress(int newProgress) {
			// The range check comes before the marquee return, so out-of-range values throw in
			// both modes.
			if (newProgress < 0 || newProgress > 100)
				throw new ArgumentOutOfRangeException();
			// in marquee, nothing to show. just getting wait loops until itsg one, or it goes away.
			if (this.isMarquee == true) return;
			this.progressBar.Value = newProgress;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sizes and texts come from the form's resources. Because the Cancel button is the
		/// CancelButton, pressing Escape clicks it and returns DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof (WaitForm));
			progressBar = new ProgressBar();
			btnCancel = new Button();
			label1 = new Label();
			SuspendLayout();
			resources.ApplyResources(progressBar, "progressBar");
			progressBar.Name = "progressBar";
			btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			Controls.Add(label1);
			Controls.Add(btnCancel);
			Controls.Add(progressBar);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "WaitForm";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
