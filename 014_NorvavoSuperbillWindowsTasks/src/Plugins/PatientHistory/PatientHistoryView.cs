/*
 * Builds one patient history view from a configuration row: its name and an XML setup listing
 * parameters, grid columns and actions. The constructor loads the XML and registers the fixed set
 * of parameters and buttons bound to the plugin control. The XML then enables them and sets their
 * defaults. Afterwards the plugin calls UpdateParameterControlState and UpdateButtonState to
 * refresh the controls, and GetParameters to collect the enabled, non-empty values. The XML is
 * also read on demand for the procedure name, the grid columns and whether notes can be added.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;

using Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory.Controls;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryView
    {
        /// <summary>
        /// Parameter keys, matched against the type attribute of the parameter elements in the
        /// setup XML; the first two are public.
        /// </summary>
        public const string _ParameterFrom = "BeginDate";
        public const string _ParameterTo = "EndDate";
        private const string _ParameterPractice = "PracticeID";
        private const string _ParameterPatient = "PatientID";
        private const string _ParameterCase = "PatientCaseID";
        private const string _ParameterProvider = "ProviderID";
        private const string _ParameterTransaction = "Transaction";
        private const string _ParameterStatus = "Status";
        private const string _ParameterUnappliedAmount = "UnappliedAmount";
        
        /// <summary>
        /// Button keys, matched against the type attribute of the action elements.
        /// </summary>
        private const string _ButtonOpen = "Open";
        private const string _ButtonPrint = "Print";
        private const string _ButtonReprint = "Reprint";
        private const string _ButtonAddNote = "AddNote";

        /// <summary>
        /// Replaced by the constructor argument; it is also the value of the PracticeID parameter.
        /// </summary>
        private int _practiceID = -1;
        
        private string _viewName;
        private XmlDocument _setupXml = new XmlDocument();

        /// <summary>
        /// Keyed by the fixed type names above, not by ParameterName, which the setup XML can
        /// change.
        /// </summary>
        private Dictionary<string, IPatientHistoryObject<object>> _parameters = new Dictionary<string, IPatientHistoryObject<object>>();

        private Dictionary<string, IPatientHistoryButton> _buttons = new Dictionary<string, IPatientHistoryButton>();

        #region Public Interface
        public PatientHistoryView(int practiceID, DataRow configurationRow, PatientHistoryPluginControl control)
        {
            _practiceID = practiceID;
            // The Name and Configuration columns are cast to string, so the row must hold text in
            // both.
            _viewName = (string)configurationRow["Name"];

            string setup = (string)configurationRow["Configuration"];
            // if the feature is NOT on, fall back to the previous column naming and defaults
            if (!CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.contracts-fees-enhancements"))
            {
                // Example: a column named Exp. Allowed is loaded as Expected, and every
                // defaultValue="-" attribute is removed from the setup text.
                setup = setup.Replace("name=\"Exp. Allowed\"", "name=\"Expected\"");
                setup = setup.Replace("defaultValue=\"-\"", "");

            }
            // LoadXml throws XmlException on a malformed setup, and then the view is not built.
            _setupXml.LoadXml(setup);

            // The known parameters and buttons must exist before the XML passes run, because those
            // passes only configure entries that are already in the dictionaries.
            SetupKnownParameters(control);
            SetupParameters();
            SetupKnownButtons(control);
            SetupButtons();
        }

        public string Name
        {
            get { return _viewName; }
        }

        public string StoredProcedureName
        {
            get
            {
                // Returns an empty string when the patientHistory element or its storedProcedure
                // attribute is missing.
                string storedProcedure = "";
                XmlElement element = _setupXml.SelectSingleNode("//patientHistory") as XmlElement;
                if (element != null && element.HasAttribute("storedProcedure"))
                {
                    storedProcedure = element.GetAttribute("storedProcedure");
                }
                return storedProcedure;
            }
        }

        /// <summary>
        /// True when any AddNote action exists in the setup. AddNote has no entry in the button
        /// dictionary, so this reads the XML directly.
        /// </summary>
        public bool EnableAddNote
        {
            get
            {
                XmlElement element = _setupXml.SelectSingleNode("//patientHistory/actions/action[@type ='AddNote']") as XmlElement;
                return (element != null);
            }
        }

        /// <summary>
        /// Null when the setup has no columns element.
        /// </summary>
        public XmlElement GridSetup
        {
            get
            {
                return _setupXml.SelectSingleNode("//patientHistory/columns") as XmlElement;
            }
        }

        /// <summary>
        /// SetupKnownButtons always adds these three keys, so the lookups find an entry, and the as
        /// cast returns the typed button.
        /// </summary>
        public PatientHistoryOpenButton OpenSetup
        {
            get { return _buttons[_ButtonOpen] as PatientHistoryOpenButton; }
        }

        public PatientHistoryPrintReportButton PrintReportSetup
        {
            get { return _buttons[_ButtonPrint] as PatientHistoryPrintReportButton; }
        }

        public PatientHistoryReprintClaimButton ReprintClaimSetup
        {
            get { return _buttons[_ButtonReprint] as PatientHistoryReprintClaimButton; }
        }

        public void UpdateParameterControlState()
        {
            // Every stored value is a PatientHistoryParameter subclass, so the foreach cast
            // succeeds. Disabled parameters still get UpdateState, so they can hide or disable
            // their controls.
            foreach (PatientHistoryParameter parameter in _parameters.Values)
            {
                parameter.UpdateState();
            }
        }

        public void UpdateButtonState(DataRowView currentRow)
        {
            foreach (PatientHistoryButton button in _buttons.Values)
            {
                button.UpdateState(currentRow);
            }
        }

        public Dictionary<string, string> GetParameters()
        {
            return GetParameters(false);
        }

        public Dictionary<string, string> GetParameters(bool reportStyle)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string value;
            foreach (PatientHistoryParameter parameter in _parameters.Values)
            {
                if (parameter.Enabled)
                {
                    value = Convert.ToString(parameter.Value);
                    if (value != "")
                    {
                        if (reportStyle)
                        {
                            parameters.Add(parameter.ParameterName, Convert.ToString(parameter.Value));
                        }
                        else
                        {
                            parameters.Add("@" + parameter.ParameterName, Convert.ToString(parameter.Value));
                        }
                    }
                }
            }
            return parameters;
        }

        #endregion Public Interface

        #region Private Interface

        /// <summary>
        /// Registers each known parameter with its control: the case box is always enabled, the
        /// transaction and status boxes hide when disabled, and patient and unapplied amount share
        /// holders with the control. All of them start disabled.
        /// </summary>
        private void SetupKnownParameters(PatientHistoryPluginControl control)
        {
            _parameters.Add(_ParameterPractice, new PatientHistoryParameter(_ParameterPractice, _practiceID));
            _parameters.Add(_ParameterPatient, new PatientHistoryValueParameter<int>(_ParameterPatient, control.PatientIDObject));
            _parameters.Add(_ParameterCase, new PatientHistoryComboboxParameter(_ParameterCase, control.PatientCaseCombobox, false, true));
            _parameters.Add(_ParameterFrom, new PatientHistoryDateTimeParameter(_ParameterFrom, control.FromDatePicker));
            _parameters.Add(_ParameterTo, new PatientHistoryDateTimeParameter(_ParameterTo, control.ToDatePicker));
            _parameters.Add(_ParameterProvider, new PatientHistoryComboboxParameter(_ParameterProvider, control.ProviderCombobox));
            _parameters.Add(_ParameterTransaction, new PatientHistoryComboboxParameter(_ParameterTransaction, control.TransactionCombobox, true, false));
            _parameters.Add(_ParameterStatus, new PatientHistoryComboboxParameter(_ParameterStatus, control.StatusCombobox, true, false));
            _parameters.Add(_ParameterUnappliedAmount, new PatientHistoryValueParameter<decimal>(_ParameterUnappliedAmount, control.UnappliedAmountObject));
        }

        /// <summary>
        /// Each parameter element with a type attribute configures the known parameter in place:
        /// value becomes DefaultValue, which also sets the control, parameter renames the name used
        /// by GetParameters, and Enabled becomes true. Elements without a type are skipped.
        /// </summary>
        private void SetupParameters()
        {
            string name = "";
            IPatientHistoryObject<object> parameter;
            foreach (XmlElement element in _setupXml.SelectNodes("//patientHistory/parameters/parameter"))
            {
                if (element.HasAttribute("type"))
                {
                    name = element.GetAttribute("type");
                    if (_parameters.ContainsKey(name))
                    {
                        parameter = _parameters[name];
                    }
                    else
                    {
                        parameter = new PatientHistoryParameter(name);
                    }

                    if (element.HasAttribute("value"))
                    {
                        parameter.DefaultValue = element.GetAttribute("value");
                    }
                    if (element.HasAttribute("parameter"))
                    {
                        parameter.ParameterName = element.GetAttribute("parameter");
                    }

                    parameter.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Open stays visible when disabled, while Print and Reprint hide, and Reprint also carries
        /// the user's reprint permission.
        /// </summary>
        private void SetupKnownButtons(PatientHistoryPluginControl control)
        {
            _buttons.Add(_ButtonOpen, new PatientHistoryOpenButton(control.OpenButton, false));
            _buttons.Add(_ButtonPrint, new PatientHistoryPrintReportButton(control.PrintReportButton, true));
            _buttons.Add(_ButtonReprint, new PatientHistoryReprintClaimButton(control.ReprintClaimButton, true, SystemSettingsController.HasPermission(SecurityPermission.PlugInPatientHistoryReprintClaim)));
        }

        /// <summary>
        /// Only action types with a dictionary entry are configured; others, such as AddNote, are
        /// ignored here.
        /// </summary>
        private void SetupButtons()
        {
            string name = "";
            IPatientHistoryButton button;
            foreach (XmlElement element in _setupXml.SelectNodes("//patientHistory/actions/action"))
            {
                if (element.HasAttribute("type"))
                {
                    name = element.GetAttribute("type");
                    if (_buttons.ContainsKey(name))
                    {
                        button = _buttons[name];
                        button.ParseSetup(element);
                        button.Enabled = true;
                    }
                }
            }
        }

        #endregion Private Interface
    }
}
