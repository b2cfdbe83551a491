/*
 * Wraps a parameter container above a one-pixel black bottom line. It passes added parameter
 * controls to that container, returns the values it collects, and re-raises its settings-changed
 * notification as this control's own event.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public class ReportViewerParameters : System.Windows.Forms.UserControl
    {
        public event System.EventHandler SettingsChangedEvent;

        protected ReportParameterContainer _parameters;
        protected System.Windows.Forms.Label _bottomLine;

        public ReportViewerParameters()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because that call creates _parameters;
            // subscribing earlier would hit a null field.
            _parameters.SettingsChangedEvent += new EventHandler(Event_SettingsChanged);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._bottomLine = new System.Windows.Forms.Label();
            this._parameters = new ReportParameterContainer();
            this.SuspendLayout();
            // 
            // _bottomLine
            // 
            this._bottomLine.BackColor = System.Drawing.Color.Black;
            this._bottomLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._bottomLine.Location = new System.Drawing.Point(0, 37);
            this._bottomLine.Name = "_bottomLine";
            this._bottomLine.Size = new System.Drawing.Size(640, 1);
            this._bottomLine.TabIndex = 0;
            // 
            // _parameters
            // 
            this._parameters.ButtonHeight = 20;
            this._parameters.ButtonWidth = 65;
            this._parameters.CenterHorizontally = true;
            this._parameters.CenterVertically = true;
            this._parameters.ControlOrientation = System.Windows.Forms.Orientation.Horizontal;
            this._parameters.ControlSortOrder = Norvavo.Windows.UI.Controls.Tasks.ControlSpacingSortOrder.ParametersThenButtons;
            this._parameters.HorizontalBetweenControls = 10;
            this._parameters.HorizontalBetweenLeftControlAndContainer = 0;
            this._parameters.HorizontalBetweenRightControlAndContainer = 5;
            this._parameters.IncludeEdgeSpace = true;
            this._parameters.Location = new System.Drawing.Point(0, 0);
            this._parameters.Name = "_parameters";
            this._parameters.ResizeControl = true;
            this._parameters.SeparatorHeight = 23;
            this._parameters.SeparatorWidth = 2;
            this._parameters.Size = new System.Drawing.Size(230, 39);
            this._parameters.TabIndex = 0;
            this._parameters.VerticalBetweenBottomControlAndContainer = 8;
            this._parameters.VerticalBetweenControls = 10;
            this._parameters.VerticalBetweenTopControlAndContainer = 8;
            // 
            // ReportViewerParameters
            // 
            this.Controls.Add(this._parameters);
            this.Controls.Add(this._bottomLine);
            this.Name = "ReportViewerParameters";
            this.Size = new System.Drawing.Size(640, 38);
            this.ResumeLayout(false);
        }
        #endregion

        public ReportParameterContainer ParametersContainer
        {
            get { return _parameters; }
        }

        public void DockToTop()
        {
            _parameters.Dock = System.Windows.Forms.DockStyle.Top;
        }

        public void AddParameter(System.Windows.Forms.Control parameter)
        {
            // The check applies only to the first control added. A button added to an empty
            // container widens the left gap from the designer's 0 to 5, while a button added after
            // any other control leaves the gap at 0.
            if (_parameters.Controls.Count == 0 && parameter is System.Windows.Forms.Button)
            {
                _parameters.HorizontalBetweenLeftControlAndContainer = 5;
            }
            _parameters.AddParameter(parameter);
        }

        public Hashtable GetParameters()
        {
            return _parameters.GetParameters();
        }


        private void Event_SettingsChanged(object sender, System.EventArgs e)
        {
            OnSettingsChanged();
        }

        protected virtual void OnSettingsChanged()
        {
            // The event is raised with this wrapper as sender, not the inner container that fired
            // first.
            if (this.SettingsChangedEvent != null)
            {
                this.SettingsChangedEvent(this, System.EventArgs.Empty);
            }
        }
    }
}
