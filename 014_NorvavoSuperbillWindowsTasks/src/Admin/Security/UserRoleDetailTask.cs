/*
 * Loads, edits and saves a single user role. The constructor binds the detail control's Save and
 * Cancel events, and Ctrl+S also triggers Save. OnLoadTask calls PopulateDetail, which fetches
 * dashboard types and then either reads the existing role (editing) or gets a blank data set with
 * one new row, and passes both views to the control. Event_Save validates the first UserRole row
 * and sends the whole data set to UpdateUserRoleDetail. _result becomes true only after a
 * successful save, and OnUnload reports it as the task's result.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Tasks;
using NorvavoSecurity = Norvavo.Superbill.BrokerServer.Definition.SecurityPermission;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Admin.Security.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security
{
    [HelpTopicId("146", HelpTopicIdType.Task)]
    [TaskName("User Role Detail Task")]
    [HelpTopicId("67", HelpTopicIdType.Topic)]
    internal class UserRoleDetailTask : GenericDetailTaskController
    {
        private UserRoleDetailControl _detail;
        private DataSet _data;
        private DataView _UserRoleDV;
        private DataView _dashBoardDV;
        private bool _result = false;
        private readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString("This record is read only as it is a Velvato Subscribed record");
        private readonly string _ReadOnlyNorvavoRecordEditable = AppearanceManager.RebrandString("Only local settings are editable as this is a Velvato Subscribed record");
        /// <summary>
        /// Starts at -1 until the constructor sets it. For a new role, PopulateDetail overwrites it
        /// with the UserRoleID of the blank row.
        /// </summary>
        private Int32 _userRoleID = -1;

        public UserRoleDetailTask(Int32 userRoleID, Boolean editing)
        {
            _userRoleID = userRoleID;
            _editing = editing;

            _control = _detail = new UserRoleDetailControl();
            _detail.Save += Event_Save;
            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += Event_Cancel;
        }

        public override void OnLoadTask()
        {
            // The control's mode is set from the constructor's flag, and PopulateDetail reads the
            // same flag to choose between loading an existing role and creating a new one.
            _detail.Editing = _editing;

            PopulateDetail();

            // If PopulateDetail returned early after a failed call, these fields keep their
            // earlier values, which are null on first load.
            _detail.DashboardTypesDataSource = _dashBoardDV;
            _detail.UserRoleDataSource = _UserRoleDV;
            
            if (_editing)
            {
                SetTitle("Edit User Role");
            }
            else
            {
                SetTitle("New User Role");
            }
        }

        protected override void OnUnload()
        {
            // Reports true only when Event_Save succeeded. A cancel, a failed save or any other
            // close reports false.
            OnResult(new ResultObject(_result));
            
            base.OnUnload();
        }

        private void PopulateDetail()
        {
            try
            {
                // The finally block restores the default cursor, so both early returns and
                // exceptions reset it.
                Cursor.Current = Cursors.WaitCursor;

                ISharedGeneralBroker generalServiceBroker = BrokerFactory.GetSharedGeneralBroker();
                QueryServiceResponse response = generalServiceBroker.GetDashboardTypes();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                    return;
                }
                // Dashboard types are loaded first. If that call fails, the method returns before
                // it reads or creates the role.
                _dashBoardDV = response.Data.Tables["DashboardTypes"].DefaultView;

                IAuthenticationBroker authenticationServiceBroker = BrokerFactory.GetAuthenticationBroker();
                if (_editing)
                {
                    QueryServiceResponse readResponse = authenticationServiceBroker.GetUserRoleDetail(_userRoleID);
                    if (!readResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(readResponse, string.Empty, false);
                        return;
                    }
                    _data = readResponse.Data;
                    _UserRoleDV = _data.Tables["UserRole"].DefaultView;
                    
                }
                else
                {
                    CreateServiceResponse blankDataResponse = authenticationServiceBroker.CreateUserRoleDetail();
                    if (!blankDataResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(blankDataResponse, string.Empty, false);
                        return;
                    }

                    _data = blankDataResponse.BlankData;
                    DataHelper.SetNotNullableDefaults(_data.Tables["UserRole"]);
                    _UserRoleDV = _data.Tables["UserRole"].DefaultView;
                    // AddNew starts an edit on a new row, and that row joins the table's Rows only
                    // when the edit ends. ValidateData later requires at least one row there. If
                    // UserRoleID is DBNull or not an Int32, the cast throws and the catch block
                    // passes the exception to HandleException.
                    DataRowView newrole = _UserRoleDV.AddNew();
                    _userRoleID = (int)newrole["UserRoleID"];
                    
                    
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
            // Runs before validation, so whatever the control commits is already in _data when
            // ValidateData reads it.
            _detail.SaveProcedureDetail();

            if (!ValidateData(_data))
            {
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                UpdateServiceResponse response = null;

                IAuthenticationBroker authentication = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetAuthenticationBroker();
               
                // The same call sends the whole data set for both new and existing roles.
                response = authentication.UpdateUserRoleDetail(_data);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                    return;
                }

                _result = true;
                // _result is set before Close, so anything that reads it while the task closes
                // already sees true.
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
            this.Close();
        }

        private Boolean ValidateData(DataSet data)
        {
            // Only the first UserRole row is checked. A null data set, a missing table or an empty
            // table is reported as a no-data error.
            if ((null == data) || (!data.Tables.Contains("UserRole")) || (1 > data.Tables["UserRole"].Rows.Count))
            {
                ExceptionHandler.HandleNoDataError();
                return false;
            }

            DataRow record = data.Tables["UserRole"].Rows[0]; 

            object fieldValue = record["UserRoleName"];
            // DBNull fails the type check. Only length is tested, so a name made of spaces passes;
            // for example, "  " has length 2.
            if ((null == fieldValue) || (typeof(String) != fieldValue.GetType()) || (1 > ((String)fieldValue).Length))
            {
                ExceptionHandler.HandleValidationError("Please provide a user role name");
                return false;
            }

            fieldValue = record["DashboardTypeID"];
            // The value must be a boxed Int32 of at least 1, so DBNull, 0 and negative ids all
            // fail. A column of another integer type, such as Int64, also fails the exact type
            // comparison.
            if ((null == fieldValue) || (typeof(Int32) != fieldValue.GetType()) || (1 > (Int32)fieldValue))
            {
                ExceptionHandler.HandleValidationError("Please select a dashboard type");
                return false;
            }

            return true;
        }
    }
}
