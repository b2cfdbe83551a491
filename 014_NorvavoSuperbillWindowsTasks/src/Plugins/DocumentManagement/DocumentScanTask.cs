/*
 * Runs a step-by-step screen for scanning paper pages into a new stored document. The user picks a
 * TWAIN scanner, and a short TWAIN session finds what that scanner supports. The settings lists
 * are filled from that, and any stored settings for the device are restored into them. Starting a
 * scan creates a TwainController, either on its own background thread with a message loop or shown
 * on the UI thread. Its events save each page to a temporary TIFF file and set a shared state flag
 * under a reader-writer lock, and a 100 ms timer polls that flag to move to the confirmation step.
 * Accepting builds Document, file and association rows and hands them, with one upload request per
 * page, to a "Document Transfer" task, which blocks this task until its result closes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.Twain;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    /// <summary>
    /// Task controller for the scan screen. The ITwainClient members at the end read and write the
    /// settings controls directly, so CopyScanSettings can turn the current selections into a
    /// ScanSettings object.
    /// </summary>
    [HelpTopicId("4"), SoftwareFeatureRestriction(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.Documents)]
    [TaskName("Document Scan")]
    public class DocumentScanTask : GenericDetailTaskController, ITwainClient
    {
        #region ---- Message, Status Code and Resource Definition ----
        private const string DEFAULT_TASK_TITLE = "Scan Document";

        /// <summary>
        /// Message used for the ArgumentException raised when PracticeID or AddMode is absent from
        /// the caller's parameters.
        /// </summary>
        private const string MSG_PARAMETER_MISSING = "Sorry, the system cannot show this screen because a required parameter is missing.";
        private const string MSG_CANCEL_DURING_SCAN = "Are you sure you want to cancel this scan job?";
        private const string MSG_NO_DOCUMENT_LABEL = "Please select a Document Label.";
        private const string MSG_NO_DOCUMENT_NAME = "Please enter a Document Name.";
        // Status Code
        private const int DOCUMENT_STATUS_TYPE_ID_UNPROCESSED = 1;
        private const int DOCUMENT_STATUS_TYPE_ID_PROCESSED = 2;
        private const int PAGE_STATUS_TYPE_ID_UNPROCESSED = 3;
        #endregion

        #region ---- Fields ----
        /// <summary>
        /// Wizard-style control with steps at indices 0, 1 and 2 (settings, scanning,
        /// confirmation). It is also assigned to _control as this task's UI.
        /// </summary>
        DocumentScanControl _documentScanControl;

        /// <summary>
        /// Success flag reported to the caller in OnUnload. Only DocumentTransferTask_Result sets
        /// it, so it stays false when the user cancels or discards.
        /// </summary>
        private bool _result;

        /// <summary>
        /// Logic to manage scanner and TWAIN driver
        /// </summary>
        private TwainController _twainController = null;

        /// <summary>
        /// Processor that calls all non-UI scanner functions
        /// </summary>
        private Thread _acquireThread = null;

        /// <summary>
        /// timer to update scanning state
        /// </summary>
        private System.Timers.Timer _scanTimer = null;

        /// <summary>
        /// Set only after the user confirms a cancel. From then on, pages still delivered by the
        /// controller are ignored by TwainController_AcquirePage.
        /// </summary>
        private bool _userCancelScan = false;

        /// <summary>
        /// Predetermined data of Document Label 
        /// </summary>
        private DataView _documentLabelTypes;

        /// <summary>
        /// Predetermined data of Electronic Document Type
        /// </summary>
        private DataView _electronicDocumentTypes;

        /// <summary>
        /// Supported page sizes
        /// </summary>
        private DataView _supportedPageSizes;

        /// <summary>
        /// Supported color display modes
        /// </summary>
        private DataView _supportedColorModes;

        /// <summary>
        /// Supported resolutions
        /// </summary>
        private DataView _supportedResolutions;

        /// <summary>
        /// Supported scanning sides
        /// </summary>
        private DataView _supportedScanningSides;

        /// <summary>
        /// List of scanned image files
        /// </summary>
        private ArrayList _scannedImageFiles;

        /// <summary>
        /// List of files to be uploaded
        /// </summary>
        private ArrayList _fileUploadRequests;

        /// <summary>
        /// Parameter from caller: RecordTypeID
        /// </summary>
        private DMSRecordType _targetRecordType;

        /// <summary>
        /// Parameter from caller: RecordID
        /// </summary>
        private int _targetRecordID;

        /// <summary>
        /// Parameter from caller: PracticeID
        /// </summary>
        private int _practiceID;

        /// <summary>
        /// Parameter from caller: AddMode
        /// </summary>
        private DocumentDetailAddMode _addMode;

        /// <summary>
        /// Holds the same object as _twainController, typed as object so the cancel handler can
        /// test it for ICancellable. CloseTwainController does not clear it.
        /// </summary>
        private object _twainResource;

        /// <summary>
        /// scanning state (used in scanning background thread)
        /// </summary>
        public enum ScanningState
        {
            /// <summary>
            /// Stored as an int in SharedScanningStateFlag. The value 0 means no state has been
            /// reported yet, and the flag is reset to 0 before each new scan.
            /// </summary>
            Started = 1,
            Finished = 2
        }

        /// <summary>
        /// Scanner settings used for last scanning job
        /// </summary>
        private ScanSettings _lastScanSettings;

        /// <summary>
        /// Per-device scanner settings, loaded in OnLoadTask, updated on device change and scan
        /// start, and saved in OnUnload.
        /// </summary>
        private DocumentScanSettings _documentScanSettings;

        /// <summary>
        /// Scanner whose settings the configuration controls currently hold
        /// </summary>
        private string _configuredDeviceName;

        // This lock is used by worker thread to report the scanning state
        private static ReaderWriterLock RWLock;

        /// <summary>
        /// Written by the acquire events, which may run on the TWAIN thread, and read by the
        /// timer's thread pool callback. It is static, so every instance shares it, and the
        /// constructor resets it to 0.
        /// </summary>
        private static int SharedScanningStateFlag;
        #endregion

        #region ---- Constructors and Initialization Methods ----
        /// <param name="parameters">
        /// Parameters from caller (parent task): 
        /// --- String Keys ---
        /// PracticeID : current practice id
        /// AddMode : Unknow = -1 / FromList = 0 / FromWebInbox = 1
        /// RecordTypeID : (See RecordType definition)
        /// RecordID : Data source code value to be affected by the uploading document
        /// </param>
        public DocumentScanTask(GeneralParameters parameters)
        {
            //Handle parameters
            HandleParameters(parameters);

            //Set the title.
            SetTitle(DEFAULT_TASK_TITLE);

            //focus on list
            _editing = false;

            //Initialize the task's UI.
            _documentScanControl = new DocumentScanControl();
            // The claim processing panel is hidden when the workers' comp feature is off.
            if (!EncountersArea.WorkersCompFeatureEnabled)
            {
                _documentScanControl.ClaimProcessingPanel = false;
            }
            // The control raises these events for the wizard buttons, scanner selection and step
            // changes; each handler below maps one user action.
            _documentScanControl.AcceptScanSession += new EventHandler(this.Detail_AcceptScanSession);
            _documentScanControl.StartScanSession  += new EventHandler(this.Detail_StartScanSession);
            _documentScanControl.CancelScanSession += new EventHandler(this.Detail_CancelScanSession);
            _documentScanControl.DeviceSelectionChanged += new EventHandler(this.Detail_SelectionChanged);
            _documentScanControl.StepChanged += new EventHandler(this.Detail_StepChanged);

            // Registers the scan control as the task's visible UI with the base controller.
            _control = _documentScanControl;
            SharedScanningStateFlag = 0;
            // The lock is static but is replaced on each construction, so an older instance would
            // switch to the new lock.
            RWLock = new System.Threading.ReaderWriterLock();
            _scannedImageFiles = new ArrayList();
            _fileUploadRequests = new ArrayList();
        }

        /// <summary>
        /// PracticeID and AddMode are required in every mode. RecordTypeID and RecordID are
        /// required only for FromList; in other modes they keep their default values and no
        /// association row is built later. The unboxing casts throw InvalidCastException if a
        /// caller supplies a different type.
        /// </summary>
        private void HandleParameters(GeneralParameters parameters)
        {
            if (!parameters.ContainsKey("PracticeID"))
                throw new ArgumentException(MSG_PARAMETER_MISSING, "PracticeID");
            else
            {
                _practiceID = (int)parameters["PracticeID"];
            }
            if (!parameters.ContainsKey("AddMode"))
                throw new ArgumentException(MSG_PARAMETER_MISSING, "AddMode");
            else
            {
                _addMode = (DocumentDetailAddMode)parameters["AddMode"];
                // from document list
                if (_addMode == DocumentDetailAddMode.FromList)
                {
                    // Both keys must be present together; one without the other is rejected.
                    if (parameters.ContainsKey("RecordTypeID") &&
                        parameters.ContainsKey("RecordID"))
                    {
                        _targetRecordType = (DMSRecordType)parameters["RecordTypeID"];
                        _targetRecordID = (int)parameters["RecordID"];
                    }
                    else
                    {
                        throw new ArgumentException("RecordTypeID and RecordID parameters are required in GeneralParameters");
                    }
                }
            }
        }
        #endregion

        #region ---- Events and Event Handlers ----
        /// <summary>
        /// Perform task load.
        /// </summary>
        public override void OnLoadTask()
        {
            // Starts on the first step with scanning disabled. Scanning is enabled only after
            // LoadConfigurationControls succeeds for a chosen scanner.
            _documentScanControl.ShowFirstStep();
            _documentScanControl.ScanEnabled = false;

            // Load Saved Scanner Configurations
            _documentScanSettings = DocumentScanSettings.Load();

            // Label and document type lists are bound before TWAIN is touched, so they are usable
            // even when no scanner exists.
            LoadDocumentLabelList();
            LoadElectronicDocumentTypeList();

            // Without TWAIN the scanner list stays empty, no selection event can fire, and Scan is
            // never enabled.
            if (TwainSession.IsAvailable(_control))
            {
                LoadTwainDeviceList();
            }

            base.OnLoadTask();
        }

        /// <summary>
        /// Release unmanaged resources held by the task or associated items.
        /// </summary>
        protected override void OnUnload()
        {
            // Stops the UI animation in case the task closes while scanning is in progress.
            _documentScanControl.StopScanningAnimation();

            // The result goes to the caller before the TWAIN controller is torn down.
            base.OnResult(new ResultObject(_result));

            // Disposes any controller still open, marshalled to its own thread if needed.
            CloseTwainController();

            // Persists all per-device settings gathered during the session.
            _documentScanSettings.Save();

            // The timer may not exist if no scan was ever started.
            if (_scanTimer != null)
            {
                _scanTimer.Dispose();
            }

            base.OnUnload();
        }

        /// <summary>
        /// Focus on the tab list when the task gets activated.
        /// </summary>
        public override void OnTaskActivated()
        {
            _documentScanControl.DocumentLabelList.Focus();
            base.OnTaskActivated();
        }
        #endregion

        #region ---- Methods ----
        /// <summary>
        /// Close TWAIN controller
        /// </summary>
        private void CloseTwainController()
        {
            // In background mode the controller was created on the acquire thread, so
            // InvokeRequired is true there. The method re-invokes itself on that thread so Dispose
            // runs where the controller's window lives. The field is nulled so a later scan
            // creates a fresh controller.
            if (_twainController != null)
            {
                if (_twainController.InvokeRequired)
                {
                    _twainController.Invoke(new MethodInvoker(CloseTwainController));
                    return;
                }
                _twainController.Dispose();
                _twainController = null;
            }
        }

        /// <summary>
        /// Starting TWAIN controller and start image acquire
        /// </summary>
        private void AcquireImage(bool runInBackground)
        {
            // The controller gets the settings snapshot taken in StartScanSession, not the live
            // controls. Its three events report pages, start and finish back to this task.
            _twainController = new TwainController(_lastScanSettings);
            _twainController.AcquirePage += new TwainController.TwainAcquirePageEventHandler(TwainController_AcquirePage);
            _twainController.AcquireStarted += new EventHandler(TwainController_AcquireStarted);
            _twainController.AcquireFinished += new TwainController.TwainAcquireFinishedEventHandler(TwainController_AcquireFinished);

            // Kept separately so Detail_CancelScanSession can reach the controller through
            // ICancellable.
            _twainResource = _twainController;

            // Application.Run starts a message loop on the calling acquire thread and blocks it
            // until the controller form closes.
            if (runInBackground)
            {
                Application.Run(_twainController);
            }
            else
            {
                // Shown modeless and owned by the task's control on the UI thread. Acquisition
                // events then arrive on the UI thread.
                _twainController.Show(_control);
            }
        }

        /// <summary>
        /// Enabled only when the scanner reports brightness support.
        /// </summary>
        private void ConfigureBrightnessControl(TwainSessionHelper twainSession)
        {
            _documentScanControl.BrightnessAdjuster.Enabled = twainSession.IsBrightnessControlSupported();
        }

        private void ConfigureContrastControl(TwainSessionHelper twainSession)
        {
            _documentScanControl.ContrastAdjuster.Enabled = twainSession.IsContrastControlSupported();
        }

        /// <summary>
        /// When the feeder capability is supported the box is enabled and checked by default.
        /// LoadDefaultConfig may then override it from stored settings.
        /// </summary>
        private void ConfigureFeederControl(TwainSessionHelper twainSession)
        {
            _documentScanControl.FeederCheckBox.Enabled = twainSession.IsCapabilitySupported(TwainCapabilityType.FeederEnabled);
            if (_documentScanControl.FeederCheckBox.Enabled)
            {
                _documentScanControl.FeederCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// With two or more modes the list is enabled. With exactly one mode it is disabled but
        /// that mode is selected. With none it is disabled with no selection, so PixelType returns
        /// 0 and BitDepth returns 1.
        /// </summary>
        private void LoadColorModeList(TwainSessionHelper twainSession)
        {
            _supportedColorModes = twainSession.GetSupportedColorModes();
            _documentScanControl.ColorModeList.DisplayMember = "DESCRIPTION";
            _documentScanControl.ColorModeList.ValueMember = "TWAIN_CAPABILITY_VALUE";
            _documentScanControl.ColorModeList.DataSource = _supportedColorModes;
            if (_supportedColorModes.Count > 1)
            {
                _documentScanControl.ColorModeList.Enabled = true;
            }
            else
            {
                _documentScanControl.ColorModeList.Enabled = false;
                if (_supportedColorModes.Count == 1)
                {
                    _documentScanControl.ColorModeList.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Runs on each scanner selection change. It first saves the settings of the previously
        /// configured scanner, then opens a temporary TWAIN session on the new one, binds a control
        /// for each supported capability, and restores that device's stored settings. Any failure
        /// is swallowed and leaves Scan in its current state.
        /// </summary>
        private void LoadConfigurationControls()
        {
            // Save last selected scanner settings
            SaveCurrentConfig();

            // A scanner counts as usable if it is online or, when offline, if it still reports at
            // least one capability.
            bool featureSupported = false;

            // Check selected scanner and load supported controls
            try
            {
                using (TwainSessionHelper twainSession = new TwainSessionHelper())
                {
                    twainSession.OpenTwainSession(_control);
                    twainSession.CurrentTwainSource = _documentScanControl.CurrentDeviceName;

                    if (twainSession.IsDeviceOnline())
                    {
                        featureSupported = true;
                    }
                    else
                    {
                        featureSupported = twainSession.GetSupportedCapabilities() > 0;
                    }

                    // An unusable scanner clears the selection and disables Scan, so a scan cannot
                    // start with a device that failed this check.
                    if (!featureSupported)
                    {
                        MessageBox.Show(
                            _documentScanControl,
                            _documentScanControl.CurrentDeviceName + " is offline and unavailable.",
                            this.Title, 
                            MessageBoxButtons.OK);
                        _documentScanControl.ScannerList.SelectedIndex = -1;
                        _documentScanControl.ScanEnabled = false;
                        return;
                    }

                    // Reapplying here just in case something has been changed
                    if (twainSession.SupportedCapabilities == null)
                    {
                        // Fills SupportedCapabilities when the online path skipped the query
                        // above.
                        twainSession.GetSupportedCapabilities();
                    }

                    TwainCapabilityType[] supportedCaps = twainSession.SupportedCapabilities;
                    if (supportedCaps != null)
                    {
                        // Only capabilities the scanner reports get their control reloaded.
                        // Controls for unreported capabilities keep whatever they held from an
                        // earlier scanner.
                        for (int i = 0; i < supportedCaps.Length; i++)
                        {
                            TwainCapabilityType cap = supportedCaps[i];

                            if (cap == TwainCapabilityType.ImageSupportedSizes)
                            {
                                LoadPageSizeList(twainSession);
                            }
                            else if (cap == TwainCapabilityType.ImagePixelType)
                            {
                                LoadColorModeList(twainSession);
                            }
                            else if (cap == TwainCapabilityType.ImageXResolution)
                            {
                                LoadResolutionList(twainSession);
                            }
                            else if (cap == TwainCapabilityType.DuplexEnabled)
                            {
                                LoadScanningSideList(twainSession);
                            }
                            else if (cap == TwainCapabilityType.ImageBrightness)
                            {
                                ConfigureBrightnessControl(twainSession);
                            }
                            else if (cap == TwainCapabilityType.ImageContrast)
                            {
                                ConfigureContrastControl(twainSession);
                            }
                            else if (cap == TwainCapabilityType.FeederEnabled)
                            {
                                ConfigureFeederControl(twainSession);
                            }
                        }
                        // Stored values are applied after the lists are bound, because the
                        // SelectedValue setters only find items that are already in the lists.
                        LoadDefaultConfig();
                        // Records which scanner these controls now describe. The next
                        // SaveCurrentConfig stores them under this name rather than under the
                        // newly selected device.
                        _configuredDeviceName = _documentScanControl.CurrentDeviceName;
                        _documentScanControl.ScanEnabled = true;
                    }
                }
            }
            catch (Exception)
            {
                // NOTE: DO NOT THROW EXCEPTION WHEN OPENING TWAIN SESSION FAILS
            }
        }

        /// <summary>
        /// The data is fetched once and cached. A new BindingContext gives the list its own
        /// currency manager. Selection is cleared so the user must choose a label, which
        /// ValidateData enforces.
        /// </summary>
        private void LoadDocumentLabelList()
        {
            if (_documentLabelTypes == null)
            {
                _documentLabelTypes = DocumentDetailTask.GetDocumentLabelData();
            }
            _documentScanControl.DocumentLabelList.BindingContext = new BindingContext();
            _documentScanControl.DocumentLabelList.DataSource = _documentLabelTypes;
            _documentScanControl.DocumentLabelList.DisplayMember = "Name";
            _documentScanControl.DocumentLabelList.ValueMember = "DocumentLabelTypeID";
            if (_documentScanControl.DocumentLabelList.Items.Count > 0)
            {
                _documentScanControl.DocumentLabelList.SelectedIndex = -1;
            }
        }

        private void LoadElectronicDocumentTypeList()
        {
            if (_electronicDocumentTypes == null)
            {
                _electronicDocumentTypes = DocumentDetailTask.GetElectronicDocumentTypeData();
            }
            // This BindingContext is set on the whole scan control, not on the type list alone.
            _documentScanControl.BindingContext = new BindingContext();
            _documentScanControl.ElectronicDocumentTypeList.DataSource = _electronicDocumentTypes;
            _documentScanControl.ElectronicDocumentTypeList.DisplayMember = "DisplayMember";
            _documentScanControl.ElectronicDocumentTypeList.ValueMember = "Code";
            if (_documentScanControl.ElectronicDocumentTypeList.Items.Count > 0)
            {
                // Preselects an item by its Code value when the list has any items.
                _documentScanControl.ElectronicDocumentTypeList.SelectedValue = "OZ";
            }
        }

        /// <summary>
        /// The list is enabled only when there is a choice, and the first size is selected by
        /// default.
        /// </summary>
        private void LoadPageSizeList(TwainSessionHelper twainSession)
        {
            _supportedPageSizes = twainSession.GetSupportedPageSizes();
            _documentScanControl.PageSizeList.DataSource = _supportedPageSizes;
            _documentScanControl.PageSizeList.DisplayMember = "DESCRIPTION";
            _documentScanControl.PageSizeList.ValueMember = "TWAIN_CAPABILITY_VALUE";
            _documentScanControl.PageSizeList.Enabled = _supportedPageSizes.Count > 1;
            if (_documentScanControl.PageSizeList.Items.Count > 0)
            {
                _documentScanControl.PageSizeList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Selects the first row flagged IS_DEFAULT, or else row 0. For rows 100, 200 (default) and
        /// 300, index 1 is selected. SelectedValue must unbox as float, which the Resolution getter
        /// relies on.
        /// </summary>
        private void LoadResolutionList(TwainSessionHelper twainSession)
        {
            _supportedResolutions = twainSession.GetSupportedResolutions();
            _documentScanControl.ResolutionList.DataSource = _supportedResolutions;
            _documentScanControl.ResolutionList.DisplayMember = "DESCRIPTION";
            _documentScanControl.ResolutionList.ValueMember = "TWAIN_CAPABILITY_VALUE";
            _documentScanControl.ResolutionList.Enabled = _supportedResolutions.Count > 1;
            if (_documentScanControl.ResolutionList.Items.Count > 0)
            {
                for (int i = 0; i < _supportedResolutions.Count; i++)
                {
                    DataRowView view = _supportedResolutions[i];
                    if ((bool)view["IS_DEFAULT"])
                    {
                        _documentScanControl.ResolutionList.SelectedIndex = i;
                        break;
                    }
                }
                // Fallback when no row is flagged IS_DEFAULT.
                if (_documentScanControl.ResolutionList.SelectedIndex < 0)
                {
                    _documentScanControl.ResolutionList.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Same pattern as the page size list: enabled only with a choice, first side selected by
        /// default.
        /// </summary>
        private void LoadScanningSideList(TwainSessionHelper twainSession)
        {
            _supportedScanningSides = twainSession.GetSupportedScanningSides();
            _documentScanControl.ScanningSideList.DataSource = _supportedScanningSides;
            _documentScanControl.ScanningSideList.DisplayMember = "DESCRIPTION";
            _documentScanControl.ScanningSideList.ValueMember = "TWAIN_CAPABILITY_VALUE";
            _documentScanControl.ScanningSideList.Enabled = _supportedScanningSides.Count > 1;
            if (_documentScanControl.ScanningSideList.Items.Count > 0)
            {
                _documentScanControl.ScanningSideList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills the scanner list with TWAIN source names from a temporary session that is disposed
        /// afterwards. Sorting is applied after the items are added. Selection is left at -1 so
        /// configuration starts only when the user picks a scanner.
        /// </summary>
        private void LoadTwainDeviceList()
        {
            using (TwainSessionHelper twainSession = new TwainSessionHelper())
            {
                twainSession.OpenTwainSession(_control);
                TwainSourceInformation[] sourceList = twainSession.GetTwainSourceInformation();
                _documentScanControl.ScannerList.Items.Clear();

                if (sourceList.Length > 0)
                {
                    for (int i = 0; i < sourceList.Length; i++)
                    {
                        _documentScanControl.ScannerList.Items.Add(sourceList[i].Name);
                    }
                    _documentScanControl.ScannerList.Sorted = true;
                    _documentScanControl.ScannerList.Enabled = true;
                    _documentScanControl.ScannerList.SelectedIndex = -1;
                }
                else
                {
                    _documentScanControl.ScannerList.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Saves only when Scan is enabled, meaning the previous selection was configured
        /// successfully. AcquireSourceName already reflects the new selection, so the stored name
        /// is overwritten with _configuredDeviceName.
        /// </summary>
        private void SaveCurrentConfig()
        {
            if (_documentScanControl.ScanEnabled)
            {
                ScanSettings settings = CopyScanSettings();
                settings.AcquireSourceName = _configuredDeviceName;
                _documentScanSettings.UpdateScanSettings(settings);
            }
        }

        /// <summary>
        /// When no stored settings match the current device, the defaults chosen by the Load*List
        /// methods remain. BitDepth and PixelType both write ColorModeList, so PixelType, applied
        /// second, decides the final color mode.
        /// </summary>
        private void LoadDefaultConfig()
        {
            ScanSettings settings = _documentScanSettings.FindScanSettingsByName(_documentScanControl.CurrentDeviceName);
            if (settings != null)
            {
                this.BitDepth = settings.BitDepth;
                this.PageSize = settings.PageSize;
                this.PixelType = settings.PixelType;
                this.Resolution = settings.Resolution;
                this.ScanningSide = settings.ScanningSide;
                this.Brightness = settings.Brightness;
                this.Contrast = settings.Contrast;
                this.FeederEnabled = settings.FeederEnabled;
            }
        }

        /// <summary>
        /// Called from AcquirePage, possibly on the TWAIN thread. Invoke marshals the call
        /// synchronously to the UI thread before the control is touched.
        /// </summary>
        private void UpdatePreviewImageInfo(RasterImage image)
        {
            if (_documentScanControl.InvokeRequired)
            {
                _documentScanControl.Invoke(new MethodInvoker(delegate() { UpdatePreviewImageInfo(image); }));
                return;
            }
            _documentScanControl.PreviewImage = image;
        }

        /// <summary>
        /// Requires a selected label and a non-blank name. When both are missing the two messages
        /// are joined with a newline. The message panel is hidden once both pass.
        /// </summary>
        private bool ValidateData()
        {
            bool isValid = true;

            String errorMessages = "";

            if (_documentScanControl.DocumentLabelList.SelectedIndex < 0)
            {
                errorMessages += MSG_NO_DOCUMENT_LABEL;
                isValid = false;
            }
            if (_documentScanControl.DocumentNameText.Text.Trim() == "")
            {
                if (errorMessages != "")
                {
                    errorMessages += "\n";
                }
                errorMessages += MSG_NO_DOCUMENT_NAME;
                isValid = false;
            }
            if (isValid == false)
            {
                _documentScanControl.ShowMessagePanel("");
                _documentScanControl.ShowMessagePanel(errorMessages);
            }
            else
            {
                _documentScanControl.HideMessagePanel();
            }
            return isValid;
        }

        /// <summary>
        /// Uses the bit depth from the scan-start snapshot: 1 bit is saved as CCITT Group 4,
        /// anything else as LZW TIFF. The generated name is returned even when the save fails, but
        /// only saved files join _scannedImageFiles, which drives the page count and upload.
        /// </summary>
        private String WriteImageToLocalFile(RasterImage image)
        {
            String createdFileName = "";
            RasterImageFormat imageFormat;
            int bitsperpixel = _lastScanSettings.BitDepth;

            createdFileName = ResourceLoader.GetTempFileName(".tif");

            if (bitsperpixel == 1)
            {
                imageFormat = RasterImageFormat.CcittGroup4;
            }
            else
            {
                imageFormat = RasterImageFormat.TifLzw;
            }

            // A failed save is only logged, and the file name is not added to the list.
            try
            {
                RasterCodecs rasterCodecs = new RasterCodecs();
                rasterCodecs.Save(image, createdFileName, imageFormat, bitsperpixel);
                _scannedImageFiles.Add(createdFileName);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.Print(e.StackTrace);
            }

            return createdFileName;
        }

        /// <summary>
        /// Closes any previous controller, snapshots the current settings for this scan, and
        /// persists them for the device. Each of the two CopyScanSettings calls builds its own
        /// object from the controls. The scanner decides whether acquisition runs on a separate
        /// thread.
        /// </summary>
        private void StartScanSession()
        {
            CloseTwainController();

            // copy scanner settings
            _lastScanSettings = CopyScanSettings();

            // Save current scanner settings to config file
            _documentScanSettings.UpdateScanSettings(CopyScanSettings());

            // Check if selected scanner supports background scanning
            bool runInBackground = Controllers.TwainController.SupportsBackgroundScanning(_lastScanSettings.AcquireSourceName);

            // The background thread is started before the UI moves to the scanning step.
            if (runInBackground)
            {
                _acquireThread = new Thread( delegate() { AcquireImage(runInBackground); } );
                _acquireThread.Name = "TwainController";
                // A background thread does not keep the process alive if the application exits
                // mid-scan.
                _acquireThread.IsBackground = true;
                _acquireThread.Start(); // start TWAIN thread
            }

            // Index 1 is the scanning step that ScanTimer_Elapsed checks for.
            _documentScanControl.ShowStep(1);
            _documentScanControl.StartScanningAnimation();

            // start timer to check the scanning state variable
            if (_scanTimer != null)
            {
                // A timer left over from an earlier scan is disposed before a new one replaces it.
                _scanTimer.Dispose();
            }

            // Polls every 100 ms. With no SynchronizingObject set, Elapsed runs on a thread pool
            // thread, which is why MoveToStep3 marshals to the UI.
            _scanTimer = new System.Timers.Timer(100.0);
            _scanTimer.Elapsed += new ElapsedEventHandler(this.ScanTimer_Elapsed);
            _scanTimer.AutoReset = true;
            _scanTimer.Start();

            // In foreground mode the controller is created last, after the timer exists, so the
            // Finished state is always polled.
            if (!runInBackground)
            {
                AcquireImage(runInBackground);
            }
        }

        /// <summary>
        /// Reads shared TWAIN state flag with RWLock
        /// </summary>
        /// <returns></returns>
        private int ReadScanningStateFlag()
        {
            // Waits at most one second for the reader lock. On a timeout the exception is printed
            // and 0 is returned, which the timer treats as not finished and retries on the next
            // tick.
            int flag = 0;

            try
            {
                RWLock.AcquireReaderLock(new TimeSpan(0, 0, 1));
                try
                {
                    flag = SharedScanningStateFlag;
                }
                finally
                {
                    RWLock.ReleaseReaderLock();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.Print(e.StackTrace);
            }

            return flag;
        }

        /// <summary>
        /// Updates shared TWAIN State flag with RWLock
        /// </summary>
        /// <param name="state"></param>
        private void UpdateScanningStateFlag(ScanningState state)
        {
            // If the writer lock is not obtained within one second, the exception is only printed
            // and the new state is not stored.
            try
            {
                RWLock.AcquireWriterLock(new TimeSpan(0, 0, 1));
                try
                {
                    SharedScanningStateFlag = (int)state;
                }
                finally
                {
                    RWLock.ReleaseWriterLock();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.Print(e.StackTrace);
            }
        }

        /// <summary>
        /// Shows the entered document name in the task title, for example "Scan Document -
        /// Invoice".
        /// </summary>
        private void UpdateTaskTitle()
        {
            String fileNameText = "Scan Document - " + _documentScanControl.DocumentNameText.Text.Trim();
            SetTitle(fileNameText);

        }

        /// <summary>
        /// Converts the total bytes to KB with no decimals and comma grouping. For example, 2 pages
        /// totalling 1,572,864 bytes give "Successfully scanned 2 pages with a total document file
        /// size of 1,536KB."
        /// </summary>
        private void UpdateConfirmScanHeaderText()
        {
            String scannedPageCount = Convert.ToString(_scannedImageFiles.Count);
            String totalScannedSizeText = "";
            String headerText = "";
            System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
            nfi.NumberDecimalDigits = 0;
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = ",";
            totalScannedSizeText = (GetScannedDocumentSize() / ((double)1024)).ToString("N", nfi);
            if (_scannedImageFiles.Count > 0)
            {
                headerText = "Successfully scanned " + scannedPageCount + " pages with a total document file size of " + totalScannedSizeText + "KB.";
            }
            else
            {
                headerText = "No pages were scanned.";
            }
            _documentScanControl.ConfirmScanHeaderText = headerText;
        }

        /// <summary>
        /// Gets saved file size of scanned document
        /// </summary>
        private long GetScannedDocumentSize()
        {
            // Sums the sizes on disk of the saved page files. FileInfo.Length throws if a listed
            // file has since been removed.
            long totalSize = 0;

            foreach (Object fileName in _scannedImageFiles)
            {
                String targetFileName = (String)fileName;

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(targetFileName);
                totalSize += fileInfo.Length;
            }

            return totalSize;
        }

        /// <summary>
        /// Each value comes from the live controls through the ITwainClient properties. BitDepth is
        /// derived from the selected color mode rather than stored separately.
        /// </summary>
        private ScanSettings CopyScanSettings()
        {
            ScanSettings settings = new ScanSettings();

            ITwainClient thisInstance = this;
            settings.AcquireSourceName = thisInstance.AcquireSourceName;
            settings.BitDepth = thisInstance.BitDepth;
            settings.Brightness = thisInstance.Brightness;
            settings.Contrast = thisInstance.Contrast;
            settings.PageSize = thisInstance.PageSize;
            settings.PixelType = thisInstance.PixelType;
            settings.Resolution = thisInstance.Resolution;
            settings.ScanningSide = thisInstance.ScanningSide;
            settings.FeederEnabled = thisInstance.FeederEnabled;

            return settings;
        }

        /// <summary>
        /// Passes the document DataSet, the upload requests and the trimmed name to a new "Document
        /// Transfer" task. Only when OnSwitchTo reports success is this task blocked, until
        /// DocumentTransferTask_Result unblocks it.
        /// </summary>
        private void StartDocumentTransferTask(DataSet documentInfo, ICollection fileRequestInfo)
        {
            String initialDocumentName = _documentScanControl.DocumentNameText.Text.Trim();

            GeneralParameters parameter = new GeneralParameters();
            // Common Parameters
            parameter.Add("PracticeID", _practiceID);
            parameter.Add("DocumentInfoDataSet", documentInfo);
            parameter.Add("FileRequestInfo", fileRequestInfo);
            parameter.Add("DocumentName", initialDocumentName, true);
            parameter.Add("TransferMode", DocumentTransferMode.UploadNewDocument);

            TaskRequest transferTask = new TaskRequest("Document Transfer");
            transferTask.RequestMode = RequestMode.Insert;
            transferTask.Parameters = parameter;
            transferTask.ResultHandler += new TaskResultHandler(DocumentTransferTask_Result);

            bool result = OnSwitchTo(transferTask);

            if (result)
            {
                Blocked = true;
                BlockReason = "Please wait for the upload to finish.";
                BlockTask = transferTask.RunningTask;
            }
        }

        #endregion

        #region ---- Window Event Handlers ----
        /// <summary>
        /// Lets pending window messages run before the blocking TWAIN probe in
        /// LoadConfigurationControls.
        /// </summary>
        void Detail_SelectionChanged(object sender, EventArgs e)
        {
            Application.DoEvents();
            LoadConfigurationControls();
        }

        /// <summary>
        /// Post-scan options are enabled only on the confirmation step (index 2), where the first
        /// option is preselected and focused and the page count and size summary is refreshed.
        /// </summary>
        void Detail_StepChanged(object sender, EventArgs e)
        {
            switch (_documentScanControl.CurrentStepIndex)
            {
                case 0:
                    {
                        _documentScanControl.EnablePostScanOptions(false);
                        break;
                    }
                case 1:
                    {
                        _documentScanControl.EnablePostScanOptions(false);
                        // The name was validated before the move to this step, so the title now
                        // includes it.
                        UpdateTaskTitle();
                        break;
                    }
                case 2:
                    {
                        // add checked adding option.
                        _documentScanControl.EnablePostScanOptions(true);
                        _documentScanControl.PostScanOption1.Checked = true;
                        _documentScanControl.PostScanOption1.Focus();
                        // update the confirmation message
                        UpdateConfirmScanHeaderText();
                        break;
                    }
            }
        }

        /// <summary>
        /// Pages arriving after a cancel, or without an image, are dropped. The preview and the
        /// saved file use a new RasterImage built from e.Image. These run on whichever thread
        /// raises the event.
        /// </summary>
        void TwainController_AcquirePage(object sender, Controllers.TwainAcquirePageEventArgs e)
        {
            if (_userCancelScan || e.Image == null)
                return;

            System.Console.WriteLine("Scanned Page " + Convert.ToString(e.PageNumber));

            RasterImage copyOfImage = new RasterImage(e.Image);

            UpdatePreviewImageInfo(copyOfImage);
            String imageFileName = WriteImageToLocalFile(copyOfImage);
            System.Console.WriteLine(imageFileName);
        }

        void TwainController_AcquireStarted(object sender, EventArgs e)
        {
            System.Console.WriteLine("");
            System.Console.WriteLine("Scanning start");
            // Lets the timer see that acquisition has begun. Only Finished moves the wizard
            // forward.
            UpdateScanningStateFlag(ScanningState.Started);
        }

        void TwainController_AcquireFinished(object sender, TwainAcquireFinishedEventArgs e)
        {
            System.Console.WriteLine("");
            System.Console.WriteLine("Scanning complete. Total Pages: " + e.TotalPages);
            // Once stored, the next timer tick on step 1 moves the wizard to the confirmation
            // step.
            UpdateScanningStateFlag(ScanningState.Finished);
        }

        /// <summary>
        /// Advances only while the wizard is on the scanning step. The timer is stopped first so
        /// later ticks do not trigger a second move.
        /// </summary>
        private void ScanTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ScanningState state = (ScanningState)ReadScanningStateFlag();
            if (_documentScanControl.CurrentStepIndex == 1 && state == ScanningState.Finished)
            {
                _scanTimer.Stop();
                MoveToStep3();
            }
        }

        /// <summary>
        /// Reached from the timer thread, so it re-invokes itself on the UI thread. The preview is
        /// cleared before moving to the confirmation step.
        /// </summary>
        private void MoveToStep3()
        {
            if (_documentScanControl.InvokeRequired)
            {
                _documentScanControl.Invoke(new MethodInvoker(MoveToStep3));
                return;
            }

            _documentScanControl.StopScanningAnimation();
            _documentScanControl.PreviewImage = null;
            _documentScanControl.ShowNextStep();
        }

        #endregion

        #region ---- User Events ----

        /// <summary>
        /// A scan starts only after label and name validation passes.
        /// </summary>
        void Detail_StartScanSession(object sender, EventArgs e)
        {
            if (this.ValidateData())
            {
                StartScanSession();
            }
        }

        /// <summary>
        /// Option 1 uploads every page scanned so far. Option 2 resets the state flag and scans
        /// again, and new pages are added to the existing list. Option 3 clears the list and
        /// returns to the first step. Option 4 closes without uploading. The flag resets here
        /// bypass RWLock.
        /// </summary>
        void Detail_AcceptScanSession(object sender, EventArgs e)
        {
            if (_documentScanControl.PostScanOption1.Checked)     // add, go to list
            {
                // A null DataSet means the broker call failed without raising a violation
                // exception.
                DataSet uploadRequestDataSet = UpdateDocumentUploadInfo();
                if (uploadRequestDataSet == null)
                {
                    MessageBox.Show(_control, "Sorry, the document information could not be retrieved.", this.Title, MessageBoxButtons.OK);
                    return;
                }
                StartDocumentTransferTask(uploadRequestDataSet, _fileUploadRequests);
            }
            else if (_documentScanControl.PostScanOption2.Checked)    // add, continue to scan
            {
                // reset state
                SharedScanningStateFlag = 0;
                // The Finished flag has just been cleared, so the new timer waits for this scan to
                // finish.
                StartScanSession();
            }
            else if (_documentScanControl.PostScanOption3.Checked)    // discard, start scan again 
            {
                // reset state
                SharedScanningStateFlag = 0;
                // Clear list
                _scannedImageFiles.Clear();
                // Only the page list is cleared; the settings controls keep their values.
                _documentScanControl.ShowFirstStep();
            }
            else if (_documentScanControl.PostScanOption4.Checked)   // discard, go to list
            {
                this.Close();
            }
        }

        /// <summary>
        /// After the user confirms, stops polling, marks the cancel so further pages are ignored,
        /// and signals the controller through ICancellable if the scan has not reported Finished.
        /// Any exception there is only logged, and the task closes either way.
        /// </summary>
        void Detail_CancelScanSession(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(
                _control,
                DocumentScanTask.MSG_CANCEL_DURING_SCAN, 
                this.Title, 
                MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                if (_scanTimer != null)
                {
                    _scanTimer.Stop();
                }

                _userCancelScan = true;
                try
                {
                    // A finished scan needs no cancel signal.
                    if (ReadScanningStateFlag() != (int)ScanningState.Finished)
                    {
                        if (_twainResource != null && _twainResource is ICancellable)
                        {
                            ((ICancellable)_twainResource).Cancelled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("WARNING: Exception occurred in DocumentScanTask.Detail_CancelScanSession (" + ex.Message + ")");
                }
                this.Close();
            }
        }

        /// <summary>
        /// Unblocks this task, takes Success from the transfer result when one is present, and
        /// closes, which reports _result in OnUnload.
        /// </summary>
        private void DocumentTransferTask_Result(object sender, ResultEventArgs e)
        {
            this.Blocked = false;
            if (e.ResultObject != null)
            {
                _result = e.ResultObject.Success;
            }
            this.Close();
        }

        /// <summary>
        /// Update Document, DocumentFileInfo, and DocumentToRecordAssociation
        /// </summary>
        /// <returns>
        /// ---- Result Dataset ----
        /// DataSet
        /// A[ ... ]-> Document
        /// B[ ... ]-> DocumentFileInfo
        /// C[ ... ]-> DocumentToRecordAssociation
        /// </returns>
        private DataSet UpdateDocumentUploadInfo()
        {
            // Asks the broker for document detail with id -1 and uses the returned tables as
            // templates for the new rows. A failed call returns null here.
            DataSet outputDataSet = GetDocumentDetail(-1);
            if (outputDataSet == null)
            {
                return null;
            }

            DataTable docInfoTable = outputDataSet.Tables["Document"];
            DataRow docInfoRow = docInfoTable.NewRow();

            // set values: create new document
            docInfoRow["PracticeID"] = _practiceID;
            docInfoRow["DocumentName"] = _documentScanControl.DocumentNameText.Text.Trim();
            // Throws if no label is selected, but ValidateData ran before scanning.
            docInfoRow["DocumentLabelTypeID"] = (int)_documentScanControl.DocumentLabelList.SelectedValue;
            docInfoRow["DocumentStatusTypeID"] = DOCUMENT_STATUS_TYPE_ID_UNPROCESSED;
            docInfoRow["DocumentTypeID"] = 1;
            // The scan-start settings are stored with the document as XML.
            docInfoRow["Properties"] = _lastScanSettings.ToXmlString();
            docInfoTable.Rows.Add(docInfoRow);

            // set values: New file to be uploaded
            _fileUploadRequests.Clear();

            DataTable fileInfoTable = outputDataSet.Tables["DocumentFileInfo"];
            for (int i = 0; i < _scannedImageFiles.Count; i++)
            {
                String fileName = Convert.ToString(_scannedImageFiles[i]);

                DataRow fileInfoRow = fileInfoTable.NewRow();
                // Each file row is linked to the document through whatever DMSDocumentID the new
                // Document row holds. The int casts below require it and DMSFileInfoID to be
                // non-null.
                fileInfoRow["DMSDocumentID"] = docInfoRow["DMSDocumentID"];
                fileInfoRow["FileName"] = fileName;
                // Numbers files in scan order, for example 1, 2, 3 when the table starts empty.
                fileInfoRow["SortOrder"] = fileInfoTable.Rows.Count + 1;

                fileInfoTable.Rows.Add(fileInfoRow);

                // One upload request per page file, keyed by the same document and file ids
                // written to the rows.
                FileUploadRequestInfo info = FileRequestInfo.CreateFileUploadRequestInfo((int)fileInfoRow["DMSDocumentID"], (int)fileInfoRow["DMSFileInfoID"], null, fileName);
                _fileUploadRequests.Add(info);
            }

            // from document list
            if (_addMode == DocumentDetailAddMode.FromList)
            {
                // An association row is added only in FromList mode, tying the document to the
                // caller's record.
                DataTable associationTable = outputDataSet.Tables["DocumentToRecordAssociation"];
                DataRow associationRow = associationTable.NewRow();

                // set values: create new association row
                associationRow["DMSDocumentID"] = docInfoRow["DMSDocumentID"];
                associationRow["RecordTypeID"] = (int)_targetRecordType;
                associationRow["RecordID"] = _targetRecordID;
                associationTable.Rows.Add(associationRow);
            }

            return outputDataSet;
        }

        /// <summary>
        /// Returns the broker's DataSet on success. On failure HandleServiceResponseError throws
        /// when violations are present; otherwise null is returned.
        /// </summary>
        private DataSet GetDocumentDetail(int dmsDocumentId)
        {
            IDMSBroker broker = BrokerFactory.GetDMSBroker();

            QueryServiceResponse response = broker.GetDocumentDetail(dmsDocumentId);
            if (!response.Success)
            {
                HandleServiceResponseError(response);
                return null;
            }

            return response.Data;
        }

        /// <summary>
        /// Collects any security/business violations from the ServiceResponse and throws an exception if any are
        /// present.
        /// </summary>
        /// <param name="response"></param>
        /// <returns>List of all service response exceptions</returns>
        private String HandleServiceResponseError(ServiceResponse response)
        {
            // Joins the security and business violation texts with CRLF and throws an
            // ApplicationException if either is non-empty. It returns normally only with an empty
            // string.
            String errorMessages = "";
            if (response.SecurityViolation != null &&
                response.SecurityViolation.Length > 0)
            {
                errorMessages += response.SecurityViolation;
            }
            if (response.BusinessViolation != null &&
                response.BusinessViolation.Length > 0)
            {
                if (errorMessages.Length > 0) { errorMessages += "\r\n"; }
                errorMessages += response.BusinessViolation;
            }
            if (errorMessages.Length > 0)
            {
                throw new ApplicationException(errorMessages);
            }

            return errorMessages;
        }
        #endregion

        #region ---- ITwainClient Members ----
        /// <summary>
        /// The scanner name currently shown in the scan control.
        /// </summary>
        public string AcquireSourceName
        {
            get { return _documentScanControl.CurrentDeviceName; }
        }

        /// <summary>
        /// Getter maps the selected color mode value: 0 to 1 bit, 1 to 8, and 2 or 3 to 24. It
        /// returns 1 when nothing is selected or the value is unknown. Setter maps 1, 8 and 24 to
        /// the BW, Gray and RGB pixel types. If 24-bit RGB is not in the list it falls back to
        /// value 3. Other inputs select value 0.
        /// </summary>
        public int BitDepth
        {
            get
            {
                int colorMode = 0;
                int bitDepth = 1;
                if (_documentScanControl.ColorModeList.SelectedIndex > -1)
                {
                    colorMode = (int)_documentScanControl.ColorModeList.SelectedValue;

                    if (colorMode == 0)
                    {
                        bitDepth = 1;
                    }
                    else if (colorMode == 1)
                    {
                        bitDepth = 8;
                    }
                    else if (colorMode == 2 || colorMode == 3)
                    {
                        bitDepth = 24;
                    }

                }
                System.Console.WriteLine("BitDepth: " + Convert.ToString(bitDepth));
                return bitDepth;
            }
            set
            {
                TwainCapabilityValue colorMode = 0;

                if (value == 1)
                {
                    colorMode = TwainCapabilityValue.PixelTypeBW;
                }
                else if (value == 8)
                {
                    colorMode = TwainCapabilityValue.PixelTypeGray;
                }
                else if (value == 24)
                {
                    colorMode = TwainCapabilityValue.PixelTypeRGB;
                }

                _documentScanControl.ColorModeList.SelectedValue = (int)colorMode;

                // Detects that the requested mode is not offered, either because no item is
                // selected or because a different one remains selected.
                if (_documentScanControl.ColorModeList.SelectedIndex < 0 ||
                    (int)_documentScanControl.ColorModeList.SelectedValue != (int)colorMode)
                {
                    if (value == 24)    // VC4.1 grayRGB 24bit
                    {
                        _documentScanControl.ColorModeList.SelectedValue = 3;
                    }

                }
            }
        }

        /// <summary>
        /// Returns 0 when no page size is selected. The setter leaves the selection unchanged if
        /// the value matches no item.
        /// </summary>
        public int PageSize
        {
            get
            {
                int pageSize = 0;
                if (_documentScanControl.PageSizeList.SelectedIndex > -1)
                {
                    pageSize = (int)_documentScanControl.PageSizeList.SelectedValue;
                }
                return pageSize;
            }
            set
            {
                _documentScanControl.PageSizeList.SelectedValue = value;
            }
        }

        /// <summary>
        /// The raw selected color mode value, or 0 when nothing is selected.
        /// </summary>
        public int PixelType
        {
            get
            {
                int colorMode = 0;
                if (_documentScanControl.ColorModeList.SelectedIndex > -1)
                {
                    colorMode = (int)_documentScanControl.ColorModeList.SelectedValue;
                }
                System.Console.WriteLine("PixelType: " + Convert.ToString(colorMode));

                return colorMode;
            }
            set
            {
                _documentScanControl.ColorModeList.SelectedValue = value;
            }
        }

        /// <summary>
        /// Returns 0 when nothing is selected. The unboxing cast requires the bound value column to
        /// hold float.
        /// </summary>
        public float Resolution
        {
            get
            {
                float res = 0.0f;
                if (_documentScanControl.ResolutionList.SelectedIndex > -1)
                {
                    res = (float)_documentScanControl.ResolutionList.SelectedValue;
                }
                return res;
            }
            set
            {
                _documentScanControl.ResolutionList.SelectedValue = value;
            }
        }

        /// <summary>
        /// Convert.ToInt32 accepts any numeric type in the bound column, unlike the direct casts
        /// used above.
        /// </summary>
        public int ScanningSide
        {
            get
            {
                int scanSide = 0;
                if (_documentScanControl.ScanningSideList.SelectedIndex > -1)
                {
                    scanSide = Convert.ToInt32(_documentScanControl.ScanningSideList.SelectedValue);
                }
                return scanSide;
            }
            set
            {
                _documentScanControl.ScanningSideList.SelectedValue = value;
            }
        }

        /// <summary>
        /// Adjuster value times 10, clamped to -1000..1000. The setter divides by 10 with integer
        /// truncation, so storing 155 sets 15, which reads back as 150.
        /// </summary>
        public int Brightness
        {
            get
            {
                int brightness = 0;
                brightness = _documentScanControl.BrightnessAdjuster.Value * 10;
                if (brightness < -1000)
                {
                    brightness = -1000;
                }
                if (brightness > 1000)
                {
                    brightness = 1000;
                }
                return brightness;
            }
            set
            {
                _documentScanControl.BrightnessAdjuster.Value = value / 10;
            }
        }

        /// <summary>
        /// Same scaling as Brightness: the adjuster value times 10, clamped to ±1000, with
        /// truncating division in the setter.
        /// </summary>
        public int Contrast
        {
            get
            {
                int contrast = 0;
                contrast = _documentScanControl.ContrastAdjuster.Value * 10;
                if (contrast < -1000)
                {
                    contrast = -1000;
                }
                if (contrast > 1000)
                {
                    contrast = 1000;
                }
                return contrast;
            }
            set
            {
                _documentScanControl.ContrastAdjuster.Value = value / 10;
            }
        }

        /// <summary>
        /// Reads and writes the feeder check box directly, whether or not it is enabled.
        /// </summary>
        public bool FeederEnabled
        {
            get
            {
                return _documentScanControl.FeederCheckBox.Checked;
            }
            set
            {
                _documentScanControl.FeederCheckBox.Checked = value;
            }
        }

        #endregion
    }
}
