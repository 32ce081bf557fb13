using System;
using System.Windows.Forms;

namespace EventBrowserUtils.UI.Controls
{
	/// <summary>
	/// A user control for browsing through the page, the user can navigate the different pages using 
	/// the navigation buttons on the control.
	/// </summary>
	public partial class NavigationBar : UserControl
	{
		#region Interface

		/// <summary>
		/// Constructor.
		/// </summary>
		public NavigationBar()
		{
			InitializeComponent();
			// Mono sizes a tool strip's text box by its text alone: the page box keeps a width of its own.
			edPage.Control.MinimumSize = new System.Drawing.Size(40, 0);

			PageSize	= 50;
			Position	= 0;
		}

		/// <summary>
		/// Gets or sets the inner page size, default page size is 50 items.
		/// </summary>
		public int PageSize 
		{
			get{ return pageSize; }
			set{ pageSize = value; }
		}

		/// <summary>
		/// The number of items on all pages. Setting this will re-calculate the pages numbers and update the navigation buttons.
		/// </summary>
		public int Count 
		{
			get
			{
				return count;
			}

			set
			{
				count			= value;
				// Ceiling division: 101 events at 50 per page give 2 + 1 = 3 pages, and 0 events
				// give 0 pages. PageSize must be nonzero before Count is set.
				pagesCount		= count/pageSize + (count%pageSize > 0 ? 1 : 0);
				lblTotalPagesNo.Text		=	string.Format(LogsBrowser.Properties.Resources.NavigationOf, pagesCount);
				toolStripLabelCount.Text	=	string.Format(LogsBrowser.Properties.Resources.TotalEvents, count.ToString("#,###;-#,###;0"));
				// Strips spaces and parentheses from both ends of the formatted text.
				toolStripLabelCount.Text	=	toolStripLabelCount.Text.Trim(" ()".ToCharArray());
				// update the position
				if(position > pagesCount)
				{
					position = pagesCount;
				}
				UpdateState();
			}
		}

		/// <summary>
		/// Gets or sets the current position of the current page.
		/// </summary>
		public int Position 
		{
			get{ return position; }
			set
			{
				// Out-of-range values always raise PositionChanged, even when the clamped page
				// equals the current one. An in-range value raises it only when it differs.
				if(value <= 0)
				{
					position = (pagesCount > 0 ? 1 : 0);	// check the pages count to prevent the situation when positiong 
															// to the first page when there is no pages (empty data set)
					OnPositionChanged();
				}
				else
				if(value > pagesCount)
				{
					position = pagesCount;
					OnPositionChanged();
				}
				else
				if(value != position)
				{
					position = value;
					OnPositionChanged();
				}

				UpdateState();
			}
		}

		/// <summary>
		/// Enables the control. If the control if disabled all controls are updated to match the state.
		/// </summary>
		public bool IsEnabled 
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				DisableControls(!isEnabled);

				if(isEnabled)
					UpdateState();
			}
		}


		public bool ShowCount
		{
			get
			{
				return	toolStripLabelCount.Visible;
			}
			set
			{
				toolStripLabelCount.Visible	=	value;
			}
		}


		/// <summary>
		/// The buttons change the page only while this is true, and it starts false.
		/// </summary>
		public bool CanBeModified
		{
			get
			{
				return	canBeModified;
			}
			set
			{
				canBeModified	=	value;
			}
		}

		/// <summary>
		/// This event is fired when there is a change in the position.
		/// </summary>
		public event EventHandler PositionChanged;

		#endregion

		#region Members

		private int pageSize;
		private int count;
		private int pagesCount;
		private int position;
		private bool isEnabled;
		private bool	canBeModified;
		#endregion

		#region Helpers

		private void DisableControls(bool disable)
		{
			bool status		=	!disable;
			btnFirst.Enabled	=	status;
			btnPreviouse.Enabled	=	status;
			btnNext.Enabled	=	status;
			btnLast.Enabled	=	status;
			edPage.Enabled	=	status;
			lblOf.Enabled	=	status;
			lblPage.Enabled	=	status;
			lblTotalPagesNo.Enabled		=	status;
		}

		private void UpdateState()
		{
			if(!isEnabled)
				return;

			btnFirst.Enabled	=	pagesCount>1 && !(this.Position == 1);
			btnPreviouse.Enabled	=	pagesCount >0 && Position>1;
			btnNext.Enabled		=	pagesCount>0 && !(this.Position + 1 > pagesCount);
			btnLast.Enabled		=	pagesCount>0 && !(this.Position == this.pagesCount);
			edPage.Text			=	Position.ToString();
		}

		private void OnPositionChanged()
		{
			if(PositionChanged != null)
				PositionChanged(this, null);
		}

		/// <summary any="hide"/>
		public void SetPosition(int position)
		{
			// Clamps like Position but never raises PositionChanged, so the host can set the page
			// without being notified back.
			if(position <= 0)
				this.position = (pagesCount > 0 ? 1 : 0);
			else
			if(position > pagesCount)
				this.position = pagesCount;
			else
				this.position = position;
			
			UpdateState();
		}
		#endregion

		private void NavigationBar_Load(object sender, EventArgs e)
		{
			this.toolStrip.Renderer	=	new SysRenderer();
		}

		private void edPage_KeyDown(object sender, KeyEventArgs e)
		{
			// arrow keys;
			if((e.KeyCode == Keys.Left) || 
				(e.KeyCode == Keys.Right) || 
				(e.KeyCode == Keys.Home) || 
				(e.KeyCode == Keys.End) || 
				(e.KeyCode == Keys.Back) || 
				(e.KeyCode == Keys.Delete))
				return;
			
			// enter key
			if(e.KeyCode == Keys.Return)
			{
				UpdatePositionFromText(sender, e);
				
				e.SuppressKeyPress = true;
			}

			// 0-9
			if(!(((int)e.KeyCode >= 96) && ((int)e.KeyCode <= 105)))
				if(!(((int)e.KeyCode >= 48) && ((int)e.KeyCode <= 57)))
					e.SuppressKeyPress = true;

			// Shift
			if(((int)e.KeyCode >= 48) && ((int)e.KeyCode <= 57))
				if(e.Shift)
					e.SuppressKeyPress = true;
		}

		private void btnFirst_Click(object sender, EventArgs e)
		{
			if(this.CanBeModified)
				Position	=	1;
		}

		private void btnPreviouse_Click(object sender, EventArgs e)
		{
			if(this.CanBeModified)
			{
				// Applies any typed page first so the step is relative to it, which can raise
				// PositionChanged twice.
				UpdatePositionFromText(sender, e);
				Position--;
			}
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			if(this.CanBeModified)
			{
				UpdatePositionFromText(sender, e);
				Position++;
			}
		}

		private void btnLast_Click(object sender, EventArgs e)
		{
			if(this.CanBeModified)
				Position	=	pagesCount;
		}

		private void edPage_Leave(object sender, EventArgs e)
		{
			// Discards a typed page that was never applied by Enter or a button.
			edPage.Text		=	Position.ToString();
		}

		private void UpdatePositionFromText(object sender, EventArgs e)
		{
			// Empty, non-numeric or out-of-int-range text throws here and leaves the page
			// unchanged.
			try
			{
				int page			=	Convert.ToInt32(edPage.Text);
				Position			=	page;
			}
			catch
			{

			}
		}
	}
}
