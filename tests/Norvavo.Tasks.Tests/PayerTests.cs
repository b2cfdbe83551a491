using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Admin.Payers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Xunit;

/// <summary>
/// The payers' tasks (insurance companies and their plans), started through the payers area as
/// the practice's menus start them, over the stand-in's seeded payers (Prairie Health Mutual with
/// its PPO and HMO plans, Great Lakes Casualty with its auto plan).
/// </summary>
public class PayerTests
{
    public PayerTests()
    {
        ClaimsFixture.Open();
    }

    private static Tasks PayerTasks()
    {
        return new Tasks(new PayersArea { PracticeID = Session.PracticeId });
    }

    private static DataRow StoredCompany(int id)
    {
        return BrokerFactory.GetInsurancePlanBroker().GetInsuranceCompanyDetail(id).Data.Tables["INSURANCECOMPANY"].Rows[0];
    }

    private static DataRow StoredPlan(int id)
    {
        return BrokerFactory.GetInsurancePlanBroker().GetInsurancePlanDetail(id).Data.Tables["INSURANCEPLAN"].Rows[0];
    }

    /// <summary>The text box showing the value, as a user finds the field.</summary>
    private static TextBox Field(GenericTaskController task, string value)
    {
        return Ui.All<TextBox>(task.Control).Single(t => t.Visible && t.Text == value);
    }

    /// <summary>Writes what was typed into the records, as leaving each field does.</summary>
    private static void Leave(Control root)
    {
        foreach (Binding binding in root.DataBindings)
            binding.WriteValue();
        foreach (Control child in root.Controls)
            Leave(child);
    }

    private static void Save(GenericTaskController task)
    {
        Leave(task.Control);
        Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Ui.Find<SaveButton>(task.Control, "Save").PerformClick()));
    }

    /// <summary>
    /// An insurance company is found in the browser, opened and changed; the change is stored.
    /// </summary>
    [Fact]
    public void EditInsuranceCompany()
    {
        using (Tasks tasks = PayerTasks())
        {
            GenericTaskController browser = tasks.Start("Insurance Company Browser");
            Assert.Contains(Tasks.Rows(browser), r => (string)r["InsuranceCompanyName"] == "Great Lakes Casualty");

            GenericTaskController detail = tasks.Start("Insurance Company Detail", new SimpleDetailParameters(2, true));
            Assert.Equal("Edit Insurance Company - Great Lakes Casualty (2)", detail.Title);
            Field(detail, "Auto and workers' compensation claims").Text = "Auto, workers' compensation and liability claims";
            Save(detail);

            Assert.True(detail.IsClosed);
            Assert.Equal("Auto, workers' compensation and liability claims", StoredCompany(2)["Notes"]);
        }
    }

    /// <summary>
    /// New in the company browser opens the company detail for a new company.
    /// </summary>
    [Fact]
    public void NewInTheInsuranceCompanyBrowserOpensTheCompanyDetail()
    {
        using (Tasks tasks = PayerTasks())
        {
            GenericTaskController browser = tasks.Start("Insurance Company Browser");
            Ui.Find<Button>(browser.Control, "New...").PerformClick();

            GenericTaskController detail = Assert.IsType<Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanyDetailTask>(tasks.Manager.CurrentTask.Task);
            Dialogs.Answer(DialogResult.Yes, () => detail.Close());
        }
    }

    /// <summary>
    /// A plan is opened and changed; the change is stored.
    /// </summary>
    [Fact]
    public void EditInsurancePlan()
    {
        using (Tasks tasks = PayerTasks())
        {
            GenericTaskController browser = tasks.Start("Insurance Plan Browser");
            Assert.Contains(Tasks.Rows(browser), r => (string)r["PlanName"] == "Great Lakes Casualty Auto");

            GenericTaskController detail = tasks.Start("Insurance Plan Detail", new SimpleDetailParameters(3, true));
            Field(detail, "Great Lakes Casualty Auto").Text = "Great Lakes Casualty Auto and Liability";
            Save(detail);

            Assert.True(detail.IsClosed);
            Assert.Equal("Great Lakes Casualty Auto and Liability", StoredPlan(3)["PlanName"]);
        }
    }

    /// <summary>
    /// A company needs a name: saving without one is refused, the screen says so and nothing is
    /// stored.
    /// </summary>
    [Fact]
    public void InsuranceCompanyWithoutNameIsRefused()
    {
        using (Tasks tasks = PayerTasks())
        {
            GenericTaskController detail = tasks.Start("Insurance Company Detail", new SimpleDetailParameters(1, true));
            Field(detail, "Prairie Health Mutual").Text = "";
            Save(detail);

            Assert.False(detail.IsClosed);
            Assert.Contains("Please provide an insurance company name.", Ui.All<Control>(detail.Control).Select(c => c.Text.Trim()));
            Assert.Equal("Prairie Health Mutual", StoredCompany(1)["InsuranceCompanyName"]);
            Dialogs.Answer(DialogResult.Yes, () => detail.Close());
        }
    }

    /// <summary>
    /// A company with plans cannot be removed: the screen says why and it stays.
    /// </summary>
    [Fact]
    public void InsuranceCompanyInUseIsNotDeleted()
    {
        using (Tasks tasks = PayerTasks())
        {
            GenericTaskController detail = tasks.Start("Insurance Company Detail", new SimpleDetailParameters(1, true));
            var asked = ClaimsFixture.Answer(DialogResult.Yes, () => Ui.Find<Button>(detail.Control, "Delete").PerformClick());
            // Under the application's name as its caption (empty until the start has set it).
            Assert.EndsWith(": You cannot remove Prairie Health Mutual because there are other records associated with this insurance company.", Assert.Single(asked));
            Assert.Equal("Prairie Health Mutual", StoredCompany(1)["InsuranceCompanyName"]);
            Dialogs.Answer(DialogResult.Yes, () => detail.Close());
        }
    }
}
