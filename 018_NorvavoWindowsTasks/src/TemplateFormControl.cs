using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Base of the task forms: a main panel for the form's content above a row of buttons, data
    /// binding helpers, and the Editing / ReadOnly state that EnforceSecurity turns into rights.
    /// </summary>
    public class TemplateFormControl : GenericFormControl
    {
        /// <summary>
        /// Tells a closing message which views to watch for unsaved changes.
        /// </summary>
        public class ClosingDataEventArgs : EventArgs
        {
            private DataView[] _checkViews;
            private bool _setDirtyOnDataChange;

            public ClosingDataEventArgs(DataView[] checkViews, bool setDirtyOnDataChange)
            {
                _checkViews = checkViews;
                _setDirtyOnDataChange = setDirtyOnDataChange;
            }

            public DataView[] CheckViews
            {
                get { return _checkViews; }
            }

            public bool SetDirtyOnDataChange
            {
                get { return _setDirtyOnDataChange; }
            }
        }

        public event EventHandler<ClosingDataEventArgs> ControlDataSourceChanged;

        protected Panel _mainPanel;
        protected ControlSpacing _buttonPanel;

        private bool _editing;
        private bool _readOnly;
        private DataView[] _dataViews = new DataView[0];

        public TemplateFormControl()
        {
            _mainPanel = new Panel();
            _mainPanel.Dock = DockStyle.Fill;

            _buttonPanel = new ControlSpacing();
            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.ControlSortOrder = ControlSpacingSortOrder.None;

            // The fill panel is added first so the bottom row is docked before it.
            Controls.Add(_mainPanel);
            Controls.Add(_buttonPanel);
        }

        /// <summary>
        /// Put into a window already shown, a form that fills it (docked first, or the content
        /// area's only control, which the content area docks once it is in) takes that size before
        /// Mono makes the form's windows, which Mono does at once: a Mono panel keeps each anchored
        /// field's distance to its right edge as it stands then (Mono's font change on joining the
        /// window takes them again), and the form's default 150 x 150 squeezes them (a browser's
        /// find bar, docked in it, gave its Look For box no width and later too much).
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null && (Dock == DockStyle.Fill || Parent.Controls.Count == 1) && Parent.IsHandleCreated && !IsHandleCreated)
                Bounds = Parent.DisplayRectangle;
        }

        public Panel MainPanel
        {
            get { return _mainPanel; }
        }

        public ScrollableControl.DockPaddingEdges MainDockPadding
        {
            get { return _mainPanel.DockPadding; }
        }

        public bool ButtonPanelVisible
        {
            get { return _buttonPanel.Visible; }
            set { _buttonPanel.Visible = value; }
        }

        /// <summary>
        /// A binding context given to the form reaches the controls inside it that used the form's
        /// earlier one, so their bindings follow the rows of the new context (Mono keeps, in each
        /// child, the context the child first read).
        /// </summary>
        public override BindingContext BindingContext
        {
            get { return base.BindingContext; }
            set
            {
                BindingContext old = base.BindingContext;
                base.BindingContext = value;
                ShareBindingContext(Controls, old, value);
            }
        }

        private static void ShareBindingContext(Control.ControlCollection controls, BindingContext old, BindingContext value)
        {
            foreach (Control child in controls)
            {
                if (child.BindingContext == old && old != value)
                    child.BindingContext = value;
                ShareBindingContext(child.Controls, old, value);
            }
        }

        /// <summary>
        /// Setting it runs EnforceSecurity, which picks the rights for editing or adding.
        /// </summary>
        public virtual bool Editing
        {
            get { return _editing; }
            set
            {
                _editing = value;
                EnforceSecurity();
            }
        }

        public virtual bool ReadOnly
        {
            get { return _readOnly; }
            protected set { _readOnly = value; }
        }

        /// <summary>
        /// Called by the task once it has loaded.
        /// </summary>
        public virtual void OnLoadTask()
        {
        }

        /// <summary>
        /// Sets ReadOnly and the like from the user's rights; the base grants everything.
        /// </summary>
        protected virtual void EnforceSecurity()
        {
        }

        public void AddControl(Control control)
        {
            _mainPanel.Controls.Add(control);
        }

        /// <summary>
        /// Adds a button or separator to the end of the button row.
        /// </summary>
        public void AddButton(Control button)
        {
            _buttonPanel.Controls.Add(button);
            _buttonPanel.Refresh();
        }

        /// <summary>
        /// Takes a button or separator out of the button row.
        /// </summary>
        public void RemoveButton(Control button)
        {
            _buttonPanel.Controls.Remove(button);
            _buttonPanel.Refresh();
        }

        /// <summary>
        /// Binds the control's property to the data member, with optional format and parse handlers.
        /// </summary>
        protected Binding AddBinding(Control control, string propertyName, object dataSource, string dataMember, ConvertEventHandler format = null, ConvertEventHandler parse = null)
        {
            Binding binding = new Binding(propertyName, dataSource, dataMember, true);
            if (format != null) binding.Format += format;
            if (parse != null) binding.Parse += parse;
            binding.Parse += (sender, e) => KeepUnsetValue(binding, e);
            control.DataBindings.Add(binding);
            IBindingList list = dataSource as IBindingList;
            if (list != null)
                list.ListChanged += (sender, e) => ReadChangedItem(binding, e);
            return binding;
        }

        /// <summary>
        /// A change to the bound column (an expression column's own, when a column it is made of
        /// changes) or to the whole item shows in the field, as .NET's currency manager pushes it:
        /// Mono's pushes an item's change only until its first EndCurrentEdit (a patient picked in
        /// the selector left the new appointment's Patient and Case blank).
        /// </summary>
        private static void ReadChangedItem(Binding binding, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && binding.IsBinding && e.NewIndex == binding.BindingManagerBase.Position
                && (e.PropertyDescriptor == null || e.PropertyDescriptor.Name == binding.BindingMemberInfo.BindingField))
                binding.ReadValue();
        }

        /// <summary>
        /// A list with nothing picked leaves the data member as it is, and an empty field leaves it
        /// null: .NET writes a field's value back only once the user changes it, Mono at each
        /// EndCurrentEdit and each time the field is left, an unset list's null and an untouched
        /// empty field's "" too.
        /// </summary>
        private static void KeepUnsetValue(Binding binding, ConvertEventArgs e)
        {
            bool list = binding.Control is ListControl && binding.PropertyName == "SelectedValue";
            if (list ? ((ListControl)binding.Control).SelectedIndex >= 0 : !"".Equals(e.Value))
                return;
            object current = binding.BindingManagerBase.GetItemProperties().Find(binding.BindingMemberInfo.BindingField, true).GetValue(binding.BindingManagerBase.Current);
            if (list || current == DBNull.Value)
                e.Value = current;
        }

        /// <summary>
        /// Fills the list control from the data source, showing displayMember and keeping valueMember.
        /// </summary>
        protected void AddComboboxBinding(ListControl list, object dataSource, string displayMember, string valueMember)
        {
            list.DataSource = dataSource;
            list.DisplayMember = displayMember;
            list.ValueMember = valueMember;
        }

        /// <summary>
        /// Removes and disposes every control in the collection.
        /// </summary>
        protected void ClearControls(Control.ControlCollection controls)
        {
            ArrayList array = new ArrayList(controls);
            controls.Clear();
            foreach (Control c in array)
            {
                c.Dispose();
            }
        }

        /// <summary>
        /// Tells a closing message which views now hold the form's data. The views that held it
        /// before stop binding, as the fields' cleared bindings to them do under .NET (Mono's
        /// DataBindings.Clear leaves them bound: a field left wrote into the old rows, and the
        /// other fields then showed the old rows' values).
        /// </summary>
        protected void OnControlDataSourceChanged(DataView[] checkViews, bool setDirtyOnDataChange)
        {
            foreach (DataView view in _dataViews)
            {
                if (Array.IndexOf(checkViews, view) < 0)
                    BindingContext[view].SuspendBinding();
            }
            _dataViews = checkViews;
            if (ControlDataSourceChanged != null)
            {
                ControlDataSourceChanged(this, new ClosingDataEventArgs(checkViews, setDirtyOnDataChange));
            }
        }

        /// <summary>
        /// The button row is laid out only among visible controls, so it is laid out again once shown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) _buttonPanel.Refresh();
        }
    }
}
