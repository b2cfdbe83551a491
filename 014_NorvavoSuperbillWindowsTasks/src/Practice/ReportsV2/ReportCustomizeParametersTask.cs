using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    /// The help topic and task name attributes register this dialog with the task framework; a
    /// non-empty override passed to the constructor replaces the help topic at runtime.
    /// </summary>
    [HelpTopicId("100")]
    [TaskName("Report Customize Parameters")]
    public class ReportCustomizeParametersTask : ReportParametersBaseTask
    {
        private const string EXTENDED_PARAMETER_PATH = "//parameters/extendedParameters/extendedParameter";
        /// <summary>
        /// Reference to the old xml document containing the parameters
        /// </summary>
        private XmlDocument _reportParametersXml;
        /// <summary>
        /// Bool to determine if this task is result in an ok
        /// </summary>
        private bool _result;
        /// <summary>
        /// Reference to the v1 ReportCustomizeParametersControl
        /// </summary>
        private ReportCustomizeParametersControl _customParametersControl;

        /// <summary>
        /// Gets the collection of controls located in the center panel of the UI
        /// </summary>
        public new Control.ControlCollection ContainerControls
        {
            get
            {
                // The controls come from the hosted parameters control, so this is only valid
                // after the constructor has created it.
                return _customParametersControl.Controls;
            }
        }

        /// <summary>
        /// Constructor, Task Initializes v1 Report Customize Parameters Control
        /// </summary>
        /// <param name="practiceID"></param>
        /// <param name="title"></param>
        /// <param name="reportParameters"></param>
        /// <param name="currentParameters"></param>
        /// <param name="overrideHelpTopicID"></param>
        public ReportCustomizeParametersTask(int practiceID, string title, XmlDocument reportParameters, Hashtable currentParameters, string overrideHelpTopicID)
        {
            _practiceID = practiceID;
            _reportParametersXml = reportParameters;
            _currentParameters = currentParameters;

            // Only a non-empty override replaces the help topic; an empty string keeps the value
            // from the attribute.
            if (overrideHelpTopicID != "")
            {
                HelpTopicId = overrideHelpTopicID;
            }

            // Starts the selector result list empty so that parameter setup and later reads never
            // see null.
            _selectorResultParameters = new ArrayList();

            SetTitle(title);
            // The same control is stored as the base task's control and kept here as its typed
            // form, so the base class and this task both work with one instance.
            _control = _customParametersControl = new ReportCustomizeParametersControl();
            _customParametersControl.OKClicked += new EventHandler(Event_OKClicked);
            _customParametersControl.CancelClicked += new EventHandler(Event_CancelClicked);
            _customParametersControl.Dock = DockStyle.Fill;
            // The container has to be assigned before SetupParameters, because the base setup adds
            // parameter controls into it.
            _parametersContainer = _customParametersControl.ParametersContainer;

            SetupParameters();
        }

        /// <summary>
        /// Setup all the parameters
        /// </summary>
        protected void SetupParameters()
        {
            // With no parameter document there is nothing to build, so the dialog opens with an
            // empty container.
            if (_reportParametersXml == null)
            {
                return;
            }

            // Only extendedParameter nodes under parameters/extendedParameters are turned into
            // controls; other nodes in the document are ignored.
            SetupParameters(_reportParametersXml.SelectNodes(EXTENDED_PARAMETER_PATH));
        }

        /// <summary>
        /// Reports the selected parameters, or a cancelled result, when leaving the task
        /// </summary>
        protected override void OnUnload()
        {
            HashtableResultObject taskResult;

            // The result is read on unload, so closing by any route other than OK reports false
            // with null parameters.
            if (_result)
            {
                taskResult = new HashtableResultObject(true, GetParameters());
            }
            else
            {
                taskResult = new HashtableResultObject(false, null);
            }
            OnResult(taskResult);
            base.OnUnload();
        }

        /// <summary>
        /// OKClicked Event
        /// </summary>
        private void Event_OKClicked(object sender, EventArgs e)
        {
            // The flag must be set before Close, because Close triggers OnUnload, which reads it
            // to decide what to report.
            _result = true;
            Close();
        }

        /// <summary>
        /// CancelClicked Event
        /// </summary>
        private void Event_CancelClicked(object sender, EventArgs e)
        {
            Close();
        }
    }
}
