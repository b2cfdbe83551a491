// Stand-in for DevExpress.XtraEditors.Repository: the settings object ("Properties") an editor or a
// grid column keeps; the editor applies a change as soon as the settings are out of BeginInit/EndInit.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data.Mask;
using DevExpress.Data.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private readonly FormatInfo _displayFormat = new FormatInfo();
        private readonly FormatInfo _editFormat = new FormatInfo();
        private int _initCount;
        private bool _readOnly;

        public virtual string EditorTypeName
        {
            get { return "TextEdit"; }
        }

        public string Name { get; set; }

        public bool AutoHeight { get; set; }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; OnPropertiesChanged(); }
        }

        public FormatInfo DisplayFormat
        {
            get { return _displayFormat; }
        }

        public FormatInfo EditFormat
        {
            get { return _editFormat; }
        }

        public event KeyPressEventHandler KeyPress;

        internal event EventHandler PropertiesChanged;

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0)
                _initCount--;
            OnPropertiesChanged();
        }

        /// <summary>
        /// The text a grid cell shows for a value edited through these settings.
        /// </summary>
        public virtual string GetDisplayText(object value)
        {
            return _displayFormat.Format(value);
        }

        internal void RaiseKeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyPress != null)
                KeyPress(sender, e);
        }

        protected void OnPropertiesChanged()
        {
            if (_initCount == 0 && PropertiesChanged != null)
                PropertiesChanged(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items)
                Add(item);
        }
    }

    /// <summary>
    /// Settings shared by several grid columns, kept apart from any one grid.
    /// </summary>
    public class PersistentRepository : Component
    {
        private readonly RepositoryItemCollection _items = new RepositoryItemCollection();

        public PersistentRepository(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public RepositoryItemCollection Items
        {
            get { return _items; }
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly MaskProperties _mask = new MaskProperties();
        private int _maxLength;
        private string _nullText;

        public int MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; OnPropertiesChanged(); }
        }

        public string NullText
        {
            get { return _nullText; }
            set { _nullText = value; OnPropertiesChanged(); }
        }

        public MaskProperties Mask
        {
            get { return _mask; }
        }

        public bool NullValuePromptShowForEmptyValue { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection _buttons = new EditorButtonCollection();

        public RepositoryItemButtonEdit()
        {
            _buttons.Changed += delegate { OnPropertiesChanged(); };
        }

        public override string EditorTypeName
        {
            get { return "ButtonEdit"; }
        }

        public EditorButtonCollection Buttons
        {
            get { return _buttons; }
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private readonly LookUpColumnInfoCollection _columns = new LookUpColumnInfoCollection();
        private object _dataSource;
        private string _displayMember;
        private string _valueMember;
        private int _dropDownRows = 7;

        public override string EditorTypeName
        {
            get { return "LookUpEdit"; }
        }

        public LookUpColumnInfoCollection Columns
        {
            get { return _columns; }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; OnPropertiesChanged(); }
        }

        public string DisplayMember
        {
            get { return _displayMember; }
            set { _displayMember = value; OnPropertiesChanged(); }
        }

        public string ValueMember
        {
            get { return _valueMember; }
            set { _valueMember = value; OnPropertiesChanged(); }
        }

        public int PopupWidth { get; set; }

        public bool ShowHeader { get; set; }

        public bool ShowFooter { get; set; }

        public int DropDownRows
        {
            get { return _dropDownRows; }
            set { _dropDownRows = value; OnPropertiesChanged(); }
        }

        public bool ImmediatePopup { get; set; }

        public event ClosedEventHandler Closed;

        /// <summary>
        /// The DisplayMember of the data-source row whose ValueMember equals the key, or null when
        /// no row has it.
        /// </summary>
        public object GetDisplayValueByKeyValue(object keyValue)
        {
            IList rows = ListHelper.GetList(_dataSource);
            if (rows == null || keyValue == null || keyValue == DBNull.Value)
                return null;
            foreach (object row in rows)
            {
                object value = ListHelper.GetValue(row, _valueMember);
                if (value != null && value.Equals(keyValue))
                    return ListHelper.GetValue(row, string.IsNullOrEmpty(_displayMember) ? _valueMember : _displayMember);
            }
            return null;
        }

        public override string GetDisplayText(object value)
        {
            object display = GetDisplayValueByKeyValue(value);
            if (display != null)
                return display.ToString();
            return value == null || value == DBNull.Value ? (NullText ?? string.Empty) : value.ToString();
        }

        internal void RaiseClosed(object sender, ClosedEventArgs e)
        {
            if (Closed != null)
                Closed(sender, e);
        }
    }

    public class RepositoryItemCalcEdit : RepositoryItemButtonEdit
    {
        private int _precision = 2;

        public override string EditorTypeName
        {
            get { return "CalcEdit"; }
        }

        public int Precision
        {
            get { return _precision; }
            set { _precision = value; }
        }

        public bool ShowCloseButton { get; set; }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        private readonly RepositoryItemButtonEdit _vistaTimeProperties = new RepositoryItemButtonEdit();

        public override string EditorTypeName
        {
            get { return "DateEdit"; }
        }

        public RepositoryItemButtonEdit VistaTimeProperties
        {
            get { return _vistaTimeProperties; }
        }

        public object NullDate { get; set; }

        public DateTime MinValue { get; set; }

        public DateTime MaxValue { get; set; }
    }

    /// <summary>
    /// With no EditorTypeName override, this reads "ButtonEdit" in this stub, while the DevExpress
    /// class gives "TimeEdit".
    /// </summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars _scrollBars = ScrollBars.Vertical;

        public override string EditorTypeName
        {
            get { return "MemoEdit"; }
        }

        public ScrollBars ScrollBars
        {
            get { return _scrollBars; }
            set { _scrollBars = value; OnPropertiesChanged(); }
        }
    }

    /// <summary>
    /// With no EditorTypeName override, this reads "ButtonEdit" in this stub, while the DevExpress
    /// class gives "ComboBoxEdit".
    /// </summary>
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private readonly ComboBoxItemCollection _items = new ComboBoxItemCollection();

        public ComboBoxItemCollection Items
        {
            get { return _items; }
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption;

        public override string EditorTypeName
        {
            get { return "CheckEdit"; }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; OnPropertiesChanged(); }
        }

        public StyleIndeterminate NullStyle { get; set; }

        public bool AutoWidth { get; set; }

        public bool FullFocusRect { get; set; }
    }
}
