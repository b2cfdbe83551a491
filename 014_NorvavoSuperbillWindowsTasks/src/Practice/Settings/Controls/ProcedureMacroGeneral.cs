/*
 * Edits a procedure macro: name, doctor, description, active flag and a grid of procedure lines.
 * The constructor hides the three NDC columns unless a customer feature flag is on. Grid key
 * handlers clear lookup cells with Delete, let Tab leave from the last cell, and turn '?' into
 * selector events for subscribers. After any column move, the NDC unit columns follow the NDC
 * column.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public partial class ProcedureMacroGeneral : UserControl
	{
		public ProcedureMacroGeneral()
		{
			InitializeComponent();

			// Replaces the designer's grid height of 432 with 406.
			this.grid.Size = new System.Drawing.Size(823, 406);
			this.grid.LookAndFeel.UseWindowsXPTheme = System.Environment.OSVersion.Version.Major == 5;
            if (!CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1"))
            {
                colNdc.Visible = false;
                colNdcUnitOfMeasure.Visible = false;
                colNdcUnitCount.Visible = false;
                // The two unit columns are already kept out of the customization form by the
                // designer, so hiding the NDC column there too stops users from re-showing any of
                // the three.
                colNdc.OptionsColumn.ShowInCustomizationForm = false;
            }
		}

		public event System.EventHandler ShowProcedureSelector;
		public event System.EventHandler ShowDiagnosisSelector;

		private void ProcedureMacroGeneral_SizeChanged(object sender, System.EventArgs e)
		{
			// Integer halving: an 833-wide control gives each panel 416, and the right panel then
			// starts at x 416 because the left panel sits at x 0.
			pnlLeft.Width = pnlRight.Width = this.Width / 2;
			pnlRight.Left = pnlLeft.Location.X + pnlLeft.Size.Width;
		}

		private void grid_Enter(object sender, System.EventArgs e)
		{
			if (this.gridView.RowCount == 0)
			{
				// With no rows, entering the grid focuses the new-item row so typing starts a new
				// line.
				gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.NewItemRowHandle;
			}
		}

		private void grid_EditorKeyDown(object sender, KeyEventArgs e)
		{
			// Support the delete key to UNDO a selection made on a GridLookup editor. Without this,
			// the editor has no way to return to a null value.
			if (e.KeyCode == Keys.Delete && ColumnIsModifierOrDiagnosis(gridView.FocusedColumn))
			{
				gridView.SetFocusedValue(System.DBNull.Value);
			}
		}

		private bool ColumnIsDiagnosis(DevExpress.XtraGrid.Columns.GridColumn column)
		{
			return (column == colDiag1 ||
				column == colDiag2 ||
				column == colDiag3 ||
				column == colDiag4);
		}

		private bool ColumnIsModifierOrDiagnosis(DevExpress.XtraGrid.Columns.GridColumn column)
		{
			return ColumnIsDiagnosis(column) ||
				column == colModifier1 ||
				column == colModifier2 ||
				column == colModifier3 ||
				column == colModifier4;
		}

		private void menuRemoveProcedure_Click(object sender, System.EventArgs e)
		{
			gridView.DataController.DeleteRow(gridView.FocusedRowHandle);
		}

		private void grid_ProcessGridKey(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Tab)
			{
				// Tab leaves the grid only from the last visible column of the last or new-item
				// row. Marking it handled stops the grid's own Tab move after focus has gone on
				// and the grid reset to the first row's Procedure cell.
				if (gridView.IsLastRow || gridView.FocusedRowHandle == DevExpress.XtraGrid.GridControl.NewItemRowHandle)
				{
					if (gridView.FocusedColumn.VisibleIndex == gridView.VisibleColumns.Count - 1)
					{
						if (gridView.IsEditing)
						{
							gridView.CloseEditor();
						}

						this.ProcessDialogKey(Keys.Tab);
						gridView.MoveFirst();
						gridView.FocusedColumn = colProcedure;
						e.Handled = true;
					}
				}
			}

			// The key passes through when nobody has subscribed.
			if (e.KeyCode == Keys.OemQuestion && gridView.FocusedColumn == colProcedure && ShowProcedureSelector != null)
			{
				ShowProcedureSelector.Invoke(this, System.EventArgs.Empty);
				e.Handled = true;
			}

			if (e.KeyCode == Keys.OemQuestion && ColumnIsDiagnosis(gridView.FocusedColumn) && ShowDiagnosisSelector != null)
			{
				ShowDiagnosisSelector.Invoke(this, System.EventArgs.Empty);
				e.Handled = true;
			}
		}

        private void GridViewOnColumnPositionChanged(object sender, System.EventArgs e)
        {
            CheckShowStatusNdc();
        }

        private void CheckShowStatusNdc()
        {
            // With NDC at visible index 14, UC goes to 15 and UM to 16.
            colNdcUnitCount.Visible = colNdc.Visible;
            colNdcUnitOfMeasure.Visible = colNdc.Visible;
            if (!colNdc.Visible) 
                return;
            colNdcUnitCount.VisibleIndex = colNdc.VisibleIndex + 1;
            colNdcUnitOfMeasure.VisibleIndex = colNdc.VisibleIndex + 2;
        }
    }
}
