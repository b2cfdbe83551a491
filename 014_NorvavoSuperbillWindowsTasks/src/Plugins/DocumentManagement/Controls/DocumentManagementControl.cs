/*
 * Hosts a DocumentListDetailControl inside a TemplateFormControl and hides the template's button
 * panel. Each click on an inner button is raised again as one of this control's own events, with
 * this control as the sender. Callers supply a DataView and a column DataSet in either order.
 * Binding happens once both are non-null, and only after that does DocumentsBindingManager return
 * a manager. EditMode is passed through to the inner control.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentManagementControl : TemplateFormControl
    {
        #region PRIVATE VARIABLES
        /// <summary>
        /// This field is created in the constructor, so it exists before any property setter can
        /// run.
        /// </summary>
        private DocumentListDetailControl _documentsControl;
        /// <summary>
        /// Stays null until BindDocumentsList runs. It is replaced each time the list is bound
        /// again.
        /// </summary>
        private CurrencyManager _documentsCM;
        private DataView _documentsDV;
        private DataSet _documentsColumns;
        #endregion

        #region EVENTS
        public event System.EventHandler Add;
        public event System.EventHandler BrowseExisting;
        public event System.EventHandler Scan;
        /// <summary>
        /// Open is raised by the inner control's Edit button, not by a button named Open.
        /// </summary>
        public event System.EventHandler Open;
        public event System.EventHandler Save;
        public event System.EventHandler Info;
        public event System.EventHandler Delete;

        #endregion

        #region PROPERTIES
        /// <summary>
        /// Writing this public field directly skips the property, so the inner control's EditMode
        /// is not updated.
        /// </summary>
        public bool _editMode;
        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                _editMode = value;
                _documentsControl.EditMode = _editMode;
            }
        }

        public DataView DocumentsList
        {
            get { return _documentsDV; }
            set
            {
                _documentsDV = value;
                // The view and the columns may arrive in either order. For example, setting the
                // view first while the columns are null only stores it, and the later column
                // setter performs the bind. Setting either one to null stores the null and leaves
                // the earlier binding in place.
                if (_documentsDV != null && _documentsColumns != null)
                    BindDocumentsList();
            }
        }

        public DataSet DocumentsListColumns
        {
            get { return _documentsColumns; }
            set
            {
                _documentsColumns = value;
                if (_documentsDV != null && _documentsColumns != null)
                    BindDocumentsList();
            }
        }

        /// <summary>
        /// Returns null until both the view and the columns have been supplied.
        /// </summary>
        public CurrencyManager DocumentsBindingManager
        {
            get { return _documentsCM; }
        }

        #endregion

        #region CONSTRUCTORS

        public DocumentManagementControl()
        {
            // The template's own button panel is hidden because the inner control supplies the
            // document buttons.
            ButtonPanelVisible = false;
            InitControls();
        }

        #endregion

        #region BIND METHODS
        private void InitControls()
        {
            _documentsControl = new DocumentListDetailControl();
            _documentsControl.Dock = DockStyle.Fill;
            _documentsControl.Add.Click += new System.EventHandler(Event_Documents_Add);
            _documentsControl.BrowseExisting.Click += new System.EventHandler(Event_Documents_BrowseExisting);
            _documentsControl.Edit.Click += new System.EventHandler(Event_Documents_Open);
            _documentsControl.Save.Click += new System.EventHandler(Event_Documents_Save);
            _documentsControl.Info.Click += new System.EventHandler(Event_Documents_Info);
            _documentsControl.Remove.Click += new System.EventHandler(Event_Documents_Delete);
            _documentsControl.Scan.Click += new EventHandler(Scan_Click);
            // EnabledChanged is hooked only for Add, Edit, Save, Info and Remove. Scan and
            // BrowseExisting are not hooked.
            _documentsControl.Add.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _documentsControl.Edit.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _documentsControl.Save.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _documentsControl.Info.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _documentsControl.Remove.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            AddControl(_documentsControl);
        }

        private void BindDocumentsList()
        {
            // The binding manager is read last, after the data source and columns are assigned, so
            // the stored manager belongs to this binding.
            _documentsControl.DataSource = _documentsDV;
            _documentsControl.Grid.Columns = _documentsColumns;
            _documentsCM = _documentsControl.BindingManager;
        }

        #endregion

        #region EVENTS METHODS
        private void Event_Documents_Add(object sender, EventArgs e)
        {
            // With no subscribers the click is ignored. Subscribers receive this control as the
            // sender instead of the inner button, along with the original EventArgs. The other
            // relay handlers follow the same pattern.
            if (Add != null)
                Add(this, e);
        }

        private void Event_Documents_BrowseExisting(object sender, EventArgs e)
        {
            if (BrowseExisting != null)
                BrowseExisting(this, e);
        }

        private void Event_Documents_Open(object sender, EventArgs e)
        {
            if (Open != null)
                Open(this, e);
        }

        private void Event_Documents_Info(object sender, EventArgs e)
        {
            if (Info != null)
                Info(this, e);
        }

        private void Event_Documents_Delete(object sender, EventArgs e)
        {
            if (Delete != null)
                Delete(this, e);
        }

        private void Event_Documents_Save(object sender, EventArgs e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void Scan_Click(object sender, EventArgs e)
        {
            if (Scan != null)
                Scan(this, e);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.Size = new System.Drawing.Size(752, 624);
            // 
            // DocumentManagementControl
            // 
            this.Name = "DocumentManagementControl";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
