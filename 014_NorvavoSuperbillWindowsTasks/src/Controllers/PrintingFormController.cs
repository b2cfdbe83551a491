namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Xsl;
    using System.Xml.XPath;

    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.BrokerServer.Definition.DTO;
    using Norvavo.Superbill.DocumentManagementServer.Client;
    using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
    using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
    using Norvavo.Windows.UI.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Domain;

    /// <summary>
    /// Controls the rendering of printing forms.
    /// </summary>
    public class PrintingFormController
    {
        #region Constructors

        /// <summary>
        /// Creates a controller that breaks on exceptions.
        /// </summary>
        /// <param name="type">The type of forms to print.</param>
        /// <param name="owner">The owner control.</param>
        public PrintingFormController(BusinessRuleFormType type, Control owner)
            : this(type, true, owner)
        {
        }

        /// <summary>
        /// Creates a controller.
        /// </summary>
        /// <param name="type">The type of forms to print.</param>
        /// <param name="shouldBreakOnException">A value indicating whether printing should break on exceptions.</param>
        /// <param name="owner">The owner control.</param>
        public PrintingFormController(BusinessRuleFormType type, bool shouldBreakOnException, Control owner)
        {
            this._type = type;
            this._shouldBreakOnException = shouldBreakOnException;
            this._owner = owner;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Prints an entire received batch.
        /// </summary>
        /// <param name="documentBatchID">Batch to print.</param>
        /// <param name="practiceID">Current practice id (to verify permissions).</param>
        /// <param name="orderByColumn">The order by column</param>
        /// <returns>A value indicating whether the batch print operation succeeded.</returns>
        public bool PrintDocumentBatch(int documentBatchID, int practiceID, string orderByColumn)
        {
            return this.PrintDocumentBatch(documentBatchID, practiceID, orderByColumn, null);
        }

        public bool PrintDocumentBatch(int documentBatchID, int practiceID, string orderByColumn, IDictionary<string, string> valuesToReplace)
        {
            Dictionary<int, Exception> errors;
            PrintDocumentBatchStatistics stats;
            return this.PrintDocumentBatch(documentBatchID, practiceID, out errors, out stats, -1, orderByColumn, valuesToReplace);
        }

        /// <summary>
        /// Prints an entire received batch.
        /// </summary>
        /// <param name="documentBatchID">Batch to print.</param>
        /// <param name="practiceID">Current practice id (to verify permissions).</param>
        /// <param name="errors">Errors occurred while printing documents.</param>
        /// <param name="stats">Statistics about forms printed.</param>
        /// <param name="claimType">claim type: HCFA or CMS1500 2012 02/12</param>
        /// <param name="orderByColumn">The order by column</param>
        /// <returns>
        /// A value indicating whether the batch print operation succeeded.
        /// </returns>
        public bool PrintDocumentBatch(int documentBatchID, int practiceID, out Dictionary<int, Exception> errors, out PrintDocumentBatchStatistics stats, int claimType, string orderByColumn = "")
        {
            return this.PrintDocumentBatch(documentBatchID, practiceID, out errors, out stats, claimType, orderByColumn, null);
        }

        /// <summary>
        /// Prints an entire received batch.
        /// </summary>
        /// <param name="documentBatchID">Batch to print.</param>
        /// <param name="practiceID">Current practice id (to verify permissions).</param>
        /// <param name="errors">Errors occurred while printing documents.</param>
        /// <param name="stats">Statistics about forms printed.</param>
        /// <param name="claimType">claim type: HCFA or CMS1500 2012 02/12</param>
        /// <param name="orderByColumn">The order by column</param>
        /// <param name="valuesToReplace">The values to replace</param>
        /// <returns>
        /// A value indicating whether the batch print operation succeeded.
        /// </returns>
        public bool PrintDocumentBatch(
            int documentBatchID,
            int practiceID,
            out Dictionary<int, Exception> errors,
            out PrintDocumentBatchStatistics stats,
            int claimType,
            string orderByColumn,
            IDictionary<string, string> valuesToReplace)
        {
            bool returnValue = true;
            int count = 0;
            int documentID = 0;

            // Printer settings cached by an earlier run are dropped, so every batch starts with a
            // fresh printer lookup.
            PrinterCache.Instance.ClearCache();

            // Form layouts must be loaded before any document is printed, because PrintForm reads
            // them from AppearanceManager.FormDefinitions by form ID.
            this.LoadFormDefinitions(documentBatchID);

            DataTable documents = this.GetDocumentsByBatch(documentBatchID, practiceID, orderByColumn);
            // The computed PatientName column has to be added before CreateFormPrintingDetails
            // reads row["PatientName"] for each row.
            FilterData(documents);

            count = documents.Rows.Count;

            // The counters are reset here and not in the constructor, so statistics cover only the
            // current batch when one controller prints several.
            this._totalFormsCount = 0;
            this._totalFormsPrintedCount = 0;
            this._currentFormsExceptions = new Dictionary<int, Exception>();

            _printingStarted = DateTime.Now;
            List<int> excludedDocuments = new List<int>();
            for (var i = 0; i < count; i++)
            {
                try
                {
                    // Cancellation is checked once per document. A document already under way
                    // finishes its current form before the inner loops see the flag.
                    if (_isCancelled)
                    {
                        returnValue = false;
                        break;
                    }

                    OnDocumentPrinting(i + 1, count, documentBatchID);
                    // When DocumentID does not parse, documentID stays 0 or keeps the previous
                    // row's value. Any error for this row is then stored under that key.
                    int.TryParse(Convert.ToString(documents.Rows[i]["DocumentID"]), out documentID);

                    FormPrintingEventDetails formDetails = this.CreateFormPrintingDetails(documents.Rows[i]);
                    // A caller-supplied dictionary is shared by every document in the batch.
                    // Otherwise each row gets its own replacement values taken from its
                    // DocumentParameters.
                    if (valuesToReplace == null)
                    {
                        formDetails.ValuesToReplace = this.GetValuesToReplace(documents.Rows[i]);
                    }
                    else
                    {
                        formDetails.ValuesToReplace = valuesToReplace;
                    }
                    
                    formDetails.ClaimType = claimType;
                    this.PrintDocument(documentID, formDetails, excludedDocuments);
                }
                catch (Exception ex)
                {
                    // The key is the document ID, so a later failure for the same ID replaces the
                    // earlier one. Each batch starts with an empty dictionary.
                    _currentFormsExceptions[documentID] = ex;
                }
            }

            _printingEnded = DateTime.Now;

            // Scanned images are downloaded once and reused across documents, so their temp files
            // are deleted only after the whole batch. A file that is still locked is left behind.
            foreach (string fileName in _filesToDelete.Values)
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (IOException)
                {
                }
            }
            _filesToDelete.Clear();

            // The out parameter refers to the controller's dictionary for this batch, not a copy.
            errors = _currentFormsExceptions;
            stats = new PrintDocumentBatchStatistics(
                _printingStarted, _printingEnded, _totalFormsCount, _totalFormsPrintedCount, excludedDocuments);

            return returnValue;
        }

        /// <summary>
        /// Returns an empty dictionary when there is no usable start date, and null if anything
        /// throws. A null reaches the appointment broker as the set of values to replace.
        /// </summary>
        private IDictionary<string, string> GetValuesToReplace(DataRow row)
        {
            try
            {
                // An XPath into the form data that selects the appointment date field, so the
                // server can overwrite it with the formatted start date.
                string key = "formData/page/data[@id=\"EncounterForm.1.AppDateTime1\"]";
                string value = string.Empty;

                var valuesToReplace = new Dictionary<string, string>();
                if (row != null && row.Table.Columns.Contains("DocumentParameters") && !Convert.IsDBNull(row["DocumentParameters"]))
                {
                    value = ExtractDateFromDocumentParameters(row["DocumentParameters"].ToString());
                }

                if (!string.IsNullOrWhiteSpace(value))
                {
                    valuesToReplace.Add(key, value);
                }

                return valuesToReplace;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The StartDate attribute on the root element is read as Pacific time and shown in this
        /// machine's local time. Any parse or XML failure yields an empty string, and then nothing
        /// is replaced.
        /// </summary>
        private string ExtractDateFromDocumentParameters(string documentParameters)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(documentParameters);

                var xmlRoot = xmlDoc.DocumentElement;
                var xmlAttribute = xmlRoot.Attributes["StartDate"];

                DateTime parsedDate;

                if ((xmlAttribute != null) && DateTime.TryParse(xmlAttribute.Value, out parsedDate))
                {
                    // The unzoned parsed value is taken as Pacific Standard Time. For example,
                    // 2:00 PM Pacific prints as 05:00 PM on a machine set to Eastern time.
                    var parsedDateInPacificTimeZone = new DateTimeWithZone(parsedDate, TimeZoneInfo.FindSystemTimeZoneById("Pacific Standard Time"));
                    // This produces a 12-hour format with zero-padded fields, for example
                    // "03/07/2024 05:00 PM". The culture's AM/PM designator is used.
                    return parsedDateInPacificTimeZone.UniversalTime.ToLocalTime().ToString("MM/dd/yyyy hh:mm tt");
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Prints a single document.
        /// </summary>
        /// <param name="documentID">Document to print.</param>
        public void ReprintSingleDocument(int documentID)
        {
            // GetDocumentReprintData only queries for claims. For any other form type, response
            // stays null and the Success check throws.
            var printingData = this.GetDocumentReprintData(documentID);

            this.ReprintSingleDocument(documentID, printingData);
        }

        /// <summary>
        /// Prints a single document.
        /// </summary>
        /// <param name="documentID">Document to print.</param>
        /// <param name="data">Document data.</param>
        public void ReprintSingleDocument(int documentID, DataSet data)
        {
            PrinterCache.Instance.ClearCache();

            // This overload takes form IDs from the supplied data, or from every claim form when
            // printing claims with a status other than PrintAll.
            this.LoadFormDefinitions(data);

            // Passing null details suppresses the FormPrinting event for a reprint.
            this.PrintDocument(documentID, null, data);
        }

        private PrintingForm GetPrintingForm(int printingFormID)
        {
            // Returns null when the form is not cached, because FormDefinitions is indexed by the
            // form ID as a string.
            return (PrintingForm)AppearanceManager.FormDefinitions[printingFormID.ToString()];
        }

        private string GetSVGDefinition(int printingFormID, int printingFormDetailsID, string dataXml)
        {
            string result = "";

            // The cast throws if the detail ID was not loaded for this form by GetFormDefinitions.
            PrintingFormDetail printingFormDetail = (PrintingFormDetail)this.GetPrintingForm(printingFormID).PrintingFormDetails[printingFormDetailsID];

            // A transform definition is an XSLT stylesheet run over the document data to produce
            // the SVG. Otherwise the stored definition is already the SVG.
            if (printingFormDetail.IsDefinitionAnSvgTransform)
            {
                var xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(dataXml);

                var xslCompiledTransform = new System.Xml.Xsl.XslCompiledTransform();

                xslCompiledTransform.Load(new XPathDocument(new StringReader(printingFormDetail.SVGDefintion)));

                var stringWriter = new StringWriter();

                xslCompiledTransform.Transform(xmlDoc, null, stringWriter);

                result = stringWriter.ToString();
            }
            else
            {
                result = printingFormDetail.SVGDefintion;
            }

            return result;
        }

        /// <summary>
        /// Loads Form Definitions for a batch ID.
        /// </summary>
        /// <param name="documentBatchID">Batch to print.</param>
        internal void LoadFormDefinitions(int documentBatchID)
        {
            // Claims printed with a status other than PrintAll load every claim form, not just
            // those in the batch, because PrintBackground may switch to a different form.
            ArrayList formIDs = this.GetDistinctPrintingFormsByBatch(documentBatchID);
            this.GetFormDefinitions(formIDs);
        }

        /// <summary>
        /// Loads Form Definitions for the document batch.
        /// </summary>
        /// <param name="data">Data returned by the query.</param>
        private void LoadFormDefinitions(DataSet data)
        {
            ArrayList formIDs = new ArrayList();
            DataTable table = null;

            // This must match the choice made in GetDistinctPrintingFormsByBatch, so the form
            // PrintBackground picks is already loaded.
            if (BusinessRuleFormType.Claim == this._type && PrintStatusEnum.PrintAll != this.PrintStatus)
            {
                IBillBroker client = BrokerFactory.GetBillBroker();
                table = client.GetDistinctPrintingForms().Data.Tables[_PrintingFormDetailsTable];
            }
            else
            {
                table = data.Tables[_DocumentAssociationTableName];
            }            

            // Duplicates are removed here, because association rows can repeat a form ID.
            foreach (DataRow row in table.Rows)
            {
                int formID = Convert.ToInt32(row[_PrintingFormID]);

                if (!formIDs.Contains(formID))
                {
                    formIDs.Add(formID);
                }
            }

            this.GetFormDefinitions(formIDs);
        }

        /// <summary>
        /// Gets Form Definitions for the document batch.
        /// </summary>
        /// <param name="forms">Distinct Form IDs.</param>
        private void GetFormDefinitions(ArrayList forms)
        {
            // Only forms that are missing or not yet loaded are requested from the server. A form
            // cached by an earlier print is reused without another round trip.
            ArrayList definitionsToLoad = this.GetFormDefinitionsToLoad(forms);
            // This is null if the request failed, and then the Select below throws.
            DataTable printingFormDetails = this.GetPrintingFormDetails(definitionsToLoad);

            foreach (int printingFormID in forms)
            {
                PrintingForm form = this.GetPrintingForm(printingFormID);

                DataRow[] printingFormDetailsRows = printingFormDetails.Select("PrintingFormID = " + printingFormID.ToString());

                // The form name is taken from the first detail row, because a form not seen before
                // is added to the shared cache here.
                if (form == null && printingFormDetailsRows.Length > 0)
                {
                    form = this.AddPrintingFormToCache(printingFormID, Convert.ToString(printingFormDetailsRows[0]["Name"]));
                }

                // Loaded is set only after all of its details are added. A form with no detail
                // rows is still marked loaded and is never fetched again.
                if (form != null && !form.Loaded)
                {
                    foreach (DataRow row in printingFormDetailsRows)
                    {
                        int printingFormDetailID = (int)row[_PrintingFormDetailsID];
                        int SVGDefinitionID = (int)row[_SVGDefinitionID];
                        string SVGDefintion = row[_SVGDefinition] == DBNull.Value ? "" : (string)row[_SVGDefinition];
                        bool isSVGTransform = (bool)row[_SVGTransform];

                        PrintingFormDetail printingFormDetail = new PrintingFormDetail(
                            printingFormDetailID, SVGDefinitionID, SVGDefintion, isSVGTransform);

                        // A detail ID already present throws, which can happen if a form had been
                        // partly filled before Loaded was set.
                        form.PrintingFormDetails.Add(printingFormDetailID, printingFormDetail);
                    }

                    form.Loaded = true;
                }
            }
        }
       
        /// <summary>
        /// Gets Form Definitions to load for the document batch.
        /// </summary>
        /// <param name="forms">Distinct Form IDs.</param>
        /// <returns>Array of form IDs to load.</returns>        
        private ArrayList GetFormDefinitionsToLoad(ArrayList forms)
        {
            PrintingForm form = null;
            ArrayList formDefinitionsToLoad = new ArrayList();

            foreach (int printingFormID in forms)
            {
                form = this.GetPrintingForm(printingFormID);

                // A form that is cached but not loaded is requested again, so a form added by
                // GetDistinctPrintingFormsByBatch still gets its details.
                if (form == null || !form.Loaded)
                {
                    formDefinitionsToLoad.Add(printingFormID);
                }
            }

            return formDefinitionsToLoad;
        }

        /// <summary>
        /// Prints a single document.
        /// </summary>
        /// <param name="documentID">Document to print.</param>
        /// <param name="details">Information about document to print.</param>
        /// <param name="excludedDocuments">Excluded document information.</param>
        private void PrintDocument(int documentID, FormPrintingEventDetails details, List<int> excludedDocuments)
        {

            // If it is a claim: skip claims that are not from the same form type
            if (_type == BusinessRuleFormType.Claim)
            {
                // Get document data
                DataSet data = this.GetDocumentData(documentID);

                // Get FormID
                int formID = Convert.ToInt32(data.Tables[_DocumentAssociationTableName].Rows[0][_PrintingFormID]);
                // Background variants are mapped to their plain form IDs, so a batch filtered to
                // one claim type also keeps the claims whose form has a background.
                if (formID == CMS1500_WITH_NPI_NUMBERS_AND_BACKGROUND)
                {
                    formID = CMS1500_WITH_NPI_NUMBERS;
                }
                if (formID == CMS1500_02_12_WITH_BACKGROUND)
                {
                    formID = CMS1500_02_12;
                }                

                // If claims of different type are about to get printed, don't print it
                if (details.ClaimType != -1 && details.ClaimType != formID)
                {
                    excludedDocuments.Add(documentID);
                    return;
                }

                this.PrintDocument(documentID, details, data);
                return;
            }

            // Not a claim
            if (_type == BusinessRuleFormType.Appointment)
            {
                // Any other form type prints nothing. If the broker call fails, a null collection
                // makes the foreach throw, and the batch loop records that.
                ICollection<FormSvgPagesToPrint> formPages = this.GetDocumentPagesSvg(documentID, details.ValuesToReplace);
                var pageList = new List<FormPage>();

                FormPage formPage = new FormPage();

                foreach (FormSvgPagesToPrint documentForm in formPages)
                {
                    if (_isCancelled)
                    {
                        break;
                    }

                    IList<FormPage> newPages = getFormPages(documentForm);
                    pageList.AddRange(newPages);
                    // This counts each form of the appointment, not each page. _totalFormsCount is
                    // never raised on this path.
                    this._totalFormsPrintedCount++;
                }

                if (pageList.Count < 1)
                {
                    ExceptionHandler.HandleValidationError("There were no pages for this document");
                    return;
                }

                // The print job takes its name from the first page's form, even when pages come
                // from several forms.
                formPage = pageList[0];

                SvgMultiPagePrint multiPage = new SvgMultiPagePrint();
                multiPage.PrintForm(pageList, formPage.FormName, this._shouldBreakOnException, this._owner);
            }
        }

        private IList<FormPage> getFormPages(FormSvgPagesToPrint documentForm)
        {
            var returnPages = new List<FormPage>();

            // Each page string must be a complete XML document. LoadXml throws on a fragment, and
            // that fails the whole document.
            foreach (string page in documentForm.PageCollection)
            {
                var xmlPage = new XmlDocument();
                xmlPage.LoadXml(page);

                FormPage fPage = new FormPage(documentForm.FormId, documentForm.FormName, xmlPage);
                returnPages.Add(fPage);
            }

            return returnPages;
        }


        /// <summary>
        /// Prints a document.
        /// </summary>
        /// <param name="documentID">The document ID</param>
        /// <param name="details">The details to print</param>
        /// <param name="data">The data</param>
        private void PrintDocument(int documentID, FormPrintingEventDetails details, DataSet data)
        {
            // A null data set means the data request failed and its error was already reported, so
            // nothing is printed or counted.
            if (data != null)
            {
                DataTable printAssociations = data.Tables[_DocumentAssociationTableName];
                // The total counts every association before printing starts, so after a cancel or
                // an exception the printed count can be lower.
                this._totalFormsCount += printAssociations.Rows.Count;

                foreach (DataRow association in printAssociations.Rows)
                {
                    if (_isCancelled)
                    {
                        break;
                    }

                    this.PrintForm(documentID, data, association, details);
                    this._totalFormsPrintedCount++;
                }
            }
        }

        /// <summary>
        /// Prints a form.
        /// </summary>
        /// <param name="documentID">Document to print.</param>
        /// <param name="dataset">Document data.</param>
        /// <param name="associationRow">Form row data.</param>
        /// <param name="details">Information about document to print.</param>
        private void PrintForm(int documentID, DataSet dataset, DataRow associationRow, FormPrintingEventDetails details)
        {
            PrintBackground printBackground = new PrintBackground(this.PrintStatus, associationRow, details);

            // -1 means no override. Any other value forces that form for every association.
            if (this.PrintIDToUse != -1)
            {
                printBackground.PrintingFormID = this.PrintIDToUse;
            }

            // The form and detail IDs come from PrintBackground, which can choose a variant of the
            // associated form based on the print status.
            int printingFormID = printBackground.getCorrectPrintingFormID();

            int printingFormDetailsID = printBackground.getCorrectPrintingFormDetailsID();

            DataRow recipient = associationRow.GetParentRow("RecipientsToDocumentAssociation");
            string recipientName = recipient != null ? (string)recipient["RecipientName"] : "";

            DataRow dataRow = associationRow.GetParentRow("DocumentDataToDocumentAssociationData");
            // A missing data row leaves an empty string, and LoadXml then throws.
            string dataXml = dataRow != null ? (string)dataRow["Data"] : "";

            string formName = printBackground.getFormName(dataRow);

            if (details != null)
            {
                // The event fires before rendering, so listeners see each form even when printing
                // it fails.
                this.OnFormPrinting(details, recipientName, formName);
            }

            var documentDataPlusScanSettings = new XmlDocument();
            documentDataPlusScanSettings.LoadXml(dataXml);

            // Data rooted at the "dms" element describes scanned images, not form fields, so it is
            // printed without an SVG layout.
            if (documentDataPlusScanSettings.DocumentElement.Name == _DMSRootElementName)
            {   // We're going to print a scanning settings document
                PrintScannedDocument(documentDataPlusScanSettings);
                return;
            }

            XmlDocument svgDefDoc = new XmlDocument();
            svgDefDoc.LoadXml(GetSVGDefinition(printingFormID, printingFormDetailsID, dataXml));

            SVGPrintController.PrintForm(documentDataPlusScanSettings, svgDefDoc, printingFormID, formName, this._shouldBreakOnException, this._owner, null, null);
        }

        /// <summary>
        /// Adds a printing form to the cache.
        /// </summary>
        /// <param name="printingFormID">The ID of the printing form.</param>
        /// <param name="printingFormName">The name of the printing form.</param>
        /// <returns>The newly added printing form.</returns>
        private PrintingForm AddPrintingFormToCache(int printingFormID, string printingFormName)
        {
            PrintingForm printingForm = new PrintingForm(printingFormID, printingFormName);

            AppearanceManager.FormDefinitions[printingFormID.ToString()] = printingForm;

            return printingForm;
        }

        /// <summary>
        /// Prints a scanned document.
        /// </summary>
        /// <param name="dataDoc">The scanned document data.</param>
        private void PrintScannedDocument(XmlDocument dataDoc)
        {
            // Only one set of scan settings is read, from the first ScanSettings element.
            // When there is no ScanSettings element, the default settings are used.
            var cmd = new DocumentDownloadCommand(false); // Don't merge, just do transformations

            XmlNodeList nodes = dataDoc.SelectNodes("//dms/document");

            // Prepare the settings xmldoc
            var settingsDoc = new XmlDocument();
            XmlNode settingsNode = dataDoc.SelectSingleNode("//dms/ScanSettings");
            if (settingsNode != null)
            {
                settingsDoc.LoadXml(settingsNode.OuterXml);
            }
            if (settingsDoc.DocumentElement == null)
            {
                // ProcessingModeCompleteDocument/dms element lacks scan settings,
                // so provide the defaults anyway for quality and resolution
                settingsDoc = DocumentPrintingHelper.GetDefaultScanInfo();
            }

            // Print them all
            foreach (XmlNode showing in nodes)
            {
                // The download cache is keyed by this ID across the whole batch, so the same image
                // shown in several documents is downloaded only once.
                var id = showing.Attributes["id"].Value; // ID for the format (min, max, full scale, thumbnail) for the doc

                // Check if the file already exists
                var tempFileName = "";
                if (!_filesToDelete.ContainsKey(id))
                {
                    tempFileName = ResourceLoader.GetTempFileName();
                    _filesToDelete.Add(id, tempFileName);

                    ArrayList dataSource = new ArrayList();
                    // The ID must be a GUID string, or the Guid constructor throws.
                    FileRequestInfo requestInfo = FileRequestInfo.CreateFileDownloadRequestInfo(-1, -1, new Guid(id), -1, tempFileName);
                    dataSource.Add(requestInfo);

                    this.OnDownloadingScannedDocument();
                    cmd.GetDocument(dataSource);
                    this.OnDownloadingScannedDocumentCompleted();
                }
                else
                {
                    tempFileName = _filesToDelete[id].ToString();
                }

                // Cancelling after a download still leaves that file registered, so the batch
                // deletes it.
                if (this._isCancelled)
                {
                    return;
                }

                // Print an image page
                DocumentPrintingHelper.PrintScannedDocumentPage(
                    settingsDoc, tempFileName, this._shouldBreakOnException, this._owner);
            }
        }

        /// <summary>
        /// Gets printing form details.
        /// </summary>
        /// <param name="formIDs">Array of forms to fetch details for.</param>
        /// <returns> A <see cref="DataTable"/> containing the results.</returns>
        private DataTable GetPrintingFormDetails(ArrayList formIDs)
        {
            DataTable detailsDataTable = null;

            try
            {
                QueryServiceResponse response = null;

                if (BusinessRuleFormType.Claim == this._type)
                {
                    IBillBroker client = BrokerFactory.GetBillBroker();
                    response = client.GetPrintingFormDetails(formIDs);
                }
                else if (BusinessRuleFormType.Appointment == this._type)
                {
                    IAppointmentBroker client = BrokerFactory.GetAppointmentBroker();
                    response = client.GetPrintingFormDetails(formIDs);
                }

                // For a form type other than Claim or Appointment, response is null. The resulting
                // exception is caught and handled below, and null is returned.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                detailsDataTable = response.Data.Tables[_PrintingFormDetailsTable];
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            return detailsDataTable;
        }

        /// <summary>
        /// Gets data of a specific document.
        /// </summary>
        /// <param name="documentID">ID of the document.</param>
        /// <returns>A <see cref="DataSet"/> containing the results.</returns>
        private DataSet GetDocumentData(int documentID)
        {
            QueryServiceResponse response = null;

            if (BusinessRuleFormType.Claim == this._type)
            {
                IBillBroker client = BrokerFactory.GetBillBroker();
                response = client.GetDocumentData(documentID);
            }
            else if (BusinessRuleFormType.Appointment == this._type)
            {
                IAppointmentBroker client = BrokerFactory.GetAppointmentBroker();
                response = client.GetDocumentData(documentID);
            }

            // There is no try block here, so an unknown form type or a broker exception reaches
            // the caller. In a batch, that is recorded as the document's error.
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return null;
            }

            return response.Data;
        }

        private ICollection<FormSvgPagesToPrint> GetDocumentPagesSvg(int documentID, IDictionary<string, string> valuesToReplace)
        {
            var client = BrokerFactory.GetAppointmentBroker();
            GenericResponse<ICollection<FormSvgPagesToPrint>> response = client.GetDocumentToPrintWithReplaceableValues(documentID, valuesToReplace);

            // The error is reported, but response.Response is still returned and may be null.
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
            }

            return response.Response;
        }

        /// <summary>
        /// Gets reprint data of a specific document.
        /// </summary>
        /// <param name="documentID">ID of the document.</param>
        /// <returns>A <see cref="DataSet"/> containing the results.</returns>
        private DataSet GetDocumentReprintData(int documentID)
        {
            QueryServiceResponse response = null;

            if (BusinessRuleFormType.Claim == this._type)
            {
                IBillBroker client = BrokerFactory.GetBillBroker();
                response = client.GetDocumentReprintData(documentID);
            }

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return null;
            }

            return response.Data;
        }

        /// <summary>
        /// Gets a list of distinct printing form IDs.
        /// </summary>
        /// <param name="documentBatchID">Batch to print.</param>
        /// <returns>ArrayLst of distinct form IDs.</returns>
        private ArrayList GetDistinctPrintingFormsByBatch(int documentBatchID)
        {
            DataTable printingFormDetailsDataTable = null;
            ArrayList printingFormIDs = new ArrayList();

            try
            {
                QueryServiceResponse response = null;

                if (BusinessRuleFormType.Claim == this._type)
                {
                    IBillBroker client = BrokerFactory.GetBillBroker();
                    // Only PrintAll limits the claim forms to those used in the batch. Any other
                    // status loads every claim form.
                    if (PrintStatusEnum.PrintAll == this.PrintStatus)
                    {
                        response = client.GetDistinctPrintingFormsByBatch(documentBatchID);
                    }
                    else
                    {
                        response = client.GetDistinctPrintingForms();
                    }
                }
                else if (BusinessRuleFormType.Appointment == this._type)
                {
                    IAppointmentBroker client = BrokerFactory.GetAppointmentBroker();
                    response = client.GetDistinctPrintingFormsByBatch(documentBatchID);
                }

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    // Returning null on a failed response makes GetFormDefinitions throw when it
                    // iterates, so the batch method fails before printing anything.
                    return null;
                }

                printingFormDetailsDataTable = response.Data.Tables[_PrintingFormDetailsTable];

                // Forms are added to the cache by name only, without details.
                // GetFormDefinitionsToLoad then picks them up because Loaded is false.
                foreach (DataRow row in printingFormDetailsDataTable.Rows)
                {
                    int printingFormID = (int)row[_PrintingFormID];
                    string printingFormName = (string)row["Name"];

                    PrintingForm printingForm = this.GetPrintingForm(printingFormID);

                    if (printingForm == null)
                    {
                        this.AddPrintingFormToCache(printingFormID, printingFormName);
                    }

                    printingFormIDs.Add(printingFormID);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            return printingFormIDs;
        }

        /// <summary>
        /// Gets the list of documents for the specific batch.
        /// </summary>
        /// <param name="documentBatchID">Batch to print.</param>
        /// <param name="practiceID">Current user's practice id.</param>
        /// <param name="orderByColumn">The order by column</param>
        /// <returns>
        /// A <see cref="DataTable"/> of documents.
        /// </returns>
        private DataTable GetDocumentsByBatch(int documentBatchID, int practiceID, string orderByColumn)
        {
            DataTable dataTable = null;

            try
            {
                QueryServiceResponse response = null;

                if (BusinessRuleFormType.Claim == this._type)
                {
                    IBillBroker client = BrokerFactory.GetBillBroker();
                    response = client.GetDocumentsByBatch(documentBatchID, practiceID);
                }
                else if (BusinessRuleFormType.Appointment == this._type)
                {
                    IAppointmentBroker client = BrokerFactory.GetAppointmentBroker();
                    response = client.GetAppointmentDocumentsByBatch(documentBatchID, practiceID, orderByColumn);
                }

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    // A null table makes FilterData throw, so a failed document query ends the
                    // batch call with an exception and no statistics.
                    return null;
                }

                dataTable = response.Data.Tables[_DocumentBatchDetailTable];
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            return dataTable;
        }

        private void FilterData(DataTable data)
        {
            switch (this._type)
            {
                case BusinessRuleFormType.Claim:

                    // This is an expression column, so the name is computed from the row's own
                    // columns and needs no copy.
                    data.Columns.Add("PatientName", typeof(string), DataHelper.NameExpression);
                    break;

                case BusinessRuleFormType.Appointment:

                    data.Columns.Add("PatientName", typeof(string), DataHelper.NameExpression);
                    data.Columns.Add("ProviderName", typeof(string), DataHelper.PrefixedDoctorNameExpression("Provider"));

                    break;
            }
        }

        private FormPrintingEventDetails CreateFormPrintingDetails(DataRow row)
        {
            FormPrintingEventDetails details = null;

            switch (this._type)
            {
                case BusinessRuleFormType.Claim:
                    details = new FormPrintingEventClaimDetails(Convert.ToString(row["PatientName"]));
                    break;

                case BusinessRuleFormType.Appointment:
                    // An appointment with no patient is a blank slot, so details are created
                    // without times or a location.
                    if (row["PatientName"] == DBNull.Value || Convert.ToString(row["PatientName"]) == "")
                    {
                        // Blank appointment
                        details = new FormPrintingEventAppointmentDetails();
                    }
                    else
                    {
                        details = new FormPrintingEventAppointmentDetails(
                            Convert.ToString(row["PatientName"]),
                            Convert.ToDateTime(row["AppointmentStartTime"]),
                            Convert.ToDateTime(row["AppointmentEndTime"]),
                            Convert.ToString(row["ServiceLocationName"]),
                            Convert.ToString(row["ProviderName"]),
                            Convert.ToString(row["DocumentParameters"]));
                    }
                    
                    break;
            }

            return details;
        }

        /// <summary>
        /// Fires the <see cref="FormPrinting"/> event.
        /// </summary>
        /// <param name="details">Information about the form being printed.</param>
        protected virtual void OnFormPrinting(FormPrintingEventDetails details, string recipient, string form)
        {
            if (this.FormPrinting != null)
            {
                this.FormPrinting(this, new FormPrintingEventArgs(details, recipient, form));
            }
        }

        /// <summary>
        /// Fires the <see cref="DocumentPrinting"/> event.
        /// </summary>
        /// <param name="currentDocument">Current document.</param>
        /// <param name="documentBatchID">Batch Being Printed</param>
        /// <param name="totalDocuments">Total documents.</param>
        protected virtual void OnDocumentPrinting(int currentDocument, int totalDocuments, int documentBatchID)
        {
            if (this.DocumentPrinting != null)
            {
                this.DocumentPrinting(this, new DocumentPrintingEventArgs(currentDocument, totalDocuments, documentBatchID));
            }
        }

        /// <summary>
        /// Fires when the event that occurs when a scanned document is downloaded.
        /// </summary>
        protected virtual void OnDownloadingScannedDocument()
        {
            if (this.DownloadingScannedDocument != null)
            {
                this.DownloadingScannedDocument(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires the event that occurs when a scanned document is downloaded.
        /// </summary>
        protected virtual void OnDownloadingScannedDocumentCompleted()
        {
            if (this.DownloadingScannedDocumentCompleted != null)
            {
                this.DownloadingScannedDocumentCompleted(this, EventArgs.Empty);
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Occurs when a document is printed successfully.
        /// </summary>
        public event DocumentPrintingEventHandler DocumentPrinting;

        /// <summary>
        /// Occurs when a form is printed successfully.
        /// </summary>
        public event FormPrintingEventHandler FormPrinting;

        /// <summary>
        /// Occurs when a scanned document is downloaded.
        /// </summary>
        public event EventHandler DownloadingScannedDocument;

        /// <summary>
        /// Occurs when a scanned document is downloaded.
        /// </summary>
        public event EventHandler DownloadingScannedDocumentCompleted;

        /// <summary>
        /// Gets/sets a value indicating whether the current print operation has been cancelled.
        /// </summary>
        public bool Cancelled
        {
            get { return this._isCancelled; }
            set { this._isCancelled = value; }
        }

        public PrintStatusEnum PrintStatus
        {
            get { return this._printStatus; }
            set { this._printStatus = value; }
        }


        public int PrintIDToUse
        {
            get
            {
                return this._printIDToUse;
            }
            set
            {
                this._printIDToUse = value;
            }
        }
        #endregion Properties

        #region Fields

        private const string _PrintingFormDetailsTable = "PrintingFormDetails";
        private const string _DocumentBatchDetailTable = "DocumentBatchDetail";
        private const string _RecipientsTableName = "Recipients";
        private const string _DocumentAssociationTableName = "DocumentAssociation";
        private const string _DocumentDataTableName = "DocumentData";
        private const string _PrintingFormDetailsID = "PrintingFormDetailsID";
        private const string _PrintingFormID = "PrintingFormID";
        private const string _SVGDefinitionID  = "SVGDefinitionID";
        private const string _SVGDefinition = "SVGDefinition";
        private const string _SVGTransform = "SVGTransform";
        private const string _DMSRootElementName = "dms";

        /// <summary>
        /// The background variants are printed as if they were their plain counterparts when
        /// filtering by claim type. See PrintDocument.
        /// </summary>
        private const int CMS1500_WITH_NPI_NUMBERS_AND_BACKGROUND = 22;
        private const int CMS1500_WITH_NPI_NUMBERS = 19;
        private const int CMS1500_02_12_WITH_BACKGROUND = 27;
        private const int CMS1500_02_12 = 26;
        private bool _isCancelled;
        private BusinessRuleFormType _type;

        /// <summary>
        /// This maps a scanned-image ID to its temp file path. It is emptied after each batch,
        /// once its files are deleted.
        /// </summary>
        private Hashtable _filesToDelete = new Hashtable();
        private DateTime _printingStarted = System.DateTime.Now;
        private DateTime _printingEnded = System.DateTime.Now;

        private Dictionary<int, Exception> _currentFormsExceptions = new Dictionary<int, Exception>();
        private bool _shouldBreakOnException;
        private Control _owner;
        private int _totalFormsCount;
        private int _totalFormsPrintedCount;
        private PrintStatusEnum _printStatus;

        /// <summary>
        /// -1 means PrintForm keeps the form chosen by PrintBackground.
        /// </summary>
        private int _printIDToUse = -1;
        #endregion Fields
    }
}
