using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Base of every task: owns the task's control, title, shortcuts and parameters, asks its area
    /// to switch to other tasks and sends its result back to the task that requested it.
    /// </summary>
    public class GenericTaskController : ITaskSwitcher
    {
        #region Events

        public event TaskSwitchHandler SwitchTo;
        public event EventHandler Unload;
        public event TaskResultHandler Result;
        public event EventHandler TitleChanged;
        public event EventHandler LayoutIsCustomizableChanged;
        public event FullScreenRequestHandler TaskRequestedFullScreen;
        public event WaitDelegate StartWaiting;
        public event WaitDelegate StopWaiting;

        #endregion

        #region Protected Fields

        protected Control _control;
        protected string _title = string.Empty;
        protected ParametersObject _parameters;
        protected List<ShortcutEntry> _shortcuts = new List<ShortcutEntry>();
        protected string _helpTopidId = string.Empty;

        #endregion

        private GenericSectionController _section;
        private ClosingMessage _closingMessage;
        private DialogResult _dialogResult = DialogResult.None;
        private bool _blocked;
        private string _blockReason = string.Empty;
        private TaskDescription _blockTask;
        private bool _closeable = true;
        private bool _layoutIsConfigurable;
        private bool _mayRequestFullScreen;
        private bool? _fullscreenMode;
        private bool _closed;

        #region Public Properties

        public Control Control
        {
            get { return _control; }
        }

        public virtual string Title
        {
            get { return _title; }
        }

        /// <summary>
        /// The name given by the class's TaskName attribute.
        /// </summary>
        public string TaskName
        {
            get { return TaskNameAttribute.GetName(GetType()); }
        }

        public GenericSectionController Section
        {
            get { return _section; }
            set { _section = value; }
        }

        /// <summary>
        /// The parameters of the latest activation.
        /// </summary>
        public ParametersObject Parameters
        {
            get { return _parameters; }
        }

        public List<ShortcutEntry> Shortcuts
        {
            get { return _shortcuts; }
        }

        public ClosingMessage ClosingMessage
        {
            get { return _closingMessage; }
            set { _closingMessage = value; }
        }

        public DialogResult DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        /// <summary>
        /// A blocked task waits for BlockTask: activating or closing it shows BlockReason and goes
        /// to BlockTask instead.
        /// </summary>
        public bool Blocked
        {
            get { return _blocked; }
            set { _blocked = value; }
        }

        public string BlockReason
        {
            get { return _blockReason; }
            set { _blockReason = value; }
        }

        public TaskDescription BlockTask
        {
            get { return _blockTask; }
            set { _blockTask = value; }
        }

        public bool Closeable
        {
            get { return _closeable; }
        }

        /// <summary>
        /// The topic set here, else the class's HelpTopicId attribute without a type, else its first one.
        /// </summary>
        public virtual string HelpTopicId
        {
            get
            {
                if (_helpTopidId.Length > 0) return _helpTopidId;
                HelpTopicId topic = null;
                foreach (HelpTopicId attribute in Attribute.GetCustomAttributes(GetType(), typeof(HelpTopicId)))
                {
                    if (topic == null || attribute.Type == HelpTopicIdType.None) topic = attribute;
                }
                return topic != null ? topic.TopicId : string.Empty;
            }
            set { _helpTopidId = value ?? string.Empty; }
        }

        public virtual string HelpTopicUrl
        {
            get
            {
                HelpTopicUrl url = (HelpTopicUrl)Attribute.GetCustomAttribute(GetType(), typeof(HelpTopicUrl));
                return url != null ? url.Url : string.Empty;
            }
        }

        public bool LayoutIsConfigurable
        {
            get { return _layoutIsConfigurable; }
            set
            {
                if (_layoutIsConfigurable == value) return;
                _layoutIsConfigurable = value;
                if (LayoutIsCustomizableChanged != null) LayoutIsCustomizableChanged(this, EventArgs.Empty);
            }
        }

        public bool MayRequestFullScreen
        {
            get { return _mayRequestFullScreen; }
            set { _mayRequestFullScreen = value; }
        }

        public bool? FullscreenMode
        {
            get { return _fullscreenMode; }
            set { _fullscreenMode = value; }
        }

        /// <summary>
        /// True once Close has gone ahead.
        /// </summary>
        public bool IsClosed
        {
            get { return _closed; }
        }

        #endregion

        #region Task life cycle

        /// <summary>
        /// Called by the area once the task is created and described.
        /// </summary>
        public virtual void OnLoadTask()
        {
        }

        /// <summary>
        /// Called once the task's control is shown in its window.
        /// </summary>
        public virtual void OnTaskActivated()
        {
        }

        /// <summary>
        /// Called when the task is switched to again, with the parameters of that request.
        /// </summary>
        public virtual void Activate(ParametersObject parameter)
        {
            _parameters = parameter;
            if (BlockActive && _blockTask != null)
            {
                ShowBlockReason();
                SwapToBlockTask();
            }
        }

        /// <summary>
        /// Closes the task unless it is blocked or its closing message keeps it open.
        /// </summary>
        public void Close()
        {
            if (_closed) return;
            if (BlockActive)
            {
                ShowBlockReason();
                SwapToBlockTask();
                return;
            }
            if (_closingMessage != null && !_closingMessage.Show()) return;

            _closed = true;
            try
            {
                OnUnload();
            }
            catch
            {
                // A result handler that throws (a downloaded file no program here opens) stops the
                // task's OnUnload before its area lets it go: it is let go all the same.
                Unloaded();
                throw;
            }
        }

        /// <summary>
        /// True when the task may close now: it is not blocked and its closing message lets it go.
        /// </summary>
        public virtual bool OkToClose()
        {
            if (BlockActive) return false;
            return _closingMessage == null || _closingMessage.Show();
        }

        protected virtual void OnUnload()
        {
            Unloaded();
        }

        /// <summary>
        /// Has the area let the task go; a second time (an OnUnload that failed after its base's) it
        /// reaches no area, as the area's handler takes itself off.
        /// </summary>
        private void Unloaded()
        {
            if (_closingMessage != null)
            {
                _closingMessage.Dispose();
                _closingMessage = null;
            }
            if (Unload != null) Unload(this, EventArgs.Empty);
        }

        #endregion

        #region Protected Methods

        protected void SetTitle(string title)
        {
            _title = title;
            if (TitleChanged != null) TitleChanged(this, EventArgs.Empty);
        }

        protected void RegisterShortcut(ShortcutEntry entry)
        {
            _shortcuts.Add(entry);
        }

        /// <summary>
        /// Asks the area to start or swap to the requested task; false when nobody handles it.
        /// </summary>
        protected bool OnSwitchTo(TaskRequest request)
        {
            if (request.SourceTaskController == null) request.SourceTaskController = this;
            return (SwitchTo != null) && SwitchTo(request);
        }

        /// <summary>
        /// Sends the result to the handler of the request that started this task.
        /// </summary>
        protected void OnResult(ResultObject result)
        {
            if (Result != null) Result(this, new ResultEventArgs(result) { DialogResult = _dialogResult });
        }

        protected void SetCloseable(bool closeable)
        {
            _closeable = closeable;
        }

        /// <summary>
        /// Asks the main controller to turn full screen on or off for this task's window.
        /// </summary>
        protected void ToggleFullScreen(bool fullscreenOn)
        {
            if (TaskRequestedFullScreen != null) TaskRequestedFullScreen(this, new FullScreenEventArgs(fullscreenOn, false, _section));
        }

        /// <summary>
        /// This task's element in its section's configuration (task[@name=TaskName]); an empty element
        /// when the configuration has none.
        /// </summary>
        protected XmlElement getConfiguration()
        {
            XmlElement section = _section != null ? _section.Configuration : null;
            XmlElement task = section != null ? section.SelectSingleNode(string.Format(".//task[@name='{0}']", TaskName)) as XmlElement : null;
            if (task == null)
            {
                XmlDocument document = section != null ? section.OwnerDocument : new XmlDocument();
                task = document.CreateElement("task");
                task.SetAttribute("name", TaskName);
            }
            return task;
        }

        /// <summary>
        /// The named entry of a resource set of the task's assembly, embedded as
        /// [assembly name].Resources.[resourceSet].resources; null when there is none.
        /// </summary>
        protected object LoadNamedResource(string name, string resourceSet)
        {
            ResourceManager resources = new ResourceManager(GetType().Assembly.GetName().Name + ".Resources." + resourceSet, GetType().Assembly);
            try
            {
                return resources.GetObject(name);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        /// <summary>
        /// The XSL template kept under the name in the resource set; null when there is none.
        /// </summary>
        protected XmlDocument LoadXslTemplate(string name, string resourceSet)
        {
            string xsl = LoadNamedResource(name, resourceSet) as string;
            if (string.IsNullOrEmpty(xsl)) return null;
            XmlDocument template = new XmlDocument();
            template.LoadXml(xsl);
            return template;
        }

        /// <summary>
        /// Shows the plugin's control in the panel and routes its switch requests through this task.
        /// </summary>
        protected void AttachPluginControl(Control panel, GenericTaskPluginController plugin)
        {
            if (plugin == null) return;
            plugin.Task = this;
            plugin.SwitchTo += Plugin_SwitchTo;
            if (plugin.Control != null)
            {
                plugin.Control.Dock = DockStyle.Fill;
                panel.Controls.Add(plugin.Control);
            }
        }

        protected void DetachPluginControl(GenericTaskPluginController plugin)
        {
            if (plugin == null) return;
            plugin.SwitchTo -= Plugin_SwitchTo;
            if (plugin.Control != null && plugin.Control.Parent != null)
            {
                plugin.Control.Parent.Controls.Remove(plugin.Control);
            }
        }

        #endregion

        #region Virtual Methods

        public virtual void ModifyLayout(bool enable)
        {
        }

        public virtual void OnFullScreenChanged(bool fullScreenOn)
        {
        }

        #endregion

        /// <summary>
        /// A block lasts while its task runs; one whose task has closed no longer holds.
        /// </summary>
        private bool BlockActive
        {
            get { return _blocked && (_blockTask == null || _blockTask.Task == null || !_blockTask.Task.IsClosed); }
        }

        private bool Plugin_SwitchTo(TaskRequest request)
        {
            return OnSwitchTo(request);
        }

        private void ShowBlockReason()
        {
            if (!string.IsNullOrEmpty(_blockReason))
            {
                MessageBox.Show(_blockReason, Form.ActiveForm != null ? Form.ActiveForm.Text : string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void SwapToBlockTask()
        {
            if (_blockTask == null || _blockTask.Task == null || _blockTask.Task.IsClosed) return;
            TaskRequest request = new TaskRequest(_blockTask.Name);
            request.RequestMode = RequestMode.Swap;
            request.RunningTask = _blockTask;
            request.Parameters = _blockTask.Parameters;
            OnSwitchTo(request);
        }
    }
}
