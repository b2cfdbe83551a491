/*
 * Shows one clearinghouse response row as an ERA detail screen, with the file contents rendered as
 * HTML or XML when it can and as plain text otherwise. Setting Data runs BindData, which binds the
 * header fields, chooses how to render the contents and sets the state of the buttons.
 * PracticeData must be assigned before Data, because BindData reads its row count. X12 835
 * responses (ResponseType 33) are turned into readable HTML by an embedded XSLT, and other
 * contents are sorted by their first 20 characters. The buttons do no work themselves: each raises
 * an event for the host, and Save and Print first commit pending edits through the
 * CurrencyManager.
 */
#region Imports

using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

#endregion // Imports

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
   /// <summary>
   /// Custom viewer for x12 835
   /// </summary>
   public class ClearinghouseERADetailControl : BaseDetailControl
   {
      #region Constants

      private const string _ClearinghouseReportTable = "ClearinghouseResponse";

      #endregion

      #region Private Fields

      private bool _dirty;
      /// <summary>
      /// True when the contents are shown in the HTML control and false when they are shown in the
      /// plain text box; only BindData sets it.
      /// </summary>
      private bool _isHtml;
      internal Button _pay;
      private Button _save;
      private Button _cancel;
      private SaveButton _saveEra;
      private Button _print;
      private Button _done;
      private Button _move;
      private Button _copy;
      /// <summary>
      /// The view being shown; BindData reads its first row for PaymentID and the rows of its Table
      /// for the file fields.
      /// </summary>
      private DataView _data;
      /// <summary>
      /// Only its row count is used here: move and copy need more than one row.
      /// </summary>
      private DataTable _practiceData;
      /// <summary>
      /// Prepended to the isTrizetto fragment and appended into the 835 XML, but only for files
      /// whose names match the configured extensions.
      /// </summary>
      private string _adjustmentCodes;
      private string _remittanceremarks;
      /// <summary>
      /// Cached by BindData; UpdateDataSet and the review and payment checks use it, so they need
      /// Data to have been set.
      /// </summary>
      private CurrencyManager _bindingManager;
      internal ClearinghouseERADetailGeneral _general;
      /// <summary>
      /// Passed to the XSLT as the "showlinks" parameter, which decides whether the rendered ERA
      /// carries task links.
      /// </summary>
      private bool _practiceSpecific;

      #endregion

      #region Public events

      public event EventHandler Cancel;
      public event EventHandler Print;
      public event EventHandler SaveEra;
      public event EventHandler Reviewed;
      public event EventHandler PostPayment;
      public event EventHandler CopyToPractice;
      public event EventHandler MoveToPractice;
      public event EventHandler SaveComments;
      public event IntEventHandler ShowEncounter;
      public event IntEventHandler ShowClaim;

      #endregion

      #region Public Properties

      public bool IsHtml
      {
         get { return _isHtml; }
      }

      public IHtmlControl HtmlFileContents
      {
         get { return _general.htmlFileContents; }
      }

      /// <summary>
      /// Each non-null assignment runs BindData again; a null assignment only clears the field.
      /// </summary>
      public DataView Data
      {
         get { return _data; }
         set
         {
            _data = value;
            if (_data != null)
            {
               BindData(_data);
            }
         }
      }

      public DataTable PracticeData
      {
         get { return _practiceData; }
         set { _practiceData = value; }
      }

      /// <summary>
      /// Looked up in BindingContext on each call rather than taken from the cached field, and null
      /// when the manager found is not a CurrencyManager.
      /// </summary>
      public CurrencyManager BindingManager
      {
         get { return BindingContext[_data] as CurrencyManager; }
      }

      /// <summary>
      /// Holds what BindData last chose, which can be the fallback "not available" HTML rather than
      /// the raw column value.
      /// </summary>
      public string FileContents
      {
         get { return _fileContents; }
      }

      public string AdjustmentCodes
      {
         get { return _adjustmentCodes; }
         set { _adjustmentCodes = value; }
      }

      public string RemittanceRemarks
      {
         get { return _remittanceremarks; }
         set { _remittanceremarks = value; }
      }

      #endregion // Public Properties

      #region Protected Properties

      protected bool Dirty
      {
         get { return _dirty; }
         set { _dirty = value; }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Buttons appear in the order they are added, with a separator between Cancel and Mark
      /// Reviewed; Init runs last so that EnforceSecurity finds _done already created.
      /// </summary>
      public ClearinghouseERADetailControl(bool practiceSpecific)
      {
         _practiceSpecific = practiceSpecific;

         _general = new ClearinghouseERADetailGeneral();
         _general.Dock = DockStyle.Fill;
         AddControl(_general);

         _save = new Button();
         _save.Text = "Save";
         _save.Click += Save_Click;

         _cancel = new Button();
         _cancel.Text = "Cancel";
         _cancel.Click += Cancel_Click;

         _print = new Button();
         _print.Text = "Print...";
         _print.Click += Print_Click;

         _done = new Button();
         _done.Text = "Mark Reviewed";
         _done.Click += Done_Click;

         _pay = new Button();
         _pay.Text = "Post Payment...";
         _pay.Click += Pay_Click;

         _saveEra = new SaveButton();
         _saveEra.Text = "Save As...";
         _saveEra.Click += SaveERA_Click;

         _move = new Button();
         _move.Text = "Move to Practice...";
         _move.Click += Move_Click;

         _copy = new Button();
         _copy.Text = "Copy to Practice...";
         _copy.Click += Copy_Click;

         AddButton(_save);
         AddButton(_print);
         AddButton(_saveEra);
         AddButton(_cancel);
         AddButton(new Separator());
         AddButton(_done);
         AddButton(_pay);
         AddButton(_move);
         AddButton(_copy);

         Init();
      }

      /// <summary>
      /// Any name other than "move" or "copy" returns false.
      /// </summary>
      private bool CanViewMoveCopyButton(string name)
      {
         var result = false;

         switch (name)
         {
            case "move":
               result = SystemSettingsController.HasPermission(SecurityPermission.MoveERAToPractice);
               break;
            case "copy":
               result = SystemSettingsController.HasPermission(SecurityPermission.CopyERAToPractice);
               break;
         }

         return result;
      }

      private void Init()
      {
         EnforceSecurity();
      }
      #endregion

      #region Overrides

      /// <summary>
      /// Empty override, so the base implementation does not run.
      /// </summary>
      protected override void InitializeStandardButtons()
      {
      }

      /// <summary>
      /// ReadOnly is set before base.EnforceSecurity so the base sees the new value. BindData can
      /// later disable Mark Reviewed again when the row is already reviewed.
      /// </summary>
      protected override void EnforceSecurity()
      {
         ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ClearinghouseEdit);
         _done.Enabled = !ReadOnly;
         base.EnforceSecurity();
      }

      #endregion

      #region Private Methods
      private string _fileContents = "";

      /// <summary>
      /// Binds the header fields, works out how to show the file contents, locks the header fields
      /// and sets the review, move and copy buttons. It reads row 0 of the table, so the table must
      /// hold at least one row.
      /// </summary>
      private void BindData(DataView data)
      {
         DataTable table = data.Table;
         // Attaches a handler that does nothing.
         table.ColumnChanged += General_DataColumnChanged;
         _bindingManager = (CurrencyManager)BindingContext[data];

         AddBinding(_general.ERATitle, "Text", data, "Title");
         AddBinding(_general.ReceivedDate, "Text", data, "FileReceiveDate");
         AddBinding(_general.ReviewedCheckBox, "Checked", data, "ReviewedFlag");
         AddBinding(_general.textComments, "Text", data, "Comments");

         if (data[0]["PaymentID"] == DBNull.Value)
         {
            _general.PaymentTextBox.Text = "None";
         }
         else
         {
            _general.PaymentTextBox.Text = data[0]["PaymentID"].ToString();
         }

         // A DBNull or non-int ResponseType is swallowed and leaves rt at 0, so the 835 path is
         // skipped.
         var rt = 0;
         try
         {
            rt = (int)table.Rows[0]["ResponseType"];
         }
         catch
         {
         }

         var fileContents = table.Rows[0]["FileContents"].ToString();

         String adjCodes = _adjustmentCodes ?? "";
         String remitCodes = _remittanceremarks ?? "";
         var strFileName = table.Rows[0]["FileName"].ToString();
         var isRtfComp = false;
         if (rt == 33)// X12_835
         {
            var isRtf = false;

            // With the feature on, the extension list comes from configuration; otherwise only
            // ".rmt" counts. The match is a Contains on the lowercased name, so "A.RMT.txt" also
            // matches.
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.reason-remark-glossary"))
            {
               var extensions = PMClientSection.CurrentConfiguration.EraDetailViewer.Extensions
                           .OfType<FileExtensionElement>();

               isRtf = extensions.Any(a => strFileName.ToLower().Contains(a.Extension));
            }
            else
            {
               isRtf = strFileName.ToLower().Contains(".rmt");
            }

            string data835;

            // The fragments are appended inside the root of the 835 XML, so the combined string
            // must be well-formed XML content.
            if (isRtf)
            {
               data835 = "<isTrizetto>1</isTrizetto>";
               isRtfComp = x12_835ConvertAndRender(fileContents, adjCodes + remitCodes + data835);
            }
            else
            {
               data835 = "<isTrizetto>0</isTrizetto>";
               isRtfComp = x12_835ConvertAndRender(fileContents, data835);
            }

            // False means only that the XSLT resource could not be loaded. The fallback message
            // starts with "<html>", so the sniffing below renders it as HTML. Contents that are
            // not well-formed XML make LoadXml throw, and that exception leaves this method.
            if (isRtfComp)
            {
               _isHtml = true;

               _general.plainFileContents.Visible = false;
               _general.htmlFileContentsControl.Visible = true;
            }
            else
            {
               fileContents = "<html><body><p>Text of ERA not available, please refer to printable Remittance Advice report.</p></body></html>";
            }
         }

         if (!isRtfComp)
         {
            // Only the first 20 characters are checked, so "<html>" must start within them; "<?xml
            // version=…" goes to the XML branch.
            var str = (fileContents.Length > 20) ? fileContents.Substring(0, 20) : fileContents;
            if (str.IndexOf("<html>") != -1)
            {
               _isHtml = true;

               _general.plainFileContents.Visible = false;
               _general.htmlFileContentsControl.Visible = true;
               _general.htmlFileContents.RenderHtml(fileContents);
            }
            else if (str.IndexOf("<?xml") != -1)
            {
               _isHtml = true;
               var xmlData = fileContents;
               // Parse failures are swallowed; RenderXml gets the original string either way.
               try
               {
                  var xmlDocument = new XmlDocument();
                  xmlDocument.XmlResolver = null;
                  xmlDocument.LoadXml(fileContents);
               }
               catch
               {
               }

               _general.plainFileContents.Visible = false;
               _general.htmlFileContentsControl.Visible = true;
               _general.htmlFileContents.RenderXml(xmlData);
            }
            else if (str.IndexOf("<") != -1 && str.IndexOf(">") != -1)
            {
               _isHtml = true;
               _general.plainFileContents.Visible = false;
               _general.htmlFileContentsControl.Visible = true;
               _general.htmlFileContents.RenderXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + fileContents);
            }
            else
            {
               _isHtml = false;
               _general.htmlFileContentsControl.Visible = false;
               _general.plainFileContents.Visible = true;
               AddBinding(_general.plainFileContents, "Text", data, "FileContents");
            }
         }

         // In the 835 path this keeps the raw contents when rendering succeeded and the fallback
         // message when it did not.
         _fileContents = fileContents;

         // The header fields stay locked whatever the permission; only the comments box stays
         // editable.
         _general.ERATitle.ReadOnly = true;
         _general.ReceivedDate.ReadOnly = true;
         _general.ReviewedCheckBox.Enabled = false;

         var currentRow = (DataRowView)_bindingManager.Current;

         var isReviewed = false;
         var isReviewedValue = currentRow["ReviewedFlag"];
         // A DBNull or non-bool ReviewedFlag counts as not reviewed.
         if (typeof(bool) == isReviewedValue.GetType()) isReviewed = (bool)isReviewedValue;

         _done.Enabled = !isReviewed && !ReadOnly;
         // True when no payment is posted (PaymentID is DBNull); move and copy are enabled only
         // then.
         var isPaymentUpdated = System.Convert.IsDBNull(currentRow["PaymentID"]);

         int practiceCount = Convert.ToInt32(_practiceData.Rows.Count);

         // If hte practice count <= 1, the button will not be visible.
         _move.Visible = (practiceCount > 1) && CanViewMoveCopyButton("move");
         // Example: three practices, permission held and PaymentID null make Move visible and
         // enabled; with one practice it is hidden and disabled.
         _move.Enabled = (practiceCount <= 1) ? false : isPaymentUpdated;

         _copy.Visible = (practiceCount > 1) && CanViewMoveCopyButton("copy");
         _copy.Enabled = (practiceCount <= 1) ? false : isPaymentUpdated;
      }

      /// <summary>
      /// Loads the XSLT, appends inputData to the root of the 835 XML and renders it through the
      /// HTML control. It returns true only when the transform was loaded. Each call adds one more
      /// LinkClicked handler.
      /// </summary>
      private bool x12_835ConvertAndRender(string xml, string inputData = "")
      {
         var result = false;

         var transformDocument = LoadDocumentFromResource(GetType(), "X12_835ToReadableERA.xslt");

         if (transformDocument != null)
         {
            var dataDocument = new XmlDocument();
            dataDocument.XmlResolver = null;
            dataDocument.LoadXml(xml);

            // Add the document fragment to the XML document.
            var fragment = dataDocument.CreateDocumentFragment();
            // An empty inputData gives an empty fragment, so nothing is appended.
            fragment.InnerXml = inputData;

            var _rootElement = dataDocument.DocumentElement;
            _rootElement.AppendChild(fragment);

            HtmlFileContents.TransformSource = transformDocument;
            HtmlFileContents.TransformData = dataDocument;
            HtmlFileContents.RenderWithFilter(HtmlFileContents.GetRenderFilterHandler(), new GenericHtmlControl.TransformParameter("showlinks", _practiceSpecific));
            result = true;

            HtmlFileContents.LinkClicked += new LinkClickedHandler(HtmlFileContents_LinkClicked);
         }

         return result;
      }

      /// <summary>
      /// Returns null on any failure, for example a missing resource, so the caller can fall back
      /// to its message.
      /// </summary>
      private static XmlDocument LoadDocumentFromResource(Type type, string name)
      {
         XmlDocument doc = null;
         try
         {
            // Called from this class, so this is the assembly that holds the control.
            var assembly = System.Reflection.Assembly.GetCallingAssembly();

            // The resource name swaps "Controls" in the namespace for "Data.":
            // "Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls" becomes
            // "Norvavo.Superbill.Windows.Tasks.Practice.Claims.Data.X12_835ToReadableERA.xslt".
            var xmlTextReader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace.Replace("Controls", "Data.") + name));
            doc = new XmlDocument();
            doc.Load(xmlTextReader);
         }
         catch
         {
         }
         return doc;
      }


      /// <summary>
      /// Commits edits in the bound controls, such as the comments, to the row before the host
      /// saves it.
      /// </summary>
      private void Save_Click(object sender, EventArgs e)
      {
         UpdateDataSet();
         if (null != SaveComments)
         {
            SaveComments(this, null);
         }
      }

      /// <summary>
      /// Commits first so the printout includes unsaved comment edits.
      /// </summary>
      private void Print_Click(object sender, EventArgs e)
      {
         UpdateDataSet();
         if (null != Print)
         {
            Print(this, null);
         }
      }

      /// <summary>
      /// This and the handlers below only raise their event with null arguments, and do nothing
      /// when no one is subscribed.
      /// </summary>
      private void Cancel_Click(object sender, EventArgs e)
      {
         if (null != Cancel)
         {
            Cancel(this, null);
         }
      }

      private void Done_Click(object sender, EventArgs e)
      {
         if (null != Reviewed)
         {
            Reviewed(this, null);
         }
      }

      private void Pay_Click(object sender, EventArgs e)
      {
         if (null != PostPayment)
         {
            PostPayment(this, null);
         }
      }

      private void SaveERA_Click(object sender, EventArgs e)
      {
         if (null != SaveEra)
         {
            SaveEra(this, null);
         }
      }

      private void Copy_Click(object sender, EventArgs e)
      {
         if (null != CopyToPractice)
         {
            CopyToPractice(this, null);
         }
      }

      private void Move_Click(object sender, EventArgs e)
      {
         if (null != MoveToPractice)
         {
            MoveToPractice(this, null);
         }
      }

      /// <summary>
      /// This is where we handle taks links.
      /// </summary>
      /// <param name="url"></param>
      /// <returns></returns>
      private bool HtmlFileContents_LinkClicked(String url)
      {
         // A url that Uri cannot parse throws here, before the scheme check.
         var urlToEvaluate = new Uri(url);
         if (urlToEvaluate.Scheme == "task")
         {

            // The query, with its "?" removed, must parse as an int: "?1234" gives 1234. A
            // non-numeric query is ignored, but the link still counts as handled.
            if (urlToEvaluate.LocalPath == "Encounter Detail")
            {
               try
               {
                  int encounterId = Int32.Parse(urlToEvaluate.Query.Replace("?", ""));
                  if (null != ShowEncounter)
                  {
                     ShowEncounter(encounterId);
                  }
               }
               catch (FormatException)
               {
                  // catch the case where the link was previously populated with an ANSI HTML paymentId value
               }

               return true;
            }
            else if (urlToEvaluate.LocalPath == "Claim Detail")
            {
               try
               {
                  int claimId = Int32.Parse(urlToEvaluate.Query.Replace("?", ""));
                  if (null != ShowClaim)
                  {
                     ShowClaim(claimId);
                  }
               }
               catch (FormatException)
               {
               }

               return true;
            }
         }

         // Returning false leaves links that are not task links, or task links with other paths,
         // to the control's default handling.
         return false;
      }

      private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
      {
      }

      /// <summary>
      /// Needs BindData to have run, since _bindingManager is set only there.
      /// </summary>
      private void UpdateDataSet()
      {
         // End the EDIT mode and save all the transactions in the Current Row
         _bindingManager.EndCurrentEdit();
      }
      #endregion
   }
}
