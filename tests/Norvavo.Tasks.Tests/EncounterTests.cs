using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Xunit;

/// <summary>
/// The encounter screen (the encounters area's "Encounter Detail" task), started in the seeded
/// practice as the program opens it (PracticeSection) with the parameters its callers pass: a new
/// encounter from a patient's screen or the Encounters menu, a stored one from the encounter
/// browser. Charges are entered in the charge grid (the procedure picked from its cell's list or
/// its code typed there, then an ICD-10 diagnosis pointer). Seeds: encounters 1 and 2 approved, 4
/// a draft (3, also a draft, is the claim tests').
/// </summary>
public class EncounterTests
{
    public EncounterTests()
    {
        Session.SignIn();
    }

    /// <summary>A new encounter for the patient, as the patient screen's "New Encounter" opens it.</summary>
    private static EncounterDetailTaskController NewEncounter(int patientId)
    {
        var parameters = new GeneralParameters("EncounterCommand", EncounterCommand.CreateFromPatient, true);
        parameters.Add("PatientID", patientId);
        return Assert.IsType<EncounterDetailTaskController>(PracticeSection.Start("Encounter Detail", parameters));
    }

    /// <summary>A stored encounter, as the encounter browser opens it.</summary>
    private static EncounterDetailTaskController StoredEncounter(int encounterId)
    {
        var parameters = new GeneralParameters("EncounterCommand", EncounterCommand.Edit, true);
        parameters.Add("EncounterID", encounterId, true);
        parameters.Add("EncounterGuid", BrokerFactory.GetEncounterBroker().GetEncounterGuidFromEncounterID(encounterId).Data.Tables[0].Rows[0][0], true);
        return Assert.IsType<EncounterDetailTaskController>(PracticeSection.Start("Encounter Detail", parameters));
    }

    private static EncounterDetailControl Screen(GenericTaskController task)
    {
        return (EncounterDetailControl)task.Control;
    }

    private static GridView ChargeGrid(GenericTaskController task)
    {
        EncounterChargesControl charges = Ui.All<EncounterChargesControl>(task.Control).First();
        return (GridView)Ui.All<DevExpress.XtraGrid.GridControl>(charges).First().MainView;
    }

    /// <summary>
    /// Adds a charge line as the grid's user does, in the line below the last charge: its procedure
    /// cell entered, the procedure picked from the list of its editor (an ID) or its code typed
    /// there (a string), and the cell left for the first diagnosis pointer of the ICD-10 screen,
    /// once the line shows its fee (and the grid a line per charge, then the new-row line); that
    /// pointer then typed (unless null).
    /// </summary>
    private static void AddCharge(GenericTaskController task, object procedure, int? icd10DiagnosisId)
    {
        GridView grid = ChargeGrid(task);
        DataGridView cells = Ui.All<DataGridView>(grid.GridControl).Single();
        ComboBox editor = OpenEditor(grid, grid.DataRowCount, "ProcedureCodeDictionaryID");
        if (procedure is string)
        {
            foreach (char key in (string)procedure)
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { new KeyPressEventArgs(key) });
        }
        else
            editor.SelectedValue = procedure;
        grid.FocusedColumn = grid.Columns["EncounterDiagnosisID5"];
        Ui.WaitFor(() => grid.GetRowCellValue(grid.FocusedRowHandle, "ServiceChargeAmount") is decimal
            && (decimal)grid.GetRowCellValue(grid.FocusedRowHandle, "ServiceChargeAmount") > 0 && cells.Rows.Count == grid.DataRowCount + 1);
        if (icd10DiagnosisId != null)
            grid.SetFocusedValue(icd10DiagnosisId.Value);
        grid.UpdateCurrentRow();
    }

    /// <summary>Opens the editor of a line's lookup cell, as a click on the cell does.</summary>
    private static ComboBox OpenEditor(GridView grid, int row, string field)
    {
        DataGridView cells = Ui.All<DataGridView>(grid.GridControl).Single();
        cells.CurrentCell = cells.Rows[row].Cells[grid.Columns[field].VisibleIndex];
        cells.BeginEdit(true);
        return (ComboBox)cells.EditingControl;
    }

    private static void Type(GridView grid, string field, object value)
    {
        grid.FocusedColumn = grid.Columns[field];
        grid.SetFocusedValue(value);
    }

    /// <summary>Presses the screen's button; answers OK to whatever it asks, and returns the questions.</summary>
    private static List<string> Press(GenericTaskController task, string button)
    {
        Button found = Ui.All<Button>(task.Control).Single(b => b.Text == button && b.Visible);
        return ClaimsFixture.Answer(DialogResult.OK, () => found.PerformClick());
    }

    private static DataRow[] StoredEncounters(int patientId)
    {
        return BrokerFactory.GetEncounterBroker().GetEncounterSummary(Session.PracticeId, EncounterStatus.All,
            new SearchCriteria { MaxRecords = 100, QueryDomain = "PatientID", Query = patientId.ToString() }, "", "").Data.Tables[0].Rows.Cast<DataRow>().ToArray();
    }

    private static DataSet StoredDetail(int encounterId)
    {
        return BrokerFactory.GetEncounterBroker().GetEncounterDetail(encounterId).Data;
    }

    private static DataRow[] Claims(int encounterId)
    {
        return BrokerFactory.GetClaimBroker().GetClaimSummary(Session.PracticeId, "All", new SearchCriteria { MaxRecords = 10, QueryDomain = "EncounterID", Query = encounterId.ToString() }, "", "")
            .Data.Tables[0].Rows.Cast<DataRow>().ToArray();
    }

    /// <summary>
    /// A new encounter with two charges (99213 typed, 85025 picked, shown by their codes, their
    /// fees from the case's contract) pointing at a diagnosis (I10) is saved as a draft; the screen
    /// then opens the next new encounter, and the encounter browser left open lists it.
    /// </summary>
    [Fact]
    public void AddEncounterWithChargeAndDiagnosis()
    {
        EncounterDetailTaskController task = NewEncounter(1);
        PracticeSection.Open().SwitchTo(new TaskRequest("Encounter Browser", new GeneralParameters("DefaultTab", (int)EncounterFilter.All, true)));
        GenericTaskController browser = PracticeSection.Open().CurrentTask.Task;
        PracticeSection.Show(browser);
        int before = AdminTests.Rows(browser).Length;
        PagingGrid browserGrid = Ui.All<PagingGrid>(browser.Control).First();
        Func<DataView> listed = () => browserGrid.DataSource as DataView ?? ((DataTable)browserGrid.DataSource).DefaultView;
        Assert.Equal("New Encounter - Reyes, Thomas J (1)", task.Title);
        AddCharge(task, "99213", 1);
        AddCharge(task, 4, 1);
        GridView grid = ChargeGrid(task);
        Assert.StartsWith("99213", (string)Ui.All<DataGridView>(grid.GridControl).Single().Rows[0].Cells[grid.Columns["ProcedureCodeDictionaryID"].VisibleIndex].FormattedValue);
        Assert.Empty(Press(task, "Save"));
        Assert.True(task.IsClosed, Screen(task).ErrorMessage);
        Assert.Equal("New Encounter", PracticeSection.Open().CurrentTask.Task.Title);

        DataRow stored = StoredEncounters(1).Single(e => ((DateTime)e["ServiceDate"]).Date == DateTime.Today);
        Assert.Equal("Draft", stored["Status"]);
        DataRow[] lines = StoredDetail((int)stored["EncounterID"]).Tables["ENCOUNTERPROCEDURES"].Rows.Cast<DataRow>().OrderBy(l => l["EncounterProcedureID"]).ToArray();
        Assert.Equal(new[] { 1, 4 }, lines.Select(l => (int)l["ProcedureCodeDictionaryID"]));
        Assert.Equal(new[] { 110.00m, 28.00m }, lines.Select(l => (decimal)l["ServiceChargeAmount"]));
        Assert.All(lines, l => Assert.Equal(1, l["EncounterDiagnosisID5"]));
        Ui.WaitFor(() => listed().Count == before + 1);
        Assert.Contains(listed().Cast<DataRowView>(), r => r["EncounterID"].Equals(stored["EncounterID"]));
        browser.Close();
    }

    /// <summary>
    /// A new encounter as the Encounters menu opens it, its patient typed by ID: a Save without a
    /// charge is refused, then the service date typed in From Date is taken and shown as a date
    /// while the through and post dates filled in for the patient stay (the first, empty
    /// encounter's rows no longer bound to the fields); with a charge it is saved with that date.
    /// </summary>
    [Fact]
    public void TypedServiceDateAfterRefusedSave()
    {
        EncounterDetailTaskController task = Assert.IsType<EncounterDetailTaskController>(
            PracticeSection.Start("Encounter Detail", new GeneralParameters("EncounterCommand", EncounterCommand.Create, true)));
        EncounterDetailControl screen = Screen(task);
        PluginTests.Type(Ui.All<TextBox>(AdminTests.Field<Control>(screen, "_generalView.PatientEdit")).First(), "3");
        Assert.Equal("New Encounter - Lindqvist, Leo (3)", task.Title);
        Assert.Empty(Press(task, "Save"));
        Assert.Contains("Please add at least one procedure", screen.ErrorMessage);

        string today = DateTime.Today.ToString("d"), serviceDate = DateTime.Today.AddDays(-4).ToString("d");
        PluginTests.Type(AdminTests.Field<Control>(screen, "_generalView.DateOfServiceEdit"), serviceDate);
        Assert.Equal(serviceDate, AdminTests.Field<Control>(screen, "_generalView.DateOfServiceEdit").Text);
        Assert.Equal(today, AdminTests.Field<Control>(screen, "_generalView.edtDateOfServiceToEdit").Text);
        Assert.Equal(today, AdminTests.Field<Control>(screen, "_generalView.edtPostDate1").Text);
        AddCharge(task, 1, 1);
        Assert.Empty(Press(task, "Save"));
        Assert.True(task.IsClosed, screen.ErrorMessage);
        Assert.Single(StoredEncounters(3), e => ((DateTime)e["ServiceDate"]).Date == DateTime.Today.AddDays(-4));
    }

    /// <summary>
    /// A new encounter as the Encounters menu opens it, its fields left untouched (validated, as
    /// clicking Cancel does), is closed by Cancel without a question.
    /// </summary>
    [Fact]
    public void UntouchedNewEncounterClosesWithoutAsking()
    {
        EncounterDetailTaskController task = Assert.IsType<EncounterDetailTaskController>(
            PracticeSection.Start("Encounter Detail", new GeneralParameters("EncounterCommand", EncounterCommand.Create, true)));
        Ui.Validate(task.Control);
        Button cancel = Ui.All<Button>(task.Control).Single(b => b.Text == "Cancel" && b.Visible);
        Assert.Empty(ClaimsFixture.Answer(DialogResult.Yes, () => cancel.PerformClick()));
        Assert.True(task.IsClosed);
    }

    /// <summary>
    /// A stored draft opens with its charge; a changed unit count and a second charge are saved
    /// to it.
    /// </summary>
    [Fact]
    public void EditStoredEncounter()
    {
        EncounterDetailTaskController task = StoredEncounter(4);
        Assert.Equal("Edit Encounter (4) - Lindqvist, Grace (2)", task.Title);
        GridView grid = ChargeGrid(task);
        Assert.Equal(1, grid.DataRowCount);
        grid.FocusedRowHandle = 0;
        Type(grid, "ServiceUnitCount", 2m);
        grid.UpdateCurrentRow();
        AddCharge(task, 4, 3);
        Assert.Empty(Press(task, "Save"));
        Assert.True(task.IsClosed, Screen(task).ErrorMessage);

        DataRow[] lines = StoredDetail(4).Tables["ENCOUNTERPROCEDURES"].Rows.Cast<DataRow>().OrderBy(l => l["EncounterProcedureID"]).ToArray();
        Assert.Equal(2, lines.Length);
        Assert.Equal(2m, lines[0]["ServiceUnitCount"]);
        Assert.Equal(4, lines[1]["ProcedureCodeDictionaryID"]);
        Assert.Equal(3, lines[1]["EncounterDiagnosisID5"]);
    }

    /// <summary>
    /// A stored draft's first diagnosis pointer picked in its cell's editor (J06.9 for E11.9) is
    /// saved; the second pointer's editor, opened next and left without a pick, leaves it empty.
    /// </summary>
    [Fact]
    public void ChangedDiagnosisPointerOfStoredDraftIsSaved()
    {
        EncounterDetailTaskController task = StoredEncounter(4);
        GridView grid = ChargeGrid(task);
        OpenEditor(grid, 0, "EncounterDiagnosisID5").SelectedValue = 3;
        OpenEditor(grid, 0, "EncounterDiagnosisID6");
        grid.FocusedColumn = grid.Columns["ServiceUnitCount"];
        grid.UpdateCurrentRow();
        Assert.Empty(Press(task, "Save"));
        Assert.True(task.IsClosed, Screen(task).ErrorMessage);

        DataRow line = StoredDetail(4).Tables["ENCOUNTERPROCEDURES"].Rows.Cast<DataRow>().OrderBy(l => l["EncounterProcedureID"]).First();
        Assert.Equal(3, line["EncounterDiagnosisID5"]);
        Assert.Equal(DBNull.Value, line["EncounterDiagnosisID6"]);
    }

    /// <summary>
    /// Refresh All Fees (the charge grid's menu) puts every charge's fee back from the case's
    /// contract, the last line's too: fees typed over on both lines are replaced.
    /// </summary>
    [Fact]
    public void RefreshAllFeesResetsEveryLine()
    {
        EncounterDetailTaskController task = NewEncounter(3);
        AddCharge(task, 1, null);
        AddCharge(task, 4, null);
        GridView grid = ChargeGrid(task);
        for (int line = 0; line < 2; line++)
        {
            grid.FocusedRowHandle = line;
            Type(grid, "ServiceChargeAmount", 50m);
            grid.UpdateCurrentRow();
        }
        Assert.Equal(new object[] { 50m, 50m }, new[] { grid.GetRowCellValue(0, "ServiceChargeAmount"), grid.GetRowCellValue(1, "ServiceChargeAmount") });
        AdminTests.Field<ToolStripMenuItem>(Ui.All<EncounterChargesControl>(task.Control).First(), "mnuRefreshAllFees").PerformClick();
        Assert.Equal(new object[] { 110.00m, 28.00m }, new[] { grid.GetRowCellValue(0, "ServiceChargeAmount"), grid.GetRowCellValue(1, "ServiceChargeAmount") });
        Dialogs.Answer(DialogResult.Yes, () => task.Close());
    }

    /// <summary>
    /// Approving a new encounter stores it approved, and the broker makes a claim for its charge.
    /// </summary>
    [Fact]
    public void ApproveEncounterMakesClaims()
    {
        EncounterDetailTaskController task = NewEncounter(2);
        AddCharge(task, 2, 4);
        Assert.Empty(Press(task, "Approve"));
        Assert.True(task.IsClosed, Screen(task).ErrorMessage);

        DataRow stored = StoredEncounters(2).Single(e => ((DateTime)e["ServiceDate"]).Date == DateTime.Today);
        Assert.Equal("Approved", stored["Status"]);
        DataRow claim = Assert.Single(Claims((int)stored["EncounterID"]));
        Assert.Equal("Ready to Send", claim["Status"]);

        // Unapproving it, once asked, removes the claims it made.
        task = StoredEncounter((int)stored["EncounterID"]);
        Button unapprove = Ui.All<Button>(task.Control).Single(b => b.Text == "Unapprove" && b.Visible);
        Assert.NotEmpty(ClaimsFixture.Answer(DialogResult.Yes, () => unapprove.PerformClick()));
        Assert.Empty(Claims((int)stored["EncounterID"]));
        Dialogs.Answer(DialogResult.Yes, () => task.Close());
    }

    /// <summary>
    /// Approval needs the practice's ZIP code with its four-digit extension: a short one is set,
    /// and the seeded one put back.
    /// </summary>
    private static void PracticeZip(string zip)
    {
        Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { ZipCode = zip });
    }

    /// <summary>
    /// The checks the screen makes before it stores: an encounter without a charge is not saved;
    /// a charge without a diagnosis pointer, and a practice ZIP code without its extension, are
    /// not approved. Each is refused with its message on the screen, which stays open.
    /// </summary>
    [Fact]
    public void ChecksRefuseWithTheirMessage()
    {
        EncounterDetailTaskController task = NewEncounter(3);
        Assert.Empty(Press(task, "Save"));
        Assert.False(task.IsClosed);
        Assert.Contains("Please add at least one procedure", Screen(task).ErrorMessage);

        AddCharge(task, 1, null);
        PracticeZip("62701");
        try
        {
            Assert.Empty(Press(task, "Approve"));
        }
        finally
        {
            PracticeZip("627011234");
        }
        Assert.False(task.IsClosed);
        Assert.Contains("Every encounter procedure requires at least one diagnosis", Screen(task).ErrorMessage);
        Assert.Contains("A 9-digit zip code is required for the practice address", Screen(task).ErrorMessage);
        Assert.DoesNotContain(StoredEncounters(3), e => ((DateTime)e["ServiceDate"]).Date == DateTime.Today);
        Dialogs.Answer(DialogResult.Yes, () => task.Close());
    }

    /// <summary>
    /// What an approved encounter offers: unapprove and its claims, no save or approve; the
    /// code check (a claim status feature) is not offered, as the practice is not licensed for it.
    /// </summary>
    [Fact]
    public void ApprovedEncounterOffersUnapprove()
    {
        EncounterDetailTaskController task = StoredEncounter(1);
        string[] offered = Ui.All<Button>(task.Control).Where(b => b.Visible).Select(b => b.Text).ToArray();
        Assert.Contains("Unapprove", offered);
        Assert.Contains("Show Claims", offered);
        Assert.DoesNotContain("Approve", offered);
        Assert.DoesNotContain("Check Codes", offered);
        Dialogs.Answer(DialogResult.Yes, () => task.Close());
    }

    /// <summary>
    /// An approved encounter whose appointment took no payment (encounter 2) opens.
    /// </summary>
    [Fact]
    public void EncounterWithoutAppointmentPaymentOpens()
    {
        EncounterDetailTaskController task = null;
        Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => task = StoredEncounter(2)));
        Assert.Equal("Edit Encounter (2) - Lindqvist, Grace (2)", task.Title);
        Dialogs.Answer(DialogResult.Yes, () => task.Close());
    }

    /// <summary>
    /// With the books closed, an approved encounter whose appointment took a payment (encounter 1)
    /// opens: the screen weighs that payment's posting date against the closing date.
    /// </summary>
    [Fact]
    public void ApprovedEncounterOpensWithTheBooksClosed()
    {
        Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { ClosingDate = new DateTime(2024, 1, 31) });
        try
        {
            EncounterDetailTaskController task = null;
            Assert.Empty(ClaimsFixture.Answer(DialogResult.OK, () => task = StoredEncounter(1)));
            Assert.Equal("Edit Encounter (1) - Reyes, Thomas J (1)", task.Title);
            Dialogs.Answer(DialogResult.Yes, () => task.Close());
        }
        finally
        {
            Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { ClosingDate = DBNull.Value });
        }
    }
}
