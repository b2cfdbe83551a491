/*
 * Shows a search bar whose query box, category list and Find Now and Clear buttons raise the
 * Search and ClearSearch events, with a status line and previous/next buttons for paging through
 * results. The host reads Query, Category, Offset and MaxResults in its Search handler, runs the
 * search, then sets TotalResults. Each numeric setter calls UpdateStatus to recompute the page
 * buttons and the status text. Adding or removing a handler re-runs ArrangeControls, so the inputs
 * are enabled only while a consumer listens. CompactMode hides the paging row and lays the filters
 * out in two rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
	/// <summary>
	/// Offers a user a simple way to filter a search
	/// </summary>
	public class SearchBoxControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtSearchText;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnPrevious;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ComboBox cboSearchIn;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label lblLookFor;
		private System.Windows.Forms.Button btnFindNow;
		private System.Windows.Forms.Label lblSearchIn;
		private System.Windows.Forms.Panel panel2;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//events
		private EventHandler _Search;
		public event EventHandler Search
		{
			// Re-arranging here keeps the enabled state of the query box, category list and
			// buttons in step with whether a handler is attached.
			add { _Search += value; this.ArrangeControls(); }
			remove { _Search -= value; this.ArrangeControls(); }
		}

		private EventHandler _ClearSearch;
		public event EventHandler ClearSearch
		{
			add { _ClearSearch += value; this.ArrangeControls(); }
			remove { _ClearSearch -= value; this.ArrangeControls(); }
		}

		//properties
		private int m_totalResults;
		/// <summary>
		/// How many matching tuples
		/// </summary>
		public int TotalResults
		{
			// Set MaxResults to a positive value before TotalResults or Offset becomes positive,
			// because UpdateStatus divides by it.
			get {
				return m_totalResults;
			}
			set {
				m_totalResults = value; 
				this.UpdateStatus();
			}
		}

		private int m_offset;
		/// <summary>
		/// zero based offset into results
		/// </summary>
		public int Offset
		{
			get {
				return m_offset;
			}
			set {
				m_offset = value; 
				this.UpdateStatus();
			}
		}

		private int m_maxResults;
		/// <summary>
		/// maximum number of displayed results
		/// </summary>
		public int MaxResults
		{
			get {
				return m_maxResults;
			}
			set {
				m_maxResults = value;
				this.UpdateStatus();
			}
		}

		/// <summary>
		/// The search query
		/// </summary>
		public string Query
		{
			get {
				// Trimmed, so a query of only spaces reads as an empty string.
				return txtSearchText.Text.Trim();
			}
		}

		public string Category
		{
			get {
				// Returns an empty string when nothing is selected, for example after Categories
				// is set to an empty array.
				if(cboSearchIn.SelectedIndex > -1)
					return cboSearchIn.Items[cboSearchIn.SelectedIndex].ToString();
				return "";
			}
		}

		public string[] Categories
		{
			get {
				// Copies into a new array, so changing the returned array does not change the
				// combo box.
				string[] items = new string[cboSearchIn.Items.Count];
				cboSearchIn.Items.CopyTo(items, 0);
				return items;
			}
			set {
				// Replacing the list selects the first entry, so Category is never empty while
				// items exist.
				cboSearchIn.Items.Clear();
				cboSearchIn.Items.AddRange(value);
				if(cboSearchIn.Items.Count > 0)
					cboSearchIn.SelectedIndex = 0;
			}
		}



		private bool m_compactMode;
		/// <summary>
		/// Show only the filter controls (query, from, find now, clear), no status or pagination
		/// </summary>
		public bool CompactMode
		{
			get {
				return m_compactMode;
			}
			set {
				m_compactMode = value;
				this.ResizePanels();
				this.ArrangeControls();
			}
		}

		/// <summary>
		/// Get the enabled Find Now button so we can use it in the parent app
		/// </summary>
		public Button FindNowButton
		{
			get {
				return btnFindNow;
			}
		}

		//ctor
		public SearchBoxControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// No handlers exist yet, so ArrangeControls leaves the inputs disabled and read-only
			// until Search is subscribed.
			this.ResizePanels();
			
			this.UpdateStatus();
		}

		/// <summary>
		/// Clear the search results, set the offset,total,page,pages back to zero
		/// </summary>
		public void ClearResults()
		{
			// Keeps the query text and category, unlike Clear, which also empties the text box and
			// reselects the first category.
			m_totalResults = 0;
			m_offset = 0;
			this.UpdateStatus();

			//tell the consumer we want to clear the results
			if(_ClearSearch != null)
				_ClearSearch(this, null);
		}


		public void ClearAll()
		{
			this.Clear();
		}

		private void Clear()
		{
			m_totalResults = 0;
			m_offset = 0;

			txtSearchText.Text = "";
			if(cboSearchIn.Items.Count > 0)
				cboSearchIn.SelectedIndex = 0;
			this.UpdateStatus();
			if (_ClearSearch != null)
				_ClearSearch(this, null);
		}







		/// <summary>
		/// Returned as IButtonControl so it can be assigned to a form's AcceptButton or
		/// CancelButton.
		/// </summary>
		public System.Windows.Forms.IButtonControl GetFindButton()
		{
			return this.btnFindNow;
		}

		public System.Windows.Forms.IButtonControl GetClearButton()
		{
			return this.btnClear;
		}

		public System.Windows.Forms.IButtonControl GetNextButton()
		{
			return this.btnNext;
		}

		public System.Windows.Forms.IButtonControl GetPreviousButton()
		{
			return this.btnPrevious;
		}




		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblStatus = new System.Windows.Forms.Label();
			this.txtSearchText = new System.Windows.Forms.TextBox();
			this.cboSearchIn = new System.Windows.Forms.ComboBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.lblLookFor = new System.Windows.Forms.Label();
			this.btnFindNow = new System.Windows.Forms.Button();
			this.lblSearchIn = new System.Windows.Forms.Label();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnPrevious = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.ForeColor = System.Drawing.Color.Black;
			this.lblStatus.Location = new System.Drawing.Point(5, 5);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(272, 16);
			this.lblStatus.TabIndex = 9;
			this.lblStatus.Text = "Showing 1-100 of 12,000";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSearchText
			// 
			this.txtSearchText.Location = new System.Drawing.Point(64, 8);
			this.txtSearchText.Name = "txtSearchText";
			this.txtSearchText.Size = new System.Drawing.Size(168, 20);
			this.txtSearchText.TabIndex = 1;
			this.txtSearchText.Text = "";
			// 
			// cboSearchIn
			// 
			this.cboSearchIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSearchIn.Location = new System.Drawing.Point(328, 8);
			this.cboSearchIn.Name = "cboSearchIn";
			this.cboSearchIn.Size = new System.Drawing.Size(136, 21);
			this.cboSearchIn.TabIndex = 2;
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.Location = new System.Drawing.Point(584, 8);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(88, 23);
			this.btnClear.TabIndex = 4;
			this.btnClear.Text = "C&lear";
			this.btnClear.Click += new System.EventHandler(this.bthClearSearch_Click);
			// 
			// lblLookFor
			// 
			this.lblLookFor.Location = new System.Drawing.Point(8, 8);
			this.lblLookFor.Name = "lblLookFor";
			this.lblLookFor.Size = new System.Drawing.Size(56, 20);
			this.lblLookFor.TabIndex = 12;
			this.lblLookFor.Text = "Look For:";
			this.lblLookFor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnFindNow
			// 
			this.btnFindNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFindNow.Location = new System.Drawing.Point(488, 8);
			this.btnFindNow.Name = "btnFindNow";
			this.btnFindNow.Size = new System.Drawing.Size(88, 23);
			this.btnFindNow.TabIndex = 3;
			this.btnFindNow.Text = "&Find Now";
			this.btnFindNow.Click += new System.EventHandler(this.bthSearch_Click);
			// 
			// lblSearchIn
			// 
			this.lblSearchIn.Location = new System.Drawing.Point(256, 8);
			this.lblSearchIn.Name = "lblSearchIn";
			this.lblSearchIn.Size = new System.Drawing.Size(72, 20);
			this.lblSearchIn.TabIndex = 11;
			this.lblSearchIn.Text = "Search In:";
			this.lblSearchIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNext.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnNext.Location = new System.Drawing.Point(644, 5);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(28, 16);
			this.btnNext.TabIndex = 6;
			this.btnNext.Text = ">>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPrevious.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPrevious.Location = new System.Drawing.Point(612, 5);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(28, 16);
			this.btnPrevious.TabIndex = 5;
			this.btnPrevious.Text = "<<";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.btnNext,
																				 this.btnPrevious,
																				 this.lblStatus});
			this.panel1.Location = new System.Drawing.Point(0, 40);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(680, 24);
			this.panel1.TabIndex = 19;
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.txtSearchText,
																				 this.panel1,
																				 this.btnFindNow,
																				 this.btnClear,
																				 this.lblLookFor,
																				 this.cboSearchIn,
																				 this.lblSearchIn});
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(680, 64);
			this.panel2.TabIndex = 20;
			// 
			// SearchBoxControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2});
			this.Name = "SearchBoxControl";
			this.Size = new System.Drawing.Size(680, 64);
			this.Resize += new System.EventHandler(this.SearchBoxControl_Resize);
			this.SizeChanged += new System.EventHandler(this.SearchBoxControl_SizeChanged);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void PageUp()
		{
			// Not bounded and not followed by UpdateStatus; the label and buttons refresh only
			// when a property setter runs next.
			m_offset += m_maxResults;
		}

		private void PageDown()
		{
			m_offset -= m_maxResults;
		}

		/// <summary>
		/// With 250 results, 100 per page and offset 100 there are 2+1=3 pages and the current page
		/// is 1, so both buttons are enabled and the text reads "Showing 101-200 of 250 matches.";
		/// at offset 200 the current page is 2 and Next is disabled, giving "Showing 201-250 of 250
		/// matches."
		/// </summary>
		private void UpdateStatus()
		{
			//is this the last page?
			int totalPages = (m_totalResults <= 0) ?
				0: m_totalResults / m_maxResults + 
				((m_totalResults % m_maxResults) == 0 ? 0 : 1);

			//figure out the current page
			int currentPage = (m_offset <= 0) ? 0 : m_offset / m_maxResults;

			//we're not on the first page
			if(currentPage > 0)
				btnPrevious.Enabled = true;
			else
				btnPrevious.Enabled = false;

			//we're not on the last page
			if(currentPage < totalPages-1)
				btnNext.Enabled = true;
			else
				btnNext.Enabled = false;

			StringBuilder sb = new StringBuilder();
			sb.Append("Showing ");
			// The Min calls keep an empty result at "Showing 0-0 of 0 matches." and cap the last
			// page at the total.
			sb.Append(Math.Min(m_totalResults, m_offset+1));
			sb.Append("-");
			sb.Append(Math.Min(m_offset + m_maxResults, m_totalResults));
			sb.Append(" of ");
			sb.Append(m_totalResults);
			sb.Append(" matches.");
			lblStatus.Text = sb.ToString();
		}

		/// <summary>
		/// toggle btw compact and not compact mode
		/// </summary>
		private void ArrangeControls()
		{
			if(m_compactMode)
			{
				panel1.Visible = false;
				int totalWidth = panel2.Width;
				int totalHeight = panel2.Height;

				//row 1
				lblLookFor.Location = new System.Drawing.Point(0, 8);
				lblLookFor.Size = new System.Drawing.Size(70, 25);

				txtSearchText.Location = new System.Drawing.Point(56, 8);
				txtSearchText.Size = new System.Drawing.Size(200, 20);

				// Buttons sit flush with the right edge; at a width of 680 both start at x=605.
				btnFindNow.Location = new System.Drawing.Point(totalWidth - 75, 8);
				btnFindNow.Size = new System.Drawing.Size(75, 23);

				//row 2
				lblSearchIn.Location = new System.Drawing.Point(0, 35);
				lblSearchIn.Size = new System.Drawing.Size(70, 25);

				cboSearchIn.Location = new System.Drawing.Point(56, 35);
				cboSearchIn.Size = new System.Drawing.Size(200, 21);

				btnClear.Location = new System.Drawing.Point(totalWidth - 75, 35);
				btnClear.Size = new System.Drawing.Size(75, 23);
			}
			else
			{
				panel1.Visible = true;
				int totalWidth = panel2.Width;
				int totalHeight = panel2.Height;

				lblLookFor.Location = new System.Drawing.Point(8, 8);
				lblLookFor.Size = new System.Drawing.Size(56, 23);

				txtSearchText.Location = new System.Drawing.Point(64, 8);
				txtSearchText.Size = new System.Drawing.Size(168, 20);

				//find now button is before the clear button
				btnFindNow.Location = new System.Drawing.Point(totalWidth - 75 - 75 - 4 - 8, 8);
				btnFindNow.Size = new System.Drawing.Size(75, 23);

				lblSearchIn.Location = new System.Drawing.Point(256, 8);
				lblSearchIn.Size = new System.Drawing.Size(56, 23);

				cboSearchIn.Location = new System.Drawing.Point(328, 8);
				cboSearchIn.Size = new System.Drawing.Size(136, 21);

				btnClear.Location = new System.Drawing.Point(totalWidth - 75 - 8, 8);
				btnClear.Size = new System.Drawing.Size(75, 23);
			}

			//only allow write/action if assigned to obj
			txtSearchText.ReadOnly = (_Search == null);
			btnFindNow.Enabled = (_Search != null);
			cboSearchIn.Enabled = (_Search != null);
			btnClear.Enabled = (_ClearSearch != null);
		}

		/// <summary>
		/// the search button was pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bthSearch_Click(object sender, System.EventArgs e)
		{
			//update vars, etc
			m_totalResults = 0;
			// The offset resets to the first page before consumers run the new query, while the
			// status text is left as it was until they set TotalResults.
			m_offset = 0;
			
			//alert the control user we got a search request
			if(_Search != null)
				_Search(this, null);
		}

		private void bthClearSearch_Click(object sender, System.EventArgs e)
		{
			this.Clear();
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// Consumers handle paging through the same Search event and read the moved Offset.
			this.PageUp();

			//update the grid
			if(_Search != null)
				_Search(this, null);
		}

		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			this.PageDown();

			//update the grid
			if(_Search != null)
				_Search(this, null);
		}

		private void SearchBoxControl_Resize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// In normal mode panel2 stays at least 680 wide, which matches the fixed positions of the
		/// left-hand controls; a narrower control shows only its left part. Compact mode follows
		/// the control size exactly.
		/// </summary>
		private void ResizePanels()
		{
			if(m_compactMode)
				panel2.Size = this.Size;
			else
			{
				//make we don't force them too small if the screen is too small
				if(this.Size.Width < 680)
					panel2.Size = new Size(680, this.Size.Height);
				else
					panel2.Size = this.Size;
			}

			ArrangeControls();
		}

		/// <summary>
		/// Every size change recomputes the panel and the right-aligned button positions.
		/// </summary>
		private void SearchBoxControl_SizeChanged(object sender, System.EventArgs e)
		{
			ResizePanels();
		}
	}
}
