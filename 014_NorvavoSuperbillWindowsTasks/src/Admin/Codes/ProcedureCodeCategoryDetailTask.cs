/*
 * Loads one procedure code category into a ProcedureCodeCategoryDetailControl, either an existing
 * record or a new blank one, and saves it back through a broker. OnLoadTask reads the
 * useSharedData behavior setting, which picks the shared broker family or the regular one. That
 * same flag, stored on the control, later picks the broker for the save. The fetched DataSet is
 * kept in _data, and its ProcedureCodeCategory view is bound to the control. Save and Ctrl+S both
 * run Event_Save, which validates and, on success, sets _result and closes; OnUnload reports
 * _result to the caller.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraLayout.Customization.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// Detail task for a procedure code category.
    /// </summary>
    [HelpTopicId("26", HelpTopicIdType.Manual)]
    [HelpTopicId("56", HelpTopicIdType.Online)]
    [TaskName("Procedure Code Category Detail Task")]
    internal class ProcedureCodeCategoryDetailTask : GenericDetailTaskController
    {
        #region - Members -

        private const string READ_ONLY_NORVAVO_RECORD_EDIT = "This record is read only as it is a Norvavo Subscribed record";
        private const string READ_ONLY_NORVAVO_RECORD_EDIT_LOCAL = "Only local settings are editable as this is a Norvavo Subscribed record";
        private readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString(READ_ONLY_NORVAVO_RECORD_EDIT);
        private readonly string _ReadOnlyNorvavoRecordEditable = AppearanceManager.RebrandString(READ_ONLY_NORVAVO_RECORD_EDIT_LOCAL);
        private ProcedureCodeCategoryDetailControl _detail;
        /// <summary>
        /// Holds -1 until the constructor sets it; for a new record it is replaced by the ID of the
        /// row that AddNew creates.
        /// </summary>
        private int _procedureCodeCategoryID = -1;
        /// <summary>
        /// Holds the whole DataSet from the broker. Event_Save validates and sends this same
        /// object, so edits only count if they land in its tables.
        /// </summary>
        private DataSet _data;
        private DataView _procedureCodeCategoryDV;
        private DataView _tosDV;
        /// <summary>
        /// Stays false unless a save succeeds, so Cancel or any other close reports false to the
        /// caller through OnUnload.
        /// </summary>
        private bool _result;

        #endregion - Members -

        #region - Constructor -

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="procedureCodeCategoryID">The id of the procedureCodeCategory to display</param>
        public ProcedureCodeCategoryDetailTask(int procedureCodeCategoryID, bool editing)
        {
            _procedureCodeCategoryID = procedureCodeCategoryID;
            _editing = editing;
            // The one instance is kept both as the base class's _control and as the typed _detail
            // used throughout this class.
            _control = _detail = new ProcedureCodeCategoryDetailControl();

            _detail.Save += new EventHandler(Event_Save);

            // Ctrl+S runs the same handler as the Save event, so both paths validate before
            // anything is sent.
            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));

            _detail.Cancel += new EventHandler(Event_Cancel);
        }

        #endregion - Constructor -

        #region - Methods -

        /// <summary>
        /// Runs when the task is activated.
        /// </summary>
        public override void OnLoadTask()
        {
            try
            {
                // bool.Parse throws on a missing or non-boolean setting, and the catch turns any
                // such failure into false, so the regular broker is the default.
                _detail.UseSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            }
            catch
            {
                _detail.UseSharedData = false;
            }

            _detail.Editing = _editing;

            // Population must run before the data source assignment below because it is what sets
            // _procedureCodeCategoryDV. If it returns early on an error, the view is still null
            // when it is handed to the control.
            if (_detail.UseSharedData)
                PopulateSharedDetail();
            else
                PopulateDetail();

            // In both modes this view is the "ProcedureCodeCategory" table.
            _detail.ProcedureCodeCategoryDataSource = _procedureCodeCategoryDV;

            if (_editing)
                SetTitle("Edit Procedure Category");
            else
                SetTitle("New Procedure Category");
        }

        /// <summary>
        /// Runs when the task is unloaded from the screen.
        /// </summary>
        protected override void OnUnload()
        {
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        /// <summary>
        /// Gets the detail for this task from the server and binds the data into the form.
        /// </summary>
        private void PopulateDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IProcedureBroker broker = BrokerFactory.GetProcedureBroker();

                if (_editing)
                {
                    QueryServiceResponse response = broker.GetProcedureCodeCategoryDetail(_procedureCodeCategoryID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.Data;
                    _procedureCodeCategoryDV = _data.Tables["ProcedureCodeCategory"].DefaultView;
                }
                else
                {
                    CreateServiceResponse response = broker.CreateProcedureCodeCategoryDetail();

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.BlankData;

                    // Runs before AddNew, so whatever it sets on the table applies to the row
                    // created next.
                    DataHelper.SetNotNullableDefaults(_data.Tables["ProcedureCodeCategory"]);

                    _procedureCodeCategoryDV = _data.Tables["ProcedureCodeCategory"].DefaultView;
                    // A row from DataView.AddNew joins the table's Rows only once its edit is
                    // ended. ValidateData requires at least one row, so the new row must be
                    // committed before a save can pass.
                    DataRowView drv = _procedureCodeCategoryDV.AddNew();
                    // The cast needs the new row's ProcedureCodeCategoryID to already hold an int,
                    // which has to come from the blank table's own column setup.
                    _procedureCodeCategoryID = (int)drv["ProcedureCodeCategoryID"];
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Gets the detail for this task from the server and binds the data into the form.
        /// </summary>
        private void PopulateSharedDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ISharedProcedureBroker broker = BrokerFactory.GetSharedProcedureBroker();
                ISharedGeneralBroker generalbroker = BrokerFactory.GetSharedGeneralBroker();

                QueryServiceResponse tosResponse = generalbroker.GetTypesOfService();

                if (!tosResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(tosResponse);

                    return;
                }

                // In this path the view sits directly on the response's table rather than on a
                // copy.
                _tosDV = tosResponse.Data.Tables["TYPESOFSERVICE"].DefaultView;

                if (_editing)
                {
                    // The category detail for this ID is loaded from the shared broker.
                    QueryServiceResponse response = broker.GetProcedureCodeCategoryDetail(_procedureCodeCategoryID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.Data;
                    _procedureCodeCategoryDV = _data.Tables["ProcedureCodeCategory"].DefaultView;
                }
                else
                {
                    CreateServiceResponse response = broker.CreateProcedureCodeCategoryDetail();

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.BlankData;

                    DataHelper.SetNotNullableDefaults(_data.Tables["ProcedureCodeCategory"]);

                    _procedureCodeCategoryDV = _data.Tables["ProcedureCodeCategory"].DefaultView;
                    DataRowView drv = _procedureCodeCategoryDV.AddNew();
                    // The "ProcedureCodeCategory" table keys on ProcedureCodeCategoryID, so the ID is
                    // read from that column.
                    _procedureCodeCategoryID = (int)drv["ProcedureCodeCategoryID"];
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs when the save button is clicked.
        /// Sends the procedureCodeCategory data to the server.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="args">The arguments to the event.</param>
        private void Event_Save(object sender, EventArgs args)
        {
            // Runs before validation, so the checks see whatever the control writes back into
            // _data.
            _detail.SaveProcedureDetail();

            if (!ValidateData(_data))
                return;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                UpdateServiceResponse response = null;

                // The same UseSharedData flag that chose the loading broker chooses the saving
                // one, so the record goes back to the broker family it came from.
                if (_detail.UseSharedData)
                {
                    ISharedProcedureBroker broker = BrokerFactory.GetSharedProcedureBroker();
                    response = broker.UpdateProcedureCodeCategoryDetail(_data);
                }
                else
                {
                    IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
                    response = broker.UpdateProcedureCodeCategoryDetail(_data);
                }

                // On failure the task stays open with _result still false, so the user can correct
                // the data and save again.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    
                    return;
                }

                // Set before Close, so the value is already true when the result is reported on
                // unload.
                _result = true;
                Close();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs when the cancel button is clicked.
        /// Closes the task.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="args">The arguments to the event.</param>
        private void Event_Cancel(object sender, EventArgs args)
        {
            Close();
        }

        /// <summary>
        /// Does a basic check to be sure the data is valid.
        /// </summary>
        /// <param name="data">The data to check.</param>
        private bool ValidateData(DataSet data)
        {
            // Fails when there is no DataSet, no ProcedureCodeCategory table, or a table with zero
            // rows; past this point only row 0 is checked.
            if (null == data || !data.Tables.Contains("ProcedureCodeCategory") || 1 > data.Tables["ProcedureCodeCategory"].Rows.Count)
            {
                ExceptionHandler.HandleNoDataError();

                return false;
            }

            DataRow row = data.Tables["ProcedureCodeCategory"].Rows[0];
            object name = row["ProcedureCodeCategoryName"];

            // The name must be a string of at least one character. DBNull is not a string and
            // fails, and so does "", while " " passes because whitespace is not trimmed.
            if (null == name || typeof(string) != name.GetType() || 1 > ((string)name).Length)
            {
                ExceptionHandler.HandleValidationError("Please provide a procedure code category name");
                
                return false;
            }

            return true;
        }

        #endregion - Methods -
    }
}
