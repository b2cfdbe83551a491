// Stands in for the broker server's PracticeBroker (serves IPracticeBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Security;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class PracticeBroker : BrokerBase, IPracticeBroker
    {
        private const string Practice = "PRACTICE", GroupNumbers = "PRACTICEGROUPNUMBERS", Resources = "PRACTICERESOURCES", Category = "CATEGORY", Gateway = "PRACTICEPAYMENTGATEWAY";

        /// <summary>
        /// The columns each PracticeSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "Name" } },
            { "PracticeName", new[] { "Name" } },
            { "PracticeAddress", new[] { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" } },
            { "PracticePhone", new[] { "Phone" } },
            { "PracticeEdition", new[] { "EditionTypeName" } },
            { "PracticeActive", new[] { "Active" } },
        };

        private static readonly Dictionary<string, string[]> GroupNumberDomains = new Dictionary<string, string[]>
        {
            { "Type", new[] { "GroupNumberTypeName" } },
            { "Number", new[] { "GroupNumber" } },
            { "Payer", new[] { "ResolvedPayerName", "InsuranceCompanyName", "InsuranceCompanyPlanName" } },
            { "ServiceLocationName", new[] { "LocationName" } },
        };

        /// <summary>
        /// A search whose domain (named lookupDomain) matches a name in a lookup table: the rows
        /// whose column idColumn holds the id of a lookup row with that text in its name column;
        /// the other domains search the table itself.
        /// </summary>
        private static QueryServiceResponse SearchWithLookup(string table, SearchCriteria sc, string filter, string sort, Dictionary<string, string[]> domains,
            string lookupDomain, string lookup, string idColumn, string nameColumn)
        {
            if (sc != null && !string.IsNullOrEmpty(sc.Query) && (sc.QueryDomain == lookupDomain || !domains.ContainsKey(sc.QueryDomain ?? "")))
            {
                int[] ids = Store.Copy(lookup, Store.Like(nameColumn, sc.Query)).Rows.Cast<DataRow>().Select(r => (int)r[Store.Key(lookup)]).ToArray();
                string inLookup = ids.Length == 0 ? "false" : idColumn + " IN (" + string.Join(",", ids) + ")";
                if (sc.QueryDomain == lookupDomain)
                    return Search(table, new SearchCriteria { StartRecord = sc.StartRecord, MaxRecords = sc.MaxRecords }, sc, Store.And(filter, inLookup), sort, null);
                var terms = domains.Values.SelectMany(c => c).Distinct().Select(c => Store.Like(c, sc.Query)).Concat(new[] { inLookup });
                return Search(table, new SearchCriteria { StartRecord = sc.StartRecord, MaxRecords = sc.MaxRecords }, sc, Store.And(filter, string.Join(" OR ", terms)), sort, null);
            }
            return Search(table, sc, sc, filter, sort, domains);
        }

        private static QueryServiceResponse Search(string table, SearchCriteria page, SearchCriteria asked, string filter, string sort, Dictionary<string, string[]> domains)
        {
            int total;
            var data = new DataSet();
            data.Tables.Add(Store.Search(table, page, filter, sort, domains, out total));
            return asked == null ? new QueryServiceResponse(data) : new QueryServiceResponse(asked, data, total);
        }

        /// <summary>
        /// The practice's PRACTICE row as one table of the given name (its settings are columns of
        /// that row); a refusal when the practice is not the signed-in customer's.
        /// </summary>
        private static QueryServiceResponse PracticeRow(int practiceID, string name)
        {
            DataTable practice = Store.Copy(Practice, Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("CustomerID", Session().CustomerId)), null, name);
            return practice.Rows.Count == 0 ? QueryRefused("The practice no longer exists.") : Query(practice);
        }

        /// <summary>
        /// A practice's settings row sent back whole, as the table of the given name: the server
        /// stores each row as sent, changed or not (a row the screen left in an edit, with what
        /// was typed, as it reaches the server).
        /// </summary>
        private static DataSet WholeRows(DataSet data, string name)
        {
            data.Tables[0].TableName = name;
            foreach (DataRow row in data.Tables[0].Rows)
            {
                row.EndEdit();
                if (row.RowState == DataRowState.Unchanged)
                    row.SetModified();
            }
            return data;
        }

        
        /// <summary>
        /// The signed-in customer's active practices (PRACTICES) and what each edition includes
        /// (EditionTypeSoftwareFeature).
        /// </summary>
        public QueryServiceResponse GetPracticeSummary(string username)
        {
            int customerId = Session().CustomerId;
            return Query(Store.Copy(Practice, Store.And(Store.Eq("CustomerID", customerId), "Active = true"), "Name", "PRACTICES"),
                Store.Copy("EditionTypeSoftwareFeature"));
        }

        public QueryServiceResponse GetPracticeSummary(SearchCriteria sc)
        {
            return Store.Search(Practice, sc, Store.Eq("CustomerID", Session().CustomerId), "Name", Domains);
        }

        public QueryServiceResponse GetPracticeDetail(int practiceID) => PracticeRow(practiceID, Practice);
        public QueryServiceResponse GetPracticeFeeScheduleDetail(int practiceID) => throw Uncalled();
        public QueryServiceResponse GetPracticeFeeScheduleDetail(int practiceID, string scheduleName) => throw Uncalled();
        public QueryServiceResponse GetPracticeFeeScheduleSummary(int practiceID, SearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetPracticeFeeDetail(int practiceFeeScheduleID) => throw Uncalled();
        public QueryServiceResponse GetPracticeGroupNumbers(int practiceID, SearchCriteria sc)
        {
            Session();
            return Store.Search(GroupNumbers, sc, Store.Eq("PracticeID", practiceID), "GroupNumberTypeName", GroupNumberDomains);
        }

        /// <summary>
        /// The group number (none for a new one: the table's columns, to add it to).
        /// </summary>
        public QueryServiceResponse GetPracticeGroupNumber(int groupNumberID)
        {
            Session();
            return Query(GeneralBroker.Editable(Store.Get(GroupNumbers, groupNumberID)));
        }
        public QueryServiceResponse GetPracticeAbridgedDetail(int practiceID) => PracticeRow(practiceID, Practice);
        public CreateServiceResponse CreatePracticeDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Practice));
        }

        /// <summary>
        /// Saves the practice; a new one belongs to the signed-in customer and gets a guid. Whether
        /// a practice is active is account management's (a billed subscription): a new practice is
        /// saved inactive and a saved one keeps its state.
        /// </summary>
        public UpdateServiceResponse UpdatePracticeDetail(DataSet data)
        {
            SecurityChecker.SecuritySession session = Session();
            DataTable practice = data.Tables[Practice];
            foreach (DataRow row in practice == null ? new DataRow[0] : practice.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
            {
                row["CustomerID"] = session.CustomerId;
                row["CreatedUserID"] = session.UserId;
                if (row["PracticeGuid"] == DBNull.Value || (Guid)row["PracticeGuid"] == Guid.Empty)
                    row["PracticeGuid"] = Guid.NewGuid();
                row["Active"] = false;
            }
            foreach (DataRow row in practice == null ? new DataRow[0] : practice.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Modified))
                row["Active"] = Store.Value(Practice, row["PracticeID", DataRowVersion.Original], "Active") ?? false;
            return new UpdateServiceResponse(Store.Save(data, Practice));
        }

        public UpdateServiceResponse UpdatePracticeGroupNumbers(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, GroupNumbers));
        }
        public UpdateServiceResponse UpdatePracticeFeeSchedules(DataSet data) => throw Uncalled();
        public UpdateServiceResponse UpdatePracticeFeeDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse DeletePractice(int practiceID)
        {
            Session();
            return GeneralBroker.Remove(Practice, practiceID);
        }

        public UpdateServiceResponse DeletePracticeGroupNumber(int groupNumberID)
        {
            Session();
            return GeneralBroker.Remove(GroupNumbers, groupNumberID);
        }
        public UpdateServiceResponse DeletePracticeFeeSchedule(int feeScheduleID) => throw Uncalled();
        public QueryServiceResponse GetContractSummary(int practiceID, SearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetContractSummaryForPractices(List<int> practiceID) => throw Uncalled();
        public QueryServiceResponse GetContractSummaryForReplication(SearchCriteria sc, int skipContractID) => throw Uncalled();
        public QueryServiceResponse GetContract(int contractID) => throw Uncalled();
        public CreateServiceResponse CreateContract() => throw Uncalled();
        public UpdateServiceResponse DeleteContract(int ContractID) => throw Uncalled();
        public QueryServiceResponse GetContractPlans(int contractID) => throw Uncalled();
        public QueryServiceResponse GetContractFees(int contractID) => throw Uncalled();
        public QueryServiceResponse GetContractLocations(int contractID) => throw Uncalled();
        public QueryServiceResponse GetContractDoctors(int contractID) => throw Uncalled();
        public UpdateServiceResponse UpdateContractDetail(DataSet data) => throw Uncalled();
        public QueryServiceResponse GetContractFessInfo(DateTime ServiceDate, int InsuranceCompanyPlanID, int ServiceLocationID, int ProcedureID, string Modifier, string Gender) => throw Uncalled();
        /// <summary>
        /// The fee of a procedure for a case on a date: the contract of the doctor's practice in
        /// effect then for the plan of the case's first active policy, else its standard contract;
        /// of that contract's fees for the procedure, the one for the modifier and diagnosis (a fee
        /// naming neither fits all). One row (ContractID, StandardFee, AnesthesiaTimeIncrement,
        /// RVU, BaseUnits), or none.
        /// </summary>
        public QueryServiceResponse GetContractFeesInfoForCase(DateTime ServiceDate, int PatientCaseID, int ServiceLocationID, int ProcedureCodeDictionaryID, string Modifier, int DiagnosisCodeDictionaryID, int DoctorID)
        {
            Session();
            var fees = new DataTable("ContractFees");
            fees.Columns.Add("ContractID", typeof(int));
            fees.Columns.Add("StandardFee", typeof(decimal));
            fees.Columns.Add("AnesthesiaTimeIncrement", typeof(int));
            fees.Columns.Add("RVU", typeof(decimal));
            fees.Columns.Add("BaseUnits", typeof(int));
            object practiceId = Store.Value("DOCTOR", DoctorID, "PracticeID") ?? Store.Value("SERVICELOCATIONS", ServiceLocationID, "PracticeID");
            string day = "#" + ServiceDate.Date.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#";
            string date = "EffectiveStartDate <= " + day + " AND EffectiveEndDate >= " + day;
            DataRow policy = Store.Copy("INSURANCEPOLICIES", Store.And(Store.Eq("PatientCaseID", PatientCaseID), "Active = true"), "Precedence").Rows.Cast<DataRow>().FirstOrDefault();
            int[] planContracts = policy == null ? new int[0] : Store.Copy("CONTRACTPLAN", Store.Eq("InsuranceCompanyPlanID", policy["InsuranceCompanyPlanID"])).Rows.Cast<DataRow>().Select(r => (int)r["ContractID"]).ToArray();
            DataRow[] contracts = Store.Copy("CONTRACT", Store.And(Store.Eq("PracticeID", practiceId), "Active = true", date), "ContractType").Rows.Cast<DataRow>().ToArray();
            DataRow contract = contracts.FirstOrDefault(c => planContracts.Contains((int)c["ContractID"])) ?? contracts.FirstOrDefault(c => (string)c["ContractType"] == "S");
            if (contract != null)
            {
                DataRow fee = Store.Copy("CONTRACTFEE", Store.And(Store.Eq("ContractID", contract["ContractID"]), Store.Eq("ProcedureCodeDictionaryID", ProcedureCodeDictionaryID))).Rows.Cast<DataRow>()
                    .Where(f => (Convert.ToString(f["Modifier"]) == "" || Convert.ToString(f["Modifier"]) == (Modifier ?? "").Trim()) && (f["DiagnosisCodeDictionaryID"] == DBNull.Value || (int)f["DiagnosisCodeDictionaryID"] == DiagnosisCodeDictionaryID))
                    .OrderByDescending(f => (Convert.ToString(f["Modifier"]) == "" ? 0 : 2) + (f["DiagnosisCodeDictionaryID"] == DBNull.Value ? 0 : 1)).FirstOrDefault();
                if (fee != null)
                    fees.Rows.Add(contract["ContractID"], fee["StandardFee"], contract["AnesthesiaTimeIncrement"], fee["RVU"], fee["BaseUnits"]);
            }
            fees.AcceptChanges();
            return Query(fees);
        }

        /// <summary>
        /// A fax number (kFax) is a paid service: refused while the account is unpaid. The answer
        /// still carries an empty DNIS row, which the client reads before it looks at Success.
        /// </summary>
        public CreateServiceResponse AllocateDNISForCustomerPractice(int practiceId)
        {
            int customerId = Session().CustomerId;
            var dnis = new DataTable("DNIS");
            dnis.Columns.Add("DNIS", typeof(string));
            dnis.Rows.Add("");
            var data = new DataSet();
            data.Tables.Add(dnis);
            if (!false.Equals(Store.Value("CustomerTable", customerId, "PastDue")))
                return new CreateServiceResponse(null, "Payment for this account is past due, so no fax number can be allocated.") { BlankData = data };
            return new CreateServiceResponse(null, "No fax numbers are available.") { BlankData = data };
        }

        public UpdateServiceResponse DeallocateDNISForCustomerPractice(int practiceId)
        {
            int customerId = Session().CustomerId;
            lock (Store.Sync)
            {
                DataRow practice = Store.Table(Practice).Rows.Find(practiceId);
                if (practice == null || !Equals(practice["CustomerID"], customerId))
                    return new UpdateServiceResponse(null, "The practice no longer exists.");
                practice["DNIS"] = DBNull.Value;
                practice.Table.AcceptChanges();
            }
            return new UpdateServiceResponse(practiceId);
        }

        public QueryServiceResponse GetProcedureModifiersSearch(SearchCriteria sc)
        {
            Session();
            return Store.Search(MedicalCodeBroker.Modifiers, sc, null, "ProcedureModifierCode", MedicalCodeBroker.ModifierDomains);
        }
        public UpdateServiceResponse LinkNewDoctorToPracticeStandardContract(int doctorID) => throw Uncalled();
        public UpdateServiceResponse LinkNewServiceLocationToPracticeStandardContract(int serviceLocationID) => throw Uncalled();
        public UpdateServiceResponse UpdatePracticeWizardProgress(int practiceID, bool complete, string tabLabel, string onStepExit) => throw Uncalled();
        /// <summary>
        /// The practice's setup progress (PRACTICEWIZARDPROGRESS: WizardComplete, CurrentWizardStep,
        /// OnStepExit); no row for a practice that is not the customer's (a new one not saved yet is -1).
        /// </summary>
        public QueryServiceResponse GetPracticeWizardProgress(int practiceID)
        {
            return Query(Store.Copy(Practice, Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("CustomerID", Session().CustomerId)), null, "PRACTICEWIZARDPROGRESS"));
        }
        /// <summary>
        /// The resource (none for a new one: the table's columns, to add it to).
        /// </summary>
        public QueryServiceResponse GetPracticeResourceDetail(int practiceResourceID)
        {
            Session();
            return Query(GeneralBroker.Editable(Store.Get(Resources, practiceResourceID)));
        }

        public QueryServiceResponse GetPracticeResourceDetail(int practiceID, int practiceResourceTypeID, string resourceName)
        {
            Session();
            return Query(Store.Copy(Resources, Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("PracticeResourceTypeID", practiceResourceTypeID), Store.Eq("ResourceName", resourceName ?? ""))));
        }

        /// <summary>
        /// The practice's resources with their type's name (TypeName).
        /// </summary>
        public QueryServiceResponse GetPracticeResourceSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            QueryServiceResponse found = SearchWithLookup(Resources, sc, Store.Eq("PracticeID", practiceID), "ResourceName",
                new Dictionary<string, string[]> { { "ResourceName", new[] { "ResourceName" } } }, "TypeName", "PRACTICERESOURCETYPES", "PracticeResourceTypeID", "TypeName");
            DataTable resources = found.Data.Tables[0];
            resources.Columns.Add("TypeName", typeof(string));
            foreach (DataRow row in resources.Rows)
                row["TypeName"] = Store.Value("PRACTICERESOURCETYPES", row["PracticeResourceTypeID"], "TypeName");
            resources.AcceptChanges();
            return found;
        }

        public UpdateServiceResponse UpdatePracticeResources(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Resources));
        }

        public UpdateServiceResponse DeletePracticeResource(int practiceResourceID)
        {
            Session();
            return GeneralBroker.Remove(Resources, practiceResourceID);
        }
        public QueryServiceResponse GetPracticeClosingDate(int practiceID) => PracticeRow(practiceID, "PRACTICECLOSINGDATE");
        /// <summary>
        /// Sets the date up to which the practice's books are closed, or clears it.
        /// </summary>
        public UpdateServiceResponse UpdatePracticeClosingDate(int practiceID, bool enableClosingDate, DateTime newClosingDate)
        {
            int customerId = Session().CustomerId;
            lock (Store.Sync)
            {
                DataRow practice = Store.Table(Practice).Rows.Find(practiceID);
                if (practice == null || !Equals(practice["CustomerID"], customerId))
                    return new UpdateServiceResponse(null, "The practice no longer exists.");
                practice["ClosingDate"] = enableClosingDate ? (object)newClosingDate.Date : DBNull.Value;
                practice.Table.AcceptChanges();
            }
            return new UpdateServiceResponse(practiceID);
        }

        /// <summary>
        /// The practice's ERA splitting (ERASPLIT), or a null Response when it does not split.
        /// </summary>
        public ResponseGeneric<EraSplit> GetEraSplittingClaims(EraSplit model)
        {
            Session();
            DataTable split = Store.Copy("ERASPLIT", Store.Eq("PracticeID", model.PracticeID));
            return new ResponseGeneric<EraSplit> { Response = split.Rows.Count == 0 ? null : new EraSplit { PracticeID = model.PracticeID, CustomerID = (int)split.Rows[0]["CustomerID"], CheckEnabled = true, EraSplitThreshold = (int)split.Rows[0]["EraSplitThreshold"] } };
        }

        /// <summary>
        /// Turns ERA splitting on with the threshold (a row) or off (no row).
        /// </summary>
        public ResponseGeneric<EraSplit> SaveEraSplittingClaims(EraSplit model)
        {
            int customerId = Session().CustomerId;
            lock (Store.Sync)
            {
                DataTable stored = Store.Table("ERASPLIT");
                DataRow row = stored.Rows.Find(model.PracticeID);
                if (!model.CheckEnabled)
                    row?.Delete();
                else if (row == null)
                    stored.Rows.Add(model.PracticeID, customerId, model.EraSplitThreshold);
                else
                    row["EraSplitThreshold"] = model.EraSplitThreshold;
                stored.AcceptChanges();
            }
            return new ResponseGeneric<EraSplit> { Response = model };
        }

        /// <summary>
        /// The practice's categories with CategoryName and the record type's name (RecordTypeName).
        /// </summary>
        public QueryServiceResponse GetCategorySummary(int practiceID, SearchCriteria sc)
        {
            Session();
            QueryServiceResponse found = SearchWithLookup(Category, sc, Store.Eq("PracticeID", practiceID), "Name",
                new Dictionary<string, string[]> { { "CategoryName", new[] { "Name" } }, { "Description", new[] { "Description" } } }, "RecordTypeName", "CATEGORYRECORDTYPES", "CategoryRecordTypeID", "Name");
            DataTable categories = found.Data.Tables[0];
            categories.Columns.Add("CategoryName", typeof(string), "Name");
            categories.Columns.Add("RecordTypeName", typeof(string));
            foreach (DataRow row in categories.Rows)
                row["RecordTypeName"] = Store.Value("CATEGORYRECORDTYPES", row["CategoryRecordTypeID"], "Name");
            categories.AcceptChanges();
            return found;
        }

        public QueryServiceResponse GetCategoryDetail(int categoryID)
        {
            Session();
            DataSet data = Store.Get(Category, categoryID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The category no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateCategoryDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Category));
        }

        public UpdateServiceResponse UpdateCategoryDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Category));
        }

        public UpdateServiceResponse DeleteCategory(int categoryID)
        {
            Session();
            return GeneralBroker.Remove(Category, categoryID);
        }
        
        /// <summary>
        /// What the practice's edition includes (a subscription answer: PRACTICESOFTWAREFEATURE).
        /// </summary>
        public QueryServiceResponse GetPracticeSoftwareFeatureUsage(int practiceID)
        {
            Session();
            return Query(Store.Copy("PRACTICESOFTWAREFEATURE", Store.Eq("PracticeID", practiceID)));
        }

        public QueryServiceResponse GetPracticeIntegrationDetail(int practiceID) => PracticeRow(practiceID, "PRACTICEINTEGRATIONINFO");

        /// <summary>
        /// Saves the integration settings (PRACTICE columns); answers no message per practice.
        /// </summary>
        public GenericResponse<Dictionary<int, string>> UpdatePracticeIntegrationDetail(DataSet info)
        {
            Session();
            Store.Save(WholeRows(info, Practice), Practice);
            return new Dictionary<int, string>();
        }
        public GenericResponse<string> CreatePracticeFusionAccount(DataSet data) => throw Uncalled();
        /// <summary>
        /// The practice's merchant settings; a practice with none gets a new row to fill in.
        /// </summary>
        public QueryServiceResponse GetPracticePaymentGatewayConfig(int customerID, int practiceID)
        {
            Session();
            DataSet data = Store.Get(Gateway, practiceID);
            if (data.Tables[0].Rows.Count == 0)
                data.Tables[0].Rows.Add(practiceID, customerID);
            return Query(data);
        }

        public UpdateServiceResponse UpdatePracticeGetewayConfig(int practiceID, DataSet data)
        {
            Session();
            if (data == null)
                return new UpdateServiceResponse(null, "There are no merchant settings to save.");
            return new UpdateServiceResponse(Store.Save(WholeRows(data, Gateway), Gateway));
        }

        /// <summary>
        /// Whether the practice takes cards: its merchant settings name a merchant.
        /// </summary>
        public QueryServiceResponse GetMerchantAccountEnabled(int practiceID)
        {
            Session();
            var enabled = new DataTable("MerchantAccount");
            enabled.Columns.Add("MerchantAccountEnabled", typeof(bool));
            enabled.Rows.Add(Store.Copy(Gateway, Store.And(Store.Eq("PracticeID", practiceID), "ISNULL(CPMerchantID, '') <> '' OR ISNULL(CNPMerchantID, '') <> ''")).Rows.Count > 0);
            return Query(enabled);
        }

        public QueryServiceResponse GetPatientPaymentOptions()
        {
            Session();
            return Query(Store.Copy("PATIENTPAYMENTOPTIONS"));
        }

        /// <summary>
        /// The payment browser's tab counts: the practice's payments (PAYMENT), those no claim
        /// transaction applies yet, and whether it takes payments online (its merchant settings
        /// offer the portal). Online payments come only through the portal, which the stand-in
        /// does not run, so all payments count as office payments.
        /// </summary>
        public QueryServiceResponse GetPatientPaymentOnlineStatus(int practiceID)
        {
            Session();
            DataRow[] payments = Store.Copy("PAYMENT", Store.Eq("PracticeID", practiceID)).Rows.Cast<DataRow>().ToArray();
            HashSet<int> applied = new HashSet<int>(Store.Copy(ClaimBroker.Transactions, "PaymentID IS NOT NULL").Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PaymentID"])));
            int unapplied = payments.Count(p => !applied.Contains(Convert.ToInt32(p["PaymentID"])));
            var counts = new DataTable("PaymentCounts");
            foreach (string column in new[] { "UnappliedAllPayments", "UnappliedOfficePayments", "UnappliedOnlinePayments", "AllPayments", "AllOfficePayments", "AllOnlinePayments" })
                counts.Columns.Add(column, typeof(int));
            counts.Columns.Add("AcceptsOnline", typeof(bool));
            counts.Rows.Add(unapplied, unapplied, 0, payments.Length, payments.Length, 0, Equals(Store.Value(Gateway, practiceID, "PatientPaymentID"), 2));
            return Query(counts);
        }
        
        /// <summary>
        /// Text "EHREnabled" for a practice with EHREnabled set.
        /// </summary>
        public QueryServiceResponse IsEHRPractice(int practiceID)
        {
            Session();
            return new QueryServiceResponse { Text = true.Equals(Store.Value(Practice, practiceID, "EHREnabled")) ? "EHREnabled" : "" };
        }

        
        /// <summary>
        /// The feature switches on for the practice (PRACTICEFEATURE).
        /// </summary>
        public List<string> GetEnabledFeatures(int practiceId)
        {
            Session();
            return Store.Copy("PRACTICEFEATURE", Store.Eq("PracticeID", practiceId)).Rows.Cast<DataRow>().Select(r => (string)r["FeatureName"]).ToList();
        }

        public bool IsPracticeFeatureEnabled(int practiceid, string featureKey) => throw Uncalled();
        public DTO.PracticeFeature UpdatePracticeFeature(DTO.PracticeFeature practiceFeature) => throw Uncalled();
        public DTO.PracticeFeature GetPracticeFeature(int practiceid, string featureKey) => throw Uncalled();
        public bool AddPracticeFeature(DTO.PracticeFeature practiceFeature) => throw Uncalled();
        public QueryServiceResponse GetEligibilitySettings(int practiceID) => PracticeRow(practiceID, "ELIGIBILITYSETTINGS");
    }
}
