/*
 * Lays out three ways of limiting a timeblock's appointment reasons, each with its own controls.
 * The allowed list pairs a reason with a per-timeblock limit before its Add button; the denied
 * list has a reason and an Add button only. The three radio buttons are grouped by one
 * TimeblockChoice whose Changed event is forwarded as TypeChanged, and Type reads or sets its
 * code. Both grids and all three lists start empty; filling them and handling the Add buttons is
 * left to other code.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// The appointment reasons a timeblock takes: all ("A"), only the allowed ones ("S", each with
    /// a limit per timeblock) or all but the denied ones ("D").
    /// </summary>
    public class TimeblockDetailPermittedReasons : UserControl
    {
        public readonly RadioButton AllowAll = TimeblockChoice.Button("All reasons", "A");
        public readonly RadioButton AllowSpecificReasons = TimeblockChoice.Button("Only these reasons:", "S");
        public readonly RadioButton DenySpecificReasons = TimeblockChoice.Button("All reasons except:", "D");
        /// <summary>
        /// All three lists come from NewList, so each is a drop-down list that takes only its own
        /// items, never typed text.
        /// </summary>
        public readonly ComboBox AllowedReasonsCombobox = NewList();
        public readonly ComboBox LimitPerTimeblockCombobox = NewList();
        public readonly Button AllowedReasonsAddButton = new Button();
        public readonly MultilineGrid AllowedReasonsGrid = new MultilineGrid();
        public readonly ComboBox DeniedReasonsCombobox = NewList();
        public readonly Button DeniedReasonsAddButton = new Button();
        public readonly MultilineGrid DeniedReasonsGrid = new MultilineGrid();
        private readonly TimeblockChoice _type;

        public event EventHandler TypeChanged;

        public TimeblockDetailPermittedReasons()
        {
            AllowedReasonsAddButton.Text = "Add";
            DeniedReasonsAddButton.Text = "Add";
            AllowedReasonsGrid.Height = 100;
            DeniedReasonsGrid.Height = 100;
            // All three buttons belong to this one choice, even though the allowed-reason controls
            // sit between them in the layout.
            _type = new TimeblockChoice(AllowAll, AllowSpecificReasons, DenySpecificReasons);
            _type.Changed += delegate { if (TypeChanged != null) TypeChanged(this, EventArgs.Empty); };

            LabeledRows rows = new LabeledRows(this);
            rows.AddWide(AllowAll);
            rows.AddWide(AllowSpecificReasons);
            rows.Add("Reason:", AllowedReasonsCombobox);
            rows.Add("Limit per timeblock:", LimitPerTimeblockCombobox);
            rows.Add("", AllowedReasonsAddButton).Width = 75;
            rows.AddWide(AllowedReasonsGrid);
            rows.AddWide(DenySpecificReasons);
            rows.Add("Reason:", DeniedReasonsCombobox);
            rows.Add("", DeniedReasonsAddButton).Width = 75;
            rows.AddWide(DeniedReasonsGrid);
            // With two 100-pixel grids the form is tall, so AutoScroll lets it scroll in a smaller
            // host.
            AutoScroll = true;
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        /// <summary>
        /// "A" for all reasons, "S" for the allowed ones only, "D" for all but the denied ones.
        /// </summary>
        public string Type
        {
            get { return _type.Value; }
            set { _type.Value = value; }
        }

        private static ComboBox NewList()
        {
            ComboBox list = new ComboBox();
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }
    }
}
