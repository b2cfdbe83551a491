/*
 * Holds report parameter controls in a spaced panel, turns their current values into a Hashtable
 * keyed by parameter name, and passes any child's change notification on as a single
 * SettingsChangedEvent. AddParameter wires each settings control as it arrives. It hooks up the
 * change event, applies the permission check, and links the control to a controlling parameter
 * found by name among the controls already added. A controlling parameter must therefore be added
 * before the controls that depend on it. GetParameters later walks the children in their current
 * order and builds the result fresh on each call.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public class ReportParameterContainer : ControlSpacing
    {
        public event EventHandler SettingsChangedEvent;
        
        #region Constructors

        public ReportParameterContainer()
        {
            Init();
        }
        
        public ReportParameterContainer(Orientation orientation):base(orientation)
        {
            Init();
        }

        #endregion Constructors

        /// <summary>
        /// Both constructors call this, so every instance sorts its controls alphabetically and
        /// uses 20 by 65 buttons.
        /// </summary>
        private void Init()
        {
            this.ControlSortOrder = ControlSpacingSortOrder.Alphabetize;
            this.ButtonHeight = 20;
            this.ButtonWidth = 65;
        }

        /// <summary>
        /// Return all the Report settings from this panel
        /// </summary>
        /// <returns></returns>
        public Hashtable GetParameters()
        {
            // Hashtable.Add throws ArgumentException on a duplicate key. Two settings controls
            // sharing a ParameterName, or two custom date controls, make this method throw.
            Hashtable result = new Hashtable();

            // Get the settings for the Report component
            BaseReportSettingsParameterCtrl reportParameter = null;

            
            foreach (Control ctrl in Controls)
            {
                // If it is a Report, add its settings
                if (ctrl is BaseReportSettingsParameterCtrl)
                {
                    reportParameter = ctrl as BaseReportSettingsParameterCtrl;

                    // The comparison is on strings. If IgnoreValue is "0" and Value is the integer
                    // 0, the parameter is left out, and so is its friendly value.
                    if (reportParameter.Value.ToString() != reportParameter.IgnoreValue)
                    {
                        result.Add(reportParameter.ParameterName, reportParameter.Value);

                        //frienlyValue takes precedence
                        if (!string.IsNullOrEmpty(reportParameter.FriendlyValue))
                        {
                            // Friendly text is chosen in this order: an explicit FriendlyValue,
                            // then the combo box's selected text, then the selector's text. Other
                            // control types get no FRIENDLY_VALUE_ key.
                            result.Add("FRIENDLY_VALUE_" + reportParameter.ParameterName, reportParameter.FriendlyValue);
                        }
                        else if (reportParameter is ReportComboBoxSetting)
                        {
                            ReportComboBoxSetting comboBoxCtrl = (ReportComboBoxSetting)reportParameter;
                            result.Add("FRIENDLY_VALUE_" + reportParameter.ParameterName, comboBoxCtrl.GetSelectedFriendlyValue());
                        }
                        else if (reportParameter is ReportSelectorSetting)
                        {
                            ReportSelectorSetting selectorCtrl = (ReportSelectorSetting)reportParameter;
                            result.Add("FRIENDLY_VALUE_" + reportParameter.ParameterName, selectorCtrl.SelectorText);
                            
                        }
                    }
                }
                else if (ctrl is BaseReportCustomDateSetting)
                {
                    // If it is a Custom Date Selector
                    BaseReportCustomDateSetting customDateSetting = ctrl as BaseReportCustomDateSetting;

                    // The date is read only on the UI thread. When called from another thread, the
                    // date entry is silently left out rather than marshalled.
                    if (!customDateSetting.InvokeRequired)
                    {
                        // Every custom date control writes to the same static key, stored as a
                        // string.
                        result.Add(BaseReportCustomDateSetting.DateTypeName, customDateSetting.Value.ToString());
                    }  
                    
                }
            }
            return result;
        }


        public void AddParameter(Control parameter)
        {
            if (parameter is BaseReportSettingsParameterCtrl)
            {
                BaseReportSettingsParameterCtrl parameterCtrl = parameter as BaseReportSettingsParameterCtrl;
                // Routing every child change through one handler lets listeners subscribe to the
                // container instead of to each control.
                parameterCtrl.SettingsChangedEvent += new SettingsChangedEventHandler(Event_SettingsChanged);

                //See if the control needs a permission to be usable
                if (parameterCtrl.Permission != "" && !SystemSettingsController.HasPermission((SecurityPermission)Enum.Parse(typeof(SecurityPermission), parameterCtrl.Permission, true)))
                {
                    // An empty Permission skips the check. Otherwise the text is parsed
                    // case-insensitively into SecurityPermission, and Enum.Parse throws on a name
                    // it does not recognise.
                    parameter.Enabled = false;
                }

                // This runs before Controls.Add, so only parameters added earlier can be found as
                // controllers. One call drives enabling and the other drives filtering.
                ConfigureBasedOnAnotherControl(parameterCtrl.EnabledBasedOnControlName, new SettingsChangedEventHandler(parameterCtrl.Event_ConditionalControl_SettingChanged), parameterCtrl.EnableBasedOnValue);
                ConfigureBasedOnAnotherControl(parameterCtrl.FilterBasedOnControlName, new SettingsChangedEventHandler(parameterCtrl.Event_ConditionalControlFilter_SettingChanged), parameterCtrl.FilterBasedOnValue);
            }
            Controls.Add(parameter);
            parameter.VisibleChanged += new EventHandler(Event_ParameterControl_VisibleChanged);
            this.Refresh();
            // The panel shows itself once it holds at least one parameter.
            if (!Visible)
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Configures the given param's state so that it is enabled only if the passed in control name has a 
        /// specified state.  For example, you can make a date parameter only be enabled if the radio button
        /// that chooses between the custom date and available dates is set to "Custom date"
        /// </summary>
        /// <param name="controlNameToAssociate"></param>
        /// <param name="settingsHandler"></param>
        /// <param name="basedOnValueFunction"></param>
        private void ConfigureBasedOnAnotherControl(string controlNameToAssociate, SettingsChangedEventHandler settingsHandler, DelegateBasedOnValue basedOnValueFunction)
        {
            // An empty name means no dependency. The first control whose ParameterName matches
            // wins. If nothing matches, no link is made and no error is raised.
            if (controlNameToAssociate != "")
            {
                BaseReportSettingsParameterCtrl baseCtrl;
                foreach (Control ctrl in Controls)
                {
                    baseCtrl = ctrl as BaseReportSettingsParameterCtrl;
                    if (baseCtrl != null && baseCtrl.ParameterName == controlNameToAssociate)
                    {
                        baseCtrl.SettingsChangedEvent += new SettingsChangedEventHandler(settingsHandler);
                        // The handler is called straight away with the controller's default and
                        // ignore values, so the dependent control starts in the right state before
                        // any real change fires.
                        basedOnValueFunction(new SettingsChangedEventArgs(baseCtrl.DefaultValue, baseCtrl.IgnoreValue, baseCtrl.FriendlyValue));
                        break;
                    }
                }
            }
            
        }

        private void Event_SettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            OnSettingsChanged();
        }

        /// <summary>
        /// The null check covers the case where nobody has subscribed; subclasses can override to
        /// add behaviour.
        /// </summary>
        protected virtual void OnSettingsChanged()
        {
            if (SettingsChangedEvent != null)
                SettingsChangedEvent(this, EventArgs.Empty);
        }

        // Refresh the panel if a conditional control's state changed
        private void Event_ParameterControl_VisibleChanged(object sender, EventArgs e)
        {
            if (sender is BaseReportSettingsParameterCtrl)
            {
                // Only controls that depend on another control cause a repaint when they are shown
                // or hidden.
                if (((BaseReportSettingsParameterCtrl)sender).EnabledBasedOnControlName != "")
                {
                    this.Refresh();
                }
            }
        }

    }
}
