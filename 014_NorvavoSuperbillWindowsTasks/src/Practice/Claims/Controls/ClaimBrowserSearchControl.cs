/*
 * A search strip for a claim browser: it extends FindControl, moves the inherited look-for and
 * search-in fields into mainPanel beside a status drop-down and two buttons of its own, and
 * exposes the result through events. Callers fill the drop-down with SetStatusItems, read
 * CurrentSelectedStatus, and subscribe to FindNowClicked and StatusSelectionChanged. Both Find Now
 * and Clear raise FindNowClicked, and Clear first resets the inherited search fields. The
 * constructor must call InitializeComponent before its relayout, because that method creates the
 * four controls the constructor moves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class ClaimBrowserSearchControl : FindControl
    {

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button _btnFindNow;
        private System.Windows.Forms.Label _lblStatus;
        private AutoCompleteComboBox _combStatus;
        private System.Windows.Forms.Button _btnShowAll;
        public event EventHandler FindNowClicked;
        public event System.EventHandler StatusSelectionChanged;

        public ClaimStatusItem CurrentSelectedStatus
        {
            // A null SelectedItem, as when the list is empty, casts to null, so callers must allow
            // for a null status.
            get { return (ClaimStatusItem)_combStatus.SelectedItem; }
        }

        public ClaimBrowserSearchControl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Suspend layout while we make updates
            this.controlSpacing.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();

            // GET RID of stock stuff
            this.Controls.Remove(_combStatus);
            this.Controls.Remove(_lblStatus);
            this.Controls.Remove(_btnShowAll);
            this.Controls.Remove(_btnFindNow);

            this.controlSpacing.Controls.Remove(this._lookForLabel);
            this.controlSpacing.Controls.Remove(this._lookFor);
            this.controlSpacing.Controls.Remove(this._searchInLabel);
            this.controlSpacing.Controls.Remove(this._searchIn);
            // The inherited _findNow and _showAll are removed and never re-added, so _btnFindNow
            // and _btnShowAll take their place.
            this.controlSpacing.Controls.Remove(this._findNow);
            this.controlSpacing.Controls.Remove(this._showAll);
            this.mainPanel.Controls.Remove(this.controlSpacing);

            //
            // mainPanel
            //
            // GET RID OF stock layout
            this.mainPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            // Filling the control lets the right-anchored buttons and the left-and-right-anchored
            // fields follow its width.
            this.mainPanel.Dock = DockStyle.Fill;

            //
            // ClaimBrowserSearchControl
            //
            this.Dock = System.Windows.Forms.DockStyle.Top;
            this.DockPadding.All = 5;
            // CUSTOM layout
            _lookForLabel.Location = new System.Drawing.Point(5, 32);
            _lookFor.Location = new System.Drawing.Point(63, 30);
            _lookFor.Size = new Size(150, 21);
            _lookFor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _combStatus.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _searchInLabel.Location = new System.Drawing.Point(240, 32);
            _searchIn.Location = new System.Drawing.Point(301, 30);
            _searchIn.Width += 70;

            // ADD new stuff
            this.mainPanel.Controls.Add(this._combStatus);
            this.mainPanel.Controls.Add(this._lblStatus);
            this.mainPanel.Controls.Add(this._btnShowAll);
            this.mainPanel.Controls.Add(this._btnFindNow);

            this.mainPanel.Controls.Add(this._lookForLabel);
            this.mainPanel.Controls.Add(this._lookFor);
            this.mainPanel.Controls.Add(this._searchInLabel);
            this.mainPanel.Controls.Add(this._searchIn);

            // controlSpacing is no longer parented to mainPanel, so its layout is resumed without
            // being performed.
            this.controlSpacing.ResumeLayout(false);
            // Resume layout
            this.mainPanel.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        public void ClearSearchParameters()
        {
            this.Clear();
        }
        
        public void SetStatusItems(ClaimStatusItem[] statusList)
        {
            // A null or empty list leaves the drop-down empty with nothing selected. Otherwise
            // index 0 is selected, which raises StatusSelectionChanged if the index changes.
            _combStatus.Items.Clear();
            if (statusList != null)
            {
                foreach (ClaimStatusItem item in statusList)
                {
                    _combStatus.Items.Add(item);
                }
            }
            if (_combStatus.Items.Count > 0)
            {
                _combStatus.SelectedIndex = 0;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        #endregion

        /// <summary>
        /// The sizes and locations set here for the inherited controls are partly overridden by the
        /// constructor after this method returns.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnFindNow = new System.Windows.Forms.Button();
            this._btnShowAll = new System.Windows.Forms.Button();
            this._lblStatus = new System.Windows.Forms.Label();
            this._combStatus = new AutoCompleteComboBox();

            this.SuspendLayout();

            //
            // _lookForLabel
            //
            this._lookForLabel.Name = "_lookForLabel";
            //
            // _lookFor
            //
            this._lookFor.Name = "_lookFor";
            this._lookFor.Size = new System.Drawing.Size(150, 20);
            //
            // _searchInLabel
            //
            this._searchInLabel.Location = new System.Drawing.Point(160, 2);
            this._searchInLabel.Name = "_searchInLabel";
            //
            // _findNow
            //
            this._findNow.Location = new System.Drawing.Point(169, 0);
            this._findNow.Name = "_findNow";
            //
            // _showAll
            //
            this._showAll.Location = new System.Drawing.Point(177, 0);
            this._showAll.Name = "_showAll";
            //
            // _searchIn
            //
            this._searchIn.Location = new System.Drawing.Point(166, 0);
            this._searchIn.Name = "_searchIn";
            //
            // controlSpacing
            //
            this.controlSpacing.Name = "controlSpacing";
            this.controlSpacing.Size = new System.Drawing.Size(432, 21);
            //
            // mainPanel
            //
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";

            //
            // _btnFindNow
            //
            this._btnFindNow.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this._btnFindNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnFindNow.Location = new System.Drawing.Point(515, 5);
            this._btnFindNow.Name = "_btnFindNow";
            this._btnFindNow.Size = new System.Drawing.Size(75, 21);
            this._btnFindNow.TabIndex = 12;
            this._btnFindNow.Text = "Find Now";
            this._btnFindNow.Click += new System.EventHandler(btnFindNow_Click);

            //
            // _btnShowAll
            //
            this._btnShowAll.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this._btnShowAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnShowAll.Location = new System.Drawing.Point(515, 30);
            this._btnShowAll.Name = "_btnShowAll";
            this._btnShowAll.Size = new System.Drawing.Size(75, 21);
            this._btnShowAll.TabIndex = 11;
            this._btnShowAll.Text = "Clear";
            this._btnShowAll.Click += new System.EventHandler(btnShowAll_Click);
            //
            // _lblStatus
            //
            this._lblStatus.Location = new System.Drawing.Point(5, 4);
            this._lblStatus.Name = "_lblStatus";
            this._lblStatus.Size = new System.Drawing.Size(40, 23);
            this._lblStatus.TabIndex = 10;
            this._lblStatus.Text = "Status:";
            this._lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _combStatus
            //
            this._combStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this._combStatus.Location = new System.Drawing.Point(63, 5);
            this._combStatus.Name = "_combStatus";
            this._combStatus.Size = new System.Drawing.Size(428, 21);
            this._combStatus.TabIndex = 13;
            this._combStatus.SelectedIndexChanged += new EventHandler(_combStatus_SelectedIndexChanged);
            //
            // ClaimBrowserSearchControl
            //
            this.Controls.Add(this._combStatus);
            this.Controls.Add(this._lblStatus);
            this.Controls.Add(this._btnShowAll);
            this.Controls.Add(this._btnFindNow);
            this.Name = "ClaimBrowserSearchControl";
            this.Size = new System.Drawing.Size(630, 67);

            this.Controls.SetChildIndex(this._btnFindNow, 0);
            this.Controls.SetChildIndex(this._btnShowAll, 0);
            this.Controls.SetChildIndex(this._lblStatus, 0);
            this.Controls.SetChildIndex(this._combStatus, 0);
            this.Controls.SetChildIndex(this.mainPanel, 0);

            this.ResumeLayout(false);

        }
        
        #region Control Event Handling
        
        private void btnFindNow_Click(object sender, System.EventArgs e)
        {
            if (FindNowClicked != null)
            {
                FindNowClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clear resets the search parameters and then raises the same FindNowClicked event, so
        /// listeners search again with emptied criteria.
        /// </summary>
        private void btnShowAll_Click(object sender, System.EventArgs e)
        {
            this.ClearSearchParameters();
            if (FindNowClicked != null)
            {
                FindNowClicked(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Forwards the drop-down's change with this control as sender, so subscribers can read
        /// CurrentSelectedStatus.
        /// </summary>
        private void _combStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (StatusSelectionChanged != null)
            {
                StatusSelectionChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }

    /// <summary>
    /// Pairs display text with an opaque status value that the control never inspects.
    /// </summary>
    public class ClaimStatusItem
    {
        private string _description;
        private object _status;
        public object Status
        {
            get { return _status; }
        }
        public ClaimStatusItem(string description, object status)
        {
            _description = description;
            _status = status;
        }
        /// <summary>
        /// The combo box shows items by their ToString result, so the description is what appears
        /// in the list.
        /// </summary>
        public override string ToString()
        {
            return _description;
        }
    }
}
