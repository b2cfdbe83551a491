using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Xunit;

/// <summary>
/// The payment jobs of the claims area (receiving payments, refunds, capitated accounts, patient
/// statements), started through the claims area as its menus and screens start them, over the
/// stand-in's seeded practice (patient 1, Thomas Reyes, with claims 1 and 2).
/// </summary>
public class PaymentTests : IDisposable
{
    /// <summary>The records these jobs write, and the highest id each held before the test.</summary>
    private static readonly string[] Written = { "PAYMENT", "PAYMENTPATIENT", "PAYMENTENCOUNTER", "REFUND", "REFUNDPAYMENTS", "CAPITATEDACCOUNT", "CAPITATEDACCOUNTPAYMENTS", "PAYMENTAUTHORIZATION", "PAYMENTCLAIMS", "CLAIMTRANSACTIONS" };
    private readonly System.Collections.Generic.Dictionary<string, int> _last = new System.Collections.Generic.Dictionary<string, int>();
    /// <summary>The claims as they were before the test (a payment may move one to another payer).</summary>
    private readonly DataTable _claims = Store.Copy("CLAIM");

    public PaymentTests()
    {
        ClaimsFixture.Open();
        lock (Store.Sync)
            foreach (string table in Written)
                _last[table] = Store.Table(table).Rows.Cast<DataRow>().Select(r => (int)r[Store.Key(table)]).DefaultIfEmpty(0).Max();
    }

    /// <summary>
    /// Takes back what the test stored, so the other areas' tests (e.g. the payments report's
    /// total) see the seeded records.
    /// </summary>
    public void Dispose()
    {
        lock (Store.Sync)
            foreach (string table in Written)
            {
                DataTable rows = Store.Table(table);
                foreach (DataRow row in rows.Rows.Cast<DataRow>().Where(r => (int)r[Store.Key(table)] > _last[table] || (int)r[Store.Key(table)] < 0).ToList())
                    rows.Rows.Remove(row);
            }
        lock (Store.Sync)
        {
            foreach (DataRow claim in _claims.Rows)
                Store.Table("CLAIM").Rows.Find(claim["ClaimID"]).ItemArray = claim.ItemArray;
            Store.Table("CLAIM").AcceptChanges();
        }
    }

    /// <summary>
    /// Runs the body over the claims area's tasks; at the end the tasks still open are closed,
    /// their "close without saving?" answered Yes.
    /// </summary>
    private static void WithTasks(Action<Tasks> body)
    {
        Tasks tasks = new Tasks(new ClaimsArea(1, Session.PracticeId, Session.User, true, true));
        try
        {
            body(tasks);
        }
        finally
        {
            Dialogs.Answer(DialogResult.Yes, tasks.Dispose);
        }
    }

    /// <summary>Opens Receive Payment as its menu entry does (a new payment).</summary>
    private static GenericTaskController ReceivePayment(Tasks tasks)
    {
        var parameters = new GeneralParameters();
        parameters.Add("PaymentID", -1, true);
        parameters.Add("Editing", false);
        return tasks.Start("Receive Payment New", parameters);
    }

    /// <summary>Opens a saved payment as Find Payments opens it.</summary>
    private static GenericTaskController OpenPayment(Tasks tasks, int paymentId)
    {
        var parameters = new GeneralParameters();
        parameters.Add("PaymentID", paymentId, true);
        parameters.Add("Editing", true);
        return tasks.Start("Receive Payment New", parameters);
    }

    private static T Named<T>(Control root, string name) where T : Control
    {
        return Ui.All<T>(root).First(c => c.Name == name);
    }

    /// <summary>Picks the item shown with the text, as choosing it in the list does.</summary>
    internal static void Pick(ComboBox box, string text)
    {
        box.SelectedIndex = Enumerable.Range(0, box.Items.Count).Single(i => box.GetItemText(box.Items[i]) == text);
        foreach (Binding binding in box.DataBindings)
            binding.WriteValue();
        Application.DoEvents();
    }

    /// <summary>Types the text in, as leaving the field does.</summary>
    private static void Type(Control box, string text)
    {
        box.Text = text;
        foreach (Binding binding in box.DataBindings)
            binding.WriteValue();
        Application.DoEvents();
    }

    /// <summary>Types the payer's name into the payer box and presses Enter, as a user looks one up.</summary>
    private static System.Collections.Generic.List<string> Payer(GenericTaskController payment, string type, string name)
    {
        Pick(Named<ComboBox>(payment.Control, "PayerTypeComboBox"), type);
        Norvavo.Windows.Forms.LookupBox payer = Named<Norvavo.Windows.Forms.LookupBox>(payment.Control, "PayerLookupBox");
        payer.Text = name;
        return ClaimsFixture.Answer(DialogResult.Yes, () =>
            typeof(Norvavo.Windows.Forms.LookupBox).GetMethod("OnInvokeValidationEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(payer, null));
    }

    private static DataRow[] StoredPayments()
    {
        return Store.Copy("PAYMENT", Store.Eq("PracticeID", Session.PracticeId)).Rows.Cast<DataRow>().ToArray();
    }

    /// <summary>Fills a new payment: payer, method, reference and amount.</summary>
    private static void Fill(GenericTaskController payment, string type, string payer, string method, string reference, string amount)
    {
        Payer(payment, type, payer);
        Pick(Named<ComboBox>(payment.Control, "PaymentMethodComboBox"), method);
        Type(Named<TextBox>(payment.Control, "RefNumberTextBox"), reference);
        Type(Named<TextBox>(payment.Control, "PaymentAmountTextBox"), amount);
    }

    private static System.Collections.Generic.List<string> Save(GenericTaskController task, DialogResult answer)
    {
        return ClaimsFixture.Answer(answer, () => Ui.Find<Button>(task.Control, "Save").PerformClick());
    }

    /// <summary>
    /// A patient's check is received and saved unapplied (the screen asks whether to save it
    /// without applying it to charges; Yes): the payment is stored for the patient.
    /// </summary>
    [Fact]
    public void ReceivePatientPayment()
    {
        WithTasks(tasks =>
        {
            GenericTaskController payment = ReceivePayment(tasks);
            Assert.Equal("New Payment", payment.Title);
            Fill(payment, "Patient", "Reyes", "Check", "CK-2231", "40.00");
            Assert.Contains("Are you sure you want to save this payment without applying it?", Assert.Single(Save(payment, DialogResult.Yes)));
            Assert.True(payment.IsClosed);
        });
        DataRow stored = StoredPayments().Single(p => (string)p["PaymentNumber"] == "CK-2231");
        Assert.Equal("P", stored["PayerTypeCode"]);
        Assert.Equal(1, stored["PatientPayerID"]);
        Assert.Equal(40m, stored["PaymentAmount"]);
        Assert.Equal("K", stored["PaymentMethodCode"]);
        Assert.Equal(DateTime.Today, ((DateTime)stored["PostingDate"]).Date);
    }

    /// <summary>
    /// The patient payer's name typed key by key into the payer box, then Enter: the box keeps what
    /// is typed; "Lind" finds both Lindqvists (more than one) and "Rey" finds Thomas Reyes.
    /// </summary>
    [Fact]
    public void PayerTypedKeyByKeyIsLookedUp()
    {
        WithTasks(tasks =>
        {
            GenericTaskController payment = ReceivePayment(tasks);
            Pick(Named<ComboBox>(payment.Control, "PayerTypeComboBox"), "Patient");
            Norvavo.Windows.Forms.LookupBox payer = Named<Norvavo.Windows.Forms.LookupBox>(payment.Control, "PayerLookupBox");
            TextBox box = Ui.All<TextBox>(payer).Single();
            foreach (string name in new[] { "Lind", "Rey" })
            {
                payer.Clear();
                ClaimsFixture.Answer(DialogResult.Yes, () =>
                {
                    foreach (char key in name + "\r")
                    {
                        typeof(TextBox).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { Message.Create(box.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)char.ToUpper(key), IntPtr.Zero) });
                        if (key != '\r')
                            typeof(TextBox).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { Message.Create(box.Handle, 0x0102 /* WM_CHAR */, (IntPtr)key, IntPtr.Zero) });
                    }
                });
                if (name == "Lind")
                {
                    Assert.Equal("Lind", payer.Text);
                    Assert.Equal(Norvavo.Windows.Forms.LookupBox.States.Multiple, payer.State);
                }
            }
            Assert.Equal("Reyes, Thomas J", payer.Text);
            Assert.Equal(Norvavo.Windows.Forms.LookupBox.States.Valid, payer.State);
        });
    }

    /// <summary>
    /// The patient payer found (Reyes) and the payer box left, which looks the patient up again:
    /// the Apply tab holds each of the patient's service lines once.
    /// </summary>
    [Fact]
    public void PayersServiceLinesAreHeldOnce()
    {
        WithTasks(tasks =>
        {
            GenericTaskController payment = ReceivePayment(tasks);
            Payer(payment, "Patient", "Reyes");
            Norvavo.Windows.Forms.LookupBox payer = Named<Norvavo.Windows.Forms.LookupBox>(payment.Control, "PayerLookupBox");
            ClaimsFixture.Answer(DialogResult.Yes, () =>
                typeof(Norvavo.Windows.Forms.LookupBox).GetMethod("edtText_Leave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(payer, new object[] { payer, EventArgs.Empty }));
            int[] lines = AdminTests.Field<DataSet>(payment, "_paymentNavigationPlugin._encounterServicesData").Tables["SERVICELINES"].Rows.Cast<DataRow>().Select(r => (int)r["ClaimID"]).ToArray();
            Assert.NotEmpty(lines);
            Assert.Equal(lines.Distinct(), lines);
        });
    }

    /// <summary>
    /// A patient with no service lines (a new one, with no encounters: an encounter test gives Leo
    /// Lindqvist one; named unlike the patient tests' Nora Quill, or the lookup finds two) picked
    /// as the payer: the screen says so, and nothing fails.
    /// </summary>
    [Fact]
    public void PayerWithNoServiceLinesIsPicked()
    {
        PatientTests.NewPatient("Greta", "Holloway");
        WithTasks(tasks =>
        {
            GenericTaskController payment = ReceivePayment(tasks);
            Assert.Equal("Receive Payment: You have selected a patient with no service lines", Assert.Single(Payer(payment, "Patient", "Holloway, Greta")));
        });
    }

    /// <summary>
    /// A patient's payment (payment 2, a copay in cash) reopened as Find Payments opens it shows
    /// its type and method; its fields are left unchanged (the payer box looks its patient up
    /// again, the others are validated, as clicking Cancel does) and Cancel closes it without
    /// asking, as nothing was changed.
    /// </summary>
    [Fact]
    public void ReopenedPaymentClosesWithoutAsking()
    {
        WithTasks(tasks =>
        {
            GenericTaskController payment = OpenPayment(tasks, 2);
            Assert.Equal("Patient", Named<ComboBox>(payment.Control, "PayerTypeComboBox").Text);
            Assert.Equal("Cash", Named<ComboBox>(payment.Control, "PaymentMethodComboBox").Text);
            payment.OnTaskActivated();
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => typeof(Norvavo.Windows.Forms.LookupBox).GetMethod("OnInvokeValidationEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Named<Norvavo.Windows.Forms.LookupBox>(payment.Control, "PayerLookupBox"), null)));
            Ui.Validate(payment.Control);
            Assert.Empty(ClaimsFixture.Answer(DialogResult.No, () => Ui.Find<Button>(payment.Control, "Cancel").PerformClick()));
            Assert.True(payment.IsClosed);
        });
    }

    /// <summary>
    /// Find Payments opens with "Show unapplied only" ticked: it lists only the payments with an
    /// amount left unapplied (the insurance check, payment 1, not the applied copay, payment 2);
    /// unticked, it lists all of them.
    /// </summary>
    [Fact]
    public void FindPaymentsShowsUnappliedOnlyWhenTicked()
    {
        WithTasks(tasks =>
        {
            GenericTaskController browser = tasks.Start("Payment Browser");
            DataRowView[] unapplied = Tasks.Rows(browser);
            Assert.Contains(unapplied, r => 1.Equals(r["PaymentID"]));
            Assert.All(unapplied, r => Assert.True((decimal)r["UnappliedAmount"] > 0));
            var find = Ui.All<Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.PaymentFindControl>(browser.Control).Single();
            Assert.Contains(Tasks.Rows(browser, () => find.ShowUnappliedOnly = false), r => 2.Equals(r["PaymentID"]));
        });
    }

    /// <summary>
    /// The payment broker as the README starts the stand-in: a process of its own in the shell's
    /// locale (C.UTF-8, the invariant culture) builds each answer, which reaches the program as
    /// remoting carries it (serialized there, read back here in the program's locale).
    /// </summary>
    private sealed class HostProcess : RealProxy
    {
        private readonly PaymentBroker _broker = new PaymentBroker();

        public HostProcess() : base(typeof(IPaymentBroker))
        {
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            CultureInfo program = Thread.CurrentThread.CurrentCulture;
            var answer = new MemoryStream();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                new BinaryFormatter().Serialize(answer, call.MethodBase.Invoke(_broker, call.Args));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = program;
            }
            answer.Position = 0;
            return new ReturnMessage(new BinaryFormatter().Deserialize(answer), null, 0, call.LogicalCallContext, call);
        }
    }

    private sealed class HostBrokerFactory : LocalBrokerFactory
    {
        public override IPaymentBroker GetPaymentBroker()
        {
            return (IPaymentBroker)new HostProcess().GetTransparentProxy();
        }
    }

    /// <summary>
    /// Receive Payment with the stand-in in the shell's locale and the program in en-US, as the
    /// README starts them: the new payment's screen opens with no error shown.
    /// </summary>
    [Fact]
    public void ReceivePaymentFromHostInOtherLocale()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        BrokerFactory.SetInstance(new HostBrokerFactory());
        try
        {
            WithTasks(tasks =>
            {
                GenericTaskController payment = null;
                Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => payment = ReceivePayment(tasks)));
                Assert.Equal("New Payment", payment.Title);
            });
        }
        finally
        {
            BrokerFactory.SetInstance(new LocalBrokerFactory());
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// A payment of $0.00 asks to be confirmed; answered No, the screen stays open and nothing
    /// is stored.
    /// </summary>
    [Fact]
    public void ZeroPaymentAsksToConfirm()
    {
        int before = StoredPayments().Length;
        WithTasks(tasks =>
        {
            GenericTaskController payment = ReceivePayment(tasks);
            Fill(payment, "Patient", "Reyes", "Cash", "ZERO-1", "0.00");
            Assert.EndsWith(": Are you sure you want to post a payment with a $0.00 amount?", Assert.Single(Save(payment, DialogResult.No)));
            Assert.False(payment.IsClosed);
        });
        Assert.Equal(before, StoredPayments().Length);
    }

    /// <summary>
    /// A patient's payment of $40.00 received unapplied, opened again and its Refunds... menu's
    /// "Refund Unapplied Amount..." chosen: the refund screen it opens.
    /// </summary>
    private static GenericTaskController RefundUnapplied(Tasks tasks, string reference, out int paymentId)
    {
        GenericTaskController payment = ReceivePayment(tasks);
        Fill(payment, "Patient", "Reyes", "Check", reference, "40.00");
        Save(payment, DialogResult.Yes);
        paymentId = (int)StoredPayments().Single(p => (string)p["PaymentNumber"] == reference)["PaymentID"];

        payment = OpenPayment(tasks, paymentId);
        var menu = (ContextMenu)payment.Control.GetType().GetField("_refundsButtonContextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(payment.Control);
        typeof(ContextMenu).GetMethod("OnPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
        MenuItem item = menu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "Refund Unapplied Amount...");
        Assert.True(item.Enabled);
        item.PerformClick();
        return tasks.Manager.CurrentTask.Task;
    }

    /// <summary>
    /// A refund opened from a payment (Refunds..., Refund Unapplied Amount...): $25.00 of the
    /// payment's $40.00 unapplied amount is typed into the Refund Amount cell, and the refund to
    /// the patient is stored with it.
    /// </summary>
    [Fact]
    public void IssueRefundFromPayment()
    {
        int paymentId = 0;
        WithTasks(tasks =>
        {
            GenericTaskController refund = RefundUnapplied(tasks, "CK-REF-1", out paymentId);
            Assert.IsType<RefundDetailTask>(refund);
            DataGridView payments = Ui.All<DataGridView>(Named<Control>(refund.Control, "PaymentsGrid")).Single();
            payments.CurrentCell = payments.Rows[0].Cells["RefundAmount"];
            Assert.True(payments.BeginEdit(true), "the Refund Amount cell takes no typing");
            payments.EditingControl.Text = "25.00";
            Assert.True(payments.EndEdit());
            Pick(Named<ComboBox>(refund.Control, "RefundStatus"), "Issued");
            Assert.Empty(Save(refund, DialogResult.OK));
            Assert.True(refund.IsClosed);
        });
        DataRow refunded = Store.Copy("REFUNDPAYMENTS", Store.Eq("PaymentID", paymentId)).Rows.Cast<DataRow>().Single();
        Assert.Equal(25m, refunded["RefundAmount"]);
        DataRow stored = Store.Copy("REFUND", Store.Eq("RefundID", refunded["RefundID"])).Rows[0];
        Assert.Equal("P", stored["RecipientTypeCode"]);
        Assert.Equal(1, stored["PatientRecipientID"]);
        Assert.Equal("I", stored["RefundStatusCode"]);
    }

    /// <summary>
    /// Issue Refund, and Add... before its issue date is ticked: the payment picked in the
    /// payment selector (the insurance check, payment 1) is added to the refund, drawn on today.
    /// </summary>
    [Fact]
    public void NewRefundAddsPaymentFromSelector()
    {
        WithTasks(tasks =>
        {
            var parameters = new GeneralParameters();
            parameters.Add("RefundID", -1, true);
            parameters.Add("Editing", false);
            GenericTaskController refund = tasks.Start("Refund Detail", parameters);
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => Named<Button>(refund.Control, "AddPaymentButton").PerformClick()));
            GenericTaskController selector = tasks.Manager.CurrentTask.Task;
            PagingGrid grid = Ui.All<PagingGrid>(selector.Control).Single();
            int index = Tasks.Rows(selector).ToList().FindIndex(r => (int)r["PaymentID"] == 1);
            grid.SelectedIndex = index;
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => Ui.Find<Button>(selector.Control, "OK").PerformClick()));
            DataRow added = ((DataView)Ui.All<GroupingGridWithID>(refund.Control).Single().DataSource).Table.Rows.Cast<DataRow>().Single();
            Assert.Equal(1, added["PaymentID"]);
            Assert.Equal(DateTime.Today, ((DateTime)added["PostingDate"]).Date);
        });
    }

    /// <summary>
    /// A refund that no longer exists (removed since its list was shown), opened for editing: the
    /// broker's message is shown and no screen opens.
    /// </summary>
    [Fact]
    public void RemovedRefundDoesNotOpen()
    {
        WithTasks(tasks =>
        {
            var parameters = new GeneralParameters();
            parameters.Add("RefundID", 999, true);
            parameters.Add("Editing", true);
            GenericTaskController refund = null;
            Assert.Contains("The refund no longer exists.", Assert.Single(ClaimsFixture.Answer(DialogResult.OK, () => refund = tasks.Start("Refund Detail", parameters))));
            Assert.Null(refund);
            Assert.Empty(tasks.Manager.TaskList);
        });
    }

    /// <summary>
    /// A refund larger than the payment's unapplied amount is refused: the screen says so and
    /// puts the unapplied amount back.
    /// </summary>
    [Fact]
    public void RefundLargerThanUnappliedIsRefused()
    {
        WithTasks(tasks =>
        {
            int paymentId;
            GenericTaskController refund = RefundUnapplied(tasks, "CK-REF-2", out paymentId);
            object source = Ui.All<Control>(refund.Control).First(c => c.Name == "PaymentsGrid").GetType().GetProperty("DataSource").GetValue(Ui.All<Control>(refund.Control).First(c => c.Name == "PaymentsGrid"));
            DataRow line = source is DataView ? ((DataView)source).Table.Rows[0] : ((DataTable)source).Rows[0];
            var said = ClaimsFixture.Answer(DialogResult.OK, () => line["RefundAmount"] = 140m);
            Assert.Contains(said, m => m.Contains("Sorry, but you must enter a refund amount between $0.00 and the unapplied amount on the payment"));
            Assert.Equal(40m, line["RefundAmount"]);
        });
    }

    /// <summary>
    /// A new capitated account with the insurance check (payment 1) added, as picking it in the
    /// payment selector adds it: the account and its payment are stored.
    /// </summary>
    [Fact]
    public void CapitatedAccountWithPayment()
    {
        WithTasks(tasks =>
        {
            var parameters = new GeneralParameters();
            parameters.Add("CapitatedAccountID", -1, true);
            parameters.Add("Editing", false);
            var account = (CapitatedAccountDetailTask)tasks.Start("Capitated Account Detail", parameters);
            Type(Named<TextBox>(account.Control, "AccountName"), "PPO capitation 2024");
            account.AddPaymentCapitatedAccountData(1, "Prairie Health Mutual PPO", true, 20m, DateTime.Today);
            Assert.Empty(Save(account, DialogResult.OK));
            Assert.True(account.IsClosed);
        });
        DataRow stored = Store.Copy("CAPITATEDACCOUNT", Store.Eq("Name", "PPO capitation 2024")).Rows.Cast<DataRow>().Single();
        DataRow added = Store.Copy("CAPITATEDACCOUNTPAYMENTS", Store.Eq("CapitatedAccountID", stored["CapitatedAccountID"])).Rows.Cast<DataRow>().Single();
        Assert.Equal(1, added["PaymentID"]);
        Assert.Equal(20m, added["CapitatedAmount"]);
    }

    /// <summary>
    /// Send Patient Statements needs the billing module, which the practice is not licensed for:
    /// the menu entry opens no wizard and the feature check says so.
    /// </summary>
    [Fact]
    public void SendPatientStatementsIsRefused()
    {
        PracticeController practice = PracticeSection.Open();
        practice.CloseAllTasks();
        Dialogs.Answer(DialogResult.OK, () => practice.Shortcuts.First(s => s.Text == "&Send Patient Statements...").Invoke());
        Assert.DoesNotContain(practice.TaskList, t => t.Task is PatientStatementsSubmitWizardTask);
        var restriction = (SoftwareFeatureRestrictionAttribute)Attribute.GetCustomAttribute(typeof(PatientStatementsSubmitWizardTask), typeof(SoftwareFeatureRestrictionAttribute));
        Assert.Equal(SoftwareFeatureAction.ActionType.ExcludedHidden, practice.SoftwareFeatures.CheckFeature(restriction).Action);
    }

    /// <summary>
    /// An insurance check from the PPO (its payer looked up by name) received and applied to
    /// Thomas Reyes's visit (Apply Now..., Add Patient, his name and Enter): the payment screen.
    /// </summary>
    private static GenericTaskController ApplyToReyes(Tasks tasks, string reference, string amount)
    {
        GenericTaskController payment = ReceivePayment(tasks);
        Fill(payment, "Insurance", "Prairie Health Mutual PPO", "Check", reference, amount);
        Named<Button>(payment.Control, "ApplyPaymentButton").PerformClick();
        Search(payment, "Add Patient", "Reyes");
        return payment;
    }

    /// <summary>The Apply tab's search: its kind picked (Add Patient, Add Encounter), the text typed and Enter.</summary>
    private static void Search(GenericTaskController payment, string kind, string text)
    {
        Pick(Named<ComboBox>(payment.Control, "PatientSearchComboBox"), kind);
        TextBox search = Named<TextBox>(payment.Control, "SearchTextBox");
        search.Text = text;
        typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(search, new object[] { new KeyEventArgs(Keys.Return) });
    }

    /// <summary>
    /// Receive Payment's Apply tab, "Lind" and Enter in its Add Encounter box: more than one
    /// encounter matches, so the encounter selector opens on the search, listing Grace's and Leo's
    /// encounters; Grace's visit (encounter 2) picked and OK puts its lines into the payment.
    /// </summary>
    [Fact]
    public void EncounterIsPickedInTheEncounterSelector()
    {
        using (Tasks tasks = new Tasks(new ClaimsArea(1, Session.PracticeId, Session.User, true, true), new Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncountersArea(Session.PracticeId)))
        {
            GenericTaskController payment = ReceivePayment(tasks);
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => Search(payment, "Add Encounter", "Lind")));
            GenericTaskController selector = Assert.IsType<Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncounterSelectorTask>(tasks.Manager.CurrentTask.Task);
            PagingGrid grid = Ui.All<PagingGrid>(selector.Control).Single();
            DataGridView shown = Ui.All<DataGridView>(grid).Single();
            Ui.WaitFor(() => shown.Rows.Count > 0);
            Assert.Equal(new[] { "Leo Lindqvist", "Ms. Grace Lindqvist" }, shown.Rows.Cast<DataGridViewRow>().Select(r => ((string)r.Cells["PatientName"].FormattedValue).Trim()).Distinct().OrderBy(n => n));
            grid.SelectedIndex = shown.Rows.Cast<DataGridViewRow>().Single(r => 2.Equals(r.Cells["EncounterID"].Value)).Index;
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => Ui.Find<Button>(selector.Control, "OK").PerformClick()));
            Assert.True(selector.IsClosed);
            DataTable lines = AdminTests.Field<DataSet>(payment, "_paymentNavigationPlugin._encounterServicesData").Tables["SERVICELINES"];
            Assert.NotEmpty(lines.Rows);
            Assert.All(lines.Rows.Cast<DataRow>(), l => Assert.Equal(2, l["EncounterID"]));
        }
    }

    /// <summary>
    /// An insurance check of $200.00 from the PPO (its payer looked up by name), applied to
    /// Thomas Reyes's visit (Add Patient, Enter) and $200.00 posted as paid on claim 1, a $125.00
    /// charge: part 004's business rules flag the line in error and the screen shows the seeded
    /// rule's message. Nothing is saved.
    /// </summary>
    [Fact]
    public void InsuranceEOBAboveChargeIsInError()
    {
        WithTasks(tasks =>
        {
            GenericTaskController payment = ApplyToReyes(tasks, "EOB-200", "200.00");
            Assert.Contains(Ui.All<Label>(payment.Control), l => l.Text == "125.00");
            Type(Named<TextBox>(payment.Control, "PaidTextbox"), "200.00");
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => Named<Button>(payment.Control, "PostButton").PerformClick()));
            Assert.Equal("The payment is more than the charge.", Named<Label>(payment.Control, "ServiceLineMessageLabel").Text);
            Assert.True(Named<Control>(payment.Control, "ServiceLineMessagePanel").Visible);
        });
    }

    /// <summary>
    /// The PPO's check (payment 1, applied to Thomas Reyes's visit: $60.00 on claim 1, $20.00 on
    /// claim 2, which it settled) opened as Find Payments opens it: its Apply tab lists both lines
    /// under Show Only's Selected, with what was paid on them; Show Only > All lists each line
    /// once, with no message.
    /// </summary>
    [Fact]
    public void SavedInsurancePaymentListsItsLines()
    {
        WithTasks(tasks =>
        {
            GenericTaskController payment = OpenPayment(tasks, 1);
            DataGridView lines = Ui.All<DataGridView>(Named<Control>(payment.Control, "ServiceLinesSimpleGrid")).Single();
            Func<int[]> claims = () => lines.Rows.Cast<DataGridViewRow>().Select(r => (int)((DataRowView)r.DataBoundItem)["ClaimID"]).ToArray();
            Assert.Equal(new[] { 1, 2 }, claims());
            Assert.Equal(20m, lines.Rows[1].Cells["ExternalPayment"].Value);
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => Pick(Named<ComboBox>(payment.Control, "EncounterFiltersComboBox"), "All")));
            Assert.Equal(new[] { 1, 2 }, claims());
        });
    }

    /// <summary>
    /// A patient's credit card payment of $60.00 is saved, and its Payment Authorization opened
    /// with the parameters the screen's Process button gives it (the practice has no merchant
    /// account, so the screen shows no such button). A card is swiped (the reader types its
    /// tracks) and processed: the processing stand-in declines it, the view task says so, and the
    /// declined attempt is stored for the payment.
    /// </summary>
    [Fact]
    public void CardPaymentAuthorizationIsDeclined()
    {
        int paymentId = 0;
        WithTasks(tasks =>
        {
            GenericTaskController payment = ReceivePayment(tasks);
            Fill(payment, "Patient", "Reyes", "Credit card", "CC-AUTH-1", "60.00");
            Save(payment, DialogResult.Yes);
            paymentId = (int)StoredPayments().Single(p => (string)p["PaymentNumber"] == "CC-AUTH-1")["PaymentID"];

            var parameters = new GeneralParameters();
            parameters.Add("PAYMENTID", paymentId);
            parameters.Add("PATIENTID", 1);
            parameters.Add("MODE", ChargeModes.CreditCardPresent);
            parameters.Add("AMOUNT", 60m);
            GenericTaskController authorization = tasks.Start("Payment Authorization", parameters);
            Assert.Equal("Process Credit Card Payment", authorization.Title);
            Control amount = Named<Control>(authorization.Control, "AmountEdit");
            foreach (char key in "%B4111111111111111^REYES/THOMAS^2912101?;4111111111111111=2912101?\r")
                typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(amount, new object[] { new KeyPressEventArgs(key) });
            Assert.Equal("THOMAS REYES", Named<Control>(authorization.Control, "CardholderNameEdit").Text);
            // Swiped, the screen shows the card's fields (and its mode choice), not a bank account's.
            Assert.True(Named<Control>(authorization.Control, "CardholderNameEdit").Visible);
            Assert.True(Named<Control>(authorization.Control, "SwipeCardRadio").Visible);
            Assert.False(Named<Control>(authorization.Control, "AccountNumberEdit").Visible);
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => Ui.Find<Button>(authorization.Control, "Process Payment").PerformClick()));

            GenericTaskController view = tasks.Manager.CurrentTask.Task;
            Assert.IsType<PaymentAuthorizationViewTask>(view);
            Assert.Equal("Process Credit Card Payment - Error", view.Title);
            Assert.Contains(Ui.All<Label>(view.Control), l => l.Text == "Credit card payment not approved");
        });
        DataRow stored = Store.Copy("PAYMENTAUTHORIZATION", Store.Eq("PaymentID", paymentId)).Rows.Cast<DataRow>().Single();
        Assert.False((bool)stored["Success"]);
        Assert.False((bool)stored["IsCheck"]);
        Assert.Equal(60m, stored["Amount"]);
    }

    /// <summary>
    /// An insurance check of $30.00 applied to claim 1 (its service line shows the $40.00 left of
    /// its $125.00 charge): $30.00 typed as allowed and paid on the Simple (EOB) tab, the allowed
    /// amount then changed (the rules work the claim's transactions out again) and the line's
    /// status set to the patient: the claim's history lists it as applied from the insurance; the
    /// payment saved, the claim is paid $30.00 by it, once, and its screen shows the $10.00 left
    /// as the patient's, none as the insurance's.
    /// </summary>
    [Fact]
    public void InsuranceEOBPaymentIsAppliedToClaim()
    {
        int paymentId = 0;
        WithTasks(tasks =>
        {
            GenericTaskController payment = ApplyToReyes(tasks, "EOB-30P", "30.00");
            DataGridView lines = Ui.All<DataGridView>(Named<Control>(payment.Control, "ServiceLinesExtendedGrid")).Single();
            Assert.Equal(40m, lines.Rows[0].Cells["Balance"].Value);
            Type(Named<TextBox>(payment.Control, "AllowedTextbox"), "30.00");
            Type(Named<TextBox>(payment.Control, "PaidTextbox"), "30.00");
            Type(Named<TextBox>(payment.Control, "AllowedTextbox"), "35.00");
            Pick(Named<ComboBox>(payment.Control, "StatusCombobox"), "Patient");
            DataGridView history = Ui.All<DataGridView>(Named<Control>(payment.Control, "TransactionsGrid")).Single();
            Assert.Contains(history.Rows.Cast<DataGridViewRow>(), r => Equals(r.Cells["TransactionDescription"].Value, string.Format("Applied {0:C} from insurance.", 30m)));
            Assert.Empty(Save(payment, DialogResult.Yes));
            Assert.True(payment.IsClosed);
            paymentId = (int)StoredPayments().Single(p => (string)p["PaymentNumber"] == "EOB-30P")["PaymentID"];

            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(1, true));
            var split = Ui.All<Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.TransactionHistorySummary>(claim.Control).Single();
            Assert.Equal(10m.ToString("C2"), split.PatientBalance.Text);
            Assert.Equal(0m.ToString("C2"), split.InsuranceBalance.Text);
        });
        DataRow paid = Store.Copy("CLAIMTRANSACTIONS", Store.And(Store.Eq("PaymentID", paymentId), "ClaimTransactionTypeCode = 'PAY'")).Rows.Cast<DataRow>().Single();
        Assert.Equal(1, paid["ClaimID"]);
        Assert.Equal(30m, paid["Amount"]);
    }

    /// <summary>
    /// $10.00 of claim 1's balance made the patient's (its screen's partial transfer), then Thomas
    /// Reyes's $10.00 check received: ticking the line's box in the Apply tab's grid applies it,
    /// and the grid shows it as the line's payment and what is left of the patient's part; saved,
    /// the claim is paid $10.00 by it.
    /// </summary>
    [Fact]
    public void PatientPaymentIsAppliedByTickingTheLine()
    {
        int paymentId = 0;
        WithTasks(tasks =>
        {
            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(1, true));
            ClaimTests.Action(claim, "Transfer Partial Balance to Patient Responsibility");
            Type(ClaimTests.Shown<TextBox>(claim.Control, "_txtAdjustmentAmt"), "10.00");
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => ClaimTests.Shown<Button>(claim.Control, "_btnApply").PerformClick()));
            Save(claim, DialogResult.Yes);

            GenericTaskController payment = ReceivePayment(tasks);
            Fill(payment, "Patient", "Reyes", "Check", "CK-TICK-1", "10.00");
            DataGridView lines = Ui.All<DataGridView>(Named<Control>(payment.Control, "ServiceLinesExtendedGrid")).Single();
            DataGridViewRow line = lines.Rows.Cast<DataGridViewRow>().Single(r => 1.Equals(((DataRowView)r.DataBoundItem)["ClaimID"]));
            decimal owed = (decimal)line.Cells["PatRespAmount"].Value;
            // Clicked: the cell is made current, and the click on its box ticks it.
            lines.CurrentCell = line.Cells["Included"];
            typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(lines, new object[] { new DataGridViewCellEventArgs(lines.CurrentCell.ColumnIndex, line.Index) });
            Assert.Equal(10m, line.Cells["UnpostedPayment"].Value);
            // The responsibility the line showed is the screen's own reading of the claim's history.
            Assert.Equal(owed - 10m, line.Cells["PatRespAmount"].Value);
            Assert.Empty(Save(payment, DialogResult.No));
            paymentId = (int)StoredPayments().Single(p => (string)p["PaymentNumber"] == "CK-TICK-1")["PaymentID"];
        });
        DataRow paid = Store.Copy("CLAIMTRANSACTIONS", Store.Eq("PaymentID", paymentId)).Rows.Cast<DataRow>().Single();
        Assert.Equal(1, paid["ClaimID"]);
        Assert.Equal(10m, paid["Amount"]);
    }

    /// <summary>
    /// Claim 1's screen (a $40.00 balance billed to its plan), Action... "Transfer Partial Balance
    /// to Patient Responsibility" with $10.00: the screen shows $10.00 as the patient's balance.
    /// </summary>
    [Fact]
    public void PartialTransferToPatientResponsibility()
    {
        WithTasks(tasks =>
        {
            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(1, true));
            ClaimTests.Action(claim, "Transfer Partial Balance to Patient Responsibility");
            Type(ClaimTests.Shown<TextBox>(claim.Control, "_txtAdjustmentAmt"), "10.00");
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => ClaimTests.Shown<Button>(claim.Control, "_btnApply").PerformClick()));
            Assert.Equal(10m.ToString("C2"), Ui.All<Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.TransactionHistorySummary>(claim.Control).Single().PatientBalance.Text);
        });
    }

    /// <summary>
    /// Claim 1's screen, Action... "Adjustment" of $5.00 with the code the box shows (CO45):
    /// applied without picking the code again, the adjustment is stored with that code.
    /// </summary>
    [Fact]
    public void AdjustmentTakesTheCodeShown()
    {
        WithTasks(tasks =>
        {
            GenericTaskController claim = tasks.Start("Claim Detail", new SimpleDetailParameters(1, true));
            ClaimTests.Action(claim, "Adjustment");
            Assert.Equal("CO45 - Contractual write-off", ClaimTests.Shown<ComboBox>(claim.Control, "_combAdjustment").Text);
            Type(ClaimTests.Shown<TextBox>(claim.Control, "_txtAdjustmentAmt"), "5.00");
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => ClaimTests.Shown<Button>(claim.Control, "_btnApply").PerformClick()));
        });
        Assert.Contains(ClaimTests.StoredTransactions(1), t => (string)t["ClaimTransactionTypeCode"] == "ADJ" && 5m.Equals(t["Amount"]) && "CO45".Equals(t["AdjustmentCode"]));
    }

    /// <summary>
    /// An insurance check of $30.00 applied to claim 1 (a $125.00 charge): $115.00 typed as
    /// allowed and left, the Contract box works out the $10.00 the contract writes off; $30.00
    /// typed as paid and the payment saved: the claim is paid $30.00 and adjusted $10.00 with the
    /// payer's default adjustment code.
    /// </summary>
    [Fact]
    public void InsuranceEOBContractualAdjustmentIsPosted()
    {
        int paymentId = 0;
        WithTasks(tasks =>
        {
            GenericTaskController payment = ApplyToReyes(tasks, "EOB-30", "30.00");
            PluginTests.Type(Named<TextBox>(payment.Control, "AllowedTextbox"), "115.00");
            Assert.Equal("10.00", Named<TextBox>(payment.Control, "ContractAdjustmentText").Text);
            PluginTests.Type(Named<TextBox>(payment.Control, "PaidTextbox"), "30.00");
            Assert.Empty(Save(payment, DialogResult.Yes));
            paymentId = (int)StoredPayments().Single(p => (string)p["PaymentNumber"] == "EOB-30")["PaymentID"];
        });
        DataRow[] posted = Store.Copy("CLAIMTRANSACTIONS", Store.Eq("PaymentID", paymentId)).Rows.Cast<DataRow>().ToArray();
        Assert.Equal(30m, posted.Single(t => (string)t["ClaimTransactionTypeCode"] == "PAY")["Amount"]);
        DataRow adjusted = posted.Single(t => (string)t["ClaimTransactionTypeCode"] == "ADJ");
        Assert.Equal("CO45", adjusted["AdjustmentCode"]);
        Assert.Equal(10m, adjusted["Amount"]);
    }
}
