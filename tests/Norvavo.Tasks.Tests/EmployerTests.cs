/*
 * Drives the employer browser and employer detail screens through their own controls, as a user
 * would, and then checks the outcome against what the employer broker stores. Each test signs in,
 * opens an EmployersArea inside a disposable Tasks scope and starts the browser by its task name.
 * The helpers search and select rows by name, fill the detail screen's general fields and read
 * stored summaries back. The create, edit and delete tests change the broker's employer data, so
 * each one checks only the names it wrote itself.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Employers;
using Norvavo.Superbill.Windows.Tasks.Employers.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Xunit;

/// <summary>
/// The employer list and its detail screen, started through the employers area as the menus do.
/// </summary>
public class EmployerTests
{
    public EmployerTests()
    {
        // xUnit builds a new instance for every test, so sign-in runs again before each one.
        Session.SignIn();
    }

    /// <summary>
    /// Returns the rows the grid shows after a name search.
    /// </summary>
    private static DataRowView[] Find(GenericTaskController browser, string name)
    {
        AdvancedBrowserControl screen = (AdvancedBrowserControl)browser.Control;
        // The initial listing is read before the query is entered, so the rows returned below come
        // from the search.
        Tasks.Rows(browser);
        screen.FindControl.Set(EmployerSearchQueryDomain.EmployerName.ToString(), name);
        // This overload of Tasks.Rows runs the click and returns the rows read after it.
        return Tasks.Rows(browser, () => Ui.Find<Button>(screen.FindControl, "&Find Now").PerformClick());
    }

    /// <summary>
    /// The name search matches part of a name ("Prairie" finds a longer name), so the first row is
    /// asserted to be exactly the requested name.
    /// </summary>
    private static void Select(GenericTaskController browser, string name)
    {
        DataRowView[] rows = Find(browser, name);
        ((AdvancedBrowserControl)browser.Control).Grid.SelectedIndex = 0;
        Assert.Equal(name, rows[0]["EmployerName"]);
    }

    private static EmployerDetailTaskController Detail(Tasks tasks)
    {
        // Whichever screen New..., Open... or the Employer Detail task opens becomes the manager's
        // current task, and IsType fails the test unless it is the detail controller.
        return Assert.IsType<EmployerDetailTaskController>(tasks.Manager.CurrentTask.Task);
    }

    private static void Type(EmployerDetailTaskController detail, string name)
    {
        // Every save in these tests goes through this helper, so the address is always complete
        // and only the name varies. An empty name is what makes SaveWithoutNameIsRefused fail
        // validation.
        EmployerDetailGeneral fields = Ui.All<EmployerDetailGeneral>(detail.Control).First();
        fields.EmployerName.Text = name;
        fields.Address.AddressStreetLine1 = "12 Mill Road";
        fields.Address.AddressCity = "Springfield";
        fields.Address.AddressState = "IL";
        fields.Address.AddressZipCode = "62704-1234";
        Ui.Validate(fields);
    }

    private static QueryServiceResponse Stored(string name)
    {
        // Reads straight from the broker rather than the screen, matching on the employer name and
        // returning at most 20 rows.
        return BrokerFactory.GetEmployerBroker().GetEmployerSummary(new SearchCriteria { Query = name, QueryDomain = "EmployerName", MaxRecords = 20 });
    }

    [Fact]
    public void BrowseAndSearch()
    {
        using (var tasks = new Tasks(new EmployersArea()))
        {
            GenericTaskController browser = tasks.Start("Employer Browser");
            Assert.Equal("Find Employer", browser.Title);
            // The Address column joins street, city and state with commas and puts two spaces
            // before the ZIP code, so the whole composed string is compared.
            Assert.Contains(Tasks.Rows(browser), r => (string)r["EmployerName"] == "Springfield Tool & Die"
                && (string)r["Address"] == "2200 Industrial Parkway, Springfield, IL  62702");

            DataRowView[] found = Find(browser, "Prairie");
            // Single proves the search narrowed the list to one employer.
            Assert.Equal("Prairie State Bank", Assert.Single(found)["EmployerName"]);
        }
    }

    [Fact]
    public void AddEmployer()
    {
        using (var tasks = new Tasks(new EmployersArea()))
        {
            GenericTaskController browser = tasks.Start("Employer Browser");
            Tasks.Rows(browser);
            Ui.Find<Button>(browser.Control, "New...").PerformClick();
            EmployerDetailTaskController detail = Detail(tasks);
            Assert.Equal("New Employer", detail.Title);

            Type(detail, "Capital City Cannery");
            Ui.Find<Button>(detail.Control, "Save").PerformClick();

            // A closed screen means Save passed validation and finished.
            Assert.True(detail.IsClosed);
            DataRow saved = Assert.Single(Stored("Capital City Cannery").Data.Tables[0].Rows.Cast<DataRow>());
            // A positive EmployerID shows the broker gave the new row a key.
            Assert.True((int)saved["EmployerID"] > 0);
            // The hyphen typed into the ZIP+4 code is dropped, so storage holds nine digits.
            Assert.Equal("627041234", saved["ZipCode"]);
            // The browser's list is refreshed after the save and includes the new name.
            Assert.Contains(Tasks.Rows(browser), r => (string)r["EmployerName"] == "Capital City Cannery");
        }
    }

    [Fact]
    public void EditEmployer()
    {
        using (var tasks = new Tasks(new EmployersArea()))
        {
            GenericTaskController browser = tasks.Start("Employer Browser");
            Select(browser, "Lincoln County Schools");
            Ui.Find<Button>(browser.Control, "Open...").PerformClick();
            EmployerDetailTaskController detail = Detail(tasks);
            // The edit title is formed as "Edit Employer - name (ID)". ID 3 is also the key the
            // final check reads by.
            Assert.Equal("Edit Employer - Lincoln County Schools (3)", detail.Title);

            Type(detail, "Lincoln County School District");
            Ui.Find<Button>(detail.Control, "Save").PerformClick();

            Assert.True(detail.IsClosed);
            // The employer is read back by ID rather than by name, because the name has just
            // changed.
            Assert.Equal("Lincoln County School District", BrokerFactory.GetEmployerBroker().GetEmployerDetail(3).Data.Tables["EMPLOYER"].Rows[0]["EmployerName"]);
        }
    }

    [Fact]
    public void DeleteEmployer()
    {
        // The employer is stored through the broker before the area opens, so the browser can find
        // it.
        BrokerFactory.GetEmployerBroker().UpdateEmployerDetail(NewEmployer("Old Mill Bakery"));
        using (var tasks = new Tasks(new EmployersArea()))
        {
            GenericTaskController browser = tasks.Start("Employer Browser");
            Select(browser, "Old Mill Bakery");

            // The Delete confirmation is answered Yes. The dialogs that were shown come back as a
            // list.
            var asked = Dialogs.Answer(DialogResult.Yes, () => Ui.Find<Button>(browser.Control, "Delete").PerformClick());

            Assert.Single(asked);
            // Zero stored rows shows the delete reached the broker, not just the grid.
            Assert.Equal(0, Stored("Old Mill Bakery").Data.Tables[0].Rows.Count);
            Assert.DoesNotContain(Tasks.Rows(browser), r => (string)r["EmployerName"] == "Old Mill Bakery");
        }
    }

    /// <summary>A name is required: the screen says so, stays open and stores nothing; closed then, it tells its caller nothing was saved.</summary>
    [Fact]
    public void SaveWithoutNameIsRefused()
    {
        using (var tasks = new Tasks(new EmployersArea()))
        {
            tasks.Start("Employer Detail", new SimpleDetailParameters(-1, false));
            EmployerDetailTaskController detail = Detail(tasks);
            bool? saved = null;
            // saved stays null unless Result is raised. Assert.False on a null bool? fails, so the
            // last check fails both on a reported success and on a missing result.
            detail.Result += (sender, e) => saved = e.ResultObject.Success;
            Type(detail, "");
            Ui.Find<Button>(detail.Control, "Save").PerformClick();

            Assert.False(detail.IsClosed);
            // The validation text appears in the control's ErrorMessage rather than in a dialog.
            Assert.Contains("Please provide the name of the employer.", ((EmployerDetailControl)detail.Control).ErrorMessage);
            detail.Close();
            Assert.False(saved);
        }
    }

    private static DataSet NewEmployer(string name)
    {
        // BlankData supplies an EMPLOYER table with the broker's schema. Only the name is set, and
        // the other columns keep the table's defaults.
        DataSet data = BrokerFactory.GetEmployerBroker().CreateEmployerDetail().BlankData;
        DataTable table = data.Tables["EMPLOYER"];
        DataRow row = table.NewRow();
        row["EmployerName"] = name;
        table.Rows.Add(row);
        return data;
    }
}
