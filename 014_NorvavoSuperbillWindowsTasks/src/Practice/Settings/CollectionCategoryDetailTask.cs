/*
 * Edits or creates a single collection category in a detail form and saves it through the general
 * broker. OnLoadTask loads the data first, binds the category view to the control, sets the title
 * and arms a prompt that asks before closing without saving. Save flushes the control into the
 * shared DataSet and checks that row 0 has a non-empty name. It then sends the whole DataSet to
 * the server and closes, and _result records the success for the caller on unload. Loading
 * failures are reported and leave the view null rather than throwing.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Collection Category Detail Task")]

    [HelpTopicId("336", HelpTopicIdType.Edit)]
    [HelpTopicId("337", HelpTopicIdType.Insert)]
    class CollectionCategoryDetailTask : GenericDetailTaskController
    {
        private CollectionCategoryDetailControl _detail;
        private DataSet _data;
        private DataView _CollectionCategoryDV;
        private DataView _dashBoardDV;
        /// <summary>
        /// True only after a successful save; OnUnload passes it back as the task result.
        /// </summary>
        private bool _result;
        private readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString("This record is read only as it is a Norvavo Subscribed record");
        private readonly string _ReadOnlyNorvavoRecordEditable = AppearanceManager.RebrandString("Only local settings are editable as this is a Norvavo Subscribed record");

        /// <summary>
        /// Holds -1 until the constructor sets it; for a new category it is replaced by the key of
        /// the added row.
        /// </summary>
        private int _CollectionCategoryID = -1;
        public CollectionCategoryDetailTask(int CollectionCategoryID, bool editing)
        {
            _CollectionCategoryID = CollectionCategoryID;
            _editing = editing;
            _control = _detail = new CollectionCategoryDetailControl();
            _detail.Save += new EventHandler(Event_Save);
            RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += new EventHandler(Event_Cancel);
        }

        public override void OnLoadTask()
        {

            _detail.Editing = _editing;
            PopulateDetail();
            _detail.CollectionCategoryDataSource = _CollectionCategoryDV;

            // Guards against a failed load, which leaves the view null or empty.
            if (_editing && _CollectionCategoryDV != null && _CollectionCategoryDV.Count > 0)
            {
                // Uses the first row of the view; a failed load falls back to a plain title below.
                SetTitle(string.Format("Edit Collection Category - {0} ({1})", _CollectionCategoryDV[0]["CollectionCategoryName"], _CollectionCategoryDV[0]["CollectionCategoryID"]));
            }
            else
            {
                SetTitle(_editing ? "Edit Collection Category" : "New Collection Category");
            }

            // The prompt watches the category view; the caption falls back to a fixed text when no
            // form is active.
            ClosingMessage = new ClosingMessage("Are you sure you want to cancel without saving?",
                Form.ActiveForm != null ? Form.ActiveForm.Text : "Collection Category Detail", Control, DialogResult.Yes, new DataView[] { _CollectionCategoryDV }, null);
            ClosingMessage.ShowMessage = true;
        }

        protected override void OnUnload()
        {
            // Reports the result before the base unload so the caller's result handler receives
            // it.
            base.OnResult(new ResultObject(_result));
            base.OnUnload();
        }


        private void PopulateDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ISharedGeneralBroker sHCR = BrokerFactory.GetSharedGeneralBroker();
                
                // Dashboard types are loaded before the category, and a failure here returns
                // before any category data is fetched.
                QueryServiceResponse qsr = sHCR.GetDashboardTypes();

                if (!qsr.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(qsr, "", false);
                    return;
                }

                _dashBoardDV = qsr.Data.Tables["DashboardTypes"].DefaultView;

                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                
                if (_editing)
                {
                    qsr = broker.GetCollectionCategoryDetail(_CollectionCategoryID);

                    if (!qsr.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(qsr, "", false);
                        return;
                    }

                    _data = qsr.Data;
                    // Adds a display-only string column. For an edited record, IsDefaultCategory
                    // true gives "Yes" in row 0 and false gives "No". Only row 0 is filled, and a
                    // DBNull flag makes the bool cast throw into the catch below.
                    _data.Tables["CollectionCategory"].Columns.Add("DefaultYesNo", typeof(string));

                    _data.Tables["CollectionCategory"].Rows[0]["DefaultYesNo"] = (bool)(_data.Tables["CollectionCategory"].Rows[0]["IsDefaultCategory"]) ? "Yes" : "No";

                    _CollectionCategoryDV = _data.Tables["CollectionCategory"].DefaultView;
                }
                else
                {
                    //if we're adding then we need to get blank data and add a new row
                    CreateServiceResponse response = broker.CreateCollectionCategoryDetail();

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        return;
                    }

                    _data = response.BlankData;
                    _data.Tables["CollectionCategory"].Columns.Add("DefaultYesNo", typeof(string));
                    DataHelper.SetNotNullableDefaults(_data.Tables["CollectionCategory"]);
                    _CollectionCategoryDV = _data.Tables["CollectionCategory"].DefaultView;

                    DataRowView row = _CollectionCategoryDV.AddNew();

                    // The new row's ID is read from the key column of the row that AddNew created
                    // in the blank table.
                    _CollectionCategoryID = (int)row["CollectionCategoryID"];

                    // The new category starts as not default, so DefaultYesNo begins as "No".
                    _CollectionCategoryDV[0]["IsDefaultCategory"] = 0;
                    _CollectionCategoryDV[0]["DefaultYesNo"] = (bool)(_CollectionCategoryDV[0]["IsDefaultCategory"]) ? "Yes" : "No";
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

        private void Event_Save(object sender, EventArgs args)
        {
            // Pushes the control's edits into _data before validation reads it.
            _detail.SaveCollectionCategoryDetail();

            if (!ValidateData(_data))
            {
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                UpdateServiceResponse usr = null;
                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();


                usr = broker.UpdateCollectionCategoryDetail(_data);
                if (!usr.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(usr, "", false);
                    return;
                }

                // Set only after the server accepts the update; any earlier return leaves it
                // false.
                _result = true;

                // Turning the prompt off before Close keeps the unsaved-changes question from
                // appearing after a successful save.
                if (ClosingMessage != null)
                {
                    ClosingMessage.ShowMessage = false;
                }

                this.Close();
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

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Runs the same flush as Save, then closes without saving.
            _detail.SaveCollectionCategoryDetail();
            this.Close();
        }

        private bool ValidateData(DataSet data)
        {

            // Fails when there is no DataSet, no CollectionCategory table or no rows, for example
            // after a failed load.
            if (data == null || !data.Tables.Contains("CollectionCategory") || 1 > data.Tables["CollectionCategory"].Rows.Count)
            {
                ExceptionHandler.HandleNoDataError();
                return false;
            }

            DataRow row = data.Tables["CollectionCategory"].Rows[0];

            object checkObj = row["CollectionCategoryName"];

            // Only a non-empty String passes: DBNull fails the type test and "" fails the length
            // test.
            if (checkObj == null || typeof(System.String) != checkObj.GetType() || 1 > ((System.String)checkObj).Length)
            {
                ExceptionHandler.HandleValidationError("Please provide a Collection Category name");
                return false;
            }

            return true;

        }


    }
}
