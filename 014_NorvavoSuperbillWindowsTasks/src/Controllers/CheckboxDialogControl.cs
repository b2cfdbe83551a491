using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// The question before claims print: the form to load into the printer, and whether to print
    /// the form's background (a check box, ticked by the practice's default). OK sets the printing
    /// controller's background choice; Cancel prints nothing.
    /// </summary>
    public class CheckboxDialogControl : Form
    {
        private const string BackgroundDefaultColumn = "EOClaimPrintDefaultBackground";
        /// <summary>The practice default that means "with background".</summary>
        private const int BackgroundDefault = 0;
        /// <summary>Claim forms printed with or without their background (PrintBackground's pairs).</summary>
        private static readonly int[] BackgroundForms = { 1, 11, 19, 22, 26, 27 };

        private readonly Label _message = new Label();
        private readonly CheckBox _withBackground = new CheckBox();

        public CheckboxDialogControl(string formDescription, bool withBackground, bool backgroundChoice)
        {
            Text = "Print Claims";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 120);

            _message.SetBounds(12, 12, 336, 36);
            _message.Text = (string.IsNullOrEmpty(formDescription) ? "" : formDescription + "\r\n") + "Please ensure the claim form is loaded into your printer.";
            _withBackground.SetBounds(12, 52, 336, 20);
            _withBackground.Text = "Print with background";
            _withBackground.Checked = withBackground;
            _withBackground.Enabled = backgroundChoice;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(192, 84, 75, 24);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(273, 84, 75, 24);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { _message, _withBackground, ok, cancel });
        }

        public bool PrintWithBackground
        {
            get { return _withBackground.Checked; }
        }

        /// <summary>
        /// Asks before claims print; on OK the controller prints with or without the background as
        /// chosen (a form with no background variant prints as it is defined).
        /// </summary>
        public static DialogResult ShowDialogPrintClaims(DataRow encounterOptions, ref PrintingFormController printingController, string formDescription, int printingFormId)
        {
            int backgroundDefault = BackgroundDefault;
            if (encounterOptions != null && encounterOptions.Table.Columns.Contains(BackgroundDefaultColumn) && encounterOptions[BackgroundDefaultColumn] != DBNull.Value)
                backgroundDefault = Convert.ToInt32(encounterOptions[BackgroundDefaultColumn]);
            bool backgroundChoice = Array.IndexOf(BackgroundForms, printingFormId) >= 0;

            using (CheckboxDialogControl dialog = new CheckboxDialogControl(formDescription, backgroundDefault == BackgroundDefault, backgroundChoice))
            {
                DialogResult result = dialog.ShowDialog(Form.ActiveForm);
                if (result == DialogResult.OK)
                {
                    if (!backgroundChoice)
                        printingController.PrintStatus = PrintStatusEnum.UseDefault;
                    else
                        printingController.PrintStatus = dialog.PrintWithBackground ? PrintStatusEnum.WithBackground : PrintStatusEnum.WithoutBackground;
                }
                return result;
            }
        }
    }
}
