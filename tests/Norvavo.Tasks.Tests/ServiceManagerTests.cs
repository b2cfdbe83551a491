/*
 * Drives the service manager's Windows Forms screens end to end. Each test opens a task area,
 * finds browsers and detail screens through the helpers imported statically from AdminTests, types
 * into named fields and presses buttons. It then checks the outcome on screen and again through
 * BrokerFactory, so that a screen which closes without storing anything still fails. The customer
 * and clearinghouse areas are used alone or together, depending on which screens a test needs.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse;
using Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Xunit;
using static AdminTests;

/// <summary>
/// The service manager's screens (customers, subscription editions, clearinghouse connections and
/// electronic payers), started through their areas, over the broker stand-in.
/// </summary>
public class ServiceManagerTests
{
    public ServiceManagerTests()
    {
        // xUnit builds a new instance for every test, so each test signs in before it opens any
        // task.
        Session.SignIn();
    }

    [Fact]
    public void Customers()
    {
        using (var tasks = new Tasks(new CustomerArea()))
        {
            GenericTaskController browser = Open(tasks, "Customer Browser");
            // The later "Open..." acts on whatever row this selection leaves chosen in the
            // browser.
            Select(browser, "CompanyName", "Lakeside", "CompanyName");
            Assert.Empty(Press(browser.Control, "Open..."));
            // Current returns the task now in front, which is the detail screen opened by the
            // press before it.
            GenericTaskController detail = Current(tasks);
            // The title carries the customer's ID, 1, and the broker read further down uses that
            // same ID.
            Assert.Equal("Edit Customer - Lakeside Family Practice(1)", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.Notes"), "Pays by card on the 5th");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);
            // Reading Notes back through the broker proves the edit was stored, not only that the
            // screen closed.
            Assert.Equal("Pays by card on the 5th", BrokerFactory.GetCustomerBroker().GetCustomerDetail(1).Data.Tables["CustomerTable"].Rows[0]["Notes"]);

            Assert.Empty(Press(browser.Control, "New..."));
            detail = Current(tasks);
            Assert.Equal("New Customer", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.CustomerName"), "Maple Grove Clinic");
            Type(Field<EmailControl>(detail.Control, "_general.ContactEmail"), "office@maplegrove.test");
            // The Account tab is selected first, so the type combo box is on the page in view
            // before the test types into it.
            TabControl tabs = Ui.All<TabControl>(detail.Control).First();
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == "Account");
            Type(Field<ComboBox>(detail.Control, "_account.TypeComboBox"), "C");
            // The test takes an empty result from Press as a save that showed no message, and a
            // single string as the one message shown.
            string created = Assert.Single(Press(detail.Control, "Save"));
            Assert.Contains("The customer database has been created.", created);
            Assert.True(detail.IsClosed);
            // The new customer's ID is only known by finding it in the browser, and the message
            // saved from the earlier press must name that same ID.
            DataRow customer = Select(browser, "CompanyName", "Maple Grove", "CompanyName").Row;
            Assert.Contains("The CustomerID is: " + customer["CustomerID"], created);
        }
    }

    [Fact]
    public void SubscriptionEditionsAreTheVendors()
    {
        using (var tasks = new Tasks(new CustomerArea()))
        {
            GenericTaskController browser = Open(tasks, "Subscription Edition Browser");
            Select(browser, "EditionTypeCaption", "Standard", "EditionTypeCaption");
            Assert.Empty(Press(browser.Control, "Open..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("Edit Subscription Edition - Standard (1)", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.Description"), "Practice management, one practice");

            // What an edition includes is a subscription record: the server keeps it as it is.
            string refused = Assert.Single(Press(detail.Control, "Save"));
            Assert.Contains("this server does not change them", refused);
            // A refused save leaves the detail open.
            Assert.False(detail.IsClosed);
            // The stored description still differs from the one just typed, so nothing was
            // written.
            Assert.Equal("Practice management for one practice", BrokerFactory.GetProductBroker().GetSubscriptionEditionDetail(1).Data.Tables["EditionType"].Rows[0]["Description"]);
        }
    }

    [Fact]
    public void ClearinghouseConnections()
    {
        using (var tasks = new Tasks(new ClearinghouseArea()))
        {
            GenericTaskController browser = Open(tasks, "Clearinghouse Connection Browser");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New Clearinghouse Connection", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.ClearinghouseConnectionName"), "Heartland EDI");
            Type(Field<TextBox>(detail.Control, "_general.SubmitterName"), "Lakeside Billing");
            Type(Field<TextBox>(detail.Control, "_general.SubmitterEtin"), "LKS001");
            Type(Field<TextBox>(detail.Control, "_general.txtSubmitterContactName"), "Dana Miller");
            Type(Field<TextBox>(detail.Control, "_general.SubmitterContactPhone"), "2175550100");
            Type(Field<TextBox>(detail.Control, "_general.ReceiverName"), "Heartland EDI Services");
            Type(Field<TextBox>(detail.Control, "_general.ReceiverEtin"), "HRT900");
            Type(Field<TextBox>(detail.Control, "_general.txtClaimLogin"), "lakeside");
            Type(Field<TextBox>(detail.Control, "_general.txtClaimPassword"), "transmit-2024");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            // The saved connection is found again by its name, and the ETIN check shows that the
            // typed fields reached storage.
            DataRow connection = Select(browser, "ClearinghouseConnectionName", "Heartland", "ClearinghouseConnectionName").Row;
            Assert.Equal("LKS001", connection["SubmitterEtin"]);
            Assert.Empty(Press(browser.Control, "Open..."));
            detail = Current(tasks);
            // Unlike the customer title, this title shows only the connection's ID, without its
            // name.
            Assert.Equal("Edit Clearinghouse Connection (" + connection["ClearinghouseConnectionID"] + ")", detail.Title);
        }
    }

    [Fact]
    public void ElectronicPayers()
    {
        using (var tasks = new Tasks(new ClearinghouseArea()))
        {
            GenericTaskController browser = Open(tasks, "Clearinghouse Payer Browser");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New Electronic Payer Connection", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.PayerName"), "Prairie Farm Mutual");
            Type(Field<TextBox>(detail.Control, "_general.TransmittedName"), "PRAIRIE FARM MUTUAL");
            Type(Field<TextBox>(detail.Control, "_general.PayerNumber"), "PFM01");
            ComboBox clearinghouse = Field<ComboBox>(detail.Control, "_general.ClearinghouseComboBox");
            // Index 0 chooses the first clearinghouse listed, whatever it is.
            clearinghouse.SelectedIndex = 0;
            // Type is called with null once the index is set, and the combo box's SelectedValue is
            // read later as the expected ID.
            Type(clearinghouse, null);
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            DataRow payer = Select(browser, "PayerNumber", "PFM01", "PayerNumber").Row;
            Assert.Equal("Prairie Farm Mutual", payer["Name"]);
            // The closed screen's combo box still holds the ID chosen earlier, and the stored
            // payer must refer to that clearinghouse.
            Assert.Equal(clearinghouse.SelectedValue, payer["ClearinghouseID"]);
        }
    }

    [Fact]
    public void ClearinghouseHome()
    {
        using (var tasks = new Tasks(new ClearinghouseArea()))
        {
            GenericTaskController home = Open(tasks, "Clearinghouse Home Task");
            // The sections must appear in exactly this order, payers first.
            Assert.Equal(new[] { "Electronic Payer Connections", "Clearinghouse Connections" }, Sections(home));
            // section:2 leads to the connection browser, which is second in the order asserted
            // above.
            Assert.True(Click(home.Control, "section:2"));
            Assert.IsType<ClearinghouseConnectionBrowserTask>(Current(tasks));
        }
    }

    /// <summary>
    /// A new customer needs a company name, a type and a contact e-mail address; a clearinghouse
    /// connection needs its submitter and receiver. Nothing is stored until they are given.
    /// </summary>
    [Fact]
    public void RequiredFields()
    {
        // Both areas are given because this test opens a customer detail and a clearinghouse
        // connection detail.
        using (var tasks = new Tasks(new CustomerArea(), new ClearinghouseArea()))
        {
            // The count before and after relies on the summary returning every customer within its
            // limit of 100 records.
            int customers = BrokerFactory.GetCustomerBroker().GetCustomerSummary(new SearchCriteria { MaxRecords = 100 }).Data.Tables[0].Rows.Count;
            // The customer detail is opened directly, without going through a browser row.
            GenericTaskController customer = Open(tasks, "Customer Detail", new SimpleDetailParameters(-1, false));
            Type(Field<TextBox>(customer.Control, "_general.CustomerName"), "Riverside Therapy");
            Type(Field<EmailControl>(customer.Control, "_general.ContactEmail"), "front desk at riverside");
            // On this screen the errors go to the _message label instead of being returned by
            // Press, and the screen stays open.
            Assert.Empty(Press(customer.Control, "Save"));
            Assert.False(customer.IsClosed);
            // Each error ends with a newline and the type comes before the e-mail. The name was
            // typed, so no line about it appears.
            Assert.Equal("Customer Type needs to be selected on Account tab.\nContact email address needs to be filled out on the General tab, in the format xxx@yyy.zzz.\n",
                Field<Label>(customer.Control, "_message").Text);
            Assert.Equal(customers, BrokerFactory.GetCustomerBroker().GetCustomerSummary(new SearchCriteria { MaxRecords = 100 }).Data.Tables[0].Rows.Count);

            // The connection detail reports its errors differently, as one string returned by
            // Press.
            GenericTaskController connection = Open(tasks, "Clearinghouse Connection Detail", new SimpleDetailParameters(-1, false));
            Type(Field<TextBox>(connection.Control, "_general.ClearinghouseConnectionName"), "Valley EDI");
            string shown = Assert.Single(Press(connection.Control, "Save"));
            Assert.Contains("Submitter Name needs to be filled out.", shown);
            Assert.Contains("Receiver ETIN needs to be filled out.", shown);
            // The connection name was given, so it is not among the fields reported.
            Assert.DoesNotContain("Clearinghouse Connection Name", shown);
            Assert.False(connection.IsClosed);
        }
    }
}
