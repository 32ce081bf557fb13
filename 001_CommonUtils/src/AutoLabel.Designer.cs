namespace CommonUtils
{
    partial class AutoLabel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            this.SuspendLayout ();
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AutoLabel";
            this.Resize += new System.EventHandler (this.AutoLabel_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler (this.AutoLabel_Paint);
            this.ResumeLayout (false);
        }
    }
}
