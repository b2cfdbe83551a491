/*
 * Shows a patient's employers in a read-only grid beside Move Up, Move Down, Add Employer and
 * Remove Employer buttons, and enables or disables those buttons to match the grid's current row.
 * Setting DataSource binds the grid, fetches the grid's binding manager for that source, and
 * subscribes to its position changes, so every row change reruns UpdateUI. DataSource must be set
 * before UpdateUI runs, because the button checks read the binding manager.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public partial class PatientDetailEmployers : UserControl
    {
        public BindingManagerBase BindingManager
        {
            get { return this._bindingManager; }
        }

        public object DataSource
        {
            set
            {
                this.Grid.DataSource = value;
                // The manager is fetched after the grid gets its source, so it tracks the same
                // current row the grid shows.
                this._bindingManager = this.Grid.BindingContext[this.Grid.DataSource];
                this._bindingManager.PositionChanged += new EventHandler( this.Grid_PositionChanged );

                this.UpdateUI();
            }
            get { return this.Grid.DataSource; }
        }

        public PatientDetailEmployers()
        {
            this.InitializeComponent();
        }

        public void UpdateUI()
        {
            this.UpdateMoveButtons();
            this.UpdateRemoveButton();
        }

        #region Window Events

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( this.components != null )
                {
                    this.components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Internal Utility Methods

        private void UpdateMoveButtons()
        {
            // With 0 or 1 rows there is nothing to reorder. Example: with Count 3, Position 0
            // turns Up off and Down on, and Position 2 turns Up on and Down off.
            if ( this._bindingManager.Count < 2 )
            {
                this.MoveUp.Enabled = false;
                this.MoveDown.Enabled = false;
                return;
            }

            if ( this._bindingManager.Position == 0 )
            {
                this.MoveUp.Enabled = false;
            }
            else
            {
                this.MoveUp.Enabled = true;
            }

            if ( this._bindingManager.Position ==
                 this._bindingManager.Count - 1 )
            {
                this.MoveDown.Enabled = false;
            }
            else
            {
                this.MoveDown.Enabled = true;
            }
        }

        private void UpdateRemoveButton()
        {
            // Position is checked first, so Current is not read when there is no row (Position
            // -1).
            if ( this._bindingManager.Position >= 0 &&
                 this._bindingManager.Current != null )
            {
                this.Remove.Enabled = true;
            }
            else
            {
                this.Remove.Enabled = false;
            }
        }

        #endregion

        #region Local Event Handlers

        private void Grid_PositionChanged( object sender, EventArgs e )
        {
            this.UpdateUI();
        }

        #endregion

        #region Internal Variables

        internal Norvavo.Superbill.Windows.UI.Controls.PagingGrid Grid;

        internal Button MoveUp;

        internal Button MoveDown;
        internal Button Add;
        internal Button Remove;

        #endregion

        #region Local Variables

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Null until the DataSource setter assigns it, and the only value UpdateUI's checks read.
        /// </summary>
        private BindingManagerBase _bindingManager = null;
        #endregion
    }
}
