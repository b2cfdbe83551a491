using System;
using System.Data;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// Detail task for CPT Modifier detail.
    /// </summary>
    [TaskName("Modifier Detail")]
    [HelpTopicId("21")]
    [HelpTopicId("59", HelpTopicIdType.Web)]
    public class ModifierDetailTask : GenericDetailTaskController
    {
        /// <summary>
        /// Table name shared by fetch, binding and validation; the brokers' datasets must contain a
        /// table with this name.
        /// </summary>
        private const string _MODIFIER_TABLE = "PROCEDUREMODIFIER";

        private ModifierDetailControl _detail;
        private string _code = "";
        private bool _result = false;
        private DataSet _data = null;
        private BindingContext _bindingContext = null;
        private CurrencyManager _currencyManager = null;

        /// <summary>
        /// Shown when a practice-specific record carries a subscribed code, which makes it
        /// read-only.
        /// </summary>
        private readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString("This record is read only as it is a Norvavo Subscribed record");

        /// <summary>
        /// editing true loads the record for code; false creates a blank record and ignores code.
        /// </summary>
        public ModifierDetailTask(string code, bool editing)
        {
            this._code = code;
            this._editing = editing;
            //Create the detail user control, set its dock property and attach event handlers to the Save and Cancel buttons.
            _control = _detail = new ModifierDetailControl();
            _detail.Dock = DockStyle.Fill;
            _detail.Save += new EventHandler(this.Event_Save);
            // Ctrl+S runs the same handler as the Save button, so both paths go through
            // validation.
            this.RegisterShortcut(new ShortcutEntry(new EventHandler(this.Event_Save), Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += new EventHandler(this.Event_Cancel);
        }

        /// <summary>
        /// This should be the from the super class and is normally were i start to set up the screen since none of the
        /// fields have been populated.
        /// </summary>
        public override void OnLoadTask()
        {
            // Initialize any controls here.  Called when the application requests
            // the given task object.
            try
            {
                // An unparsable or missing setting falls back to practice-specific data.
                _detail.UseSharedData = Boolean.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            } 
            catch
            {
                _detail.UseSharedData = false;
            }
            _detail.Editing = this._editing;

            if (_editing)
            {
                // May return null on failure, and the binding steps below are then skipped.
                this._data = FetchModifierData(_code);
            }
            else
            {
                this._data = FetchModifierDataFromBlank();
            }

            // set the dialog title
            if (_editing)
            {
                this.SetTitle("Edit Procedure Modifier");
            }
            else
            {
                this.SetTitle("New Procedure Modifier");
            }

            // bind controls to the data source, which is a DataSet
            if (_data != null)
            {
                _detail.ProcedureModifierDataSource = _data.Tables[_MODIFIER_TABLE].DefaultView;
            }

            // initialize binding stuff so we can handle current edits in save
            this._bindingContext = new BindingContext();
            if (_data != null)
            {
                // The currency manager is kept so Save can commit the pending row edit before the
                // data is sent.
                this._currencyManager = (CurrencyManager)this._bindingContext[_data.Tables[_MODIFIER_TABLE].DefaultView];
            }
        }

        /// <summary>
        /// Reports whether a save succeeded, so a cancel or close reports false.
        /// </summary>
        protected override void OnUnload()
        {
            // let any observers of this evaluation know the status,
            // useful when refreshing a browser screen
            this.OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        #region Save and Cancel events

        private void Event_Cancel(Object sender, EventArgs args)
        {
            Close();
        }

        private void Event_Save(Object sender, EventArgs args)
        {
            // this bit of logic takes care of the issue where the last edited field is not 'processed'
            // by binding as a result of them not leaving the field
            _detail.SaveModifierDetail();

            // validate before saving
            if (!this.ValidateModifierData(_data))
            {
                return;
            }
            // Ends the current row edit before sending, so the broker receives the committed
            // values. This needs _currencyManager, which is null when the load failed.
            this._currencyManager.EndCurrentEdit();
            if (!this.SaveModifierData(_data))
            {
                return;
            }

            // if here, then result was OK
            this._result = true;
            // Closes only on success; after a failed validation or save the dialog stays open with
            // the user's edits.
            Close();
        }

        #endregion

        #region Data access

        /// <summary>
        /// Fetches procedure modifier data for the given code.
        /// </summary>
        /// <param name="code">Procedure modifier code</param>
        /// <returns></returns>
        private DataSet FetchModifierData(String code)
        {
            DataSet data = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                QueryServiceResponse response = null;
                if (_detail.UseSharedData)
                {
                    ISharedProcedureModifierBroker broker = BrokerFactory.GetSharedProcedureModifierBroker();
                    response = broker.GetProcedureModifierDetail(code);
                }
                else
                {
                    IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
                    response = broker.GetProcedureModifierDetail(code);

                    // Only practice-specific records are checked. A non-null subscribed code marks
                    // the record as read-only. Row 0 is indexed directly, so an empty result would
                    // throw, and that exception is then handled below.
                    if (response.Success && response.Data.Tables[_MODIFIER_TABLE].Rows[0]["NorvavoProcedureModifierCode"] != DBNull.Value)
                    {
                        this._detail.SetReadOnly(this._ReadOnlyNorvavoRecord);
                    }
                }
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    // Returning null leaves the dialog unbound, and any later Save stops at the
                    // no-data validation.
                    return null;
                }
                data = response.Data;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return data;
        }

        private DataSet FetchModifierDataFromBlank()
        {
            DataSet data = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                CreateServiceResponse response = null;
                if (_detail.UseSharedData)
                {
                    ISharedProcedureModifierBroker broker = BrokerFactory.GetSharedProcedureModifierBroker();
                    response = broker.CreateProcedureModifierDetail();
                }
                else
                {
                    IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
                    response = broker.CreateProcedureModifierDetail();
                }
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                data = response.BlankData;

                DataTable priceTable = data.Tables[_MODIFIER_TABLE];
                // Defaults are applied before NewRow so that the new row starts with values in its
                // non-nullable columns.
                DataHelper.SetNotNullableDefaults(priceTable);
                DataRow r = priceTable.NewRow();

                r.EndEdit();
                // Adds exactly one row, because validation and binding use only row 0.
                priceTable.Rows.Add(r);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return data;
        }

        private bool SaveModifierData(DataSet data)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                UpdateServiceResponse response = null;
                if (_detail.UseSharedData)
                {
                    ISharedProcedureModifierBroker broker = BrokerFactory.GetSharedProcedureModifierBroker();
                    response = broker.UpdateProcedureModifierDetail(data);
                }
                else
                {
                    IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
                    response = broker.UpdateProcedureModifierDetail(data);
                }
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
                // Returning false keeps the dialog open after a server or network failure.
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validates the modifier data, specifically the first row of the data table.
        /// 
        /// Handles exceptions with appropriate GUI display of errors.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool ValidateModifierData(DataSet data)
        {
            // Rejects a null dataset, a missing table or an empty table before row 0 is accessed.
            if (data == null || !data.Tables.Contains(_MODIFIER_TABLE) || 1 > data.Tables[_MODIFIER_TABLE].Rows.Count)
            {
                ExceptionHandler.HandleNoDataError();
                return false;
            }

            DataRow dr = data.Tables[_MODIFIER_TABLE].Rows[0];

            object val = dr["ProcedureModifierCode"];
            // A DBNull or non-string value counts as missing, and so does an empty string.
            // Whitespace-only text passes.
            if (val == null || typeof(String) != val.GetType() || 1 > ((String)val).Length)
            {
                ExceptionHandler.HandleValidationError("Please provide a code");
                return false;
            }

            val = dr["ModifierName"];
            if (val == null || typeof(String) != val.GetType() || 1 > ((String)val).Length)
            {
                ExceptionHandler.HandleValidationError("Please provide a name");
                return false;
            }

            return true;
        }
        #endregion
    }
}
