/*
 * Shows the tasks linked to one record inside a tab. The constructor requires RecordType, RecordID
 * and PracticeID in the GeneralParameters and builds a UserTaskPluginControl. The add, edit,
 * delete and filter events on that control each reload the task list through GetData and push
 * _data back into it. Add and edit start the "User Task Detail" task with the record link and a
 * result handler that reloads only on success.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task
{
    public class UserTaskContainerPlugin : GenericTaskPluginController
    {
        #region Fields
        private UserTaskPluginControl _detail;
        /// <summary>
        /// Stored as the enum, sent to the broker as int and placed in the detail task's parameters
        /// under RecordTypeID.
        /// </summary>
        private DMSRecordType _recordTypeID;
        private int _recordID;
        private int _practiceID;
        /// <summary>
        /// Holds the last successful query result; a failed or throwing query leaves the previous
        /// DataSet, which is then pushed to the control again.
        /// </summary>
        private DataSet _data;
        #endregion

        #region Constructors
        public UserTaskContainerPlugin(GeneralParameters parameters, ITabSwitched tabControl, string tabName) :
            base(tabControl, tabName)
        {
            // All three keys must be present or the constructor throws; each value is cast to its
            // expected type, so a value of the wrong type also fails here.
            if (parameters.ContainsKey("RecordType") && parameters.ContainsKey("RecordID") && parameters.ContainsKey("PracticeID"))
            {
                _recordTypeID = (DMSRecordType)parameters["RecordType"];
                _recordID = (int)parameters["RecordID"];
                _practiceID = (int)parameters["PracticeID"];
            }
            else
            {
                throw new ArgumentException(string.Format("{0}, {1} and {2} parameters required in GeneralParameters", "RecordType", "RecordID", "PracticeID"));
            }
            // The control is built here, but no data is loaded until FirstLoad.
            InitializeControl();
        }
        #endregion

        #region Methods
        protected override void FirstLoad()
        {
            GetData();
            _detail.Data = _data;
            // Column definitions are read from the embedded TaskPlugin.xml resource.
            _detail.ColumnsData = LoadDocumentFromResource(this.GetType(), "TaskPlugin.xml");
            base.FirstLoad();
        }

        private void GetData()
        {
            ITaskBroker taskBroker = BrokerFactory.GetTaskBroker();
            try
            {
                // The filter is 1 while no control exists; otherwise the control's CurrentFilter
                // is used.
                int currentFilter = _detail == null ? 1 : _detail.CurrentFilter;
                QueryServiceResponse response = taskBroker.GetTasks(_practiceID, 
                    currentFilter, (int)_recordTypeID, _recordID);
                if (response.Success)
                {
                    _data = response.Data;
                }
            }
            catch (Exception ex)
            {
                // The error goes to the shared handler instead of propagating, so callers still
                // push whatever _data already holds.
                ExceptionHandler.HandleException(ex);
            }
        }


        #region Control Logic

        private void InitializeControl()
        {
            // _control and _detail refer to the same instance.
            _control = _detail = new UserTaskPluginControl();
            _detail.AddTaskButtonPressed += new EventHandler(_detail_AddTaskButtonPressed);
            _detail.EditTaskButtonPressed += new EventHandler(_detail_EditTaskButtonPressed);
            _detail.DeleteTaskButtonPressed += new EventHandler(_detail_DeleteTaskButtonPressed);
            _detail.NewFilterApplied += new EventHandler(_detail_NewFileterApplied);
        }

        void _detail_AddTaskButtonPressed(object sender, EventArgs e)
        {
            TaskRequest tr = new TaskRequest("User Task Detail");
            Hashtable taskParameters = new Hashtable();
            taskParameters["RecordTypeID"] = _recordTypeID;
            taskParameters["RecordID"] = _recordID;
            // Id -1 with edit false asks for a new task. The record link travels in the Hashtable
            // that StartTask reads as RecordTypeID and RecordID.
            tr.Parameters = new ComplexDetailParameters(-1, false, taskParameters);
            tr.ResultHandler += new TaskResultHandler(UserTask_Result);
            // The request runs in Wait mode with UserTask_Result attached, so the list can reload
            // once the detail task reports its result.
            tr.RequestMode = RequestMode.Wait;
            // The previous cursor is restored in finally so that an exception from OnSwitchTo does
            // not leave the wait cursor showing.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                OnSwitchTo(tr);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        void _detail_EditTaskButtonPressed(object sender, EventArgs e)
        {
            TaskRequest tr = new TaskRequest("User Task Detail");
            Hashtable taskParameters = new Hashtable();
            taskParameters["RecordTypeID"] = _recordTypeID;
            taskParameters["RecordID"] = _recordID;
            // Same request as Add, but with the selected task's id and edit set to true.
            tr.Parameters = new ComplexDetailParameters(_detail.CurrentTaskID, true, taskParameters);
            tr.ResultHandler += new TaskResultHandler(UserTask_Result);
            tr.RequestMode = RequestMode.Wait;
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                OnSwitchTo(tr);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        void UserTask_Result(object sender, ResultEventArgs args)
        {
            // Only a successful result triggers a reload; any other result leaves the list
            // unchanged.
            if (args.ResultObject.Success)
            {
                GetData();
                _detail.Data = _data;
            }
        }

        void _detail_DeleteTaskButtonPressed(object sender, EventArgs args)
        {
            ITaskBroker taskBroker = BrokerFactory.GetTaskBroker();
            try
            {

                // The response is not inspected, so the list reloads after the call either way;
                // only an exception skips the reload.
                taskBroker.DeleteTask(_detail.CurrentTaskID);

                GetData();

                _detail.Data = _data;
            }
            catch ( Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            } 
        }

        void _detail_NewFileterApplied(object sender, EventArgs args)
        {
            // The new filter takes effect because GetData reads _detail.CurrentFilter.
            GetData();
            _detail.Data = _data;
        }

        System.Data.DataSet LoadDocumentFromResource (Type type, string name)
        {
            // GetCallingAssembly returns the assembly of the method calling this one, here the
            // plugin's own. The resource name is built as namespace + ".Data." + name; for
            // example, this class and "TaskPlugin.xml" give "<its namespace>.Data.TaskPlugin.xml".
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(new System.Xml.XmlTextReader(assembly.GetManifestResourceStream(
                string.Format("{0}.Data.{1}",type.Namespace, name))));
            return ds;
        }
        #endregion

        #endregion
    }
}
