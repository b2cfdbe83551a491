using System;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Collections.Generic;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    /// <summary>
    /// Contains methods to parse ERA and build a payment that collapses the ERA
    /// </summary>
    class ERAParserPaymentHelper
    {
        #region Constants

        /// <summary>
        /// Selects segments by name under the non-reversal loops only. Reversal content is detected
        /// separately through //rawEOB/reversal.
        /// </summary>
        private const string _ERARawSegmentFormat = "//rawEOB/nonreversal/loop/segment[@name='{0}']";

        //Values for the claim status element in the ERA
        private const int _ClaimStatusProcessedAsPrimary = 1;
        private const int _ClaimStatusProcessedAsSecondary = 2;
        private const int _ClaimStatusProcessedAsTertiary = 3;
        private const int _ClaimStatusDenied = 4;
        private const int _ClaimStatusProcessedAsPrimaryForwardedToAdditional = 19;
        private const int _ClaimStatusProcessedAsSecondaryForwardedToAdditional = 20;
        private const int _ClaimStatusProcessedAsTertiaryForwardedToAdditional = 21;
        private const int _ClaimStatusReversalOfPreviousPayment = 22;

        #endregion

        #region Private member variables

        private DataView _adjustmentReasonCodes;
        /// <summary>
        /// Each field list names columns that must exist in both the ERA table and the payment
        /// table. CopyRowData reads and writes them by name, with no check that they are there.
        /// </summary>
        private readonly String[] _ERAPaymentFields = new String[] { "PaymentAmount", "InsurancePayerID", "InsurancePayerName", "AdjudicationDate", "ClearinghouseResponseID",
                                                                "ERAErrors", "PaymentNumber", "Description" };
        private readonly String[] _ERAPatientFields = new String[] { "PatientID", "PatientFullName", "PaymentParticipatingAmount", "PatientAlertMessage",
                                                "PatientCollectionCategoryAlertMessage" };
        private readonly String[] _ERAEncounterFields = new String[] { "EncounterID", "PatientID", "DateOfService", "PaymentRawEOBID" };
        private readonly String[] _ERAClaimFields = new String[] { "ClaimID", "PatientID", "DateOfService", "ProcedureCode", "OrigAmount", "Payment",
                                                                             "Adjustment", "OtherAdjustment", "ExternalPayment", "ExternalAdjustment", "Balance",
                                                                             "Receipts", "ProcedureModifier", "ProcedureCodeDictionary", "EncounterID" };

        private int _practiceID = -1;
        private int _paymentID = -1;

        private ERAAdjustmentParser _adjustmentParser = new ERAAdjustmentParser();
        private ERARemarkParser _remarkParser = new ERARemarkParser();
        private ERAOriginalChargeParser _originalChargeParser = new ERAOriginalChargeParser();
        private ERAPaymentParser _paymentParser = new ERAPaymentParser();
        private ERAAllowedParser _allowedParser = new ERAAllowedParser();

        #endregion

        #region Methods

        /// <summary>
        /// Constructor for use when creating the collapsed payment
        /// </summary>
        /// <param name="practiceID"></param>
        /// <param name="paymentID"></param>
        /// <param name="adjustmentReasonCodes"></param>
        public ERAParserPaymentHelper(int practiceID, int paymentID, DataTable adjustmentReasonCodes)
        {
            _practiceID = practiceID;
            _paymentID = paymentID;
            // A DataView is kept so UpdateAdjustmentCode can re-filter it for every reason item
            // without copying the table.
            _adjustmentReasonCodes = new DataView(adjustmentReasonCodes);
        }

        /// <summary>
        /// Populate a new payment from ERA data
        /// </summary>
        /// <param name="eraData">A dataset returned from PaymentBroker.ParseERAFile</param>
        /// <param name="newPaymentData">A dataset returned from PaymentBroker.GetAddPaymentData.</param>
        public void ProcessERAData(DataSet eraData, DataSet newPaymentData)
        {
            DataTable fromTable = eraData.Tables["Payment"];
            DataTable toTable = newPaymentData.Tables["PAYMENT"];
            CopyTableData(fromTable, toTable, _ERAPaymentFields, false, false);

            fromTable = eraData.Tables["Patients"];
            toTable = newPaymentData.Tables["PATIENTS"];
            CopyTableData(fromTable, toTable, _ERAPatientFields, true, true);

            fromTable = eraData.Tables["Encounters"];
            toTable = newPaymentData.Tables["ENCOUNTERS"];
            CopyTableData(fromTable, toTable, _ERAEncounterFields, true, true);

            fromTable = eraData.Tables["Claims"];
            toTable = newPaymentData.Tables["SERVICELINES"];
            CopyTableData(fromTable, toTable, _ERAClaimFields, true, false);
            foreach (DataRow row in toTable.Rows)
            {
                // Every service line taken from the ERA starts out selected.
                row["IsSelected"] = true;
            }

            toTable = newPaymentData.Tables["PAYMENTCLAIMS"];
            // The ERA Claims table is passed in here, not SERVICELINES, because the EOB build
            // needs its RawEOBXml, ClaimStatusCode and PaymentRawEOBID columns.
            ProcessPaymentClaimEOB(fromTable, eraData.Tables["Encounters"], toTable);

            // Merge carries over the remaining server tables as they are. The PAYMENTCLAIMS merge
            // comes after the rows built above have been added.
            newPaymentData.Merge(eraData.Tables["CLAIMTRANSACTIONS"]);
            newPaymentData.Merge(eraData.Tables["LASTCLAIMTRANSACTIONIDS"]);
            newPaymentData.Merge(eraData.Tables["PAYERS"]);
            newPaymentData.Merge(eraData.Tables["CLAIM"]);
            newPaymentData.Merge(eraData.Tables["CLAIMASSIGNMENTOPTIONS"]);
            newPaymentData.Merge(eraData.Tables["PAYMENTCLAIMS"]);
            newPaymentData.Merge(eraData.Tables["SERVERDATE"]);
        }

        /// <summary>
        /// Utility method to copy data from one table to another
        /// </summary>
        /// <param name="eraTable">The source table</param>
        /// <param name="paymentTable">The destination table</param>
        /// <param name="fields">The fields to copy</param>
        /// <param name="createRows">Should rows be created in the destination or assume they already exist?</param>
        /// <param name="setIsNewBit">Should an IsNew bit be set in the destination table</param>
        private void CopyTableData(DataTable eraTable, DataTable paymentTable, String[] fields, bool createRows, bool setIsNewBit)
        {
            // Empty or missing tables are skipped without an error. When createRows is false,
            // source rows that have no destination row at the same index are dropped.
            if (eraTable != null && paymentTable != null && eraTable.Rows.Count > 0)
            {
                for (int ii = 0; ii < eraTable.Rows.Count; ii++)
                {
                    //If we need to create rows in the destination create the row in the destination and copy the data as necessary
                    if (createRows)
                    {
                        DataRow row = paymentTable.NewRow();
                        CopyRowData(eraTable.Rows[ii], row, fields, setIsNewBit);
                        paymentTable.Rows.Add(row);
                        continue;
                    }

                    //if the destination table already has a row copy the data to that row
                    if (paymentTable.Rows.Count > ii)
                    {
                        CopyRowData(eraTable.Rows[ii], paymentTable.Rows[ii], fields, setIsNewBit);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Utility method to copy data from one row to another
        /// </summary>
        /// <param name="eraRow">The source row</param>
        /// <param name="paymentRow">The destination row</param>
        /// <param name="fields">The fields to copy</param>
        /// <param name="setIsNewBit">Should an IsNew bit be set in the destination table</param>
        private void CopyRowData(DataRow eraRow, DataRow paymentRow, String[] fields, bool setIsNewBit)
        {
            foreach (String name in fields)
            {
                paymentRow[name] = eraRow[name];
            }

            if (setIsNewBit)
                paymentRow["IsNew"] = setIsNewBit;
        }

        /// <summary>
        /// Loads the raw EOB xml without resolving external entities
        /// </summary>
        /// <param name="xml">The raw EOB xml</param>
        /// <returns>The loaded document</returns>
        private static XPathDocument LoadEOBDocument(string xml)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are ignored and no resolver is set, so the raw EOB text from the remittance
            // cannot pull in external entities while it loads.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                return new XPathDocument(reader);
        }

        /// <summary>
        /// Loops through the ERA claim data so that we can build up the payment claim data using EOBInfo
        /// </summary>
        /// <param name="eraClaimTable"></param>
        /// <param name="eraEncounterTable"></param>
        /// <param name="paymentTable"></param>
        private void ProcessPaymentClaimEOB(DataTable eraClaimTable, DataTable eraEncounterTable, DataTable paymentTable)
        {
            //Cache up the payment for the encounter so we know whether its denied, secondary, tertiary etc
            Dictionary<int, decimal> encounterData = new Dictionary<int, decimal>();
            int claimID = -1;
            int encounterID = -1;
            int patientID = -1;
            int claimStatusCode = -1;
            foreach (DataRow row in eraEncounterTable.Rows)
            {
                if (Int32.TryParse(Convert.ToString(row["EncounterID"]), out encounterID))
                {
                    XPathDocument document = LoadEOBDocument(Convert.ToString(row["RawEOBXml"]));
                    XPathNavigator navigator = document.CreateNavigator();
                    XPathNodeIterator nodes = navigator.Select(String.Format(_ERARawSegmentFormat, "CLP"));
                    Decimal totalPaid = 0;
                    while (nodes.MoveNext())
                    {
                        Decimal clp04 = 0;
                        if (nodes.Current.MoveToChild("CLP04", ""))
                        {
                            Decimal.TryParse(nodes.Current.Value, out clp04);
                            totalPaid += clp04;
                        }
                    }
                    // Dictionary.Add throws if the same EncounterID appears twice in the encounter
                    // table.
                    encounterData.Add(encounterID, totalPaid);
                }
            }

            //Now loop through the encounters so we can build the payment claim data with EOBInfo
            EOBInfo eob;
            foreach (DataRow row in eraClaimTable.Rows)
            {
                // Claim rows with an ID that does not parse are skipped. claimStatusCode is
                // reset for each row, so a row with a null status is treated as unknown.
                if (Int32.TryParse(Convert.ToString(row["ClaimID"]), out claimID) && Int32.TryParse(Convert.ToString(row["EncounterID"]), out encounterID) && Int32.TryParse(Convert.ToString(row["PatientID"]), out patientID))
                {
                    claimStatusCode = -1;
                    if (row["ClaimStatusCode"] != DBNull.Value)
                        Int32.TryParse(Convert.ToString(row["ClaimStatusCode"]), out claimStatusCode);

                    //First pass - extra all the data from the raw xml into the EOB
                    eob = new EOBInfo();
                    XPathDocument document = LoadEOBDocument(Convert.ToString(row["RawEOBXml"]));
                    XPathNavigator navigator = document.CreateNavigator();

                    // UpdateAdjustmentCode must run straight after the CAS extraction, while the
                    // only Reason items in the EOB are the ones just added.
                    ExtractEOBData(navigator, eob, _adjustmentParser, "CAS", "Reason");
                    UpdateAdjustmentCode(eob);
                    ExtractEOBData(navigator, eob, _remarkParser, "LQ", "Remark");
                    ExtractEOBData(navigator, eob, _originalChargeParser, "SVC", "Original Charge");
                    ExtractEOBData(navigator, eob, _paymentParser, "SVC", "Paid");
                    ExtractEOBData(navigator, eob, _allowedParser, "AMT", "Allowed");

                    //If the EOB doesn't have an allowed, we need to figure out what it should be (this is typical of secondary, tertiary payer data)
                    //If the original charge - the contractual adjustments (CO, PI) is greater than 0, thats the allowed
                    //Otherwise it is a denial
                    if (!eob.HasAllowed)
                    {
                        // Example: a 100.00 charge with 80.00 in contractual adjustments gives an
                        // allowed amount of 20.00. If the adjustments are 100.00 or more, the
                        // result is 0 or less and the line is treated as a denial.
                        Decimal allowed = eob.OriginalCharge - eob.SumContractualAdjustments;
                        if (allowed > 0)
                        {
                            EOBInfoItem allowedItem = AddItem(eob, "Allowed");
                            allowedItem.Amount = allowed;
                        }
                        else
                        {
                            AddItem(eob, "Denial");
                        }
                    }
                    //Check for reversal among Loops 2100 and 2110
                    navigator.MoveToRoot();
                    XPathNodeIterator nodes = navigator.Select("//rawEOB/reversal");
                    if (nodes.Count > 0)
                    {
                        AddItem(eob, "Reversal");
                    }

                    //More processing on the EOB to pick up encounter-level information
                    if (encounterData.ContainsKey(encounterID))
                        ProcessEncounterInfo(encounterData[encounterID], eob, claimStatusCode);

                    AddPaymentClaimRow(paymentTable, eob, patientID, encounterID, claimID, row);
                }
            }
        }

        /// <summary>
        /// Update the adjustment code description by matching the code from the ERA to a code knone by ST
        /// </summary>
        /// <param name="eob">The EOB structure for the claim</param>
        private void UpdateAdjustmentCode(EOBInfo eob)
        {
            foreach (EOBInfoItem item in eob.Items)
            {
                if (item.Type == "Reason")
                {
                    // Single quotes are doubled so a reason code cannot break the RowFilter
                    // expression. A null code matches the empty string code.
                    _adjustmentReasonCodes.RowFilter = "Code = '" + (item.DescriptionReasonCode ?? "").Replace("'", "''") + "'";
                    if (_adjustmentReasonCodes.Count > 0)
                    {
                        item.SetDescriptionCode(Convert.ToString(_adjustmentReasonCodes[0]["DefaultAdjustmentCode"]));
                    }
                }
            }
        }

        /// <summary>
        /// Process the claim status information from the header of the encounter
        /// to get the encounter stage and denials
        /// </summary>
        /// <param name="encounterPaidAmount">The total amount paiid for the encounter</param>
        /// <param name="eob">The EOB structure for the claim</param>
        /// <param name="claimStatusCode">The claim status code for the claim</param>
        private void ProcessEncounterInfo(decimal encounterPaidAmount, EOBInfo eob, int claimStatusCode)
        {
            // Stages 1 to 3 come from the ERA status, not from the policy. Crossover is set only
            // for the forwarded statuses.
            switch (claimStatusCode)
            {
                case _ClaimStatusProcessedAsPrimary:
                    SetStage(eob, 1, false);
                    break;
                case _ClaimStatusProcessedAsSecondary:
                    SetStage(eob, 2, false);
                    break;
                case _ClaimStatusProcessedAsTertiary:
                    SetStage(eob, 3, false);
                    break;
                case _ClaimStatusDenied:
                    eob.EncounterDenial = true;
                    break;
                case _ClaimStatusProcessedAsPrimaryForwardedToAdditional:
                    // Stage 1 is kept for a forwarded primary so that later ERAs can still apply
                    // the secondary and then the tertiary.
                    SetStage(eob, 1, true); //use 1 so the ERA can handle the secondary, then the tertiary if needed.
                    break;
                case _ClaimStatusProcessedAsSecondaryForwardedToAdditional:
                    SetStage(eob, 2, true);
                    break;
                case _ClaimStatusProcessedAsTertiaryForwardedToAdditional:
                    SetStage(eob, 3, true);
                    break;
                case _ClaimStatusReversalOfPreviousPayment:
                    eob.SetReversal(true);
                    break;
                default:
                    eob.StatusUnknown = true;
                    break;
            }
            eob.EncounterPaidAmount = encounterPaidAmount;
        }

        /// <summary>
        /// Common method to set the current stage and crossover stage
        /// 
        /// StageOverride is also set to mean this stage did not come
        /// from insurance policy information but rather ERA content.
        /// </summary>
        /// <param name="eob">The EOB structure for the claim</param>
        /// <param name="stage">The stage to set - 1, 2 or 3</param>
        /// <param name="setCrossover">True to set crossover, false not to</param>
        private void SetStage(EOBInfo eob, int stage, bool setCrossover)
        {
            eob.Stage = stage;
            eob.SetCrossover(setCrossover, false);
            eob.StageOverride = true;
        }

        /// <summary>
        /// Utility method to add a new EOB item and return it
        /// </summary>
        /// <param name="eob">The EOBInfo structure for the claim</param>
        /// <param name="type">The type of EOB item to add</param>
        /// <returns>The EOBInfoItem that was added</returns>
        private EOBInfoItem AddItem(EOBInfo eob, string type)
        {
            EOBInfoItem item = new EOBInfoItem();
            item.Type = type;
            eob.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Method to select all the nodes for a given segment and feed them to an IERAParser
        /// If the node has no parser its ignored. If the node parser doesn't use the XPathNodeIterator
        /// passed into its method but rather gets it from the match itself calling MoveNext on the
        /// iterator is unnecessary.
        /// </summary>
        /// <param name="navigator">The current location in the EOB XML document</param>
        /// <param name="eob">The EOBInfo structure that we are adding data to for this claim</param>
        /// <param name="parser">The IERAParser that will extract the content from the XML document</param>
        /// <param name="segmentName">The name of the segment node from the ERA that we need to select</param>
        /// <param name="eobItemType">The type if item to create in the EOBInfo structure - null if none</param>
        private void ExtractEOBData(XPathNavigator navigator, EOBInfo eob, IERAParser parser, string segmentName, string eobItemType)
        {
            // When eobItemType is empty, item stays null, or keeps the previous segment's item, so
            // every parser used here relies on being given a type. Each matching segment gets a
            // new item.
            XPathNodeIterator nodes = navigator.Select(String.Format(_ERARawSegmentFormat, segmentName));
            EOBInfoItem item = null;
            while (nodes.MoveNext())
            {
                if (eobItemType.Length > 0)
                {
                    item = new EOBInfoItem();
                    item.Type = eobItemType;
                }
                parser.Parse(eob, item, nodes.Current);
            }
        }

        /// <summary>
        /// Utility method to add the meat of the EOB to the payment claim data - the row in the table will then
        /// be serialized to the actual payment claim during the save.
        /// </summary>
        /// <param name="paymentTable">The payment claims table we are adding data to</param>
        /// <param name="eob">The EOBInfo structure for this claim</param>
        /// <param name="patientID">The patient ID</param>
        /// <param name="encounterID">The encounter ID</param>
        /// <param name="claimID">The claim ID</param>
        /// <param name="eraRow">The data row from the ERA - additional data elements will be pulled from here</param>
        private void AddPaymentClaimRow(DataTable paymentTable, EOBInfo eob, int patientID, int encounterID, int claimID, DataRow eraRow)
        {
            DataRow paymentClaimRow = paymentTable.NewRow();
            paymentClaimRow["PaymentID"] = _paymentID;
            paymentClaimRow["PracticeID"] = _practiceID;
            paymentClaimRow["PatientID"] = patientID;
            paymentClaimRow["EncounterID"] = encounterID;
            paymentClaimRow["ClaimID"] = claimID;
            paymentClaimRow["EOBXml"] = EOBSimpleAdvancedHelper.SerializeEOB(eob);
            // Every payment claim built from an ERA has assignment code "D" and
            // CalculateAdjustment set to false, because the adjustments come from the ERA and are
            // not recalculated.
            paymentClaimRow["AssignmentCode"] = "D";
            paymentClaimRow["PaymentRawEOBID"] = eraRow["PaymentRawEOBID"];
            paymentClaimRow["IsNew"] = true;
            paymentClaimRow["CalculateAdjustment"] = false;
            paymentTable.Rows.Add(paymentClaimRow);
        }
        #endregion
    }

    class ERAAdjustmentParser : IERAParser
    {
        #region IERAParser Members

        /// <summary>
        /// A CAS segment holds up to six reason, amount and quantity triples. The element numbers
        /// step by 3, giving 02/03/04, then 05/06/07, and so on up to 17/18/19. Single digit
        /// numbers are zero padded. The loop stops at the first missing reason element. Each triple
        /// becomes its own item that shares the CAS01 category.
        /// </summary>
        public void Parse(EOBInfo eob, EOBInfoItem infoItem, XPathNavigator xml)
        {
            string type = infoItem.Type;
            //AdjustmentCode
            string categoryCode = "";
            if (xml.MoveToChild("CAS01", ""))
            {
                categoryCode = xml.Value;
                // Each read moves the navigator back to the segment, so the next MoveToChild
                // searches the segment's own children.
                xml.MoveToParent();
            }
            /*
             * These are the data positions we want
             * CAS02 adjustment reason and segments following CAS02 until CAS19 (index starts at 2)
             * CAS03 amount adjusted and segments following CAS03 until CAS19 (index starts at 3)
             * CAS04 quantity adjusted and segments following CAS04 until CAS19 (index starts at 4)
             */
            int adjReason = 2;
            int adjAmount = 3;
            int adjQuantity = 4;
            string adjReasonIndex = "02";
            string adjAmountIndex = "03";
            string adjQuantityIndex = "04";
            while (xml.MoveToChild("CAS" + adjReasonIndex, ""))
            {
                infoItem.Category = categoryCode;
                infoItem.DescriptionReasonCode = xml.Value;
                xml.MoveToParent();
                if (xml.MoveToChild("CAS" + adjAmountIndex, ""))
                {
                    Decimal amount;
                    Decimal.TryParse(xml.Value, out amount);
                    infoItem.Amount = amount;
                    xml.MoveToParent();
                }
                if (xml.MoveToChild("CAS" + adjQuantityIndex, ""))
                {
                    Decimal units;
                    Decimal.TryParse(xml.Value, out units);
                    infoItem.Units = units;
                    xml.MoveToParent();
                }
                eob.Items.Add(infoItem);
                // A new item is needed for each triple because the previous one is already in
                // eob.Items.
                infoItem = new EOBInfoItem();
                infoItem.Type = type;
                //Increment the loop identifiers for querying the raw XML
                adjReason = adjReason + 3;
                adjAmount = adjAmount + 3;
                adjQuantity = adjQuantity + 3;
                //Set up the string for the element selection for the loop
                adjReasonIndex = (adjReason.ToString().Length == 1 ? "0" + adjReason.ToString() : adjReason.ToString());
                adjAmountIndex = (adjAmount.ToString().Length == 1 ? "0" + adjAmount.ToString() : adjAmount.ToString());
                adjQuantityIndex = (adjQuantity.ToString().Length == 1 ? "0" + adjQuantity.ToString() : adjQuantity.ToString());
            }
        }

        #endregion
    }

    class ERARemarkParser : IERAParser
    {
        #region IERAParser Members

        public void Parse(EOBInfo eob, EOBInfoItem infoItem, XPathNavigator xml)
        {
            //Remark Code and Code Description
            if (xml.MoveToChild("LQ01", ""))
            {
                infoItem.Category = xml.Value;
                xml.MoveToParent();
            }
            if (xml.MoveToChild("LQ02", ""))
                infoItem.DescriptionReasonCode = xml.Value;
            // An item is added even when LQ01 and LQ02 are missing, leaving its category and code
            // empty.
            eob.Items.Add(infoItem);
        }

        #endregion
    }

    class ERAOriginalChargeParser : IERAParser
    {
        #region IERAParser Members

        /// <summary>
        /// An amount that fails to parse is stored as 0, and the item is still added.
        /// </summary>
        public void Parse(EOBInfo eob, EOBInfoItem infoItem, XPathNavigator xml)
        {
            //Original charge amount
            if (xml.MoveToChild("SVC02", ""))
            {
                Decimal amount;
                Decimal.TryParse(xml.Value, out amount);
                infoItem.Amount = amount;
            }
            eob.Items.Add(infoItem);
        }

        #endregion
    }

    class ERAPaymentParser : IERAParser
    {
        #region IERAParser Members

        public void Parse(EOBInfo eob, EOBInfoItem infoItem, XPathNavigator xml)
        {
            //Paid amount and units
            if (xml.MoveToChild("SVC03", ""))
            {
                decimal amount;
                decimal.TryParse(xml.Value, out amount);
                infoItem.Amount = amount;
                xml.MoveToParent();
            }
            // SVC05 is the paid units. When it is missing, the item's default units stay
            // unchanged.
            if (xml.MoveToChild("SVC05", ""))
            {
                decimal units;
                decimal.TryParse(xml.Value, out units);
                infoItem.Units = units;
            }
            eob.Items.Add(infoItem);
        }

        #endregion
    }

    class ERAAllowedParser : IERAParser
    {
        #region IERAParser Members

        public void Parse(EOBInfo eob, EOBInfoItem infoItem, XPathNavigator xml)
        {
            // Only the amount from the B6 qualifier is read. An AMT segment with any other
            // qualifier still adds an "Allowed" item with no amount set.
            if (xml.GetAttribute("qual", "") == "B6")
            {
                if (xml.MoveToChild("AMT02", ""))
                {
                    Decimal amount;
                    Decimal.TryParse(xml.Value, out amount);
                    infoItem.Amount = amount;
                }
            }
            eob.Items.Add(infoItem);
        }

        #endregion
    }
}
