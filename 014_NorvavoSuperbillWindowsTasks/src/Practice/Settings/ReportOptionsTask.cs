/*
 * A dialog that edits a practice's report closing date. The constructor loads the practice's
 * abridged details into a DataView and hands it to a ReportOptionsControl. It then routes the
 * control's Save event and Ctrl+S to Event_Save, and Cancel to Event_Cancel. Event_Save checks the
 * date in the view's first row and sends it to the report broker. The window closes only when that
 * save returns true, so an empty date or a failed response leaves it open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{

	[TaskName("Report Options"), HelpTopicId("271" )]
	public class ReportOptionsTask : GenericTaskController
	{
		#region Control Definitions
      // dialog labels and texts.
      private const string _Title = "Edit Report Options";

      // datatable string literals.
      private const string _PracticeTable = "PRACTICE";

      //Practice Table data column values.
      private const string _MedicalOfficeMaxDate = "MedicalOfficeReportMaxDate";
      /// <summary>
      /// Shown by Event_Save when the first row's date column holds DBNull.
      /// </summary>
      private const string _InvalidDate = "Invalid Report Closing Date please select a different date.";
      #endregion

		// Contained controls.
      private ReportOptionsControl _optionsControl ;

      /// <summary>
      /// Null when loading the practice failed; Event_Save then saves nothing.
      /// </summary>
      private DataView _data;
      /// <summary>
      /// This is only used to load the details; the save takes PracticeID from the loaded row
      /// instead.
      /// </summary>
      private int _practiceID = -1;
		#region Constructor(s)
      public ReportOptionsTask( int practiceID )
		{
         _practiceID = practiceID;
         // Assign and configure the control.
        _control = _optionsControl = new ReportOptionsControl();
         // A failed load leaves _data null, and the constructor still completes and opens the
         // window.
         _data = GetPracticeDetails( _practiceID );
         // The control and Event_Save share this one view, and Event_Save reads the date from its
         // first row.
         _optionsControl.ReportOptionsData = _data;
         // The control's Save event and the Ctrl+S shortcut registered just below both run
         // Event_Save.
         _optionsControl.Save += new EventHandler( Event_Save );
			// General shortcut for all controls.
         RegisterShortcut( new ShortcutEntry( new EventHandler( Event_Save ), Shortcut.CtrlS, typeof( SaveButton ) ) );
         _optionsControl.Cancel += new EventHandler( Event_Cancel );

			// Now set the window title.
         SetTitle( _Title );
		}
		#endregion


		#region Event Handlers
		private void Event_Cancel( object sender, EventArgs e )
		{
			// Close.
			this.Close();
		}

		private void Event_Save( object sender, EventArgs e )
		{
         if ( _data == null )
            return;

         // The control's SaveReportOptions runs before the row is read, so the check below sees
         // the value it leaves there.
         _optionsControl.SaveReportOptions();

         // This expects the PRACTICE table to hold at least one row. A DBNull date shows the
         // message and returns, so the window stays open for another choice.
         if ( _data.Table.Rows[0][_MedicalOfficeMaxDate] == DBNull.Value )
         {
            //Invalid MedicalOfficeReport MaxDate selected.
            MessageBox.Show(_InvalidDate, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
            return;
         }

         // On false, the broker error has already been reported and the window stays open.
         if( !SaveReportMedicalOfficeMaxDate( _data ) )
            return;

         // Close.
         Close();
		}
		#endregion

		#region Helper Routine(s)
		#region Populate(s)
      /// <summary>
      /// Get Practice Details
      /// </summary>
      /// <returns> Practice Details.</returns>
      private DataView GetPracticeDetails( int practiceID )
      {
         // The cursor is reset in finally on every path. Null is returned both for a failed
         // response and for a caught exception.
         try
         {
            Cursor.Current = Cursors.WaitCursor;

            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            QueryServiceResponse response = broker.GetPracticeAbridgedDetail( practiceID );

            if ( !response.Success )
            {
               ExceptionHandler.HandleServiceResponseError( response, "", false ); 
               return null;
            }

            // Allow DBNull value in the source column
            response.Data.Tables[_PracticeTable].Columns[_MedicalOfficeMaxDate].AllowDBNull = true;

            // Returns the table's DefaultView, which the control and the save then share.
            return response.Data.Tables[_PracticeTable].DefaultView;
          }
         catch ( Exception exception )
         {
            ExceptionHandler.HandleException( exception );
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }

         // We must have failed if we haven't returned yet.
         return null;
      }
		#endregion
      #region Save(S)
      private bool SaveReportMedicalOfficeMaxDate( DataView data )
      {
         try
         {
            Cursor.Current = Cursors.WaitCursor;
                    
            IReportBroker broker = BrokerFactory.GetReportBroker();
            // Convert.ToDateTime is reached only after Event_Save has ruled out DBNull.
            UpdateServiceResponse response = broker.UpdateReportMedicalOfficeMaxDate( Convert.ToInt32( data[0]["PracticeID"] ), Convert.ToDateTime(data[0][_MedicalOfficeMaxDate]) );
            // An unsuccessful response is reported and returns false, which keeps the dialog open.
            if( !response.Success )
            {
               ExceptionHandler.HandleServiceResponseError( response, "", false ); 
               return false;
            }
         }
         catch( Exception exception )
         {
            ExceptionHandler.HandleException( exception );
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }

         return true;
      }
      #endregion
		#endregion
	}
}
