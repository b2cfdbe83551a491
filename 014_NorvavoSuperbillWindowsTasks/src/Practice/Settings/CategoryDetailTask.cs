/*
 * Edits an existing category record or creates a new one in a detail window. The constructor wires
 * the control's Save and Cancel events and the Ctrl+S shortcut, then loads the record types and
 * either the existing category or a blank row. The loaded DataSet in _data backs the control
 * through _categoryDV, so the control writes its edits into the same table that validation checks
 * and the broker saves. A save that validates and succeeds sets _result and closes the window, and
 * the result is reported on unload.
 */
using System;
using System.Collections;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    #region Attributes

    /// <summary>
    /// --------------------------------------------------------------------------------------------------------------
    /// 
    /// Attributes for the Category Detail Task
    /// 
    /// --------------------------------------------------------------------------------------------------------------
    /// </summary>
    [HelpTopicId ("9", HelpTopicIdType.Detail)]
    [HelpTopicId ("46", HelpTopicIdType.New)]
    [TaskName ("Category Detail")]

    #endregion Attributes

    public class CategoryDetailTask : GenericDetailTaskController
    {
        #region class variables

        /// <summary>
        /// Shown when the DataSet lacks a CATEGORY table with a row; the other two messages come
        /// from checks on that row's fields.
        /// </summary>
        private const string _ValidationError_InvalidData = "Invalid data";
        private const string _ValidationError_Name = "Please provide a category name.";
        private const string _ValidationError_RecordType = "Please select a record type for this category.";

        /// <summary>
        /// Validation finds the edited row through this table name, and a DataSet without it fails
        /// as invalid data.
        /// </summary>
        private const string _TableName = "CATEGORY";

        private CategoryDetailControl _detail;
        /// <summary>
        /// _data is the whole DataSet sent back on save; _categoryDV is the default view of its
        /// first table and is handed to the control.
        /// </summary>
        private DataSet _data;
        private DataView _categoryDV;
        private int _practiceID;
        private int _categoryID;
        /// <summary>
        /// False until a save succeeds, so OnUnload reports false after a cancel or any other
        /// close.
        /// </summary>
        private bool _result;

        #endregion class variables

        public CategoryDetailTask(
            int practiceID,
            int categoryID,
            bool editing)
        {
            this._practiceID = practiceID;
            this._categoryID = categoryID;
            this._editing = editing;

            //
            // Create a new task control, and register the shortcuts
            //
            this._control = this._detail = new CategoryDetailControl();
            // The control receives its mode before any data is bound to it.
            this._detail.Editing = _editing;

            //
            // Initialize the detail control
            //
            this.InitDetail();

            //
            // Populate the detail control
            //
            this.PopulateDetail();
        }

        protected override void OnUnload()
        {
            // The result is raised before the base unload runs, and it is true only if Event_Save
            // stored the category.
            this.OnResult(new ResultObject (this._result));
            base.OnUnload();
        }

        #region Initialization / Population

        /// <summary>
        /// --------------------------------------------------------------------------------------------------------------
        /// 
        /// Initialization Methods
        /// 
        /// --------------------------------------------------------------------------------------------------------------
        /// </summary>
        private void InitDetail()
        {
            this._detail.Cancel += new EventHandler(Event_Cancel);
            this._detail.Save += new EventHandler(Event_Save);
            
            // Ctrl + S = Save
            this.RegisterShortcut(
                new ShortcutEntry(
                    new EventHandler(Event_Save),
                    Shortcut.CtrlS,
                    typeof(SaveButton)));

			// Sets an early title before loading. With an empty name and an ID of 0 on a new
			// category, for example, it reads just "New Category".
			this.UpdateTitle("", this._categoryID);
        }


        /// <summary>
        /// --------------------------------------------------------------------------------------------------------------
        /// 
        /// Population Methods
        /// 
        /// --------------------------------------------------------------------------------------------------------------
        /// </summary>
        private void PopulateDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker gb = BrokerFactory.GetGeneralBroker();
                // Record types are loaded first. If that call fails, the method returns before any
                // category data is bound; finally still resets the cursor, but the early return
                // skips the title update below.
                QueryServiceResponse response = gb.GetCategoryRecordTypes();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return;
                }
                this._detail.RecordTypeData = response.Data.Tables[0].DefaultView;

                IPracticeBroker pb = BrokerFactory.GetPracticeBroker();

                if (this._editing)
                {
                    // The existing row is fetched by ID, and the whole DataSet is kept because the
                    // save sends it back as it is.
                    response = pb.GetCategoryDetail(this._categoryID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        return;
                    }

                    this._data = response.Data;
                    this._categoryDV = response.Data.Tables[0].DefaultView;
                }
                else
                {
                    DataTable tblMain = null;
                    // A new category starts from a blank DataSet from the broker, and one row is
                    // added to it.
                    CreateServiceResponse cResponse = pb.CreateCategoryDetail();

                    if (!cResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(cResponse, "", false);
                        return;
                    }

                    this._data = cResponse.BlankData; 
                    tblMain = cResponse.BlankData.Tables[0];
                    this._categoryDV = tblMain.DefaultView;

                    // Runs before NewRow, so whatever the helper sets on the table is in place
                    // when the row is created.
                    DataHelper.SetNotNullableDefaults(tblMain);

                    DataRow rowMain = tblMain.NewRow();
                    // The new row is tied to the practice given to the constructor; its other
                    // fields are left for the control to fill.
                    rowMain["PracticeID"] = this._practiceID;
                    tblMain.Rows.Add (rowMain);
                }

                this._detail.Data = this._categoryDV;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // This runs even after an exception above. If loading failed, _categoryDV may be
            // null or empty, so the title is updated only when a row exists.
            if (this._categoryDV != null && this._categoryDV.Count > 0)
                this.UpdateTitle(Convert.ToString(this._categoryDV[0]["Name"]), this._categoryID);
        }

        #endregion Initialization / Population

        #region Validation

        /// <summary>
        /// --------------------------------------------------------------------------------------------------------------
        /// 
        /// Validation
        /// 
        /// --------------------------------------------------------------------------------------------------------------
        /// </summary>
        private bool ValidateData(out ArrayList errorMessages)
        {
            ArrayList errors = new ArrayList();

            // Covers a load that failed or returned nothing, so a save with no row reports invalid
            // data instead of throwing on Rows[0].
            if (this._data == null || !this._data.Tables.Contains(_TableName) ||
                this._data.Tables[_TableName].Rows.Count < 1)
            {
                ExceptionHandler.HandleNoDataError();
                errors.Add(_ValidationError_InvalidData);
                errorMessages = errors;
                return false;
            }

            // Only the first row is checked.
            DataRow rowMain = this._data.Tables[_TableName].Rows[0];

            object o = rowMain["Name"];
            // A DBNull fails the type test, so an empty field counts as missing. A name of only
            // spaces has a length above zero and passes.
            if (o == null || o.GetType() != typeof(string) || ((string)o).Length < 1)
            {
                errors.Add (_ValidationError_Name);
            }

            o = rowMain["CategoryRecordTypeID"];
            // The value must be a boxed int of 1 or more. A DBNull, 0 or a negative ID adds the
            // record type message, and both messages can be reported together.
            if (o == null || o.GetType() != typeof(int) || (int)o < 1)
            {
                errors.Add (_ValidationError_RecordType);
            }

            errorMessages = errors;
            if (errors.Count != 0)
            {
                return false;
            }

            return true;
        }

        #endregion Validation

        #region Event Handlers

        /// <summary>
        /// --------------------------------------------------------------------------------------------------------------
        /// 
        /// Event Handlers
        /// 
        /// --------------------------------------------------------------------------------------------------------------
        /// </summary>
        /// 
        private void Event_Save(object sender, EventArgs args)
        {
            //
            // Update the data object with information from the controls
            //
            this._detail.SaveCategoryDetail();

            ArrayList errors;

            // Validation runs on _data after the control has written its values back, so it sees
            // the user's edits.
            if (this.ValidateData(out errors))
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    
                    IPracticeBroker pb = BrokerFactory.GetPracticeBroker();
                    // The whole DataSet, including the new row for a new category, goes to the
                    // broker in one update.
                    UpdateServiceResponse uResponse = pb.UpdateCategoryDetail(this._data);

                    if (uResponse.Success)
                    {
                        this._result = true;
                        // The window closes only on success; a failed response or an exception
                        // leaves it open with the user's edits.
                        base.Close();
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(uResponse, "", false);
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
            else
            {
                // Each message ends with a newline, so two failures give "Please provide a
                // category name.\nPlease select a record type for this category.\n" in the
                // control.
                string msg = "";
                foreach(string m in errors)
                {
                    msg += m + "\n";
                }
                this._detail.DisplayMessage = msg;
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Closes without touching _result, so OnUnload reports false.
            base.Close();
        }

        #endregion Event Handlers

        #region Form "Business Logic" support

        private void UpdateTitle(string categoryName, int categoryID)
        {
            string title = "";

            if (this._editing)
                title = "Edit Category";
            else
                title = "New Category";

            // Trim only decides whether a suffix is added; the name itself is appended untrimmed.
            if (categoryName.Trim().Length > 0)
                title += " - " + categoryName;

            // IDs of 0 and -1 are left out of the title. Editing "Lab" with ID 12, for example,
            // gives "Edit Category - Lab (12)".
            if (categoryID != 0 && categoryID != -1)
                title += " (" + categoryID.ToString() + ")";

            this.SetTitle(title);
        }

        #endregion Form "Business Logic" support
    }	
}
