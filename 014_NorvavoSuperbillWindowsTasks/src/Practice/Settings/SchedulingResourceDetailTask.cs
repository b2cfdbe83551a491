using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// One task for both adding and editing a resource; the help topic depends on the mode.
	/// </summary>
	[TaskName("Scheduling Resource Detail"),
   HelpTopicId( "27", HelpTopicIdType.New ), 
   HelpTopicId( "63", HelpTopicIdType.Edit ) ]
	public class SchedulingResourceDetailTask : GenericDetailTaskController
	{
      #region Control Definitions
      private const string _RESOURCE_ALREADY_IN_LIST = "Sorry, this resource already exists.";
      private const string _RESOURCE_TYPE_NOT_SET = "Sorry, you need to set the type of resource before saving this record.";
		#endregion

      // Contained controls.
      private SchedulingResourceDetailControl _detail ;

      private DataView _data;
      private DataView _resourceTypeDV;
      private int _practiceID = -1;
      private int _practiceResourceID = -1;
      /// <summary>
      /// Becomes true only after a successful save; OnUnload passes it back to the caller.
      /// </summary>
      private bool _result = false;
      #region Constructor(s)
      public SchedulingResourceDetailTask( int practiceID,  int practiceResourceID, bool editing )
		{
         _practiceID = practiceID;
         _practiceResourceID = practiceResourceID;
         // The editing flag decides whether PopulateDetail appends a new blank row.
         _editing = editing;

         // Assign and configure the control.
         _control = _detail = new SchedulingResourceDetailControl();
         _detail.Editing = _editing;

         InitDetail();
         PopulateDetail();

         // PopulateDetail leaves _data null when loading failed, once it has shown the error:
         // the task then closes before it opens.
         if ( _data == null )
         {
            Close();
            return;
         }

         // Expects PopulateDetail to have left at least one row, either loaded or added.
         DataRowView row = _data[0];
         UpdateTitle( (string)row["ResourceName"], _practiceResourceID );
		}
		#endregion

      #region Over-rides(s)
      /// <summary>
      /// Over-ride our OnUnload() to pass back whether the resource was saved.
      /// 
      /// The only instance this is helpful is when the caller runs the task
      /// synchronously to wait for the response. When the task runs
      /// asynchronously, the event will never be released.
      /// </summary>
      protected override void OnUnload()
      {
         // Raised before base unload so a caller waiting on the task sees the result before
         // teardown.
         OnResult( new ResultObject( this._result ) );
         base.OnUnload();
      }
      #endregion

      #region Init Data
      /// <summary>
      /// Initializes the user control.
      /// </summary>
      private void InitDetail()
      {
         // Hook up the save/cancel events.
         _detail.Cancel += new EventHandler( Event_Cancel );
         _detail.Save += new EventHandler( Event_Save );

         // General shortcuts for all controls.
         RegisterShortcut( new ShortcutEntry( new EventHandler( Event_Save ), Shortcut.CtrlS, typeof( SaveButton ) ) );
      }
      #endregion

      #region Populate(s)
      /// <summary>
      /// Populates the controls with the appropriate data.
      /// </summary>
      private void PopulateDetail()
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;

            IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
            QueryServiceResponse response = broker.GetPracticeResourceTypes();
            if( !response.Success )
            {
               ExceptionHandler.HandleServiceResponseError( response, "", false ); 
               return;
            }
            // Resource types feed the type selector; a failed call returns before the resource
            // table is loaded.
            _resourceTypeDV = response.Data.Tables["PRACTICERESOURCETYPES"].DefaultView;

            IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
            // For a new resource the id is -1; the returned table still gives the columns for the
            // blank row.
            QueryServiceResponse resourceTypeResponse = practiceBroker.GetPracticeResourceDetail( _practiceResourceID );
            if( !resourceTypeResponse.Success )
            {
               ExceptionHandler.HandleServiceResponseError( resourceTypeResponse, "", false ); 
               return;
            }
            _data = resourceTypeResponse.Data.Tables["PRACTICERESOURCES"].DefaultView;

            // In add mode a blank row goes into the table, and that row becomes row 0 for the
            // title and validation.
            if ( !_editing)
            {
               AddNew( _data );
            }

            _detail.ResourceTypeDataSource = _resourceTypeDV;
            _detail.ResourcesDataSource = _data;

         }
         catch ( Exception exception )
         {
            ExceptionHandler.HandleException( exception );
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }
      }
      #endregion

      #region Title
      /// <summary>
      /// Update the Window Title to something with some context.
      /// </summary>
      /// <param name="resourceName"></param>
      private void UpdateTitle( string resourceName,  int resourceID)
      {
         string title = "";

         title = _editing ? "Edit Scheduler Resource" : "New Scheduler Resource";

         // The name is trimmed only for this test, so a blank name leaves the title bare; for
         // example, "Room A" with id 12 gives "Edit Scheduler Resource - Room A (12)".
         if( resourceName.Trim().Length > 0 )
            title += " - " + resourceName;

         // A new resource keeps the id -1 and gets no id suffix.
         if( resourceID != -1 )
            title += " (" + resourceID.ToString() + ")";

         SetTitle(title);
      }
      #endregion

      #region Populate(s)
      /// <summary>
      /// AddNew. This add new record for new resource.
      /// </summary>
      /// <param name="data">DataView for the new resource. </param>
      private void AddNew( DataView data )
      {
         // Fills defaults for non-nullable columns before the row is created, so the new row gets
         // values instead of nulls.
         DataHelper.SetNotNullableDefaults( data.Table );
         DataRow row = data.Table.NewRow();
         row["PracticeID"] = _practiceID;
         data.Table.Rows.Add( row );
      }
      #endregion

      #region Event Handler(s)
      /// <summary>
      /// General save routine.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="args"></param>
      private void Event_Save( object sender, EventArgs args )
      {
         try
         {
            // Moves the control's values into _data; ValidateData reads the row, not the control.
            _detail.SaveSchedulingResourceDetail();

            // Display our hour glass while working on the save.
            Cursor.Current = Cursors.WaitCursor;

            // Validate the data before saving
            if (!ValidateData())
               return;

            // Invoke the broker.
            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            // Sends the whole DataSet, so any added or modified row in it goes to the server.
            UpdateServiceResponse response = broker.UpdatePracticeResources( _data.Table.DataSet );
            if ( response.Success )
            {
               this._result = true;
               Close();
            }
            else
            {
               ExceptionHandler.HandleServiceResponseError( response, "", false );
            }
         }
         catch ( Exception exception )
         {
            ExceptionHandler.HandleException( exception );
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }
      }

      /// <summary>
      /// OnClick event of control Cancel button
      /// </summary>
      private void Event_Cancel( object sender, EventArgs args )
      {
         Close();
      }
      #endregion

      /// <summary>
      /// Validate data
      /// 1. resource type should not be NONE
      /// 2. resource name should not be used by another resource
      /// </summary>
      /// <returns>true valid data, false otherwise</returns>
      private bool ValidateData()
      {
         DataRowView row = _data[0];
         // A type id of 0 or less means no type was chosen.
         if ( (int)row["PracticeResourceTypeID"] <= 0 )
         {
            MessageBox.Show( _RESOURCE_TYPE_NOT_SET, Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager" );
            return false;
         }

         // An unchanged row skips the duplicate lookup, so opening an existing resource and saving
         // without changes does not hit its own record.
         if (row.Row.RowState == DataRowState.Added || row.Row.RowState == DataRowState.Modified)
         {
            //check if this resource already exists
            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            // Looks for any resource in this practice with the same type and name; the record
            // being edited matches itself and is not counted.
            QueryServiceResponse response = broker.GetPracticeResourceDetail(_practiceID, (int)row["PracticeResourceTypeID"], (string)row["ResourceName"]); 
            if ( response.Success )
            {
               if ( response.Data.Tables["PRACTICERESOURCES"].Select( "PracticeResourceID <> " + _practiceResourceID ).Length > 0 )
               {
                  MessageBox.Show( _RESOURCE_ALREADY_IN_LIST, Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager" );
                  return false;
               }
            }
            else
            {
               // When the lookup fails the error is shown but validation still passes and the save
               // goes ahead.
               ExceptionHandler.HandleServiceResponseError( response, "", false ); 
            }
         }

         return true;
      }

   }
}
