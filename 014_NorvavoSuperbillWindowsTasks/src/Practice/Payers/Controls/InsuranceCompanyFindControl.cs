/*
 * Extends the find control with a Scope selector (_limitBy) and an E-Claims selector (_show).
 * Their data binding is exposed through write-only properties and their current values through
 * read-only ones. Each combo's SelectedValueChanged is re-raised as ReviewCodeSelectionChanged or
 * ShowCodeSelectionChanged, with this control as sender. Show All resets both selectors to their
 * first item before the base behaviour runs.
 */
using System;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Windows.Forms;
using System.Drawing;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
	public class InsuranceCompanyFindControl : FindControlTwo
	{
		public event EventHandler ReviewCodeSelectionChanged;
		public event EventHandler ShowCodeSelectionChanged;

		#region public properties

		public Object ReviewCodeDataSource
		{
			set
			{
				this._limitBy.DataSource = value;
			}
		}

		public string ReviewCodeDisplayMember
		{
			set
			{
				this._limitBy.DisplayMember = value;
			}
		}

		public string ReviewCodeValueMember
		{
			set
			{
				this._limitBy.ValueMember = value;
			}
		}
		
		public Object ReviewCodeSelectedValue
		{
			get
			{
				return this._limitBy.SelectedValue;
			}
		}

		public Object ShowCodeDataSource
		{
			set
			{				
				this._show.DataSource = value;
			}
		}

		public string ShowCodeDisplayMember
		{
			set
			{
				this._show.DisplayMember = value;
			}
		}

		public string ShowCodeValueMember
		{
			set
			{
				this._show.ValueMember = value;
			}
		}
		
		public Object ShowCodeSelectedValue
		{
			get
			{
				return this._show.SelectedValue;
			}
		}

        /// <summary>
        /// When true, Scope is shown and _show takes the width of _lookFor. When false, Scope is
        /// hidden and _show stretches to the right edge of _searchIn: with _show.Left 100,
        /// _searchIn.Left 400 and _searchIn.Width 120, the width becomes 420.
        /// </summary>
        public bool DisplayStatus
        {
            set
            {
                if ( value )
                    this._show.Width = this._lookFor.Width;
                else
                {
                    this._show.Width = this._searchIn.Left + this._searchIn.Width - this._show.Left;
                }

                this.limitByLabel.Visible       = value;
                this._limitBy.Visible           = value;

            }
        }


		#endregion
		public InsuranceCompanyFindControl(bool hasShowSelector) : 
            base(hasShowSelector)
		{
		
			// Handlers are wired before any data source is set, so binding a source through the
			// properties can already raise the forwarded events.
			_limitBy.SelectedValueChanged += new EventHandler(Event_ReviewCodeSelectionChanged);
			this._show.SelectedValueChanged += new EventHandler(Event_ShowCodeSelectionChanged);

            // turn off "simpleMode"
            this.SimpleMode = false;

            // change the text of the labels
            this.showLabel.Text         = "E-Claims:";
            this.limitByLabel.Text      = "Scope:";
 
            // tweak reviewCode label's location
            this.limitByLabel.Location = new Point(515, 32);
               
            // change the display mode of the border
            this.mainPanel.BorderStyle = BorderStyle.FixedSingle;
                        
		}

		#region Event handling

		private void Event_ReviewCodeSelectionChanged(object sender, EventArgs args)
		{
			if(ReviewCodeSelectionChanged != null)
				ReviewCodeSelectionChanged(this, EventArgs.Empty);
		}

		private void Event_ShowCodeSelectionChanged(object sender, EventArgs args)
		{
			if(ShowCodeSelectionChanged != null)
				ShowCodeSelectionChanged(this, EventArgs.Empty);
		}

		#endregion
		private void InitializeComponent()
		{
			// 
			// _limitBy
			// 
            this._limitBy.Name = "_limitBy";
            this._limitBy.Size = new System.Drawing.Size(120, 21);
            this._limitBy.TabIndex = 5;
			// 
			// limitByLabel
			// 
            this.limitByLabel.Name = "limitByLabel";
			// 
			// _show
			// 
            this._show.Name = "_show";
            this._show.Size = new System.Drawing.Size(328, 21);
            this._show.TabIndex = 4;
			// 
			// showLabel
			// 
            this.showLabel.Name = "showLabel";
			// 
			// _lookForLabel
			// 
            this._lookForLabel.Name = "_lookForLabel";
			// 
			// _lookFor
			// 
            this._lookFor.Name = "_lookFor";
			// 
			// _searchInLabel
			// 
            this._searchInLabel.Name = "_searchInLabel";
			// 
			// _findNow
			// 
            this._findNow.Name = "_findNow";
            this._findNow.TabIndex = 6;
			// 
			// _showAll
			// 
            this._showAll.Name = "_showAll";
            this._showAll.TabIndex = 7;
			// 
			// _searchIn
			// 
            this._searchIn.Name = "_searchIn";
            this._searchIn.Size = new System.Drawing.Size(120, 21);
			// 
			// controlSpacing
			// 
            this.controlSpacing.Name = "controlSpacing";
			// 
			// mainPanel
            this.mainPanel.Name = "mainPanel";
			// 
			// InsuranceCompanyFindControl
            this.DockPadding.All = 5;
			this.Name = "InsuranceCompanyFindControl";

		}

        protected override void OnShowAllClicked()
        {
            // Setting SelectedIndex raises SelectedValueChanged, so both forwarded events can fire
            // before the base Show All logic. An empty list makes this assignment throw.
            this._limitBy.SelectedIndex    = 0;
            this._show.SelectedIndex       = 0;

            base.OnShowAllClicked();
        }

    }
}
