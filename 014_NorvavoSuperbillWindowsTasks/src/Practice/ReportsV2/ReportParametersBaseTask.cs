using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    /// Shared part of the report viewer and the customize dialog: builds parameter controls from
    /// the report's parameter elements into _parametersContainer, runs their selectors, and
    /// collects the values to send to the report.
    /// </summary>
    /// <remarks>
    /// A parameter element names its editor in "type" (Date, Textbox, ComboBox, Selector, or
    /// Patient for the patient selector) and its settings in parameterName, text, default,
    /// ignoreValue, description, permission, enabledBasedOn, enabledBasedOnValue, filterBasedOn,
    /// for selectors selectorTask, selectorField and selectorDisplayField, and for a ComboBox its
    /// choices as child elements &lt;item value="..." text="..."/&gt;. The types CustomDate and
    /// CustomDateRange (attributes text and default, a ReportDateType or ReportDateRangeType name)
    /// choose the kind of date that fills the Date parameters: a range the first and last of them,
    /// a single date the last one; the current parameters give their default under the type's
    /// name. Elements of other types are skipped.
    /// </remarks>
    public class ReportParametersBaseTask : GenericTaskController
    {
        private const string PATIENT_SELECTOR_TASK = "Patient Selector";

        /// <summary>
        /// The export type of a report shown or printed in the viewer (not saved to a file).
        /// </summary>
        protected const string EXPORT_TYPE_VIEW = "VIEW";

        protected int _practiceID;
        protected int _reportID;
        protected string _reportName = string.Empty;
        protected string _practiceName = string.Empty;
        protected string _companyName = string.Empty;
        protected string _fromDateKey = string.Empty;
        protected string _toDateKey = string.Empty;

        /// <summary>
        /// Values chosen so far, by parameter name; they become the defaults of new controls.
        /// </summary>
        protected Hashtable _currentParameters;

        /// <summary>
        /// What was picked through each selector (SelectorResultParameter entries).
        /// </summary>
        protected ArrayList _selectorResultParameters = new ArrayList();

        protected ReportParameterContainer _parametersContainer;

        /// <summary>
        /// The latest date the date parameters allow (the practice's report closing date).
        /// </summary>
        protected DateTime MaxDate = DateTime.MaxValue;

        /// <summary>
        /// Raised when a patient is picked for a Patient parameter, with the parameter name and
        /// patient ID in an EventArgs of Hashtable.
        /// </summary>
        public event EventHandler Patient_OnSelect;

        /// <summary>
        /// Adds a control for each parameter element to _parametersContainer, in document order.
        /// </summary>
        protected void SetupParameters(XmlNodeList parameterNodes)
        {
            int index = _parametersContainer.Controls.Count;
            foreach (XmlNode node in parameterNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;

                string type = element.GetAttribute("type");
                if (type == "CustomDate" || type == "CustomDateRange")
                {
                    BaseReportCustomDateSetting dateType = type == "CustomDate"
                        ? new ReportCustomDateSetting(element.GetAttribute("text"))
                        : new ReportCustomDateRangeSetting(element.GetAttribute("text"));
                    dateType.Name = string.Format("{0:D3}{1}", index++, type);
                    dateType.DefaultValue = _currentParameters != null && _currentParameters.ContainsKey(type)
                        ? Convert.ToString(_currentParameters[type]) : element.GetAttribute("default");
                    _parametersContainer.AddParameter(dateType);
                    continue;
                }

                BaseReportSettingsParameterCtrl control = CreateParameterControl(element);
                if (control == null)
                    continue;

                control.ParameterName = element.GetAttribute("parameterName");
                control.Name = string.Format("{0:D3}{1}", index++, control.ParameterName);
                control.IgnoreValue = element.GetAttribute("ignoreValue");
                control.Permission = element.GetAttribute("permission");
                control.EnabledBasedOnControlName = element.GetAttribute("enabledBasedOn");
                control.EnabledBasedOnValue = element.GetAttribute("enabledBasedOnValue");
                control.FilterBasedOnControlName = element.GetAttribute("filterBasedOn");
                control.Description = element.GetAttribute("description");
                control.ControlText = element.GetAttribute("text");
                control.ValidationError += (sender, e) => OnValidationError(e.Data);
                if (control is ReportDateSetting)
                    ((ReportDateSetting)control).MaxDate = MaxDate;

                control.DefaultValue = CurrentValue(control.ParameterName) ?? element.GetAttribute("default");

                _parametersContainer.AddParameter(control);
            }
            UpdateDateRangeControlReferences();

            // The kind of date filled the dates; values the caller gave for them win.
            foreach (Control control in _parametersContainer.Controls)
            {
                ReportDateSetting date = control as ReportDateSetting;
                if (date != null && CurrentValue(date.ParameterName) != null)
                    date.DefaultValue = CurrentValue(date.ParameterName);
            }
        }

        /// <summary>
        /// The value chosen so far for a parameter, as a default's text; null when there is none.
        /// </summary>
        private string CurrentValue(string parameterName)
        {
            if (_currentParameters == null || !_currentParameters.ContainsKey(parameterName))
                return null;
            object current = _currentParameters[parameterName];
            return current is DateTime ? ((DateTime)current).ToString("s") : Convert.ToString(current);
        }

        private BaseReportSettingsParameterCtrl CreateParameterControl(XmlElement element)
        {
            switch (element.GetAttribute("type"))
            {
                case "Date":
                    return new ReportDateSetting(true);
                case "Textbox":
                    return new ReportTextboxSettings();
                case "ComboBox":
                    var comboBox = new ReportComboBoxSetting();
                    foreach (XmlElement item in element.GetElementsByTagName("item"))
                        comboBox.AddItem(item.GetAttribute("value"), item.GetAttribute("text"));
                    return comboBox;
                case "Selector":
                case "Patient":
                    var selector = new ReportSelectorSetting();
                    selector.SelectorTaskName = element.HasAttribute("selectorTask") ? element.GetAttribute("selectorTask") : PATIENT_SELECTOR_TASK;
                    selector.SelectorBlockReason = "Please finish selecting " + element.GetAttribute("text");
                    string field = element.HasAttribute("selectorField") ? element.GetAttribute("selectorField") : element.GetAttribute("parameterName");
                    string displayField = element.HasAttribute("selectorDisplayField") ? element.GetAttribute("selectorDisplayField") : "DisplayName";
                    bool patient = element.GetAttribute("type") == "Patient";
                    selector.SelectorClicked += (s, e) => StartSelector(selector, field, displayField, patient);
                    return selector;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Opens the selector task; its result sets the parameter's value and text.
        /// </summary>
        private void StartSelector(ReportSelectorSetting selector, string field, string displayField, bool patient)
        {
            var request = new TaskRequest(selector.SelectorTaskName);
            request.RequestMode = RequestMode.Start;
            request.Parameters = new SelectorParameters(TaskName, -1);
            request.ResultHandler = (sender, e) =>
            {
                Blocked = false;
                var result = e.ResultObject as DataRowViewResultObject;
                if (result == null || !result.Success || result.DataRowView == null)
                    return;

                DataRowView row = result.DataRowView;
                object value = row[field];
                selector.Value = value;
                selector.SelectorText = row.DataView.Table.Columns.Contains(displayField) ? Convert.ToString(row[displayField]) : Convert.ToString(value);
                selector.SelectorResultComplete();

                _selectorResultParameters.Add(new SelectorResultParameter
                {
                    SelectorTask = selector.SelectorTaskName,
                    Field = field,
                    ParameterName = selector.ParameterName,
                    Value = Convert.ToString(value)
                });

                if (patient && Patient_OnSelect != null)
                {
                    var patientParameters = new Hashtable();
                    patientParameters[selector.ParameterName] = value;
                    Patient_OnSelect(this, new EventArgs<Hashtable>(patientParameters));
                }
            };

            if (OnSwitchTo(request))
            {
                Blocked = true;
                BlockReason = selector.SelectorBlockReason;
                BlockTask = request.RunningTask;
            }
        }

        /// <summary>
        /// Takes the date range from the date parameters: with two or more, the first is the start
        /// and the last the end; a single date is the end. The end date runs to the end of its
        /// day. A kind-of-date choice (CustomDate, CustomDateRange) is tied to these dates.
        /// </summary>
        protected void UpdateDateRangeControlReferences()
        {
            var dates = new ArrayList();
            foreach (Control control in _parametersContainer.Controls)
            {
                if (control is ReportDateSetting)
                    dates.Add(control);
            }

            _fromDateKey = dates.Count > 1 ? ((ReportDateSetting)dates[0]).ParameterName : string.Empty;
            _toDateKey = dates.Count > 0 ? ((ReportDateSetting)dates[dates.Count - 1]).ParameterName : string.Empty;
            if (dates.Count > 0)
                ((ReportDateSetting)dates[dates.Count - 1]).EndOfDay = true;

            ReportDateSetting fromDate = dates.Count > 1 ? (ReportDateSetting)dates[0] : null;
            ReportDateSetting toDate = dates.Count > 0 ? (ReportDateSetting)dates[dates.Count - 1] : null;
            foreach (Control control in _parametersContainer.Controls)
            {
                if (control is ReportCustomDateRangeSetting)
                    ((ReportCustomDateRangeSetting)control).SetDateControls(fromDate, toDate);
                else if (control is ReportCustomDateSetting)
                    ((ReportCustomDateSetting)control).SetDateControls(null, toDate);
            }
        }

        /// <summary>
        /// A correction a parameter control made, e.g. a date moved back to the latest one allowed:
        /// the control already shows the corrected value; the viewer also shows the message in
        /// its message panel.
        /// </summary>
        protected virtual void OnValidationError(string errorMessage)
        {
        }

        /// <summary>
        /// Grays the text of a flat button of the parameter bar while it is disabled.
        /// </summary>
        protected void Event_Button_EnabledChanged(object sender, EventArgs e)
        {
            BaseReportSettingsParameterCtrl.Event_Button_EnabledChanged(sender, e);
        }

        /// <summary>
        /// The values of the parameter controls, with their friendly texts.
        /// </summary>
        protected Hashtable GetParameters()
        {
            return _parametersContainer.GetParameters();
        }

        /// <summary>
        /// The values of the parameter controls plus what every report is given: the practice,
        /// application, client time and whether the footer is shown. The export type is chosen
        /// by the caller when it renders and is not a report parameter.
        /// </summary>
        protected Hashtable GetParameters(bool showFooters, string exportType)
        {
            Hashtable parameters = GetParameters();
            parameters["PracticeID"] = _practiceID;
            parameters["rpmSoftwareApplicationID"] = ConfigurationManager.AppSettings["SoftwareApplicationId"];
            parameters["rpmPracticeName"] = _practiceName;
            parameters["ClientTime"] = DateTime.Now.ToString();
            parameters["rpmShowFooterInfo"] = showFooters;
            return parameters;
        }
    }
}
