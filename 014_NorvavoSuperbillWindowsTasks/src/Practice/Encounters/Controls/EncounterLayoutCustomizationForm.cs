using System;
using System.Windows.Forms;
using DevExpress.XtraLayout.Customization;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// The encounter view's layout customization window: the layout's hidden items, with Save,
    /// Restore (the default layout) and Cancel buttons whose clicks the general view passes on.
    /// </summary>
    public class EncounterLayoutCustomizationForm : CustomizationForm
    {
        public event EventHandler SaveButtonClicked;
        public event EventHandler RestoreButtonClicked;
        public event EventHandler CancelButtonClicked;

        public EncounterLayoutCustomizationForm()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(NewButton("Cancel", () => CancelButtonClicked));
            buttons.Controls.Add(NewButton("Restore", () => RestoreButtonClicked));
            buttons.Controls.Add(NewButton("Save", () => SaveButtonClicked));
            Controls.Add(buttons);
        }

        private Button NewButton(string text, Func<EventHandler> handlers)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += delegate
            {
                EventHandler clicked = handlers();
                if (clicked != null)
                    clicked(this, EventArgs.Empty);
            };
            return button;
        }
    }
}
