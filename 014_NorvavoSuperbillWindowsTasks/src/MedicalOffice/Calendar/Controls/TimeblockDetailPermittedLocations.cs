/*
 * Lays out the choice between taking appointments at every service location or only at listed
 * ones, with a list, an Add button and a grid for the listing. The two radio buttons are grouped
 * by a TimeblockChoice, and this control forwards its Changed event as TypeChanged with itself as
 * sender. Filling the list and the grid is left to other code.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// The service locations a timeblock takes appointments at: all ("A") or only those listed
    /// ("S"), added from the list.
    /// </summary>
    public class TimeblockDetailPermittedLocations : UserControl
    {
        /// <summary>
        /// The second argument is the code Type reports while this button is chosen.
        /// </summary>
        public readonly RadioButton AllowAll = TimeblockChoice.Button("All locations", "A");
        public readonly RadioButton AllowOnlySpecific = TimeblockChoice.Button("Only these locations:", "S");
        public readonly ComboBox LocationCombobox = new ComboBox();
        public readonly Button LocationsAddButton = new Button();
        public readonly MultilineGrid LocationsGrid = new MultilineGrid();
        private readonly TimeblockChoice _type;

        public event EventHandler TypeChanged;

        public TimeblockDetailPermittedLocations()
        {
            LocationCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            LocationsAddButton.Text = "Add";
            LocationsGrid.Height = 150;
            _type = new TimeblockChoice(AllowAll, AllowOnlySpecific);
            // TypeChanged is checked for null on each change, so the forward is skipped while
            // nothing subscribes.
            _type.Changed += delegate { if (TypeChanged != null) TypeChanged(this, EventArgs.Empty); };

            LabeledRows rows = new LabeledRows(this);
            rows.AddWide(AllowAll);
            rows.AddWide(AllowOnlySpecific);
            rows.Add("Location:", LocationCombobox);
            rows.Add("", LocationsAddButton).Width = 75;
            rows.AddWide(LocationsGrid);
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        /// <summary>
        /// "A" for all locations, "S" for the listed ones.
        /// </summary>
        public string Type
        {
            get { return _type.Value; }
            set { _type.Value = value; }
        }
    }
}
