using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils.Wizard
{
    /// <summary>
    /// A wizard: its pages are shown one at a time, with Back, Next (Finish on the last page or
    /// on a finish page) and Cancel. Next raises the page's ValidatingContent, then its
    /// CloseFromNext, whose handlers may choose another page, then the ShowFromNext of the page
    /// shown; Back goes to the page visited before and raises its ShowFromBack. Finish closes the
    /// form with DialogResult.OK, Cancel with DialogResult.Cancel. In extended mode a panel on
    /// the left lists the titles of the pages, and a header shows the page's title and the
    /// wizard's description.
    /// </summary>
    public class Wizard : UserControl
    {
        #region Public Members

        /// <summary>
        /// The Next button, also the Finish button on the last page.
        /// </summary>
        public Button btnNext;

        #endregion

        #region Private Members

        private Button btnBack;
        private Button btnCancel;
        private Panel buttonBar;
        private Label buttonBarLine;
        private WizardHeader header;
        private WizardNavigationPanel navigationPanel;

        private readonly List<WizardPage> pages = new List<WizardPage>();
        private readonly List<WizardPage> history = new List<WizardPage>();
        private WizardPage currentPage;
        private string description = "";
        private Image image;
        private bool isExtendedMode;
        private Color selectedTitleColor = Color.RoyalBlue;
        private bool nextEnabled = true;
        private bool backEnabled;
        private bool cancelEnabled = true;
        private bool finishEnabled = true;
        private bool syncingPages;

        #endregion

        #region Constructor

        public Wizard()
        {
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnCancel = new Button();
            this.buttonBar = new Panel();
            this.buttonBarLine = new Label();
            this.header = new WizardHeader(this);
            this.navigationPanel = new WizardNavigationPanel(this);
            this.SuspendLayout();

            this.btnBack.Text = "< &Back";
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(75, 23);
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new EventHandler(btnBack_Click);

            this.btnNext.Text = "&Next >";
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new EventHandler(btnNext_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(btnCancel_Click);

            this.buttonBarLine.BorderStyle = BorderStyle.Fixed3D;
            this.buttonBarLine.Dock = DockStyle.Top;
            this.buttonBarLine.Height = 2;

            this.buttonBar.Dock = DockStyle.Bottom;
            this.buttonBar.Height = 44;
            this.buttonBar.Name = "buttonBar";
            this.buttonBar.Controls.Add(this.buttonBarLine);
            this.buttonBar.Controls.Add(this.btnBack);
            this.buttonBar.Controls.Add(this.btnNext);
            this.buttonBar.Controls.Add(this.btnCancel);
            this.buttonBar.Layout += new LayoutEventHandler(buttonBar_Layout);

            this.header.Visible = false;
            this.navigationPanel.Visible = false;

            this.Controls.Add(this.header);
            this.Controls.Add(this.navigationPanel);
            this.Controls.Add(this.buttonBar);
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(false);
            UpdateButtons();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The pages, in the order Next goes through them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<WizardPage> Pages
        {
            get { return pages; }
        }

        /// <summary>
        /// The page shown.
        /// </summary>
        [Browsable(false)]
        public WizardPage Page
        {
            get
            {
                EnsureCurrentPage();
                return currentPage;
            }
        }

        [DefaultValue(true)]
        public bool NextEnabled
        {
            get { return nextEnabled; }
            set
            {
                nextEnabled = value;
                btnNext.Enabled = value;
            }
        }

        [DefaultValue(false)]
        public bool BackEnabled
        {
            get { return backEnabled; }
            set
            {
                backEnabled = value;
                btnBack.Enabled = value;
            }
        }

        [DefaultValue(true)]
        public bool CancelEnabled
        {
            get { return cancelEnabled; }
            set
            {
                cancelEnabled = value;
                btnCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Enables Finish, which is the Next button on the last page and on a finish page.
        /// </summary>
        [DefaultValue(true)]
        public bool FinishEnabled
        {
            get { return finishEnabled; }
            set
            {
                finishEnabled = value;
                if (IsFinal(Page))
                    btnNext.Enabled = value;
            }
        }

        /// <summary>
        /// Text shown under the page's title in extended mode.
        /// </summary>
        [DefaultValue("")]
        public string Description
        {
            get { return description; }
            set
            {
                description = value ?? "";
                header.Invalidate();
            }
        }

        /// <summary>
        /// Image shown above the titles of the pages in extended mode.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                navigationPanel.Invalidate();
            }
        }

        /// <summary>
        /// True to show the titles of the pages on the left and a header above the page.
        /// </summary>
        [DefaultValue(false)]
        public bool IsExtendedMode
        {
            get { return isExtendedMode; }
            set
            {
                isExtendedMode = value;
                header.Visible = value;
                navigationPanel.Visible = value;
            }
        }

        /// <summary>
        /// Width of the panel of titles.
        /// </summary>
        public int NavigationPanelWidth
        {
            get { return navigationPanel.Width; }
            set { navigationPanel.Width = value; }
        }

        /// <summary>
        /// Colour of the title of the page shown.
        /// </summary>
        public Color SelectedTitleColor
        {
            get { return selectedTitleColor; }
            set
            {
                selectedTitleColor = value;
                navigationPanel.Invalidate();
            }
        }

        /// <summary>
        /// The panel of titles.
        /// </summary>
        [Browsable(false)]
        public WizardNavigationPanel NavigationPanel
        {
            get { return navigationPanel; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Goes forward to the page and raises its ShowFromNext.
        /// </summary>
        public void NextTo(WizardPage page)
        {
            WizardPage current = Page;
            if (current != null && current != page)
                history.Add(current);
            ShowPage(page);
            page.RaiseShowFromNext();
        }

        /// <summary>
        /// Goes back to the page and raises its ShowFromBack.
        /// </summary>
        public void BackTo(WizardPage page)
        {
            int index = history.LastIndexOf(page);
            if (index >= 0)
                history.RemoveRange(index, history.Count - index);
            ShowPage(page);
            page.RaiseShowFromBack();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets the buttons for the page shown.
        /// </summary>
        internal void UpdateButtons()
        {
            WizardPage page = Page;
            bool final = IsFinal(page);
            btnNext.Text = final ? "&Finish" : "&Next >";
            BackEnabled = history.Count > 0;
            nextEnabled = true;
            finishEnabled = true;
            btnNext.Enabled = page != null;
            CancelEnabled = true;
        }

        /// <summary>
        /// Goes to the page whose title was clicked.
        /// </summary>
        internal void SelectPageFromTitle(WizardPage page)
        {
            WizardPage current = Page;
            if (page == null || page == current || !page.CanClickTitle || !page.Enabled)
                return;

            if (pages.IndexOf(page) > pages.IndexOf(current))
            {
                if (current != null && !current.RaiseValidatingContent())
                    return;
                NextTo(page);
            }
            else
            {
                BackTo(page);
            }
        }

        /// <summary>
        /// The pages listed in the panel of titles.
        /// </summary>
        internal List<WizardPage> GetTitledPages()
        {
            return pages.FindAll(delegate(WizardPage p) { return p.Enabled; });
        }

        #endregion

        #region Navigation

        private bool IsFinal(WizardPage page)
        {
            return page != null && (page.IsFinishPage || GetNextPage(page) == null);
        }

        /// <summary>
        /// The first enabled page after the page, or null.
        /// </summary>
        private WizardPage GetNextPage(WizardPage page)
        {
            for (int i = pages.IndexOf(page) + 1; i < pages.Count; i++)
            {
                if (pages[i].Enabled)
                    return pages[i];
            }
            return null;
        }

        private void EnsureCurrentPage()
        {
            if (currentPage != null && pages.Contains(currentPage))
                return;
            currentPage = pages.Find(delegate(WizardPage p) { return p.Enabled; });
            if (currentPage == null && pages.Count > 0)
                currentPage = pages[0];
            if (currentPage != null)
                ShowPage(currentPage);
        }

        private void ShowPage(WizardPage page)
        {
            currentPage = page;
            SyncPages();
            UpdateButtons();
            header.Invalidate();
            navigationPanel.RefreshPages();
            navigationPanel.SelectTitle(page);
        }

        /// <summary>
        /// Shows the current page above the others, filling the space left by the bars.
        /// </summary>
        private void SyncPages()
        {
            if (syncingPages)
                return;
            syncingPages = true;
            try
            {
                foreach (Control control in Controls)
                {
                    WizardPage page = control as WizardPage;
                    if (page != null && page != currentPage)
                        page.Visible = false;
                }
                if (currentPage != null)
                {
                    if (!Controls.Contains(currentPage))
                        Controls.Add(currentPage);
                    currentPage.Wizard = this;
                    currentPage.Dock = DockStyle.Fill;
                    currentPage.Visible = true;
                    if (Controls.GetChildIndex(currentPage) != 0)
                        currentPage.BringToFront();
                }
            }
            finally
            {
                syncingPages = false;
            }
        }

        private void GoNext()
        {
            WizardPage current = Page;
            if (current == null || !current.RaiseValidatingContent())
                return;

            bool final = IsFinal(current);
            PageEventArgs e = new PageEventArgs(final ? null : GetNextPage(current));
            current.RaiseCloseFromNext(e);
            if (e.Page == current)
                return;
            if (e.Page == null)
            {
                if (final)
                    CloseForm(DialogResult.OK);
                return;
            }
            NextTo(e.Page);
        }

        private void GoBack()
        {
            while (history.Count > 0)
            {
                WizardPage previous = history[history.Count - 1];
                history.RemoveAt(history.Count - 1);
                if (pages.Contains(previous) && previous.Enabled)
                {
                    ShowPage(previous);
                    previous.RaiseShowFromBack();
                    return;
                }
            }
            UpdateButtons();
        }

        private void CloseForm(DialogResult result)
        {
            Form form = FindForm();
            if (form == null)
                return;
            form.DialogResult = result;
            if (!form.Modal)
                form.Close();
        }

        #endregion

        #region Overrides

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            WizardPage page = e.Control as WizardPage;
            if (page != null && page != currentPage)
                page.Visible = false;
        }

        /// <summary>
        /// Shows the first page before the form's Load, so that the buttons its handlers set stay.
        /// </summary>
        protected override void OnCreateControl()
        {
            EnsureCurrentPage();
            Form form = FindForm();
            if (form != null)
            {
                form.VisibleChanged -= form_VisibleChanged;
                form.VisibleChanged += form_VisibleChanged;
            }
            base.OnCreateControl();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            if (!syncingPages)
            {
                EnsureCurrentPage();
                SyncPages();
            }
            base.OnLayout(e);
        }

        #endregion

        #region Event Handlers

        private void buttonBar_Layout(object sender, LayoutEventArgs e)
        {
            int y = (buttonBar.ClientSize.Height - btnNext.Height) / 2 + 1;
            int x = buttonBar.ClientSize.Width - 10 - btnCancel.Width;
            btnCancel.Location = new Point(x, y);
            x -= 12 + btnNext.Width;
            btnNext.Location = new Point(x, y);
            x -= btnBack.Width;
            btnBack.Location = new Point(x, y);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            GoNext();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CloseForm(DialogResult.Cancel);
        }

        /// <summary>
        /// Once the form is hidden, goes to the first page with no pages to go back to, so that
        /// the next showing starts there before the form's Load and Shown set the buttons.
        /// </summary>
        private void form_VisibleChanged(object sender, EventArgs e)
        {
            if (((Form)sender).Visible)
                return;
            history.Clear();
            currentPage = null;
            EnsureCurrentPage();
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// The header above the page in extended mode: the page's title and the wizard's
        /// description.
        /// </summary>
        private class WizardHeader : Control
        {
            private readonly Wizard wizard;

            public WizardHeader(Wizard wizard)
            {
                this.wizard = wizard;
                this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
                this.Dock = DockStyle.Top;
                this.Height = 60;
                this.BackColor = Color.White;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                WizardPage page = wizard.currentPage;
                WizardPainter.DrawHeader(e.Graphics, ClientRectangle, Font, ForeColor, (page != null) ? page.Text : "", wizard.description, null);
            }
        }

        #endregion
    }

    /// <summary>
    /// The panel listing the titles of the wizard's pages in extended mode.
    /// </summary>
    public class WizardNavigationPanel : Control
    {
        private const int TitleHeight = 24;

        private readonly Wizard wizard;
        private List<WizardPage> titledPages = new List<WizardPage>();
        private WizardPage selectedPage;

        internal WizardNavigationPanel(Wizard wizard)
        {
            this.wizard = wizard;
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.Dock = DockStyle.Left;
            this.Width = 160;
            this.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Lists the titles of the enabled pages again.
        /// </summary>
        public void RefreshPages()
        {
            titledPages = wizard.GetTitledPages();
            Invalidate();
        }

        /// <summary>
        /// Marks the title of the page as the selected one.
        /// </summary>
        public void SelectTitle(WizardPage page)
        {
            selectedPage = page;
            Invalidate();
        }

        private int TitlesTop
        {
            get { return 12 + ((wizard.Image != null) ? wizard.Image.Height + 12 : 0); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image image = wizard.Image;
            if (image != null)
                e.Graphics.DrawImage(image, (ClientSize.Width - image.Width) / 2, 12, image.Width, image.Height);

            int y = TitlesTop;
            foreach (WizardPage page in titledPages)
            {
                bool selected = (page == selectedPage);
                using (Font font = new Font(Font, selected ? FontStyle.Bold : FontStyle.Regular))
                {
                    TextRenderer.DrawText(e.Graphics, page.Text, font, new Rectangle(10, y, ClientSize.Width - 14, TitleHeight),
                        selected ? wizard.SelectedTitleColor : ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
                y += TitleHeight;
            }
            e.Graphics.DrawLine(SystemPens.ControlDark, ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = (e.Y - TitlesTop) / TitleHeight;
            if (e.Y >= TitlesTop && index < titledPages.Count)
                wizard.SelectPageFromTitle(titledPages[index]);
        }
    }
}
