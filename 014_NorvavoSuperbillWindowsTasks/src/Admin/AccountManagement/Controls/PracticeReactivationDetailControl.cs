/*
 * Lets the user pick one provider from a bound DataView in a fixed-list combo box and exposes the
 * pick. Every change of selection is passed on through LookupChanged.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    /// <summary>
    /// Reactivating a practice: the provider that comes back with it, picked from the practice's
    /// providers.
    /// </summary>
    public class PracticeReactivationDetailControl : UserControl
    {
        private readonly ComboBox _doctor = new ComboBox();

        public event EventHandler LookupChanged;

        public PracticeReactivationDetailControl()
        {
            _doctor.DropDownStyle = ComboBoxStyle.DropDownList;
            // Also fires when the setter below rebinds and clears the selection, not only when the
            // user picks.
            _doctor.SelectedIndexChanged += delegate
            {
                if (LookupChanged != null) LookupChanged(this, EventArgs.Empty);
            };
            LabeledRows rows = new LabeledRows(this);
            rows.Add("Provider:", _doctor);
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        /// <summary>
        /// The providers to pick from (DoctorID and a name column); none is picked at first.
        /// </summary>
        public DataView DoctorDataSource
        {
            get { return _doctor.DataSource as DataView; }
            set
            {
                // The display and value members are set before DataSource so the binding uses them
                // from the start.
                _doctor.DisplayMember = NameColumn(value);
                _doctor.ValueMember = "DoctorID";
                _doctor.DataSource = value;
                // Cleared so that no provider counts as picked until the user chooses;
                // SelectedIndex is then -1 and DoctorDataRowView is null.
                _doctor.SelectedIndex = -1;
            }
        }

        public int SelectedIndex
        {
            get { return _doctor.SelectedIndex; }
        }

        public DataRowView DoctorDataRowView
        {
            get { return _doctor.SelectedItem as DataRowView; }
        }

        private static string NameColumn(DataView view)
        {
            if (view != null)
            {
                // The first match in this order wins. A table with DoctorID, FullName and LastName
                // shows FullName. With none of these columns, or with a null view, the IDs are
                // shown.
                foreach (string column in new[] { "Name", "FullName", "DoctorName", "LastName" })
                {
                    if (view.Table.Columns.Contains(column)) return column;
                }
            }
            return "DoctorID";
        }
    }
}
