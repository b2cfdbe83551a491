/*
 * Edits one procedure code category row through a DataView bound to the name box, and commits or
 * discards the typed text through the currency manager for that view. The host must set
 * ProcedureCodeCategoryDataSource first. When it handles Save it calls SaveProcedureDetail, while
 * Cancel rolls the edit back on its own before raising its event.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    /// <summary>
    /// A procedure code category's name, with Save and Cancel; the detail task loads and saves it
    /// (from the practice's codes or the shared ones, as UseSharedData says).
    /// </summary>
    public class ProcedureCodeCategoryDetailControl : TemplateFormControl
    {
        private readonly TextBox _nameBox = new TextBox();
        private DataView _categoryDV;
        /// <summary>
        /// Null until a non-null data source is set; until then, saving and cancelling leave the
        /// data untouched.
        /// </summary>
        private CurrencyManager _categoryCM;

        public event EventHandler Save;
        public event EventHandler Cancel;

        public ProcedureCodeCategoryDetailControl()
        {
            LabeledRows rows = new LabeledRows(_mainPanel, 130, 400);
            rows.Add("Name:", _nameBox);

            SaveButton saveButton = new SaveButton();
            saveButton.Text = "Save";
            // Raising Save does not end the edit, so the handler must call SaveProcedureDetail
            // before it reads the row.
            saveButton.Click += delegate { if (Save != null) Save(this, EventArgs.Empty); };
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Click += Event_Cancel;
            AddButton(saveButton);
            AddButton(cancelButton);
        }

        public bool UseSharedData { get; set; }

        public DataView ProcedureCodeCategoryDataSource
        {
            set
            {
                _categoryDV = value;
                if (_categoryDV != null)
                {
                    // Taken from this control's own BindingContext, so it tracks the same row and
                    // pending edit as the bound name box.
                    _categoryCM = (CurrencyManager)BindingContext[_categoryDV];
                    AddBinding(_nameBox, "Text", _categoryDV, "ProcedureCodeCategoryName");
                }
            }
        }

        /// <summary>
        /// Ends the edit, so that the data set holds what was typed.
        /// </summary>
        public void SaveProcedureDetail()
        {
            if (_categoryCM != null)
            {
                _categoryCM.EndCurrentEdit();
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            if (_categoryCM != null)
            {
                // Rolled back before listeners run, so they see the row as it was before the
                // typing.
                _categoryCM.CancelCurrentEdit();
            }
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }
    }
}
