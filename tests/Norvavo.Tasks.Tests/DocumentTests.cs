using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Xunit;
using static AdminTests;

/// <summary>
/// Documents: the document tasks, which the seeded practice is refused (it holds no document
/// features), and the document store the transfer task reaches through part 010's client.
/// </summary>
public class DocumentTests
{
    private static GeneralParameters Parameters(params object[] pairs)
    {
        var parameters = new GeneralParameters();
        for (int i = 0; i < pairs.Length; i += 2)
            parameters.Add((string)pairs[i], pairs[i + 1]);
        return parameters;
    }

    /// <summary>
    /// Each document job started as the program starts it: upload, browse and scan from the
    /// Documents menu (Add Document from File, Find Documents, Add Document from Scanner); view,
    /// download and process as a record's document list and the viewer ask for them. The menu is
    /// on the practice, and the practice's feature check refuses every one of them.
    /// </summary>
    [Theory]
    [InlineData("Document Detail", "Add Document from &File...")]
    [InlineData("Document Browser", "Find &Documents...")]
    [InlineData("Document Scan", "Add Document from &Scanner...")]
    [InlineData("Document Scan Detail", null)]
    [InlineData("Document Transfer", null)]
    [InlineData("Document Process", null)]
    public void DocumentJobIsRefusedToThePracticeWithoutDocumentFeatures(string taskName, string menuEntry)
    {
        PracticeController practice = PracticeSection.Open();
        practice.CloseAllTasks();
        var permissions = new SecurityPermissions(SecurityPermission.AllPermsDocuments);

        if (menuEntry != null)
            practice.Shortcuts.Single(s => s.Text == menuEntry).Invoke();
        else if (taskName == "Document Scan Detail")
            practice.SwitchTo(new TaskRequest(taskName, Parameters("RecordType", DMSRecordType.Patient, "RecordId", 1, "EditPermissions", permissions, "PracticeID", Session.PracticeId, "DMSDocumentId", 1)));
        else if (taskName == "Document Transfer")
            practice.SwitchTo(new TaskRequest(taskName, Parameters("TransferMode", DocumentTransferMode.Download, "DocumentName", "Referral letter", "FileRequestInfo", new ArrayList())));
        else
            practice.SwitchTo(new TaskRequest(taskName, Parameters("ParameterPracticeID", Session.PracticeId, "ParameterDmsDocumentID", 1)));

        Assert.DoesNotContain(practice.TaskList, t => t.Name == taskName);
    }

    /// <summary>
    /// The seeded scanned document opened as Find Documents' Info... and Open... open it (its
    /// scan detail, started through the documents' area): its name and label show and its page
    /// comes from the document store, which offers Print; a new label saved is stored, and so is
    /// one chosen before Process.
    /// </summary>
    [Fact]
    public void SeededScanOpensWithItsLabelAndPage()
    {
        PracticeSection.Open();
        using (var tasks = new Tasks(new DocumentManagementArea(Session.PracticeId)))
        {
            GenericTaskController scan = null;
            Assert.Empty(Messages(DialogResult.OK, () =>
            {
                scan = tasks.Start("Document Scan Detail", Parameters("PracticeID", Session.PracticeId, "EditPermissions", new SecurityPermissions(SecurityPermission.ScannedDocumentEdit), "DMSDocumentId", 1));
                // A screen that fails to load says why and closes (its task is then gone).
                Ui.WaitFor(() => scan == null || scan.IsClosed || Ui.Find<Button>(scan.Control, "Print").Enabled);
            }));
            Assert.Equal("Edit Scanned Document - Referral letter (1)", scan.Title);
            ComboBox label = Field<ComboBox>(scan, "_detail._detailControl.DocumentLabelType");
            Assert.Equal("Referral", label.Text);
            label.SelectedValue = 4;
            Type(label, null);
            Assert.Empty(Press(scan.Control, "Save"));
            Assert.True(scan.IsClosed);
            Assert.Equal(4, new DMSClient().GetDocumentDetail(1).Tables["Document"].Rows[0]["DocumentLabelTypeID"]);

            scan = tasks.Start("Document Scan Detail", Parameters("PracticeID", Session.PracticeId, "EditPermissions", new SecurityPermissions(SecurityPermission.ScannedDocumentEdit), "DMSDocumentId", 1));
            Ui.WaitFor(() => Ui.Find<Button>(scan.Control, "Print").Enabled);
            label = Field<ComboBox>(scan, "_detail._detailControl.DocumentLabelType");
            label.SelectedValue = 1;
            Type(label, null);
            Assert.Empty(Press(scan.Control, "Process"));
            Assert.True(scan.IsClosed);
            Assert.Equal(1, new DMSClient().GetDocumentDetail(1).Tables["Document"].Rows[0]["DocumentLabelTypeID"]);
        }
    }

    /// <summary>
    /// Documents > Add Document from File... opens the upload screen, which reads the largest
    /// file a document may hold with the new document's detail; a text file added there with its
    /// label is stored, and Find Documents lists it as a file (which it opens and saves as one).
    /// </summary>
    [Fact]
    public void AddDocumentFromFileStoresAFileDocument()
    {
        PracticeSection.Open();
        string path = Path.Combine(Path.GetTempPath(), "note-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(path, "Follow up in two weeks.");
        var documents = new DocumentManagementArea(Session.PracticeId);
        using (Tasks tasks = new Tasks(documents))
        {
            Assert.Empty(Dialogs.Answer(DialogResult.OK, () => documents.Shortcuts.Single(s => s.Text == "Add Document from &File...").Invoke()));
            DocumentDetailTask upload = Assert.IsType<DocumentDetailTask>(tasks.Manager.CurrentTask.Task);
            Assert.Equal("Upload Document", upload.Title);
            Field<TextBox>(upload, "_detail._detailControl.FileText").Text = path;
            ComboBox label = Field<ComboBox>(upload, "_detail._detailControl.DocumentLabelType");
            label.SelectedValue = 4;
            Type(label, null);
            Assert.Empty(Press(upload.Control, "Add"));
            Assert.Equal("", Field<DocumentDetailControl>(upload, "_detail").ErrorMessage);
            Ui.WaitFor(() => upload.IsClosed);
        }

        DataRow listed = new DMSClient().GetDocumentList(Session.PracticeId, 0, new SearchCriteria { QueryDomain = "Name", Query = Path.GetFileNameWithoutExtension(path), MaxRecords = 5 }, "", "").Data.Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal((int)DocumentType.File, listed["DocumentTypeID"]);
    }

    /// <summary>
    /// Document Transfer as a new document's Add starts it: an upload done before its screen is
    /// shown (the store answers at once) closes the screen on the window's thread, with success.
    /// </summary>
    [Fact]
    public void UploadDoneBeforeItsScreenIsShownClosesOnTheWindowThread()
    {
        PracticeSection.Open();
        string path = Path.Combine(Path.GetTempPath(), "lab-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(path, "Lipid panel normal.");
        ArrayList files;
        DataSet document = NewDocument(path, out files);
        var transfer = new DocumentTransferTask(Parameters("TransferMode", DocumentTransferMode.UploadNewDocument, "DocumentName", Path.GetFileName(path), "DocumentInfoDataSet", document, "FileRequestInfo", files));
        using (transfer.Control)
        {
            System.Threading.Thread closedOn = null;
            bool transferred = false;
            transfer.Result += (sender, e) => { closedOn = System.Threading.Thread.CurrentThread; transferred = e.ResultObject.Success; };
            Ui.WaitFor(() => closedOn != null);
            Assert.Same(System.Threading.Thread.CurrentThread, closedOn);
            Assert.True(transferred);
        }
    }

    /// <summary>
    /// Find Documents' Open of an uploaded text file: it downloads, and the desktop has no program
    /// for it here (Mono refuses it, the result handler throws); the download screen closes all
    /// the same, and a second Open downloads again.
    /// </summary>
    [Fact]
    public void OpenThatCannotFinishClosesItsDownloadAndOpensAgain()
    {
        PracticeSection.Open();
        string path = Path.Combine(Path.GetTempPath(), "visit-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(path, "Recheck blood pressure.");
        bool completed;
        Upload(path, out completed);
        var documents = new DocumentManagementArea(Session.PracticeId);
        using (Tasks tasks = new Tasks(documents))
        {
            documents.Shortcuts.Single(s => s.Text == "Find &Documents...").Invoke();
            GenericTaskController browser = Current(tasks);
            Ui.All<PagingGrid>(browser.Control).First().SelectedIndex = Rows(browser).ToList().FindIndex(r => Path.GetFileName(path).Equals(r["DocumentName"]));
            Func<int, bool> downloaded = copies => Field<Hashtable>(browser, "_fileInfo").Keys.Cast<string>().Count(File.Exists) == copies && !tasks.Manager.TaskList.Any(t => t.Task is DocumentTransferTask);
            Assert.Empty(Press(browser.Control, "Open..."));
            Ui.WaitFor(() => downloaded(1));
            Assert.Empty(Press(browser.Control, "Open..."));
            Ui.WaitFor(() => downloaded(2));
        }
    }

    /// <summary>
    /// The seeded scanned letter's printing wizard (Find Documents' Print): choosing "Status:"
    /// makes the status list usable, "Pages:" the page range box; a page range it cannot read
    /// ("1 2") is refused with its message.
    /// </summary>
    [Fact]
    public void PrintingWizardTakesAPageRangeOrAStatus()
    {
        PracticeSection.Open();
        using (Tasks tasks = new Tasks(new DocumentManagementArea(Session.PracticeId)))
        {
            GenericTaskController wizard = tasks.Start("Document Printing Wizard", Parameters("DMSDocumentID", 1));
            Control statuses = Field<Control>(wizard, "_wizardControl._general.PageStatusTypeFilterList");
            Control pages = Field<Control>(wizard, "_wizardControl._general.PageRangeTextBox");
            Ui.Find<RadioButton>(wizard.Control, "Status:").PerformClick();
            Assert.True(statuses.Enabled && !pages.Enabled);
            Ui.Find<RadioButton>(wizard.Control, "Pages:").PerformClick();
            Assert.True(pages.Enabled && !statuses.Enabled);
            pages.Text = "1 2";
            Assert.Empty(Press(wizard.Control, "Print"));
            Assert.Equal("Sorry, you entered an invalid character into the page range.", Field<Label>(wizard, "_wizardControl._message").Text);
        }
    }

    /// <summary>A new document of the practice whose one file, at the path, is to be uploaded as the files.</summary>
    private static DataSet NewDocument(string path, out ArrayList files)
    {
        DataSet document = new DMSClient().GetDocumentDetail(-1);
        DataRow row = document.Tables["Document"].NewRow();
        row["DocumentName"] = Path.GetFileName(path);
        row["DocumentTypeID"] = (int)DocumentType.File;
        row["DocumentStatusTypeID"] = (int)DocumentStatusTypes.New;
        row["PracticeID"] = Session.PracticeId;
        document.Tables["Document"].Rows.Add(row);
        DataRow file = document.Tables["DocumentFileInfo"].NewRow();
        file["DMSDocumentID"] = row["DMSDocumentID"];
        file["PageStatusTypeID"] = (int)PageStatusTypes.Normal;
        file["SortOrder"] = 1;
        document.Tables["DocumentFileInfo"].Rows.Add(file);
        files = new ArrayList { FileRequestInfo.CreateFileUploadRequestInfo((int)row["DMSDocumentID"], (int)file["DMSFileInfoID"], null, path) };
        return document;
    }

    /// <summary>A new document whose one file is sent to the document store (as the transfer task does).</summary>
    private static DataSet Upload(string path, out bool completed)
    {
        ArrayList files;
        DataSet document = NewDocument(path, out files);
        var upload = new DocumentUploadCommand();
        bool done = false;
        upload.UploadDocumentComplete += (sender, e) => { done = e.Completed; };
        upload.AddDocument(document, files);
        Ui.WaitFor(() => done);
        completed = done;
        return document;
    }

    private static DataRow SavedFile(string name)
    {
        DataTable documents = new DMSClient().GetDocumentList(Session.PracticeId, 0, new SearchCriteria { QueryDomain = "Name", Query = name, MaxRecords = 5 }, "", "").Data.Tables[0];
        return new DMSClient().GetDocumentDetail((int)documents.Rows[0]["DMSDocumentID"]).Tables["DocumentFileInfo"].Rows[0];
    }

    /// <summary>A new file of the text, uploaded as a new document; answers its stored file.</summary>
    private static DataRow UploadedFile(string name, string text, out string path)
    {
        path = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N") + ".pdf");
        File.WriteAllText(path, text);
        bool completed;
        Upload(path, out completed);
        Assert.True(completed);
        return SavedFile(Path.GetFileName(path));
    }

    private static FileRequestInfo Request(DataRow file, string target)
    {
        return FileRequestInfo.CreateFileDownloadRequestInfo((int)file["DMSDocumentID"], (int)file["DMSFileInfoID"], (Guid)file["DMSFileInfoKey"], (decimal)file["SizeInBytes"], target);
    }

    /// <summary>
    /// Downloads the requested files with one download command, off the window thread as the scan
    /// detail's download worker runs it (the command waits for its transfer); answers its completion.
    /// </summary>
    private static DownloadDocumentCompleteEventArgs Download(params FileRequestInfo[] requests)
    {
        var download = new DocumentDownloadCommand(false);
        DownloadDocumentCompleteEventArgs downloaded = null;
        download.DownloadDocumentComplete += (sender, e) => downloaded = e;
        System.Threading.Tasks.Task.Run(() => download.GetDocument(new ArrayList(requests))).Wait();
        return downloaded;
    }

    [Fact]
    public void UploadedFileIsListedWithItsSizeAndDownloadsTheSame()
    {
        PracticeSection.Open();
        string path;
        DataRow file = UploadedFile("referral", "%PDF-1.4 referral from Dr. Okafor", out path);
        string target = Path.GetTempFileName();
        File.WriteAllText(target, "%PDF-1.4 an earlier and longer page at the same place");

        DownloadDocumentCompleteEventArgs downloaded = Download(Request(file, target));

        Assert.Equal(new FileInfo(path).Length, (decimal)file["SizeInBytes"]);
        Assert.True(downloaded.Completed);
        Assert.Equal(File.ReadAllText(path), File.ReadAllText(target));
    }

    [Fact]
    public void DownloadGoesOnPastAPageTheStoreNoLongerHas()
    {
        PracticeSection.Open();
        string gone;
        DataRow goneFile = UploadedFile("old-card", "%PDF-1.4 old card", out gone);
        Assert.True(new DMSClient().RemoveDocument(DMSRecordType.Patient, 0, (int)goneFile["DMSDocumentID"]));
        string path;
        DataRow file = UploadedFile("new-card", "%PDF-1.4 new card", out path);
        string target = Path.GetTempFileName();

        DownloadDocumentCompleteEventArgs downloaded = Download(Request(goneFile, Path.GetTempFileName()), Request(file, target));

        Assert.NotNull(downloaded);
        Assert.False(downloaded.Completed);
        Assert.Equal(1, downloaded.Pages);
        Assert.Equal(File.ReadAllText(path), File.ReadAllText(target));
    }

    [Fact]
    public void RemovedDocumentTakesItsFileOutOfTheStore()
    {
        PracticeSection.Open();
        string path = Path.Combine(Path.GetTempPath(), "card-" + Guid.NewGuid().ToString("N") + ".tiff");
        File.WriteAllBytes(path, new byte[] { 0x49, 0x49, 0x2A, 0x00 });
        bool completed;
        Upload(path, out completed);
        DataRow file = SavedFile(Path.GetFileName(path));

        Assert.True(new DMSClient().RemoveDocument(DMSRecordType.Patient, 0, (int)file["DMSDocumentID"]));

        Assert.Throws<System.Net.WebException>(() => new DMSClient().GetDocument((Guid)file["DMSFileInfoKey"]));
        Assert.Throws<ApplicationException>(() => new DMSClient().GetDocumentDetail((int)file["DMSDocumentID"]));
    }
}
