// Stands in for the broker server's GeneralBroker (serves IGeneralBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class GeneralBroker : BrokerBase, IGeneralBroker
    {
        private const string CollectionCategory = "CollectionCategory";

        /// <summary>
        /// A list of codes: the stored table of that name, as it is.
        /// </summary>
        internal static QueryServiceResponse CodeList(string table)
        {
            Session();
            return Query(Store.Copy(table));
        }

        /// <summary>
        /// A code list with its columns also under other names ("Name=Column"); without a key, as
        /// the screens add a blank "none" entry to it.
        /// </summary>
        private static QueryServiceResponse CodeListAs(string table, params string[] names)
        {
            Session();
            DataTable codes = Store.Loose(Store.Copy(table));
            foreach (string[] name in names.Select(n => n.Split('=')))
            {
                codes.Columns.Add(name[0], codes.Columns[name[1]].DataType);
                foreach (DataRow row in codes.Rows)
                    row[name[0]] = row[name[1]];
            }
            codes.AcceptChanges();
            return Query(codes);
        }

        /// <summary>
        /// The columns each collection category search topic searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> CollectionCategoryDomains = new Dictionary<string, string[]>
        {
            { "CollectionCategoryName", new[] { "CollectionCategoryName" } },
            { "Description", new[] { "Description" } },
        };

        /// <summary>
        /// A number type list with what a number attaches to and its insurance scope.
        /// </summary>
        internal static QueryServiceResponse NumberTypes(string table)
        {
            Session();
            return Query(Store.Copy(table, null, "SortOrder"), Store.Copy("ATTACHCONDITIONSTYPES"), Store.Copy("BillingNumberInsuranceScope"));
        }

        /// <summary>
        /// Makes each table's int key count down from -1, as Store.Blank does, so rows a client adds
        /// to a record it read carry negative ids until saved.
        /// </summary>
        internal static DataSet Editable(DataSet data)
        {
            foreach (DataTable table in data.Tables)
            {
                DataColumn key = table.PrimaryKey.Length == 1 ? table.PrimaryKey[0] : null;
                if (key == null || key.DataType != typeof(int))
                    continue;
                key.AutoIncrement = true;
                key.AutoIncrementSeed = -1;
                key.AutoIncrementStep = -1;
            }
            return data;
        }

        /// <summary>
        /// The record with the key (of any type) as a one-table DataSet, empty when there is none.
        /// </summary>
        internal static DataSet Record(string table, object id, string name = null)
        {
            var data = new DataSet();
            data.Tables.Add(Store.Copy(table, Store.Eq(Store.Key(table), id), null, name));
            return data;
        }

        /// <summary>
        /// Deletes the record with the key (of any type) and its rows in the child tables named;
        /// refused while another table holds the key in a column of the key's name.
        /// </summary>
        internal static UpdateServiceResponse Remove(string table, object id, params string[] children)
        {
            lock (Store.Sync)
            {
                string key = Store.Key(table);
                DataRow row = Store.Table(table).Rows.Find(id);
                if (row == null)
                    return new UpdateServiceResponse(null, "The record no longer exists.");
                foreach (string other in Store.Names().Where(n => n != table && !children.Contains(n)))
                {
                    if (Store.Table(other).Columns.Contains(key) && Store.Table(other).Select(Store.Eq(key, id)).Length > 0)
                        return new UpdateServiceResponse(null, "Other records are associated with this record.");
                }
                foreach (string child in children)
                {
                    foreach (DataRow childRow in Store.Table(child).Select(Store.Eq(key, id)))
                        childRow.Delete();
                    Store.Table(child).AcceptChanges();
                }
                row.Delete();
                row.Table.AcceptChanges();
                return new UpdateServiceResponse();
            }
        }

        public QueryServiceResponse GetPracticeDetail(int practiceID)
        {
            DataTable practice = Store.Copy("PRACTICE", Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("CustomerID", Session().CustomerId)), null, "PRACTICEDETAILS");
            return practice.Rows.Count == 0 ? QueryRefused("The practice no longer exists.") : Query(Store.Join(practice, "CustomerTable", "CustomerID", "CompanyName"));
        }

        public QueryServiceResponse GetAdjustmentReasons() => CodeList("ADJUSTMENTREASONS");
        public QueryServiceResponse GetAdjustmentGroups() => CodeList("ADJUSTMENTGROUPS");
        public QueryServiceResponse GetChangeStatusReasons() => CodeList("CHANGESTATUSREASONS");
        public QueryServiceResponse GetCountryCodes() => CodeList("COUNTRIES");
        public QueryServiceResponse GetEmploymentStatuses() => CodeList("EMPLOYMENTSTATUSES");
        public QueryServiceResponse GetGenderCodes() => CodeList("GENDERS");
        public QueryServiceResponse GetHCFADiagnosisReferenceFormats() => CodeList("HCFADIAGNOSISREFERENCEFORMATS");
        public QueryServiceResponse GetHCFASameAsInsuredFormats() => CodeList("HCFASAMEASINSUREDFORMATS");
        public QueryServiceResponse GetInsurancePrograms() => CodeList("INSURANCEPROGRAMS");

        /// <summary>
        /// The adjustment codes (ADJUSTMENT) as ADJUSTMENTS, with the code also as Code: a list the
        /// client adds its blank "none" entry to.
        /// </summary>
        public QueryServiceResponse GetAdjustments()
        {
            Session();
            DataTable adjustments = Store.Loose(Store.Copy("ADJUSTMENT", null, "AdjustmentCode", "ADJUSTMENTS"));
            adjustments.Columns.Add("Code", typeof(string));
            foreach (DataRow row in adjustments.Rows)
                row["Code"] = row["AdjustmentCode"];
            adjustments.AcceptChanges();
            return Query(adjustments);
        }

        public QueryServiceResponse GetMaritalStatusCodes() => CodeList("MARITALSTATUSES");
        public QueryServiceResponse GetPatientCaseDateTypes() => CodeList("PATIENTCASEDATETYPES");
        public QueryServiceResponse GetPatientConditionTypeCodes() => throw Uncalled();
        public QueryServiceResponse GetRefundStatusCodes() => CodeList("REFUNDSTATUSCODES");
        public QueryServiceResponse GetPayerTypeCodes() => CodeList("PAYERTYPECODES");
        public QueryServiceResponse GetPaymentMethodCodes() => CodeList("PAYMENTMETHODCODES");
        public QueryServiceResponse GetPaymentMethodTypeCodes() => throw Uncalled();
        public QueryServiceResponse GetPaymentTypes() => throw Uncalled();
        public QueryServiceResponse GetPlacesOfService() => CodeList("PLACESOFSERVICE");
        /// <summary>
        /// The modifiers as the encounter and claim screens list them: Code and Description, loose
        /// (the claim screen adds a blank "none" entry).
        /// </summary>
        public QueryServiceResponse GetProcedureModifiers() => CodeListAs("PROCEDUREMODIFIERS", "Code=ProcedureModifierCode", "Description=ModifierName");
        public QueryServiceResponse GetProviderSpecialties() => CodeList("PROVIDERSPECIALTIES");
        public QueryServiceResponse GetRelationshipCodes() => CodeList("RELATIONSHIPS");
        public QueryServiceResponse GetServiceTypeCodes() => CodeList("SERVICETYPECODES");
        public QueryServiceResponse GetStateCodes() => CodeList("STATES");
        public QueryServiceResponse GetTypesOfService() => CodeList("TYPESOFSERVICE");
        public QueryServiceResponse GetProviderNumberTypes() => NumberTypes("PROVIDERNUMBERTYPES");
        public QueryServiceResponse GetGroupNumberTypes() => NumberTypes("GROUPNUMBERTYPES");
        public QueryServiceResponse GetPracticeResourceTypes() => CodeList("PRACTICERESOURCETYPES");

        public QueryServiceResponse GetClaimStatusMenuItems()
        {
            Session();
            return Query(Store.Copy("CLAIMSTATUSMENUITEMS", null, "SortOrder"));
        }

        public QueryServiceResponse GetClaimTransactionTypeErrors() => throw Uncalled();
        public QueryServiceResponse GetEClaimsEnrollmentStatuses() => CodeList("ECLAIMSENROLLMENTSTATUSES");

        /// <summary>
        /// The payer scenarios (PAYERSCENARIO) as PAYERSCENARIOS, with the id as Code and the name
        /// as Description; a list the client may add its own rows to (an "All" entry, say).
        /// </summary>
        public QueryServiceResponse GetPayerScenarios()
        {
            Session();
            // A list the screens add an "all" entry to: loose, Code and Description plain copies.
            DataTable scenarios = Store.Loose(Store.Copy("PAYERSCENARIO", null, "Name", "PAYERSCENARIOS"));
            if (scenarios.Columns.Contains("Description"))
                scenarios.Columns["Description"].ColumnName = "ScenarioDescription";
            Records.Fill(scenarios, "Code", typeof(int), r => r["PayerScenarioID"]);
            Records.Fill(scenarios, "Description", typeof(string), r => r["Name"]);
            return Query(Store.Loose(scenarios));
        }

        public QueryServiceResponse GetPayerScenarioTypes() => CodeList("PAYERSCENARIOTYPES");

        public QueryServiceResponse GetPatientReferralSources(int practiceID)
        {
            Session();
            return Query(Store.Loose(Store.Copy("PatientReferralSource", Store.Eq("PracticeID", practiceID), "PatientReferralSourceCaption", "PATIENTREFERRALSOURCE")));
        }

        public QueryServiceResponse GetEncounterFormTypes() => CodeList("ENCOUNTERFORMTYPES");
        public QueryServiceResponse GetEPSDTCodes() => CodeList("EPSDTCodes");
        public QueryServiceResponse GetDocumentLabelTypes() => CodeList("DOCUMENTLABELTYPES");
        public QueryServiceResponse GetElectronicDocumentTypes() => CodeList("ELECTRONICDOCUMENTTYPES");
        public QueryServiceResponse GetDocumentStatusTypes() => CodeList("DOCUMENTSTATUSTYPES");
        public QueryServiceResponse GetPageStatusTypes() => CodeList("PAGESTATUSTYPES");
        public QueryServiceResponse GetDMSRecordTypes() => CodeList("DMSRECORDTYPES");
        public QueryServiceResponse GetBusinessRuleProcessingTypes() => CodeList("BUSINESSRULEPROCESSINGTYPES");

        /// <summary>
        /// The billing forms of the professional (CMS-1500) printing form.
        /// </summary>
        public GenericResponse<List<BillingPrintingForm>> GetProfessionalBillingForms()
        {
            Session();
            DataTable forms = Store.Copy("BILLINGFORM", null, "BillingFormID");
            return forms.Rows.Cast<DataRow>().Where(r => Equals(Store.Value("PRINTINGFORM", r["PrintingFormID"], "ClaimTypeID"), (int)ClaimType.Professional))
                .Select(r => new BillingPrintingForm { BillingFormId = (int)r["BillingFormID"], PrintingForm = Convert.ToString(Store.Value("PRINTINGFORM", r["PrintingFormID"], "Name")), FormName = (string)r["FormName"] }).ToList();
        }

        public GenericResponse<List<BatchPrintingForm>> GetPrintingFormsForBatchPrint()
        {
            Session();
            return Store.Copy("PRINTINGFORM", "BatchPrint = true", "SortOrder").Rows.Cast<DataRow>()
                .Select(r => new BatchPrintingForm { PrintingFormId = (int)r["PrintingFormID"], Name = (string)r["Name"], Description = (string)r["Description"], SortOrder = (int)r["SortOrder"], ClaimTypeId = (int)r["ClaimTypeID"] }).ToList();
        }

        public QueryServiceResponse GetEDINoteReferenceTypes() => CodeList("EDINOTEREFERENCETYPES");
        /// <summary>
        /// Also as the claim screen reads them: Code and Definition.
        /// </summary>
        public QueryServiceResponse GetEDIServiceNoteReferenceTypes() => CodeListAs("EDISERVICENOTEREFERENCETYPES");

        public QueryServiceResponse GetPatientHistorySetup()
        {
            Session();
            return Query(Store.Copy("PATIENTHISTORYSETUP", null, "SortOrder"), Store.Copy("REPORTHYPERLINK"));
        }

        /// <summary>
        /// The client rule set of that name (its rule document and schema).
        /// </summary>
        public QueryServiceResponse GetClientBusinessRuleSet(string setName)
        {
            Session();
            DataTable set = Store.Copy("CLIENTBUSINESSRULESET", Store.Eq("SetName", setName ?? ""));
            return set.Rows.Count == 0 ? QueryRefused("There is no business rule set " + setName + ".") : Query(set);
        }

        /// <summary>
        /// The records the rules ask for: each resource element of the query names a table and an
        /// id; the answer holds url and Definition of each one stored (CLIENTBUSINESSRULE).
        /// </summary>
        public QueryServiceResponse GetClientBusinessRules(string queryDefinition)
        {
            Session();
            var query = new XmlDocument { XmlResolver = null };
            query.LoadXml(queryDefinition);
            var rules = new DataTable("ClientBusinessRules");
            rules.Columns.Add("url", typeof(string));
            rules.Columns.Add("Definition", typeof(string));
            foreach (XmlElement resource in query.SelectNodes("/resources/resource"))
            {
                DataTable found = Store.Copy("CLIENTBUSINESSRULE", Store.And(Store.Eq("TableName", resource.GetAttribute("table")), Store.Eq("RecordID", resource.GetAttribute("id"))));
                if (found.Rows.Count > 0)
                    rules.Rows.Add(resource.GetAttribute("url"), found.Rows[0]["Definition"]);
            }
            return Query(rules);
        }

        public QueryServiceResponse GetInsuranceProgramTypes(string insuranceProgramCode)
        {
            Session();
            return Query(Store.Copy("INSURANCEPROGRAMTYPES", Store.Eq("InsuranceProgramCode", insuranceProgramCode ?? ""), "InsuranceProgramTypeCode"));
        }

        public QueryServiceResponse GetEditionTypes()
        {
            Session();
            return Query(Store.Copy("EditionType", "Active = true", "EditionTypeName"));
        }

        public QueryServiceResponse GetSupportTypes() => CodeList("SUPPORTTYPE");

        public QueryServiceResponse GetCategoriesByRecordTypeID(int practiceID, int categoryRecordTypeID)
        {
            Session();
            return Query(Store.Copy("CATEGORY", Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("CategoryRecordTypeID", categoryRecordTypeID)), "Name", "CATEGORIES"));
        }

        public QueryServiceResponse GetCategoryRecordTypes() => CodeList("CATEGORYRECORDTYPES");

        public QueryServiceResponse GetCollectionCategorySummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(CollectionCategory, sc, null, "CollectionCategoryName", CollectionCategoryDomains);
        }

        public UpdateServiceResponse DeleteCollectionCategory(int id)
        {
            Session();
            if (true.Equals(Store.Value(CollectionCategory, id, "IsDefaultCategory")))
                return new UpdateServiceResponse(null, "The default collection category cannot be deleted.");
            return Remove(CollectionCategory, id);
        }

        public QueryServiceResponse GetCollectionCategoryDetail(int CollectionCategoryID)
        {
            Session();
            DataSet data = Store.Get(CollectionCategory, CollectionCategoryID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The collection category no longer exists.") : Query(data);
        }

        /// <summary>
        /// Saves the category; one marked default takes the mark from the others.
        /// </summary>
        public UpdateServiceResponse UpdateCollectionCategoryDetail(DataSet data)
        {
            Session();
            IDictionary<string, int> ids = Store.Save(data, CollectionCategory);
            DataRow saved = data.Tables[CollectionCategory].Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            if (saved != null && true.Equals(saved["IsDefaultCategory"]))
            {
                lock (Store.Sync)
                {
                    DataTable stored = Store.Table(CollectionCategory);
                    foreach (DataRow other in stored.Select("IsDefaultCategory = true AND CollectionCategoryID <> " + saved["CollectionCategoryID"]))
                        other["IsDefaultCategory"] = false;
                    stored.AcceptChanges();
                }
            }
            return new UpdateServiceResponse(ids);
        }

        public CreateServiceResponse CreateCollectionCategoryDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(CollectionCategory));
        }

        public QueryServiceResponse GetCollectionCategoryList()
        {
            Session();
            return Query(Store.Copy(CollectionCategory, null, "CollectionCategoryName", "CollectionCategoryList"));
        }

        public QueryServiceResponse GetProviderTypeCodeSummary() => CodeList("PROVIDERTYPE");
        public QueryServiceResponse GetPracticeAddressTypes() => CodeList("PRACTICEADDRESSTYPES");
        public QueryServiceResponse GetTimeZones() => CodeList("TimeZone");
        public GenericResponse<int> GetClientTimeZoneID(TimeZone timeZone) => throw Uncalled();
        public GenericResponse<int> GetClientTimeZoneID(int standardOffsetHours, int standardOffsetMinutes, int daylightOffsetHours, int daylightOffsetMinutes) => throw Uncalled();

        /// <summary>
        /// Collecting patient payments online is a paid service: never enabled here.
        /// </summary>
        public GenericResponse<Boolean> GetCollectPatientPaymentEnabled()
        {
            Session();
            return false;
        }

        public QueryServiceResponse GetBillingForms() => throw Uncalled();

        /// <summary>
        /// The phone numbers a statement may show: the practice's, its billing contact's, its fax,
        /// or one typed in (Custom), each with the number it would print.
        /// </summary>
        public QueryServiceResponse GetPracticePhoneNumberTypes(int practiceId)
        {
            Session();
            var types = new DataTable("PRACTICEPHONENUMBERTYPES");
            types.Columns.Add("PhoneNumberTypeID", typeof(int));
            types.Columns.Add("PhoneNumberTypeText", typeof(string));
            types.Rows.Add(1, "Practice phone " + Store.Value("PRACTICE", practiceId, "Phone"));
            types.Rows.Add(2, "Billing contact phone " + Store.Value("PRACTICE", practiceId, "BillingPhone"));
            types.Rows.Add(3, "Practice fax " + Store.Value("PRACTICE", practiceId, "Fax"));
            types.Rows.Add(4, "Custom");
            return Query(types);
        }
    }
}
