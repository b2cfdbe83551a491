/*
 * Wraps a PatientHistoryGeneral panel in a task form with a Close button. It turns the inner
 * patient lookup box's button click, double-click, text validation and clearing into this
 * control's own events, so a host can respond to them. The constructor builds and wires
 * everything. Each handler raises its event only when it has a subscriber. Validation runs
 * synchronously: the host fills in a LookupEventArgs, whose Response and Data are copied back into
 * the lookup box's arguments.
 */
using System;
using System.Drawing;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    internal class PatientHistoryControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
        private PatientHistoryGeneral _control;
        private System.Windows.Forms.Button _close;

        public event EventHandler Close;

        public event EventHandler PatientClick;
        public event EventHandler PatientDetailClick;
        public event EventHandler<ShowPatientSelectorEventArgs> SearchPatient;
        public event EventHandler<Norvavo.Superbill.Windows.Tasks.Domain.LookupEventArgs> PatientValidate;
        public event EventHandler PatientRemove;

        public string PatientName
        {
            get { return _control.Patient.Text; }
            set{ _control.Patient.Text = value; }
        }

        public System.Windows.Forms.Panel PluginPanel
        {
            get{ return _control.pluginPanel;}
        }

        public PatientHistoryControl()
        {
            _control = new PatientHistoryGeneral();
            _control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AddControl(_control);

            _close = new System.Windows.Forms.Button();
            _close.Text = "Close";
            _close.Click += new EventHandler(Event_Close);
            this.AddButton(_close);

			// Gives the plugin panel a fixed 8-point size in the font family it already has.
			_control.pluginPanel.Font = new Font(_control.pluginPanel.Font.FontFamily, 8, GraphicsUnit.Point);

            //Event Handlers
            _control.PatientBtn.Click += new EventHandler(Event_PatientBtn_Click);
            _control.Patient.DoubleClicked += new EventHandler(Event_Patient_DoubleClicked);
            _control.Patient.ValidateText += new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(Event_Patient_ValidateText);
            _control.Patient.Cleared += new EventHandler(Event_Patient_Remove);
        }

        void Event_PatientBtn_Click(object sender, EventArgs e)
        {
            // Raised with null EventArgs, as PatientDetailClick is too, so handlers must not read
            // e.
            if (PatientClick != null)
                PatientClick(this, null);
        }

        void Event_Patient_DoubleClicked(object sender, EventArgs e)
        {
            // A selected patient leads to the detail event, and multiple results or a cleared box
            // lead to a search request; in any other state nothing is raised.
            if (_control.Patient.State == LookupBox.States.Selected)
            {
                if (PatientDetailClick != null)
                    PatientDetailClick(this, null);
            }
            else if ((_control.Patient.State == LookupBox.States.MultipleSearchResults) || (_control.Patient.State == LookupBox.States.Cleared))
            {
                if (this.SearchPatient != null)
                {
                    // A cleared box sends an empty search string rather than whatever text remains
                    // in it.
                    string requestedPatient = _control.Patient.State == LookupBox.States.Cleared ? "" : _control.Patient.Text;
                    ShowPatientSelectorEventArgs args = new ShowPatientSelectorEventArgs(requestedPatient);
                    this.SearchPatient(this, args);
                }
            }
        }

        void Event_Patient_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            if(this.PatientValidate != null)
            {
                Norvavo.Superbill.Windows.Tasks.Domain.LookupEventArgs args = new Norvavo.Superbill.Windows.Tasks.Domain.LookupEventArgs(arg.Text);
                this.PatientValidate(this, args);
                // Both values are overwritten from the host's args, so the lookup box ends up
                // showing whatever Data the host set, not necessarily what was typed.
                arg.Response = args.Response;
                arg.Text = args.Data;
            }
        }

        void Event_Patient_Remove(object sender, EventArgs e)
        {
            if (this.PatientRemove != null)
            {
                // Unlike the click events, the original EventArgs are passed through.
                this.PatientRemove(this, e);
            }
        }

        void Event_Close(object sender, EventArgs e)
        {
            // Unlike the other events, Close forwards the button as sender rather than this
            // control.
            if (Close != null)
                Close(sender, e);
        }

        /// <summary>
        /// Host handlers receive the requested text and can set SelectedPatientID and
        /// SelectedPatientName on the same instance; until then they keep -1 and an empty name.
        /// </summary>
        public class ShowPatientSelectorEventArgs : EventArgs
        {
            public string RequestedPatient = "";
            public int SelectedPatientID = -1;
            public string SelectedPatientName = "";

            public ShowPatientSelectorEventArgs()
            {
                
            }

            public ShowPatientSelectorEventArgs(string requestedpatient)
            {
                RequestedPatient = requestedpatient;
            }

        }
    }
}
