/*
 * Tracks whether rows in the tables behind a set of data views have been edited, and on closing
 * asks the user to confirm only if they have. Column-changing and column-changed handlers on each
 * table set a dirty flag, skipping columns listed under the upper-cased table name. Show puts a
 * Yes/No box over the task control and compares the answer with the result that permits closing.
 * When the task control derives from TemplateFormControl, its data-source-changed event resets the
 * flag and hooks the new views, and Dispose detaches both kinds of handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Windows.Tasks
{
    public class ClosingMessage : IDisposable
    {
        private string _message = string.Empty;
        private Control _taskControl;
        private DialogResult _closeOnresult;
        private string _title = string.Empty;
        /// <summary>
        /// Dispose detaches only from the tables reachable through this array at the time it runs.
        /// </summary>
        private DataView[] _checkViews;
        /// <summary>
        /// Keys are table names in upper case and values are column names matched exactly: key
        /// "ORDERS" with "Notes" skips edits to Notes in a table named Orders. The constructor
        /// overwrites this initializer, so it can be null.
        /// </summary>
        private Dictionary<string, List<string>> _ignoreColumns = new Dictionary<string, List<string>>();
        private bool _isDirty;
        /// <summary>
        /// Set by ColumnChanging and read by the matching ColumnChanged, because once the value is
        /// stored the old and new values can no longer be compared.
        /// </summary>
        private bool _unchanged;
        private bool _disposed;
        /// <summary>
        /// False by default, so Show returns true without asking until this is set.
        /// </summary>
        private bool _showMessage;
        private MessageBoxDefaultButton _defaultButton = MessageBoxDefaultButton.Button1;

        public DataView[] CheckViews
        {
            // Only stores the array; handlers are attached by the constructor and the data-source
            // handler, not here.
            set { _checkViews = value; }
        }

        public bool ShowMessage
        {
            get { return _showMessage; }
            set { _showMessage = value; }
        }

        public void ControlDataSourceChangeHandler(object sender, TemplateFormControl.ClosingDataEventArgs args)
        {
            // A new data source restarts tracking: the flag takes the value the event asks for
            // instead of keeping earlier edits.
            _isDirty = args.SetDirtyOnDataChange;
            // With no views the flag is still reset, and the previously held views stay in place.
            if (args.CheckViews == null) return;
            _checkViews = args.CheckViews;

            foreach (DataView view in _checkViews)
            {
                if (view == null || view.Table == null) continue;
                // Removing before adding leaves one subscription per table even if a table appears
                // twice or the same views arrive again.
                view.Table.ColumnChanged -= table_ColumnChanged;
                view.Table.ColumnChanging -= table_ColumnChanging;
                view.Table.ColumnChanged += table_ColumnChanged;
                view.Table.ColumnChanging += table_ColumnChanging;
            }
        }

        /// <summary>
        /// Asks before closing once the form's data has changed; Yes closes, and the prompt's
        /// default answer is the given button.
        /// </summary>
        public ClosingMessage(string message, string title, Control taskControl, MessageBoxDefaultButton defaultButton)
            : this(message, title, taskControl, DialogResult.Yes, null)
        {
            // The chained constructor passes Yes as the closing answer and no views or ignored
            // columns, so nothing is watched until the control reports a data source.
            _defaultButton = defaultButton;
        }

        public ClosingMessage(string message, string title, Control taskControl, DialogResult closeOnResult, DataView[] checkViews, Dictionary<string, List<string>> ignoreColumns = null)
        {
            _message = message;
            _taskControl = taskControl;
            _closeOnresult = closeOnResult;
            _title = title;
            _checkViews = checkViews;
            _ignoreColumns = ignoreColumns;

            // IsSubclassOf is false for a control whose type is exactly TemplateFormControl, so
            // only derived controls are hooked.
            if (_taskControl != null && _taskControl.GetType().IsSubclassOf(typeof(TemplateFormControl)))
                ((TemplateFormControl) _taskControl).ControlDataSourceChanged += ControlDataSourceChangeHandler;

            if (_checkViews == null) return;

            foreach (DataView view in _checkViews)
            {
                if (view == null || view.Table == null) continue;
                view.Table.ColumnChanged -= table_ColumnChanged;
                view.Table.ColumnChanging -= table_ColumnChanging;
                view.Table.ColumnChanged += table_ColumnChanged;
                view.Table.ColumnChanging += table_ColumnChanging;
            }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        public bool Show()
        {
            // Example: dirty, shown, closing result Yes: answering No returns false and the close
            // is held back.
            if (IsDirty && _showMessage)
                return _closeOnresult == MessageBox.Show(_taskControl, _message, _title, MessageBoxButtons.YesNo, MessageBoxIcon.None, _defaultButton);
            return true;
        }

        private void table_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // The table name is upper-cased for the lookup, but the column name is compared as
            // stored.
            if (_ignoreColumns != null && _ignoreColumns.ContainsKey(e.Column.Table.TableName.ToUpper()) && _ignoreColumns[e.Column.Table.TableName.ToUpper()].Contains(e.Column.ColumnName)) return;
            // A column given the value it holds is not changed: Mono's bindings write a field back
            // each time it is left, changed or not (.NET only when it was changed).
            _unchanged = Equals(e.Row[e.Column], e.ProposedValue);
            // The row still holds the old value during ColumnChanging, so proposing 5 over 5
            // leaves the flag as it was; once set, only IsDirty or a new data source clears it.
            _isDirty |= !_unchanged;
        }

        private void table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
           if (_ignoreColumns != null && _ignoreColumns.ContainsKey(e.Column.Table.TableName.ToUpper()) && _ignoreColumns[e.Column.Table.TableName.ToUpper()].Contains(e.Column.ColumnName)) return;
            // Reuses the comparison made in ColumnChanging for this same edit, so it never raises
            // the flag on its own.
            _isDirty |= !_unchanged;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The finalizer path skips unhooking because the tables and control may already
                // have been finalized.
                if (disposing)
                {
                    if (_checkViews != null)
                    {
                        foreach (DataView view in _checkViews)
                        {
                            if (view == null || view.Table == null) continue;
                            view.Table.ColumnChanged -= table_ColumnChanged;
                            view.Table.ColumnChanging -= table_ColumnChanging;
                        }
                    }

                    if (_taskControl != null && _taskControl.GetType().IsSubclassOf(typeof(TemplateFormControl)))
                        ((TemplateFormControl) _taskControl).ControlDataSourceChanged -= ControlDataSourceChangeHandler;
                    _taskControl = null;

                }
            }

            _disposed = true;
        }

        #endregion

        #region Destructor

        ~ClosingMessage()
        {
            Dispose(false);
        }

        #endregion
    }
}
