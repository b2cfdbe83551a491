/*
 * Shows the progress of a document transfer in a task form, with a Cancel button. The status
 * display is an embedded DocumentTransferGeneral, and the public properties pass values through to
 * its inner label and progress bar controls. Getters read the inner control's own properties.
 * Setters change the inner controls through SetControlProperty. Clicking Cancel raises this
 * control's Cancel event.
 */
#pragma warning disable

using System;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controls;

using Infragistics.Win.UltraWinGrid;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{

    namespace Controls
    {
        /// <summary>
        /// Documents Transferring
        /// </summary>
        public class DocumentTransferControl : TemplateFormControl
        {
            #region fields

            private Button _cancel;
            private Panel _detailPanel;
            /// <summary>
            /// The properties below read and write this control's internal labels and progress bar.
            /// It is created in InitControls and hosted inside _detailPanel.
            /// </summary>
            private DocumentTransferGeneral _detailControl;

            #endregion
            #region properties

            /// <summary>
            /// Progress 
            /// </summary>
            public int Progress
            {
                get     { return (_detailControl.Progress); }
                // This sets the inner progress bar's Value through SetControlProperty rather than
                // through DocumentTransferGeneral.Progress, so the Refresh call in that setter is
                // not made here.
                set     { SetControlProperty(_detailControl._progress, "Value", value); }
            }

            /// <summary>
            /// Status 
            /// </summary>
            public string Status
            {
                get     { return (_detailControl.Status); }
                // Status and Description follow the same pattern, changing the Text of the
                // matching inner label.
                set     { SetControlProperty(_detailControl._status, "Text", value); }
            }

            /// <summary>
            /// Description 
            /// </summary>
            public string Description
            {
                get     { return (_detailControl.Description); }
                set     { SetControlProperty(_detailControl._description, "Text", value); }
            }

            #endregion

            /// <summary>
            /// Constructor 
            /// </summary>
            public DocumentTransferControl()
            {
                _detailPanel = new Panel();
                _detailPanel.Dock = DockStyle.Fill;
                AddControl(_detailPanel);

                // InitControls adds the detail control to _detailPanel, so it must run after the
                // panel is created, or that Controls.Add would hit a null panel.
                InitControls();

                _cancel = new Button();
                _cancel.Text = "Cancel";
                _cancel.Click += new EventHandler(Event_Cancel);
                AddButton(_cancel);

            }  // end of default constructor 

            /// <summary>
            /// Initialize controls to create 
            /// </summary>
            private void InitControls()
            {
                _detailControl = new DocumentTransferGeneral();
                _detailControl.Dock = DockStyle.Fill;
                this._detailPanel.Controls.Add(_detailControl);

            }  // end of InitControls

            /// <summary>
            /// Cancel requested, close up operations
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Event_Cancel(object sender, EventArgs e)
            {
                // The null check skips raising the event when nothing has subscribed. The clicked
                // button is passed on as sender.
                if (this.Cancel != null)
                    this.Cancel(sender, e);

            }  // end of Event_Cancel



            #region events
            /// <summary>
            /// Event for cancel
            /// </summary>
            public event EventHandler Cancel;

            #endregion
        }  // end of class DocumentTransferControl
    }  // end of namespace Controls
}  // end of namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
