/*
 * Lets the user pick an insurance policy authorization for a patient case, or create a new one,
 * and hands the chosen row back to the caller. The constructor builds a non-searchable grid with
 * OK, Cancel and New buttons and loads the case detail from the patient broker. The grid shows
 * only the authorizations that still have visits left. OK or a double-click stores the current row
 * and closes, and OnUnload turns that stored row into a success or failure result. New adds a row
 * to the shared authorizations view and opens "Authorization Detail" on it. When that task
 * succeeds, this task saves the dataset, stores the generated ID and returns the row. When it
 * fails, the added row is discarded.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
  [TaskName("Authorization Selector")]
  public class AuthorizationSelectorTask : GenericTaskController, ISelectorBrowser
  {
    /// <summary>
    /// Key column of the authorizations table; Event_New_Result makes it writable so it can receive
    /// the ID generated by the server.
    /// </summary>
    private const string _IdField = "InsurancePolicyAuthorizationID";

    NonSearchableBrowserControl _browser;
    int _practiceId;
    int _patientCaseId;
    int _id;
    string _reason = "";

    BindingManagerBase _bindingManager;

    Button _okButton;
    Button _cancelButton;
    Button _newButton;

    Separator _separator;

    DataSet _data;
    DataView _authorizationsDV;
    DataView _insurancePoliciesDV;

    override public string Title { get { return "Select Authorization for " + _reason; } }
    DataRowView _result;
    DataRowView _newAuthRow;

    /// <summary>
    /// Only the OK button depends on having a current row; Cancel and New stay enabled.
    /// </summary>
    bool RecordButtonsEnabled
    {
      set
      {
        _okButton.Enabled = value;
      }
    }

    /// <summary>
    ///	Initializes the task.
    /// </summary>
    public AuthorizationSelectorTask(int practiceId, int patientCaseId, string reason, int id)
    {
      _practiceId = practiceId;
      _patientCaseId = patientCaseId;
      _reason = reason;
      _id = id;
      _control = _browser = new NonSearchableBrowserControl();
      InitBrowser();
      _browser.Grid.DoubleClick += new EventHandler(Event_OK);

      FillListWithDefaultData();
    }

    protected override void OnUnload()
    {
      DataRowViewResultObject _resultObject;
      // A chosen row is reported as success; closing with Cancel, or with nothing chosen, reports
      // failure with no row.
      if (_result != null)
      {
        _resultObject = new DataRowViewResultObject(true, _result);
      }
      else
      {
        _resultObject = new DataRowViewResultObject(false, null);
      }

      OnResult(_resultObject);
      base.OnUnload();
    }


    private void InitBrowser()
    {
      _browser.Grid.PagerVisible = false;

      _okButton = new Button();
      _okButton.Text = "OK";
      _okButton.Click += new EventHandler(Event_OK);
      _cancelButton = new Button();
      _cancelButton.Text = "Cancel";
      _cancelButton.Click += new EventHandler(Event_Cancel);

      _newButton = new Button();
      _newButton.Text = "New...";
      _newButton.Click += new EventHandler(Event_New);

      _separator = new Separator();

      _browser.AddButton(_okButton);
      _browser.AddButton(_cancelButton);
      _browser.AddButton(_separator);
      _browser.AddButton(_newButton);

      _browser.Grid.Columns = GetColumnData(TaskName);
      _browser.Grid.DockPadding.Top = 10;
    }

    void Event_OK(object sender, EventArgs e)
    {
      // Position is negative when the filtered view has no rows, so OK then does nothing.
      if (_bindingManager.Position < 0)
        return;

      DataRowView _drv = _bindingManager.Current as DataRowView;

      if (_drv != null)
      {
        _result = _drv;
        Close();
      }
      else
      {
        System.Windows.Forms.MessageBox.Show("This is not a valid record!");
      }
    }

    void Event_Cancel(object sender, EventArgs e)
    {
      Close();
    }

    void Event_New(object sender, EventArgs e)
    {
      // Open new task for new authorization
      ClearAuthorizationFilter();
      // The filter is cleared first so the new, still empty row is not hidden by the visits
      // condition; the grid then moves to the last position, where AddNew placed the row, making
      // it the current row that the detail task edits through the shared binding context.
      _newAuthRow = _authorizationsDV.AddNew();
      _newAuthRow["PatientCaseID"] = _patientCaseId;
      _browser.Grid.BindingContext[_authorizationsDV].Position = _authorizationsDV.Count - 1;
      TaskRequest _newTask = new TaskRequest();
      _newTask.TaskName = "Authorization Detail";
      _newTask.RequestMode = RequestMode.Edit;
      _newTask.ResultHandler = new TaskResultHandler(Event_New_Result);
      _newTask.Parameters = GetNewAuthorizationDataBoundParams();
      bool taskSwitched = OnSwitchTo(_newTask);
      if (taskSwitched)
      {
        // While the detail task is running, this task stays blocked with this reason, and the
        // block is tied to that running task.
        Blocked = true;
        BlockReason = "Please close the New Authorization window before returning to patient editing";
        BlockTask = _newTask.RunningTask;
      }
    }

    void Event_New_Result(object sender, ResultEventArgs args)
    {
      if (args.ResultObject.Success)
      {
        try
        {
          System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
          UpdateServiceResponse _response;
          IPatientBroker _brkr = BrokerFactory.GetPatientBroker();
          // The whole case dataset is sent, so any other pending changes in _data are saved along
          // with the new authorization.
          _response = _brkr.UpdateInsurancePolicyAuthorizations(_data);
          if (_response.Success == false)
          {
            ExceptionHandler.HandleServiceResponseError(_response, "", false);
            return;
          }

          // The key column is made writable so the ID can be stored; in a view sorted ascending by
          // that ID, the row that sorts lowest receives GeneratedID.
          _data.Tables["INSURANCEPOLICYAUTHORIZATIONS"].Columns[_IdField].ReadOnly = false;
          DataView _dvAuthorizations
            = new DataView(_data.Tables["INSURANCEPOLICYAUTHORIZATIONS"]);
          _dvAuthorizations.Sort = "InsurancePolicyAuthorizationID ASC";
          _dvAuthorizations[0][_IdField] = _response.GeneratedID;
          // The returned row is taken from the detail task's result object, cast to
          // DataRowViewResultObject, and OnUnload then reports it as success.
          _result = ((args.ResultObject) as Domain.DataRowViewResultObject).DataRowView;
          Close();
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
      else
      {
        // Cancel row
        try
        {
          // On failure the added row is discarded and the visits filter is restored; any exception
          // during this cleanup is swallowed.
          _newAuthRow.CancelEdit();
          _newAuthRow.Delete();
          SetAuthorizationFilter();
        }
        catch { }
      }
    }

    private DataBoundDetailParameters GetNewAuthorizationDataBoundParams()
    {
      // The detail task receives the authorizations view, the policies view sorted by Precedence
      // and the grid's binding context, so it edits the same current row that the grid shows.
      return new DataBoundDetailParameters(_authorizationsDV,
          _insurancePoliciesDV, null, _browser.Grid.BindingContext, false);
    }

    void UpdateUI()
    {
      if (_bindingManager != null && _bindingManager.Position >= 0)
      {
        RecordButtonsEnabled = true;
      }
      else
      {
        RecordButtonsEnabled = false;
      }
    }

    void Grid_PositionChanged(object sender, EventArgs e)
    {
      UpdateUI();
    }

    void SetGridData()
    {
      try
      {
        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
        IPatientBroker _patientBroker = BrokerFactory.GetPatientBroker();
        QueryServiceResponse _response
          = _patientBroker.GetPatientCaseDetail(_patientCaseId);

        if (_response.Success)
        {
          _data = _response.Data;
          _authorizationsDV
            = new DataView(_data.Tables["INSURANCEPOLICYAUTHORIZATIONS"]);
          DataHelper.SetNotNullableDefaults(_authorizationsDV.Table);
          SetAuthorizationFilter();
          _browser.Grid.DataSource = _authorizationsDV;

          _insurancePoliciesDV = _response.Data.Tables["INSURANCEPOLICIES"].DefaultView;
          _insurancePoliciesDV.Sort = "Precedence";

          if (_bindingManager != null)
          {
            // The handler is detached from the previous binding manager so that a reload does not
            // leave it attached to a stale data source.
            _bindingManager.PositionChanged -= new EventHandler(Grid_PositionChanged);
          }

          _bindingManager = _browser.Grid.BindingContext[_browser.Grid.DataSource] as BindingManagerBase;
          _bindingManager.PositionChanged += new EventHandler(Grid_PositionChanged);

          UpdateUI();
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
    }

    private void ClearAuthorizationFilter()
    {
      _authorizationsDV.RowFilter = string.Empty;
    }

    private void SetAuthorizationFilter()
    {
      // A row with 10 authorized visits shows when 3 or none (NULL) have been used, and is hidden
      // when all 10 have been used; a row with 0 authorized visits never shows.
      _authorizationsDV.RowFilter = "(AuthorizedNumberOfVisits > 0 AND (AuthorizedNumberOfVisitsUsed IS NULL OR AuthorizedNumberOfVisitsUsed < AuthorizedNumberOfVisits))";
    }

    void FillListWithDefaultData()
    {
      SetGridData();
    }

    DataSet GetColumnData(string key)
    {
      // Column layout is read as XML from the named resource "ColumnDefinitions" under the task's
      // name, and the grid uses the resulting DataSet as its column definitions.
      string _strColData = (String)LoadNamedResource(key, "ColumnDefinitions");

      using (StringReader _stringReader = new StringReader(_strColData))
      {
        DataSet _ds = new DataSet();
        _ds.ReadXml(_stringReader);
        return _ds;
      }
    }
  }
}
