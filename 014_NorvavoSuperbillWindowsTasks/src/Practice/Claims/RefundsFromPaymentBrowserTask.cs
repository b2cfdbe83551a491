/*
 * Lists the refunds recorded against one payment in a paged browser, and opens the "Refund Detail"
 * task to add or edit a refund. The constructor stores the practice and payment and sets the
 * search criteria so that the query is the payment ID in the PaymentID domain. It then sets up the
 * buttons and handlers, loads the first page and applies the permissions. PopulateSummaryData and
 * DeleteData both call the refund broker. The edit and new paths build task requests that differ
 * only in the ID they pass, the Editing flag and the result handler.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
  [TaskName("Refunds From Payment Browser")]
  public class RefundsFromPaymentBrowserTask : BaseBrowserTaskController
  {
    protected const int PAGE_SIZE = 20;
    protected const string SHORTCUT_NAME = "Refunds From Payment Browser";
    protected const string EDIT_TASK_NAME = "Refund Detail";
    protected const string TITLE_NAME = "Refunds From Payment";

    private const string DELETE_FAIL_MESSAGE = "You cannot remove this refund because this refund has been sent to recipient.";
    private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete refund for this payment?";
    private const string DELETE_COLUMN_NAME = "Description";

    protected const string EDIT_ID_COLUMN_NAME = "RefundID";

    private int _practiceId;
    private int _paymentId;

    private bool _result;

    public RefundsFromPaymentBrowserTask(int practiceId, int paymentId)
    {
      _practiceId = practiceId;
      _paymentId = paymentId;

      // Criteria must be set before PopulateBrowser, which fetches rows through
      // PopulateSummaryData using _criteria; for payment 57 the query is "57", starting at record
      // 0 with 20 rows per page.
      ResetSearchCriteria();
      InitBrowser();
      PopulateBrowser();

      // For payment 57 the title reads "Refunds From Payment (57)".
      SetTitle(TITLE_NAME + string.Format(" ({0})", _paymentId));

      EnforceSecurity();
    }


    protected override void OnUnload()
    {
      // Unloading always reports success with no row, so the caller gets the same result whether
      // or not anything was changed.
      _result = true;
      DataRowViewResultObject _resultObject = new DataRowViewResultObject(_result, null);
      OnResult(_resultObject);

      base.OnUnload();
    }


    protected override void ResetSearchCriteria()
    {
      _criteria.MaxRecords = PAGE_SIZE;
      _criteria.StartRecord = 0;
      _criteria.Query = string.Format("{0}", _paymentId);
      _criteria.QueryDomain = "PaymentID";
    }

    protected virtual void InitBrowser()
    {
      PageSize = PAGE_SIZE;
      ShowAllShortcutDefault = true;
      AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
      // Swaps the base grid double-click handler for one that runs the Edit action, so the base
      // handler no longer runs on a double-click.
      _browser.Grid.DoubleClick -= new EventHandler(Event_GridDoubleClicked);
      _browser.Grid.DoubleClick += new EventHandler(Event_DoubleClick);

      this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
      this.DeleteFailMessage = DELETE_FAIL_MESSAGE;
      this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;

      this.EditTaskName = EDIT_TASK_NAME;
      // New and Edit open the same detail task; StartNewTask and StartEditTask tell the two cases
      // apart only through the parameters they pass.
      this.NewTaskName = EDIT_TASK_NAME;
      this.EditIDColumnName = EDIT_ID_COLUMN_NAME;
    }

    protected override void EnforceSecurity()
    {
      this.NewSecurityPermissions = new SecurityPermissions(SecurityPermission.AddRefundManually);
      this.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.UpdateRefund);
      this.ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.ListRefunds);
      this.DeleteSecurityPermissions = new SecurityPermissions(SecurityPermission.DeleteRefund);

      base.EnforceSecurity();
    }

    protected override QueryServiceResponse PopulateSummaryData()
    {
      IRefundBroker _refundBroker = BrokerFactory.GetRefundBroker();
      return _refundBroker.GetRefundSummary(_practiceId, _criteria);
    }

    protected virtual void Event_DoubleClick(object sender, EventArgs args)
    {
      Event_EditClicked(sender, args);
    }

    protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
    {
      // The cell is unboxed, so the RefundID column has to hold an Int32 or the cast throws.
      int _refundId = (int)args.Row[EDIT_ID_COLUMN_NAME];

      IRefundBroker _refundBroker = BrokerFactory.GetRefundBroker();
      return _refundBroker.DeleteRefund(_refundId);
    }

    protected override void StartEditTask(BrowserEventArgs args)
    {
      GeneralParameters _generalParams = new GeneralParameters();
      // Passes the selected row's RefundID, with Editing set to true to mark an existing refund.
      _generalParams.Add(EDIT_ID_COLUMN_NAME, (int)args.Row[EDIT_ID_COLUMN_NAME], true);
      _generalParams.Add("Editing", true);

      TaskRequest _req = new TaskRequest();
      _req.TaskName = EDIT_TASK_NAME;
      _req.RequestMode = RequestMode.Access;
      _req.ResultHandler = new TaskResultHandler(Event_Edit_Result);
      _req.Parameters = _generalParams;

      OnSwitchTo(_req);
    }

    protected override void StartNewTask(BrowserEventArgs args)
    {
      GeneralParameters _generalParams = new GeneralParameters();
      // -1 is passed as the ID of a refund that has no saved record yet, and Editing false tells
      // the detail task it is adding one.
      _generalParams.Add(EDIT_ID_COLUMN_NAME, -1, true);
      _generalParams.Add("Editing", false);

      TaskRequest _req = new TaskRequest();
      _req.TaskName = EDIT_TASK_NAME;
      _req.RequestMode = RequestMode.Access;
      _req.ResultHandler = new TaskResultHandler(Event_New_Result);
      _req.Parameters = _generalParams;

      OnSwitchTo(_req);
    }
  }
}
