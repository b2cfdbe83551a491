/*
 * Edits or creates an encounter form template, holding its header row, diagnoses, procedures and
 * their categories in one DataSet from the medical code broker. The constructor does all the
 * setup. It wires the control's events, loads encounter form types, loads or creates the template
 * data, binds each table's view to the control and builds a printing controller on the control.
 * Diagnosis and procedure pickers open as modal selector tasks that block this task until their
 * result comes back and adds the chosen row. Save validates and sends the DataSet; Print saves
 * without closing, then creates an appointment batch for this template and prints it.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
    
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
   [TaskName("Template Detail")]
   [HelpTopicId("14", HelpTopicIdType.Edit)]
   [HelpTopicId("75", HelpTopicIdType.Insert)]
   [SoftwareFeatureRestriction(SoftwareFeature.None)]

   public class TemplateDetailTask : GenericDetailTaskController

   {

      private TemplateDetailControl _detail;
      private PrintingFormController _printingFormController;
      private System.Windows.Forms.BindingContext _bindingContext;
      /// <summary>
      /// Shared by every view field, so all tables are sent together in one update.
      /// </summary>
      private System.Data.DataSet _data;
      private DataView _templateDV;
      private DataView _templateDiagnosesDV;
      private DataView _templateProceduresDV;
      private DataView _templateProcedureCategoriesDV;
      private DataView _templateDiagnosisCategoriesDV;
      private DataView _encounterFormTypesDV;
      /// <summary>
      /// Holds -1 until the constructor sets it; Save replaces a non-positive value with the
      /// server's generated ID, so Print uses that ID.
      /// </summary>
      private int _templateID = -1;
      private int _practiceID;
      /// <summary>
      /// Set true only by a successful Save, and reported to the caller on unload.
      /// </summary>
      private bool _result;

      public TemplateDetailTask (int practiceID, int templateID, bool editing )
      {
           
         _practiceID = practiceID;
         _templateID = templateID;

         _editing = editing;
         _control = _detail = new TemplateDetailControl();
         // Set before data loading, which branches on _editing.
         _detail.Editing = _editing;
         InitDetail();

         // Form types load first; a failure there is reported but does not stop PopulateDetail.
         PopulateGeneralData();
         PopulateDetail();


         // Created after loading, and bound to this task's control.
         _printingFormController =
           new PrintingFormController(
              BusinessRuleFormType.PatientEncounter, this.Control);

         _bindingContext = _detail.BindingContext;


         if (_editing) 

            SetTitle("Edit Encounter Form");

         else 

            SetTitle("New Encounter Form");

        
         _detail.ShowDiagnosisSelect +=new StringEventHandler(Detail_ShowDiagnosisSelect);
         _detail.ShowProceduresSelect +=new StringEventHandler(Detail_ShowProceduresSelect);
         
      
      }

      protected override void OnUnload()
      {
         base.OnResult( new ResultObject(_result) );
         base.OnUnload();

      }
		
      private void InitDetail ()
      {
         _detail.Save += new EventHandler(Event_Save);
         // Ctrl+S runs the same handler as the Save button.
         RegisterShortcut(new ShortcutEntry( new EventHandler(Event_Save), Shortcut.CtrlS, typeof(SaveButton)));
         _detail.Cancel += new EventHandler(Event_Cancel);
         _detail.Print += new EventHandler(Event_Print);

      }

      private void PopulateGeneralData()
      {
         try {

             System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
             IGeneralBroker generalBroker =
                 BrokerFactory.GetGeneralBroker();


             // Get Encounter Form Types
             QueryServiceResponse qsr = 
                 generalBroker.GetEncounterFormTypes();

             if (!qsr.Success) 
             {
                 ExceptionHandler.HandleServiceResponseError(qsr, "", false);
                 return;
             }

             _encounterFormTypesDV = 
                 qsr.Data.Tables["ENCOUNTERFORMTYPES"].DefaultView;

             // Bound only when the query succeeds; on failure the control gets no form type
             // source.
             _detail.EncounterFormTypesDataSource = _encounterFormTypesDV;

         }
         catch (Exception ex)
         {
             ExceptionHandler.HandleException(ex);
         }
         finally
         {
             System.Windows.Forms.Cursor.Current = Cursors.Default;
         }
         
      }

      private void PopulateDetail()
      {
         try {

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();

            if ( _editing ) {

               QueryServiceResponse qsr = 
                  broker.GetEncounterTemplateDetail( _templateID );
						
               if ( !qsr.Success ) {
                  ExceptionHandler.HandleServiceResponseError(qsr, "", false);
                  return;
               }

               _data = qsr.Data;

               // Adds an expression column that the DataSet computes for each row, so code "A1"
               // with name "Sample" gives "A1 - Sample". It is added in both branches because each
               // branch gets a fresh DataSet.
               _data.Tables["TEMPLATEDIAGNOSES"].Columns.Add("CalculatedName", typeof(System.String), "DiagnosisCode + ' - ' + DiagnosisName");


               _templateDV = _data.Tables["EncounterTemplate"].DefaultView;
               _templateDiagnosesDV = _data.Tables["TEMPLATEDIAGNOSES"].DefaultView;
               _templateProceduresDV = _data.Tables["TemplateProcedures"].DefaultView;
               _templateProcedureCategoriesDV = _data.Tables["TemplateProcedureCategories"].DefaultView;
               _templateDiagnosisCategoriesDV = _data.Tables["TemplateDiagnosisCategories"].DefaultView;
               

            }
            else {

               CreateServiceResponse response = 
                  broker.CreateEncounterTemplateDetail();

               if ( !response.Success ) {

                  ExceptionHandler.HandleServiceResponseError(response, "",false);
                  return;
               }

               _data = response.BlankData;
               _data.Tables["TEMPLATEDIAGNOSES"].Columns.Add("CalculatedName", typeof(System.String), "DiagnosisCode + ' - ' + DiagnosisName");

               _templateDV = 
                  _data.Tables["EncounterTemplate"].DefaultView;

               _templateDiagnosesDV = 
                  _data.Tables["TEMPLATEDIAGNOSES"].DefaultView;

               _templateProceduresDV = _data.Tables["TemplateProcedures"].DefaultView;
               _templateProcedureCategoriesDV = _data.Tables["TemplateProcedureCategories"].DefaultView;
               _templateDiagnosisCategoriesDV = _data.Tables["TemplateDiagnosisCategories"].DefaultView;
               // A new template gets one header row with an empty name and this practice's ID;
               // Save rejects it until a name is entered.
               DataRow dr = _templateDV.Table.NewRow();
               dr["Name"] = "";
               dr["PracticeID"] = _practiceID;
               _templateDV.Table.Rows.Add(dr);
               // The ID is read from the added row's EncounterTemplateID, as filled by the blank
               // table when the row was created.
               _templateID = (int)dr["EncounterTemplateID"];

            }

            _detail.TemplateDataSource = _templateDV;

            // Column layouts come from XML resources. Malformed XML throws into the catch below,
            // and the later bindings are then skipped.
            _detail.DiagnosesColumns =
               GetDiagnosesColumnData("Encounter Form Diagnoses");

            _detail.TemplateDiagnosesDataSource = _templateDiagnosesDV;

            _detail.TemplateDiagnosisCategoriesDataSource = _templateDiagnosisCategoriesDV;

            _detail.ProceduresColumns =
               GetProceduresColumnData("Encounter Form Procedures");


            _detail.TemplateProceduresDataSource = _templateProceduresDV;
            _detail.TemplateProcedureCategoriesDataSource = _templateProcedureCategoriesDV;
            

         }
         catch (Exception ex) {
            ExceptionHandler.HandleException(ex);
         }
         finally {
            System.Windows.Forms.Cursor.Current = Cursors.Default;

         }


      }

      protected XmlDocument GetDiagnosesColumnData(string key)
      {
         XmlDocument xmlDocument = new XmlDocument();
         // Reads the named "ColumnDefinitions" resource and casts it to string, so a non-string
         // resource throws here.
         string s = (string) LoadNamedResource(key, "ColumnDefinitions");

         xmlDocument.LoadXml(s);

         return xmlDocument;
      }
      protected XmlDocument GetProceduresColumnData(string key)
      {
         XmlDocument xmlDocument = new XmlDocument();
         string s = (string)LoadNamedResource(key, "ColumnDefinitions");

         xmlDocument.LoadXml(s);

         return xmlDocument;
      }


      private void Detail_ShowProceduresSelect ( string initialSearch)
      {

         TaskRequest r = new TaskRequest();

         r.TaskName = "Procedure Selector";
         r.RequestMode = RequestMode.Modal;
         // The selector gets the practice, the search text typed so far and this task's name.
         r.Parameters = new InitialStringSelectorParameters( _practiceID, initialSearch, TaskName);
         r.ResultHandler = new TaskResultHandler( Detail_ShowProcedureSelector_Result );

         // Blocks this task only if the selector actually opened; the result handler lifts the
         // block.
         bool switched = OnSwitchTo( r );

         if ( switched ) {

            Blocked = true;
            BlockReason = "Please close the Select Procedure window first";
            BlockTask = r.RunningTask;
         }

      }

      private void Detail_ShowProcedureSelector_Result( object sender, ResultEventArgs e)
      {
         // Unblocks first, so a cancelled or failed selection still frees the task.
         Blocked = false;

         DataRowViewResultObject r = e.ResultObject as DataRowViewResultObject;
         // Only a successful DataRowViewResultObject adds a row; any other result is ignored.
         if (r != null)
         {
             if (r.Success)
             {
                 _detail.AddProcedure(r.DataRowView);

             }

         }

      }
      private void Detail_ShowDiagnosisSelect ( string initialSearch )
      {

         TaskRequest r = new TaskRequest();

         r.TaskName = "Diagnosis Selector";
         r.RequestMode = RequestMode.Modal;
         r.Parameters = new InitialStringSelectorParameters( _practiceID, initialSearch, TaskName);
         r.ResultHandler = new TaskResultHandler( Detail_ShowDiagnosisSelector_Result );

         bool switched = OnSwitchTo( r );

         if ( switched ) {

            Blocked = true;
            BlockReason = "Please close the Select Diagnosis window first";
            BlockTask = r.RunningTask;
         }

      }

      private void Detail_ShowDiagnosisSelector_Result( object sender, ResultEventArgs e)
      {
         // Unblocks whatever the outcome; only a successful row result is added as a diagnosis.
         Blocked = false;

         DataRowViewResultObject r = e.ResultObject as DataRowViewResultObject;
         if (r != null)
         {
             if (r.Success)
             {
                    _detail.AddDiagnosis(r.DataRowView);
             }

         }

      }


      private void Event_Save(object sender, EventArgs args)
      {
         // Flushes the control into _data first, since Save validates and sends _data.
         _detail.SaveTemplateDetail();
         Save(true);
      }
		
      private void Event_Cancel(object sender, EventArgs args)
      {
         this.Close();
      }

      private void Event_Print(object sender, EventArgs e)
      {
         // Printing needs a valid, saved template; Save(false) keeps the task open so printing can
         // follow.
         if (this.Save(false))
         {
            ArrayList encounterTemplateIDs = new ArrayList();
            encounterTemplateIDs.Add(_templateID);
            CreateAppointmentBatchAndPrint(encounterTemplateIDs);
         }
      }

      private bool ValidateData (DataSet data)
      {
         // Requires the DataSet, the EncounterTemplate, TEMPLATEDIAGNOSES and TemplateProcedures
         // tables, and at least one header row.
         if ( data == null || !data.Tables.Contains("EncounterTemplate") || !data.Tables.Contains("TEMPLATEDIAGNOSES") || !data.Tables.Contains("TemplateProcedures") || data.Tables["EncounterTemplate"].Rows.Count < 1 ) {
            ExceptionHandler.HandleNoDataError();
            return false;
         }

         DataRow row = data.Tables["EncounterTemplate"].Rows[0];

         object checkObj = row["Name"];

         // Name must be a non-empty String, so DBNull or "" fails.
         if ( checkObj == null || typeof(System.String) != checkObj.GetType() || ((System.String)checkObj).Length < 1 ) {
            ExceptionHandler.HandleValidationError("Encounter Form Name cannot be blank.");
            return false;
         }
         checkObj = row["EncounterFormTypeID"];
         // The form type must be a boxed Int32. DBNull, meaning nothing was chosen, fails, and so
         // does any other numeric type.
         if (checkObj == null || typeof(System.Int32) != checkObj.GetType())
         {
            ExceptionHandler.HandleValidationError("Print Format needs to be selected.");
            return(false);
         }

         return true;
      }

      private bool Save(bool closeTask)
      {
         // Reset on every call, so a failed attempt reports false even after an earlier success.
         _result = false;

         if ( !ValidateData(_data) )
            return _result;

         try 
         {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
            UpdateServiceResponse usr = broker.UpdateEncounterTemplateDetail(_data);
            if (!usr.Success)
            {
               ExceptionHandler.HandleServiceResponseError(usr, "",false);
               return _result;
            }


            // A zero or negative local ID takes the server's generated ID; a positive ID is kept.
            if (_templateID <= 0)
               _templateID = usr.GeneratedID;


            _result = true;

            // Print passes false here to keep the task open after saving.
            if (closeTask)
               this.Close();

         }

         catch (Exception ex) 
         {
            ExceptionHandler.HandleException(ex);

         }

         finally 
         {
            System.Windows.Forms.Cursor.Current = Cursors.Default;
         }

         return _result;


      }

      private void CreateAppointmentBatchAndPrint(ArrayList encounterTemplateIDs)
      {
         // Batch creation reports its own errors and returns -1 on failure.
         int appointmentBatchID = CreateAppointmentPrintingBatch(encounterTemplateIDs);

         System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

         try
         {
            _printingFormController.PrintDocumentBatch(appointmentBatchID, _practiceID, "");
         }
         catch
         {
            throw;
         }
         finally
         {
            System.Windows.Forms.Cursor.Current = Cursors.Default;
         }
      }

      private int CreateAppointmentPrintingBatch(ArrayList encounterTemplateIDs)
      {
         int batchID = -1;
         try
         {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

            // ToArray(typeof(int)) needs every element to be a boxed int, or it throws into the
            // catch below.
            UpdateServiceResponse usr = broker.CreateAppointmentBatchForTemplate((int[])encounterTemplateIDs.ToArray(typeof(int)));

            if (!usr.Success)
            {
               ExceptionHandler.HandleServiceResponseError(usr, "", false);
            }
            else
            {
               // The batch ID is the response's GeneratedID; it stays -1 when the call fails or
               // throws.
               batchID = usr.GeneratedID;
            }

         }

         catch (Exception ex)
         {
            ExceptionHandler.HandleException(ex);

         }

         finally
         {
            System.Windows.Forms.Cursor.Current = Cursors.Default;
         }

         return batchID;

      }
      
   }
   
}
