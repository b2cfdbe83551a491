using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Xunit;

/// <summary>
/// The claims area's tasks (claim detail and its transactions, the claim submission wizards,
/// rejection messages, patient statements), started through the claims area as its menus and
/// screens ask for them, over the broker stand-in's seeded practice (claims 1 and 2 of patient
/// 1 on plan 1, claim 3 of patient 2 on plan 2).
/// </summary>
public class ClaimTests
{
    public ClaimTests()
    {
        ClaimsFixture.Open();
    }

    private static Tasks ClaimTasks()
    {
        return new Tasks(new ClaimsArea(1, Session.PracticeId, Session.User, true, true));
    }

    /// <summary>The claim's transactions as stored.</summary>
    internal static DataRow[] StoredTransactions(int claimId)
    {
        QueryServiceResponse detail = BrokerFactory.GetClaimBroker().GetClaimDetail(claimId, Session.PracticeId);
        Assert.True(detail.Success);
        return detail.Data.Tables["CLAIMTRANSACTIONS"].Rows.Cast<DataRow>().ToArray();
    }

    /// <summary>Opens the claim screen's Action... menu and picks the item.</summary>
    internal static void Action(GenericTaskController claim, string item)
    {
        Ui.Find<Button>(claim.Control, "Action...").PerformClick();
        ContextMenuStrip menu = claim.Control.ContextMenuStrip;
        ToolStripItem found = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == item);
        Assert.True(found.Enabled, item + " is not offered");
        int clicks = 0; found.Click += delegate { clicks++; };
        found.PerformClick();
        Assert.Equal(1, clicks);
        menu.Close();
        Application.DoEvents();
    }

    /// <summary>Shows the screen's tab with the title, as clicking it does.</summary>
    private static void Tab(GenericTaskController task, string title)
    {
        Ui.All<Crownwood.Magic.Controls.TabControl>(task.Control).First(t => t.TabPages[title] != null).TabPages[title].Selected = true;
        Application.DoEvents();
    }

    /// <summary>Writes what was entered into the record, as leaving the field does.</summary>
    private static void Leave(Control control)
    {
        foreach (Binding binding in control.DataBindings)
            binding.WriteValue();
    }

    internal static T Shown<T>(Control root, string name) where T : Control
    {
        return Ui.All<T>(root).Single(c => c.Name == name && c.Visible);
    }

    private static DataRow StoredClaim(int claimId)
    {
        return BrokerFactory.GetClaimBroker().GetClaimDetail(claimId, Session.PracticeId).Data.Tables["CLAIM"].Rows[0];
    }

    /// <summary>Waits until the wizard shows its last step (its Finish button, shown as OK).</summary>
    private static void WaitForFinish(GenericTaskController wizard)
    {
        Ui.WaitFor(() => Ui.All<Button>(wizard.Control).Any(b => b.Text == "OK" && b.Visible));
    }

    /// <summary>
    /// The claim screen lists the claim's history as the payment screens word it, and a note
    /// posted from its Action menu is stored with the claim and listed.
    /// </summary>
    [Fact]
    public void ClaimDetailPostsANote()
    {
        using (Tasks tasks = ClaimTasks())
        {
            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(1, true));
            Assert.Equal("Edit Claim (1) - Reyes, Thomas  (1)", claim.Title);
            MultilineGrid history = Ui.All<MultilineGrid>(claim.Control).Single(g => g.Name == "TransactionsGrid");
            Assert.Contains(((DataView)history.DataSource).Cast<DataRowView>(), t => t["TransactionDescription"].ToString().StartsWith("Submitted electronic claim to primary insurance: Prairie Health Mutual"));

            Action(claim, "Note");
            Shown<TextBox>(claim.Control, "_txtMemo").Text = "Called the payer about the claim";
            Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Shown<Button>(claim.Control, "_btnApply").PerformClick()));

            Assert.Contains(StoredTransactions(1), t => (string)t["ClaimTransactionTypeCode"] == "MEM" && (string)t["Notes"] == "Called the payer about the claim");
            Assert.Contains(((DataView)history.DataSource).Cast<DataRowView>(), t => t["TransactionDescription"].ToString() == "Called the payer about the claim.");
            Dialogs.Answer(DialogResult.Yes, () => claim.Close());
        }
    }

    /// <summary>Transfers the claim's balance (Action... "Transfer Balance") to the payer shown with the text.</summary>
    private static void TransferBalance(GenericTaskController claim, string payer)
    {
        Action(claim, "Transfer Balance");
        PaymentTests.Pick(Shown<ComboBox>(claim.Control, "_combChangeStatus"), payer);
        Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Shown<Button>(claim.Control, "_btnApply").PerformClick()));
    }

    /// <summary>
    /// Claim 3's balance transferred to the patient and back to its plan: the claim's history
    /// says each, and the claim is billed to the plan again.
    /// </summary>
    [Fact]
    public void TransferBalanceToPatientAndBack()
    {
        using (Tasks tasks = ClaimTasks())
        {
            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(3, true));
            TransferBalance(claim, "Patient");
            TransferBalance(claim, "Prairie Health Mutual HMO (Primary)");
            MultilineGrid history = Ui.All<MultilineGrid>(claim.Control).Single(g => g.Name == "TransactionsGrid");
            string[] said = ((DataView)history.DataSource).Cast<DataRowView>().Select(t => t["TransactionDescription"].ToString()).ToArray();
            Assert.Contains("Transferred to patient responsibility.", said);
            Assert.Contains("Transferred to primary insurance: Prairie Health Mutual.", said);
            Dialogs.Answer(DialogResult.Yes, () => claim.Close());
        }
        Assert.Equal(3, StoredClaim(3)["AssignedInsurancePolicyID"]);
    }

    /// <summary>
    /// A claim printed from its screen (claim 3, Action... "Print paper claim"): the prompt to
    /// load the form, then the print dialog (no printer prints here), and no error.
    /// </summary>
    [Fact]
    public void PrintClaimFromItsScreen()
    {
        using (Tasks tasks = ClaimTasks())
        {
            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(3, true));
            var asked = ClaimsFixture.Answer(DialogResult.OK, () => Action(claim, "Print paper claim"));
            Assert.Equal("Attention: Please ensure CMS-1500 (02/12) is loaded into your printer.", asked.First());
            Assert.Contains(asked, a => a.StartsWith("Print: "));
            Assert.DoesNotContain(asked, a => a.Contains("Object reference") || a.Contains("error printing"));
            Dialogs.Answer(DialogResult.Yes, () => claim.Close());
        }
    }

    /// <summary>
    /// The electronic claims wizard sends every claim ready for a payer that takes them: each
    /// gets a bill in a new electronic batch and a "Billed" transaction, and waits on the payer.
    /// </summary>
    [Fact]
    public void SubmitElectronicClaims()
    {
        // A claim to send: claim 1 is billed again (Rebill), as its screen's action does.
        BrokerFactory.GetClaimBroker().ProcessClaimTransactions(new System.Collections.Generic.List<int> { 1 }, new ClaimTransaction[] { new ClaimRebillTransaction { PracticeID = Session.PracticeId, PostingDate = DateTime.Today } });
        DataRow[] ready = BrokerFactory.GetClaimBroker().GetClaimSummary(Session.PracticeId, "ReadyForInsuranceElectronicOnly", new SearchCriteria { MaxRecords = 100, QueryDomain = "All", Query = "" }, "", "").Data.Tables[0].Rows.Cast<DataRow>().ToArray();
        Assert.Contains(ready, c => (int)c["ClaimID"] == 1);

        using (Tasks tasks = ClaimTasks())
        {
            GenericTaskController wizard = tasks.Start("Submit Electronic Claims Wizard");
            // Claim 1 was sent before: the wizard asks whether to send it again (Send All).
            var asked = ClaimsFixture.Answer(DialogResult.Yes, () =>
            {
                Ui.Find<Button>(wizard.Control, "Submit Claims").PerformClick();
                WaitForFinish(wizard);
            });
            Assert.Contains(asked, a => a.StartsWith("Possible Duplicate Claims: "));
            Ui.Find<Button>(wizard.Control, "OK").PerformClick();
            Assert.True(wizard.IsClosed);
        }
        foreach (DataRow claim in ready)
        {
            int id = (int)claim["ClaimID"];
            Assert.Equal("Pending Insurance", StoredClaim(id)["Status"]);
            Assert.Contains(StoredTransactions(id), t => (string)t["ClaimTransactionTypeCode"] == "BLL" && (string)t["BatchType"] == "E" && ((DateTime)t["PostingDate"]).Date == DateTime.Today);
        }
    }

    /// <summary>
    /// A claim kept off electronic billing, marked so on its screen (Details: "Do not send this
    /// claim electronically", saved): encounter 3's claim (approving the encounter makes it).
    /// </summary>
    private static int PaperClaim(Tasks tasks)
    {
        BrokerFactory.GetEncounterBroker().ApproveEncounter(3);
        int claimId = (int)BrokerFactory.GetClaimBroker().GetClaimSummary(Session.PracticeId, "All", new SearchCriteria { MaxRecords = 10, QueryDomain = "EncounterID", Query = "3" }, "", "").Data.Tables[0].Rows[0]["ClaimID"];
        BrokerFactory.GetClaimBroker().ProcessClaimTransactions(new System.Collections.Generic.List<int> { claimId }, new ClaimTransaction[] { new ClaimRebillTransaction { PracticeID = Session.PracticeId, PostingDate = DateTime.Today } });

        GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(claimId, true));
        Tab(claim, "Details");
        CheckBox paperOnly = Ui.All<CheckBox>(claim.Control).Single(c => c.Text == "Do not send this claim electronically");
        paperOnly.Checked = true;
        Leave(paperOnly);
        Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Ui.Find<Button>(claim.Control, "Save").PerformClick()));
        Assert.True(claim.IsClosed);
        Assert.Equal(true, StoredClaim(claimId)["NonElectronicOverrideFlag"]);
        Assert.Equal("Ready to Send", StoredClaim(claimId)["Status"]);
        return claimId;
    }

    /// <summary>
    /// Prints the paper claims (the printer asked for is accepted; none prints here, so the
    /// claims are listed as failed) and finishes with the answer given to "did they print?";
    /// answers the claims listed as failed.
    /// </summary>
    private static int[] PrintAndAnswer(Tasks tasks, string answer)
    {
        GenericTaskController wizard = tasks.Start("Claim Printing Wizard");
        Assert.Contains(ClaimsFixture.Answer(DialogResult.OK, () =>
        {
            Ui.Find<Button>(wizard.Control, "Print Claims").PerformClick();
            WaitForFinish(wizard);
        }), a => a.StartsWith("Print: "));
        int[] failed = ((DataTable)AdminTests.Field<GridBasic>(wizard, "_step3.ErrorsGrid").DataSource).Rows.Cast<DataRow>().Select(r => (int)r["ClaimID"]).ToArray();
        Ui.Find<RadioButton>(wizard.Control, answer).Checked = true;
        Ui.Find<Button>(wizard.Control, "OK").PerformClick();
        Assert.True(wizard.IsClosed);
        return failed;
    }

    /// <summary>
    /// The paper claims wizard prints the claims ready for paper; confirmed as printed, each is
    /// billed in a paper batch and waits on the payer.
    /// </summary>
    [Fact]
    public void PrintPaperClaims()
    {
        using (Tasks tasks = ClaimTasks())
        {
            int claimId = PaperClaim(tasks);
            PrintAndAnswer(tasks, "The claims printed, mark them as submitted.");

            Assert.Equal("Pending Insurance", StoredClaim(claimId)["Status"]);
            Assert.Contains(StoredTransactions(claimId), t => (string)t["ClaimTransactionTypeCode"] == "BLL" && (string)t["BatchType"] == "P" && ((DateTime)t["PostingDate"]).Date == DateTime.Today);
        }
    }

    /// <summary>
    /// Claims that did not print are listed as failed and not billed: the batch is denied and
    /// they stay ready.
    /// </summary>
    [Fact]
    public void UnprintedPaperClaimsStayReady()
    {
        using (Tasks tasks = ClaimTasks())
        {
            int claimId = PaperClaim(tasks);
            int billed = StoredTransactions(claimId).Count(t => (string)t["ClaimTransactionTypeCode"] == "BLL");
            Assert.Contains(claimId, PrintAndAnswer(tasks, "The claims did not print."));

            Assert.Equal("Ready to Send", StoredClaim(claimId)["Status"]);
            Assert.Equal(billed, StoredTransactions(claimId).Count(t => (string)t["ClaimTransactionTypeCode"] == "BLL"));
        }
    }

    /// <summary>
    /// Claims (837) Export... for all insurance companies (as the screen opens) from the start
    /// of 2024: the bills of the billed claims (bill 1 of the seed's claims 1 and 2, at least)
    /// are exported, each once, and GE counts their transaction sets; the file is not saved
    /// (Cancel).
    /// </summary>
    [Fact]
    public void ExportClaimsOfAllCompanies()
    {
        using (Tasks tasks = ClaimTasks())
        {
            GenericTaskController export = tasks.Start("Bulk 837 Export");
            Assert.Contains(Ui.All<Control>(export.Control), c => c.Text == "All Insurance Companies");
            Ui.All<Norvavo.Windows.Forms.DatePicker>(export.Control).First().Value = new DateTime(2024, 1, 1);
            ClaimsFixture.Answer(DialogResult.Cancel, () =>
            {
                Ui.Find<Button>(export.Control, "&Export").PerformClick();
                Ui.WaitFor(() => export.IsClosed);
            });
            string file = AdminTests.Field<string>(export, "_resultAnsi");
            string[] sets = System.Text.RegularExpressions.Regex.Matches(file, @"ST\*837\*.*?~SE\*[^~]*").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).ToArray();
            Assert.NotEmpty(sets);
            Assert.Equal(sets.Distinct(), sets);
            Assert.Contains("~GE*" + sets.Length + "*", file);
        }
    }

    /// <summary>
    /// The customer with a second practice (Riverside Clinic, inactive, for the test): the ERA
    /// (report 2), Copy to Practice...: the practice selector lists the practices the ERA gives
    /// it, with their addresses, and looked up again (Find Now) lists them again.
    /// </summary>
    [Fact]
    public void EraCopyToPracticeListsThePractices()
    {
        DataRow second;
        lock (Norvavo.Superbill.BrokerServer.Implementation.Store.Sync)
        {
            DataTable practices = Norvavo.Superbill.BrokerServer.Implementation.Store.Table("PRACTICE");
            second = practices.NewRow();
            second.ItemArray = practices.Rows.Cast<DataRow>().Single(r => (int)r["PracticeID"] == Session.PracticeId).ItemArray;
            second["PracticeID"] = practices.Rows.Cast<DataRow>().Max(r => (int)r["PracticeID"]) + 1;
            second["PracticeGuid"] = Guid.NewGuid();
            second["Name"] = "Riverside Clinic";
            second["Active"] = false;
            practices.Rows.Add(second);
        }
        try
        {
            using (Tasks tasks = new Tasks(new ClaimsArea(1, Session.PracticeId, Session.User, true, true), new Norvavo.Superbill.Windows.Tasks.Practice.Settings.CompanyArea(null, Session.PracticeId)))
            {
                var parameters = new GeneralParameters();
                parameters.Add("ClearinghouseReportID", 2);
                parameters.Add("PracticeSpecific", true);
                parameters.Add("PracticeID", Session.PracticeId);
                GenericTaskController era = tasks.Start("Clearinghouse ERA Detail", parameters);
                GenericTaskController selector = null;
                Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () =>
                {
                    Ui.Find<Button>(era.Control, "Copy to Practice...").PerformClick();
                    selector = Assert.IsType<Norvavo.Superbill.Windows.Tasks.Admin.Practices.PracticeSelectorTask>(tasks.Manager.CurrentTask.Task);
                    Tasks.Rows(selector);
                }));
                DataRowView[] rows = null;
                Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () =>
                    rows = Tasks.Rows(selector, () => Ui.Find<Button>(((AdvancedBrowserControl)selector.Control).FindControl, "&Find Now").PerformClick())));
                Assert.Equal(new[] { "Lakeside Family Practice", "Riverside Clinic" }, rows.Select(r => (string)r["Name"]));
                Assert.All(rows, r => Assert.Equal("100 Main Street", r["AddressLine1"]));
            }
        }
        finally
        {
            lock (Norvavo.Superbill.BrokerServer.Implementation.Store.Sync)
                second.Table.Rows.Remove(second);
        }
    }

    /// <summary>
    /// A claim the clearinghouse rejected offers "Fix Rejection": the rejection's text
    /// is read for codes the support pages know (A3 here), and the popup shows it with its help.
    /// </summary>
    [Fact]
    public void ViewClaimRejectionReason()
    {
        using (Tasks tasks = ClaimTasks())
        {
            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(3, true));
            Ui.Find<Button>(claim.Control, "Fix Rejection").PerformClick();
            Form popup = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "HtmlContentPopup");
            Assert.Equal("Lakeside Family Practice, ID: 1", popup.Text);
            popup.Close();
            Dialogs.Answer(DialogResult.Yes, () => claim.Close());

            // A claim the clearinghouse took has no rejection to show.
            claim = tasks.Start("Claim Detail", new SimpleDetailParameters(1, true));
            Assert.Null(Ui.Find<Button>(claim.Control, "Fix Rejection"));
            Dialogs.Answer(DialogResult.Yes, () => claim.Close());
        }
    }

    /// <summary>
    /// A user without the claims browser's post-transaction permission selects a claim in Find
    /// Claim: its Action... menu is offered (to print, say), but the transaction pane stays
    /// disabled, so no transaction is posted from it.
    /// </summary>
    [Fact]
    public void ClaimBrowserPaneStaysDisabledWithoutPostTransactionPermission()
    {
        System.Collections.ArrayList held = SystemSettingsController.SecurityPermissions;
        SystemSettingsController.SecurityPermissions = new System.Collections.ArrayList(held.Cast<object>()
            .Where(p => p == null || p == DBNull.Value || Convert.ToInt32(p) != (int)SecurityPermission.ClaimsBrowserAreaPostTransaction).ToArray());
        try
        {
            using (Tasks tasks = ClaimTasks())
            {
                GenericTaskController browser = tasks.Start("Claim Browser");
                Tasks.Rows(browser);
                ((AdvancedBrowserControl)browser.Control).Grid.SelectedIndex = 1;
                Application.DoEvents();
                Assert.True(Ui.Find<Button>(browser.Control, "Action...").Enabled);
                Assert.False(AdminTests.Field<Control>(browser, "_transactionControl").Enabled);
            }
        }
        finally
        {
            SystemSettingsController.SecurityPermissions = held;
        }
    }

    /// <summary>The stand-in's general broker, as a server that refuses the claim status menu, or fails on it.</summary>
    private sealed class ClaimMenuRefused : Norvavo.Superbill.BrokerServer.Implementation.GeneralBroker, IGeneralBroker
    {
        public bool Throws;
        QueryServiceResponse IGeneralBroker.GetClaimStatusMenuItems()
        {
            if (Throws) throw new InvalidOperationException("The claim status menu is out of reach.");
            return new QueryServiceResponse("You may not view the claim status menu.", null);
        }
    }

    private sealed class ClaimMenuRefusedFactory : LocalBrokerFactory
    {
        public bool Throws;
        public override IGeneralBroker GetGeneralBroker() => new ClaimMenuRefused { Throws = Throws };
    }

    /// <summary>
    /// Find Claim whose claim status menu the server refuses, or fails to send: the reason is
    /// shown and no screen opens.
    /// </summary>
    [Fact]
    public void ClaimBrowserWithoutItsStatusMenuDoesNotOpen()
    {
        foreach (bool throws in new[] { false, true })
        {
            BrokerFactory.SetInstance(new ClaimMenuRefusedFactory { Throws = throws });
            try
            {
                using (Tasks tasks = ClaimTasks())
                {
                    GenericTaskController browser = null;
                    var shown = ClaimsFixture.Answer(DialogResult.OK, () => browser = tasks.Start("Claim Browser"));
                    Assert.Contains(shown, a => a.Contains(throws ? "The claim status menu is out of reach." : ": You may not view the claim status menu."));
                    Assert.DoesNotContain(shown, a => a.Contains("Object reference"));
                    Assert.Null(browser);
                    Assert.Empty(tasks.Manager.TaskList);
                }
            }
            finally
            {
                BrokerFactory.SetInstance(new LocalBrokerFactory());
            }
        }
    }

    /// <summary>The stand-in's claim broker, as a server that refuses the rebill by age, or fails on it.</summary>
    private sealed class RebillRefused : Norvavo.Superbill.BrokerServer.Implementation.ClaimBroker, IClaimBroker
    {
        public bool Throws;
        UpdateServiceResponse IClaimBroker.RebillAgedClaimsForPractice(int practiceId, int maxAgedDays)
        {
            if (Throws) throw new InvalidOperationException("The claims are out of reach.");
            return new UpdateServiceResponse("You may not rebill claims.", null);
        }
    }

    private sealed class RebillRefusedFactory : LocalBrokerFactory
    {
        public bool Throws;
        public override IClaimBroker GetClaimBroker() => new RebillRefused { Throws = Throws };
    }

    /// <summary>
    /// Find Claim's Rebill by Age (its button, which the screen builds and wires but does not
    /// show, clicked; 30 days) that the server refuses, or fails on: the reason is shown, and no
    /// success.
    /// </summary>
    [Fact]
    public void RefusedRebillByAgeIsNotReportedAsDone()
    {
        foreach (bool throws in new[] { false, true })
        {
            BrokerFactory.SetInstance(new RebillRefusedFactory { Throws = throws });
            try
            {
                using (Tasks tasks = ClaimTasks())
                {
                    GenericTaskController browser = tasks.Start("Claim Browser");
                    Tasks.Rows(browser);
                    Button rebill = AdminTests.Field<Button>(browser, "_btnRebillByAge");
                    System.Collections.Generic.List<string> shown = null;
                    Tasks.Rows(browser, () => shown = ClaimsFixture.Answer(DialogResult.OK, () =>
                        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rebill, new object[] { EventArgs.Empty })));
                    Assert.Contains(shown, a => a.StartsWith("Rebill by Age"));
                    Assert.Contains(shown, a => a.Contains(throws ? "The claims are out of reach." : "You may not rebill claims."));
                    Assert.DoesNotContain(shown, a => a.Contains("Successful"));
                }
            }
            finally
            {
                BrokerFactory.SetInstance(new LocalBrokerFactory());
            }
        }
    }

    /// <summary>
    /// The clearinghouse reports of a practice the server no longer has (its detail is refused):
    /// the screen says why and opens.
    /// </summary>
    [Fact]
    public void ClearinghouseReportsOfAPracticeGone()
    {
        using (Tasks tasks = new Tasks(new ClaimsArea(1, 999, Session.User, true, true)))
        {
            GenericTaskController browser = null;
            var shown = ClaimsFixture.Answer(DialogResult.OK, () => browser = tasks.Start("Practice Clearinghouse Report Browser"));
            Assert.Contains(shown, a => a.EndsWith(": The practice no longer exists."));
            Assert.DoesNotContain(shown, a => a.Contains("Object reference"));
            Assert.Equal("Find Clearinghouse Report", browser.Title);
        }
    }

    /// <summary>The stand-in's bill broker, as a server that refuses the user the clearinghouse reports' list.</summary>
    private sealed class ReportsRefused : Norvavo.Superbill.BrokerServer.Implementation.BillBroker, IBillBroker
    {
        QueryServiceResponse IBillBroker.GetClearinghouseResponseSummary(int practiceID, ClearinghouseResponseReviewedStatus status, ParameterizedSearchCriteria sc)
        {
            return new QueryServiceResponse("You may not view clearinghouse reports.", null);
        }
    }

    private sealed class ReportsRefusedFactory : LocalBrokerFactory
    {
        public override IBillBroker GetBillBroker()
        {
            return new ReportsRefused();
        }
    }

    /// <summary>
    /// Clearinghouse reports the server refuses to list ("Show unreviewed only" ticked): the
    /// screen shows the server's reason, not an error of its own.
    /// </summary>
    [Fact]
    public void RefusedClearinghouseReportsSayWhy()
    {
        BrokerFactory.SetInstance(new ReportsRefusedFactory());
        try
        {
            using (Tasks tasks = ClaimTasks())
            {
                GenericTaskController browser = tasks.Start("Practice Clearinghouse Report Browser");
                var shown = ClaimsFixture.Answer(DialogResult.OK, () => Ui.Find<CheckBox>(browser.Control, "Show unreviewed only").Checked = true);
                Assert.Contains(shown, a => a.EndsWith(": You may not view clearinghouse reports."));
                Assert.DoesNotContain(shown, a => a.Contains("Object reference"));
            }
        }
        finally
        {
            BrokerFactory.SetInstance(new LocalBrokerFactory());
        }
    }
}

/// <summary>
/// The practice opened as the program opens it for the claims screens: signed in (Session),
/// and the practice's eligibility tracking option recorded as PracticeController.StartPractice
/// records it.
/// </summary>
static class ClaimsFixture
{
    public static void Open()
    {
        Session.SignIn();
        Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea.EligibilityTrackingFeatureEnabledPractices[Session.PracticeId] =
            Norvavo.Superbill.Windows.Tasks.Controllers.CustomerSettingsController.IsFeatureEnabled(Session.PracticeId, "dark-feature.kmb.patient-eligibility-tracking");
    }

    /// <summary>
    /// As Dialogs.Answer, answering on each window's own thread (a task may show one from its
    /// worker thread); returns each window's caption and text, "caption: text".
    /// </summary>
    public static System.Collections.Generic.List<string> Answer(DialogResult answer, Action action)
    {
        var shown = new System.Collections.Generic.List<string>();
        var answered = new System.Collections.Generic.HashSet<Form>();
        using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
        {
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !answered.Contains(f)).ToList())
                {
                    answered.Add(form);
                    // A message box draws its text (under Mono it keeps it in msgbox_text).
                    FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    shown.Add(form.Text + ": " + (message != null ? (string)message.GetValue(form) : string.Join(" ", Ui.All<Label>(form).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)))));
                    form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = answer; });
                }
            };
            timer.Start();
            action();
            timer.Stop();
        }
        return shown;
    }
}
