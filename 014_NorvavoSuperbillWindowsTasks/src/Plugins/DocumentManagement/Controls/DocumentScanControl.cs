/*
 * Implements a three-step scanning wizard inside a template form. It builds a scan view with a
 * hidden message panel, an image preview viewer and two action buttons, and keeps the view's step
 * panels in a list. ShowStep brings one step panel to the front, records its index, rewires the
 * first button for that step and raises StepChanged. Button clicks surface as StartScanSession,
 * CancelScanSession and AcceptScanSession, and the owner reacts by calling ShowStep or its next,
 * previous, first and last helpers. A committed scanner pick is stored as the current device name,
 * and internal properties hand the view's inputs to the owning code.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

using Leadtools;
using Leadtools.WinForms;
namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    /// <summary>
    /// Summary description for DocumentScanControl.
    /// </summary>
    public class DocumentScanControl : TemplateFormControl
    {
        private Panel _documentScanPanel;
        private DocumentScanGeneral _documentScanView;
        private Button _actionButton1;
        private Button _actionButton2;
        private MessagePanel _messagePanel;
        private Leadtools.WinForms.RasterImageViewer _imageViewer;

        /// <summary>
        /// Holds the step panels in the order given by the SCAN_DOC_STEP constants, so a step
        /// constant is also its index here; InitSteps fills it.
        /// </summary>
        private ArrayList _steps;
        /// <summary>
        /// Starts at 0 by default and changes only when ShowStep accepts an in-range index.
        /// </summary>
        private int _currentStepIndex;

        /// <summary>
        /// These values serve both as indexes into _steps and as the cases ConfigureButtons
        /// switches on.
        /// </summary>
        public const int SCAN_DOC_STEP_1 = 0;
        public const int SCAN_DOC_STEP_2 = 1;
        public const int SCAN_DOC_STEP_3 = 2;

        /// <summary>
        /// Lets ShowStep re-invoke itself on the control's UI thread through Control.Invoke.
        /// </summary>
        private delegate void IntParameterDelegate(int value);

        public event System.EventHandler StartScanSession;
        public event System.EventHandler CancelScanSession;
        public event System.EventHandler AcceptScanSession;
        public event System.EventHandler DeviceSelectionChanged;
        public event System.EventHandler StepChanged;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Starts empty, so the first committed pick with non-empty text raises
        /// DeviceSelectionChanged.
        /// </summary>
        private string _currentDeviceName = string.Empty;

        public DocumentScanControl()
            : base()
        {
            // InitControls must come before InitSteps, because InitSteps reads step panels from
            // the view that InitControls creates.
            InitializeComponent();
            InitControls();
            InitSteps();
        }

        public void EnablePostScanOptions(bool enabled)
        {
            _documentScanView.PostScanOptionsPanel.Enabled = enabled;
        }

        public int CurrentStepIndex
        {
            get
            {
                return _currentStepIndex;
            }
        }

        /// <summary>
        /// Write-only; the plain header label and label3 are shown whatever the value, while the
        /// claim-processing panel, its header and its label3 variant follow the value.
        /// </summary>
        public bool ClaimProcessingPanel
        {
            set
            {
                _documentScanView.ClaimProcessingPanel.Visible = value;
                _documentScanView.HeaderLabelWithClaimProcessing.Visible = value;

                _documentScanView.HeaderLabel.Visible = true;
                _documentScanView.label3.Visible = true;
                _documentScanView.label3WithClaimProcessing.Visible = value;
            }
        }

        private void InitControls()
        {
            TabStop = false;

            _documentScanPanel = new Panel();
            _documentScanPanel.Dock = DockStyle.Fill;
            _documentScanPanel.DockPadding.Top = 10;
            _documentScanPanel.TabStop = false;
            // AddControl is the base form's way of placing content; the scan panel fills it with
            // 10 pixels of top padding.
            this.AddControl(_documentScanPanel);

            _documentScanView = new DocumentScanGeneral();
            _documentScanView.Dock = DockStyle.Fill;

            _documentScanPanel.Controls.Add(_documentScanView);

            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.DockPadding.Left = 5;
            _messagePanel.DockPadding.Right = 5;
            // Added after the view and docked to the top; it stays hidden until ShowMessagePanel.
            _documentScanPanel.Controls.Add(_messagePanel);

            _actionButton1 = new Button();
            // Gets no text or click handler here; ConfigureButtons supplies both each time a step
            // is shown.
            this.AddButton(_actionButton1);

            _actionButton2 = new Button();
            _actionButton2.Text = "&Cancel";
            // The second button always raises CancelScanSession; only its visibility changes with
            // the step.
            _actionButton2.Click += new System.EventHandler(this.CancelScanButton_Click);
            _actionButton2.Leave += new EventHandler(this.CancelButton_Leave);
            this.AddButton(_actionButton2);

            _imageViewer = new Leadtools.WinForms.RasterImageViewer();
            _imageViewer.BackColor = System.Drawing.SystemColors.AppWorkspace;
            _imageViewer.SizeMode = RasterViewerSizeMode.Fit;
            _imageViewer.CenterMode = RasterViewerCenterMode.Both;
            _imageViewer.FrameSize = new System.Drawing.SizeF(1f, 1f);
            _imageViewer.FrameShadowSize = new System.Drawing.SizeF(2f, 2f);
            _imageViewer.BorderPadding.All = 10f;
            _imageViewer.Dock = DockStyle.Fill;
            _imageViewer.TabStop = false;
            _documentScanView.previewPanel.Controls.Add(_imageViewer);
            // Brings the viewer to the front of the preview panel's z-order, above the panel's
            // other children.
            _imageViewer.BringToFront();

            // ScannerList reads through _documentScanView, so this wiring depends on the view
            // created above.
            ScannerList.SelectionChangeCommitted += new EventHandler(ScannerList_SelectionChangeCommitted);
            _documentScanView.BrightnessAdjuster.ValueChanged += new EventHandler(BrightnessAdjuster_ValueChanged);
            _documentScanView.ContrastAdjuster.ValueChanged += new EventHandler(ContrastAdjuster_ValueChanged);
            _documentScanView.claimProcessingPanelCheckBox.CheckedChanged += new System.EventHandler(this.Event_ClaimProcessingPanelCheckBox_CheckedChanged);
        }


        private void InitSteps()
        {
            _steps = new ArrayList();

            _steps.Add(_documentScanView.Step1Panel);
            _steps.Add(_documentScanView.Step2Panel);
            _steps.Add(_documentScanView.Step3Panel);
        }

        /// <summary>
        /// Safe to call from a worker thread: the call is marshalled onto the UI thread and returns
        /// after it runs there.
        /// </summary>
        public void ShowStep(int stepIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new IntParameterDelegate(this.ShowStep), new object[] { stepIndex });
            }
            else
            {
                // Out-of-range indexes are ignored without an error. For example, ShowNextStep on
                // step 2 asks for 3, which fails the check, so the index, the buttons and
                // StepChanged all stay as they were.
                if (stepIndex > -1 && stepIndex < _steps.Count)
                {
                    Panel panel = (Panel)_steps[stepIndex];

                    panel.BringToFront();

                    // The index is stored before buttons are configured and StepChanged fires, so
                    // handlers reading CurrentStepIndex see the new step.
                    _currentStepIndex = stepIndex;

                    this.ConfigureButtons(_currentStepIndex);

                    if (StepChanged != null)
                    {
                        StepChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Maps a step to the first button's caption and click handler, and to whether the second
        /// button is shown.
        /// </summary>
        private void ConfigureButtons(int stepIndex)
        {
            // All three handlers are removed first; removing one that is not attached does
            // nothing. Without this, moving between steps would stack handlers, and one click
            // could raise several session events.
            _actionButton1.Click -= new System.EventHandler(this.StartScanButton_Click);
            _actionButton1.Click -= new System.EventHandler(this.CancelScanButton_Click);
            _actionButton1.Click -= new System.EventHandler(this.AcceptButton_Click);

            switch (stepIndex)
            {
                case SCAN_DOC_STEP_1:
                    _actionButton1.Text = "Scan";
                    _actionButton1.Click += new System.EventHandler(this.StartScanButton_Click);

                    _actionButton2.Visible = true;

                    break;

                // During the scan step the first button becomes the cancel action and the separate
                // Cancel button is hidden.
                case SCAN_DOC_STEP_2:
                    _actionButton1.Text = "Cancel";
                    _actionButton1.Click += new System.EventHandler(this.CancelScanButton_Click);

                    _actionButton2.Visible = false;

                    break;

                case SCAN_DOC_STEP_3:
                    _actionButton1.Text = "OK";
                    _actionButton1.Click += new System.EventHandler(this.AcceptButton_Click);

                    _actionButton2.Visible = true;

                    break;
            }
        }

        /// <summary>
        /// Keyed on the button caption, so it applies only while step 1 shows "Scan". On other
        /// steps the getter returns false and the setter does nothing.
        /// </summary>
        public bool ScanEnabled
        {
            get
            {
                bool enabled = false;

                if (_actionButton1.Text == "Scan")
                {
                    enabled = _actionButton1.Enabled;
                }

                return enabled;
            }

            set
            {
                if (_actionButton1.Text == "Scan")
                {
                    _actionButton1.Enabled = value;
                }
            }
        }

        public void ShowFirstStep()
        {
            this.ShowStep(SCAN_DOC_STEP_1);
        }

        public void ShowLastStep()
        {
            // With three panels this shows index 2, the confirm step.
            this.ShowStep(_steps.Count - 1);
        }

        public void ShowNextStep()
        {
            this.ShowStep(_currentStepIndex + 1);
        }

        public void ShowPreviousStep()
        {
            // From step 0 this asks for -1, which ShowStep ignores.
            this.ShowStep(_currentStepIndex - 1);
        }

        public void HideMessagePanel()
        {
            _messagePanel.Visible = false;
        }

        /// <summary>
        /// Makes the panel visible before setting its text; HideMessagePanel only hides it.
        /// </summary>
        public void ShowMessagePanel(String message)
        {
            _messagePanel.Visible = true;
            _messagePanel.Message = message;
        }

        internal string ConfirmScanHeaderText
        {
            get
            {
                return _documentScanView.ConfirmScanHeader.Text;
            }

            set
            {
                _documentScanView.ConfirmScanHeader.Text = value;
            }
        }

        /// <summary>
        /// Reads and writes the viewer's image directly; the viewer fits and centres it.
        /// </summary>
        internal IRasterImage PreviewImage
        {
            get
            {
                return _imageViewer.Image;
            }

            set
            {
                _imageViewer.Image = value;
            }
        }

        /// <summary>
        /// These internal accessors return the view's own controls, not copies, so the owner fills
        /// and reads the inputs through them.
        /// </summary>
        internal ComboBox DocumentLabelList
        {
            get
            {
                return _documentScanView.DocumentLabelList;
            }
        }

        internal ComboBox ElectronicDocumentTypeList
        {
            get
            {
                return _documentScanView.ElectronicDocumentType;
            }
        }

        internal TextBox DocumentNameText
        {
            get
            {
                return _documentScanView.DocumentNameText;
            }
        }

        internal ComboBox ScannerList
        {
            get
            {
                return _documentScanView.ScannerList;
            }
        }

        internal ComboBox PageSizeList
        {
            get
            {
                return _documentScanView.PaperSizeList;
            }
        }

        internal ComboBox ColorModeList
        {
            get
            {
                return _documentScanView.ColorModeList;
            }
        }

        internal ComboBox ResolutionList
        {
            get
            {
                return _documentScanView.ResolutionList;
            }
        }

        internal ComboBox ScanningSideList
        {
            get
            {
                return _documentScanView.ScanSideList;
            }
        }

        internal HScrollBar BrightnessAdjuster
        {
            get
            {
                return _documentScanView.BrightnessAdjuster;
            }
        }

        internal HScrollBar ContrastAdjuster
        {
            get
            {
                return _documentScanView.ContrastAdjuster;
            }
        }

        internal CheckBox FeederCheckBox
        {
            get
            {
                return _documentScanView.FeederCheckbox;
            }
        }

        internal RadioButton PostScanOption1
        {
            get
            {
                return _documentScanView.PostScanOption1;
            }
        }

        internal RadioButton PostScanOption2
        {
            get
            {
                return _documentScanView.PostScanOption2;
            }
        }

        internal RadioButton PostScanOption3
        {
            get
            {
                return _documentScanView.PostScanOption3;
            }
        }

        internal RadioButton PostScanOption4
        {
            get
            {
                return _documentScanView.PostScanOption4;
            }
        }


        /// <summary>
        /// Holds the text of the last committed scanner pick that differed from the previous one,
        /// ignoring case; it is empty until then.
        /// </summary>
        public string CurrentDeviceName
        {
            get
            {
                return _currentDeviceName;
            }
        }
        /// <summary>
        /// Disposes the designer container when disposing, then lets the base class finish.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Re-raises the button click with this control as sender and the original event args.
        /// </summary>
        private void StartScanButton_Click(object sender, EventArgs e)
        {
            if (StartScanSession != null)
            {
                StartScanSession(this, e);
            }
        }

        private void CancelScanButton_Click(object sender, EventArgs e)
        {
            if (CancelScanSession != null)
            {
                CancelScanSession(this, e);
            }
        }

        /// <summary>
        /// Compares the two names case-insensitively through ToUpper, so changing "Scanner A" to
        /// "SCANNER A" neither updates the name nor raises the event. A null item converts to an
        /// empty string.
        /// </summary>
        private void ScannerList_SelectionChangeCommitted(Object sender, System.EventArgs e)
        {
            if (_currentDeviceName.ToUpper() != Convert.ToString(ScannerList.SelectedItem).ToUpper())
            {
                _currentDeviceName = Convert.ToString(ScannerList.SelectedItem);

                if (DeviceSelectionChanged != null)
                {
                    DeviceSelectionChanged(this, e);
                }
            }
        }

        private void AcceptButton_Click(object sender, EventArgs e)
        {
            if (AcceptScanSession != null)
            {
                AcceptScanSession(this, e);
            }
        }

        public void StartScanningAnimation()
        {
            //Forcing this call at the beginning of calls that get
            //interupted by the scanner UI so that the animation
            //picks up where it left off.
            Application.DoEvents();

            _documentScanView._animation.StartAnimation();
        }

        public void StopScanningAnimation()
        {
            //Forcing this call at the beginning of calls that get
            //interupted by the scanner UI so that the animation
            //picks up where it left off.
            Application.DoEvents();

            _documentScanView._animation.StopAnimation();
        }

        /// <summary>
        /// Mirrors the scrollbar position into its value label as text, for example 50 becomes
        /// "50".
        /// </summary>
        private void BrightnessAdjuster_ValueChanged(object sender, EventArgs e)
        {
            _documentScanView.BrightnessValue.Text = Convert.ToString(_documentScanView.BrightnessAdjuster.Value);
        }

        /// <summary>
        /// Mirrors the contrast scrollbar position into its value label, in the same way as
        /// brightness.
        /// </summary>
        private void ContrastAdjuster_ValueChanged(object sender, EventArgs e)
        {
            _documentScanView.ContrastValue.Text = Convert.ToString(_documentScanView.ContrastAdjuster.Value);
        }

        /// <summary>
        /// Enables the electronic document type list and its label only while the checkbox is
        /// checked.
        /// </summary>
        private void Event_ClaimProcessingPanelCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_documentScanView.claimProcessingPanelCheckBox.Checked)
            {
                _documentScanView.ElectronicDocumentType.Enabled = true;
                _documentScanView.claimProcessingPanelLabel4.Enabled = true;
            }
            else
            {
                _documentScanView.ElectronicDocumentType.Enabled = false;
                _documentScanView.claimProcessingPanelLabel4.Enabled = false;
            }
        }

        /// <summary>
        /// When focus leaves the Cancel button, focus moves to the first input of the current step:
        /// the document label list on step 1, the first post-scan option on step 3. On step 2 that
        /// button is hidden, so nothing is moved.
        /// </summary>
        private void CancelButton_Leave(object sender, EventArgs e)
        {
            if (_currentStepIndex == DocumentScanControl.SCAN_DOC_STEP_1)
            {
                this.DocumentLabelList.Focus();
            }
            else if (_currentStepIndex == DocumentScanControl.SCAN_DOC_STEP_3)
            {
                this.PostScanOption1.Focus();
            }
        }
    }
}
