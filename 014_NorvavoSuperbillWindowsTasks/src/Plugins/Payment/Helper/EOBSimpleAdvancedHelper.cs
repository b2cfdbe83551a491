/*
 * Keeps a simple, fixed-field view of an EOB (allowed, contract and second adjustment, paid,
 * deductible, coinsurance, copay) in step with the EOB's free-form list of posting items, and
 * looks up code descriptions for those items. Initialize binds an EOBInfo, finds or creates one
 * item per simple field from the mapping templates, and points a BindingSource at each. SyncViews
 * later pushes edits back: it sets the Allowed/Denial type, refreshes adjustment descriptions,
 * adds or removes simple items from the EOB's list by amount, resets every binding and rebuilds
 * the item map. The shared state is the current EOB and the name-keyed dictionary of simple items,
 * so Initialize must run before any instance method that reads them. Static helpers handle XML
 * round-tripping and the remark and reason description text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    internal class EOBSimpleAdvancedHelper : IDisposable
    {
        #region Constants
        public const string AllowedTypeText = "Allowed";
        public const string DenialTypeText = "Denial";
        public const string ReasonTypeText = "Reason";
        public const string PaidTypeText = "Paid";
        public const string OriginalChargeTypeText = "Original Charge";
        public const string RemarkTypeText = "Remark";
        public const string AdjudicationDateText = "Adjudication Date";
        public const string ContractAdjustmentTypeText = "ContractAdjustment";
        public const string SecondAdjustmentTypeText = "SecondAdjustment";
        public const string DeductibleTypeText = "Deductible";
        public const string CoinsuranceTypeText = "Coinsurance";
        public const string CopayTypeText = "Copay";
        public const string ReversalTypeText = "Reversal";
        public const string CrossoverTypeText = "Crossover";
        /// <summary>
        /// Filled with the type label by ValidatePostingItem, giving for example "There can only be
        /// one Crossover type."
        /// </summary>
        private const string _ErrorOneFormat = "There can only be one {0} type.";
        #endregion

        #region Members
        /// <summary>
        /// Bound to the whole EOB. The seven sources below each bind to a single EOBInfoItem chosen
        /// by GetItemTypesFromAdvanced.
        /// </summary>
        private BindingSource _eobBindingSource = new BindingSource();
        private EOBInfo _eob;

        private BindingSource _allowed = new BindingSource();
        private BindingSource _contractAdjustment = new BindingSource();
        private BindingSource _secondAdjustment = new BindingSource();
        private BindingSource _paid = new BindingSource();
        private BindingSource _deductible = new BindingSource();
        private BindingSource _coinsurance = new BindingSource();
        private BindingSource _copay = new BindingSource();

        /// <summary>
        /// Code tables assigned by the caller. GetDescription and GetCodeAndDescription change
        /// their RowFilter, and the filter stays applied after the call returns.
        /// </summary>
        private DataView _adjustmentCodes;
        private DataView _adjustmentReasonCodes;
        private DataView _remittanceRemarkCodes;

        /// <summary>
        /// Simple items keyed by each template's UniqueName. SyncViews and the binding setup index
        /// it with the type constants above, so those names must match.
        /// </summary>
        private Dictionary<string, EOBInfoItem> _eobItems = new Dictionary<string, EOBInfoItem>();

        /// <summary>
        /// Templates, one per simple field. Their order sets the order of matching in
        /// GetOrCreateItem and GetInfoItem, and the order in which the dictionary is filled.
        /// </summary>
        private EOBInfoItem[] _simpleToAdvancedMapping = 
        { 
            new AllowedItemType(),
            new ContractAdjustmentItemType(),
            new SecondAdjustmentItemType(),  
            new PaidItemType(),        
            new DeductibleItemType(), 
            new CoinsuranceItemType(), 
            new CopayItemType()        
        };
        #endregion

        #region Properties
        public BindingSource EOB
        {
            get { return _eobBindingSource; }
        }

        public BindingSource Allowed
        {
            get { return _allowed; }
        }

        public BindingSource ContractAdjustment
        {
            get { return _contractAdjustment; }
        }

        public BindingSource SecondAdjustment
        {
            get { return _secondAdjustment; }
        }

        public BindingSource Paid
        {
            get { return _paid; }
        }

        public BindingSource Deductible
        {
            get { return _deductible; }
        }

        public BindingSource Coinsurance
        {
            get { return _coinsurance; }
        }

        public BindingSource Copay
        {
            get { return _copay; }
        }

        public DataView AdjustmentCodes
        {
            get { return _adjustmentCodes; }
            set { _adjustmentCodes = value; }
        }

        public DataView AdjustmentReasonCodes
        {
            get { return _adjustmentReasonCodes; }
            set { _adjustmentReasonCodes = value; }
        }

        public DataView RemittanceRemarkCodes
        {
            get { return _remittanceRemarkCodes; }
            set { _remittanceRemarkCodes = value; }
        }
        #endregion

        #region Methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the seven item sources and the EOB source are disposed. The code DataViews are
        /// assigned from outside and are left alone. The EOB source's sort and data source are
        /// cleared before it is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _allowed.Dispose();
                _contractAdjustment.Dispose();
                _secondAdjustment.Dispose();
                _paid.Dispose();
                _deductible.Dispose();
                _coinsurance.Dispose();
                _copay.Dispose();

                _eobBindingSource.Sort = string.Empty;
                _eobBindingSource.DataSource = null;
                _eobBindingSource.Dispose();
            }
        }

        /// <summary>
        /// The given handler is removed from the previous EOB before it is attached to the new one.
        /// Calling this again with the same handler therefore neither subscribes twice nor leaves
        /// the old EOB raising it.
        /// </summary>
        public void Initialize(EOBInfo eob, EventHandler dataModifiedHandler)
        {
            if (_eob != null)
            {
                _eob.DataModified -= dataModifiedHandler;
            }

            _eob = eob;
            _eobBindingSource.DataSource = _eob;
            _eob.DataModified += dataModifiedHandler;

            // Must run after _eob is set, because matching scans the new EOB's items and the
            // binding sources are repointed at the result.
            GetItemTypesFromAdvanced(dataModifiedHandler);

            // Lookup descriptions for stored remark codes
            UpdateRemittanceRemarkCodeDescriptions();
        }

        /// <summary>
        /// Each simple item, including any not currently in the EOB's item list, gets its parent
        /// set to the current EOB before the contract adjustment item is asked. Throws
        /// KeyNotFoundException if Initialize has not filled the dictionary.
        /// </summary>
        public bool CheckForSecondaryPaymentOverrideAdjustments()
        {
            foreach (EOBInfoItem infoItem in _eobItems.Values)
            {
                infoItem.ParentItem = _eob;
            }

            return _eobItems[ContractAdjustmentTypeText].MustOverrideAdjustments();
        }

        public void SetOriginalAmountFlags()
        {
            foreach (EOBInfoItem infoItem in _eobItems.Values)
            {
                infoItem.OriginalAmountSet = true;
            }
        }

        /// <summary>
        /// Does nothing until an EOB is bound. The order matters: the Allowed item's type is set
        /// from its amount before items are included, and bindings are reset before the dictionary
        /// is rebuilt against the new item list.
        /// </summary>
        public void SyncViews(EventHandler dataModifiedHandler)
        {
            if (_eob != null)
            {
                // Determine if allowed or denial
                UpdateAllowed(_eobItems[AllowedTypeText]);

                SyncAdjustmentCodes();

                // Allowed is always included - we allow 0 to display a row
                IncludeOrExcludeItem(_eobItems[AllowedTypeText], true);

                // With this feature flag on, both adjustments are kept whenever their amount is
                // nonzero, negative included, and dropped at exactly zero. With it off they are
                // kept only when positive.
                if (CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-negative-amounts"))
                {
                    IncludeOrExcludeItem(_eobItems[ContractAdjustmentTypeText], true, true);
                    IncludeOrExcludeItem(_eobItems[SecondAdjustmentTypeText], true, true);
                }
                else
                {
                    IncludeOrExcludeItem(_eobItems[ContractAdjustmentTypeText]);
                    IncludeOrExcludeItem(_eobItems[SecondAdjustmentTypeText]);
                }

                IncludeOrExcludeItem(_eobItems[PaidTypeText]);
                IncludeOrExcludeItem(_eobItems[DeductibleTypeText]);
                IncludeOrExcludeItem(_eobItems[CoinsuranceTypeText]);
                IncludeOrExcludeItem(_eobItems[CopayTypeText]);

                // ResetBindings(false) tells bound controls to re-read values without treating the
                // schema as changed.
                _eobBindingSource.ResetBindings(false);
                _allowed.ResetBindings(false);
                _contractAdjustment.ResetBindings(false);
                _secondAdjustment.ResetBindings(false);
                _paid.ResetBindings(false);
                _deductible.ResetBindings(false);
                _coinsurance.ResetBindings(false);
                _copay.ResetBindings(false);

                // Refresh simple items since they were probably added or removed
                GetItemTypesFromAdvanced(dataModifiedHandler);
            }
        }

        /// <summary>
        /// One serializer for EOBInfo, shared by SerializeEOB and DeserializeEOB.
        /// </summary>
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(EOBInfo));

        /// <summary>
        /// Returns an empty string for a null EOB, because the writer is read without anything
        /// having been written to it.
        /// </summary>
        public static string SerializeEOB(EOBInfo eob)
        {
            StringWriter sw = new StringWriter();

            if (eob != null)
            {
                _xmlSerializer.Serialize(sw, eob);
                sw.Close();
            }

            return sw.ToString();
        }

        /// <summary>
        /// An empty string yields null. Otherwise the XML is read with DTDs prohibited and no
        /// resolver, so external entities are not fetched. The description source type is then
        /// reset to None on the result.
        /// </summary>
        public static EOBInfo DeserializeEOB(string xml)
        {
            EOBInfo eobInfo = null;

            if (xml.Length > 0)
            {
                StringReader sr = new StringReader(xml);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;

                using (XmlReader reader = XmlReader.Create(sr, settings))
                {
                    eobInfo = (EOBInfo)_xmlSerializer.Deserialize(reader);
                }
                eobInfo.SetDescriptionSourceType(EOBInfoItemDescriptionSourceType.None);

                sr.Close();
            }

            return eobInfo;
        }

        /// <summary>
        /// Returns an empty string when the proposed type is allowed, or an error message. Allowed
        /// and Denial share one slot. Crossover, Reversal, Original Charge and Adjudication Date
        /// are one-per-EOB. Other types never produce a message, even when repeated.
        /// </summary>
        public string ValidatePostingItem(EOBInfoItem existingItem,
            string proposedType, decimal proposedAmount, string proposedCategory, string proposedCode)
        {
            string result = "";
            int occurrences = 0;

            if (proposedType == AllowedTypeText || proposedType == DenialTypeText)
            {
                occurrences += CountTypeOccurrences(AllowedTypeText);
                occurrences += CountTypeOccurrences(DenialTypeText);
            }
            else
            {
                occurrences += CountTypeOccurrences(proposedType);
            }

            // When an existing item is being edited, it is taken out of its own count. Example:
            // the EOB holds one Allowed item and the user changes it to Denial. The count is 1,
            // and the existing item's type is in the same Allowed/Denial group, so it drops to 0
            // and no error is raised. Adding a new Denial item next to that Allowed item leaves
            // the count at 1 and returns "There can only be one Allowed/Denial type."
            if (existingItem != null)
            {
                if (existingItem.Type == AllowedTypeText || existingItem.Type == DenialTypeText)
                {
                    if (proposedType == AllowedTypeText || proposedType == DenialTypeText)
                    {
                        occurrences--;
                    }
                }
                else
                {
                    if (existingItem.Type == proposedType)
                    {
                        occurrences--;
                    }
                }
            }

            if (occurrences > 0)
            {
                if (proposedType == AllowedTypeText || proposedType == DenialTypeText)
                {
                    result = string.Format(_ErrorOneFormat, "Allowed/Denial");
                }
                else if (proposedType == CrossoverTypeText ||
                    proposedType == ReversalTypeText ||
                    proposedType == OriginalChargeTypeText ||
                    proposedType == AdjudicationDateText)
                {
                    result = string.Format(_ErrorOneFormat, proposedType);
                }
            }

            return result;
        }

        /// <summary>
        /// Exact, case-sensitive match on Type across every item in the bound EOB.
        /// </summary>
        private int CountTypeOccurrences(string type)
        {
            int occurrences = 0;

            foreach (EOBInfoItem infoItem in _eob.Items)
            {
                if (infoItem.Type == type)
                {
                    occurrences++;
                }
            }

            return occurrences;
        }

        /// <summary>
        /// A positive amount marks the item Allowed. Zero or a negative amount marks it Denial.
        /// </summary>
        private void UpdateAllowed(EOBInfoItem item)
        {
            if (item.Amount > 0M)
            {
                item.Type = AllowedTypeText;
            }
            else
            {
                item.Type = DenialTypeText;
            }
        }

        /// <summary>
        /// The item's default source decides which code drives the other. With Code, the adjustment
        /// code's default fills the reason code. With ReasonCode, the reason code's default fills
        /// the adjustment code. Otherwise both descriptions are looked up as they stand, without
        /// changing either code.
        /// </summary>
        public void SyncAdjustmentCode(EOBInfoItem item)
        {
            if (item.DefaultDescriptionTypeSource == EOBInfoItemDescriptionSourceType.Code)
            {
                UpdateAdjustmentReasonCodeFromAdjustmentCodesDefault(item);
                item.DescriptionText = GetDescription(_adjustmentCodes, item.DescriptionCode);
            }
            else if (item.DefaultDescriptionTypeSource == EOBInfoItemDescriptionSourceType.ReasonCode)
            {
                UpdateAdjustmentCodeFromAdjustmentReasonCodesDefault(item);
                item.DescriptionReasonText = GetDescription(_adjustmentReasonCodes, item.DescriptionReasonCode);
            }
            else
            {
                item.DescriptionText = GetDescription(_adjustmentCodes, item.DescriptionCode);
                item.DescriptionReasonText = GetDescription(_adjustmentReasonCodes, item.DescriptionReasonCode);
            }
        }

        /// <summary>
        /// Only items of the Reason type carry adjustment codes, so others are skipped.
        /// </summary>
        private void SyncAdjustmentCodes()
        {
            foreach (EOBInfoItem item in _eob.Items)
            {
                if (item.Type == ReasonTypeText)
                {
                    SyncAdjustmentCode(item);
                }
            }
        }

        private void UpdateAdjustmentCodeFromAdjustmentReasonCodesDefault(EOBInfoItem item)
        {
            string adjustmentCode = "";
            string adjustmentDescription = "";
            GetCodeAndDescription(_adjustmentReasonCodes, _adjustmentCodes, item.DescriptionReasonCode, "DefaultAdjustmentCode",
                ref adjustmentCode, ref adjustmentDescription);
            item.SetDescriptionCode(adjustmentCode);
            item.DescriptionText = adjustmentDescription;
        }

        private void UpdateAdjustmentReasonCodeFromAdjustmentCodesDefault(EOBInfoItem item)
        {
            string reasonCode = "";
            string reasonDescription = "";
            GetCodeAndDescription(_adjustmentCodes, _adjustmentReasonCodes, item.DescriptionCode, "DefaultAdjustmentReasonCode",
                ref reasonCode, ref reasonDescription);
            item.SetDescriptionReasonCode(reasonCode);
            item.DescriptionReasonText = reasonDescription;
        }

        /// <summary>
        /// DataView filter expressions quote strings with single quotes, so an embedded quote is
        /// doubled. For example, O'Neil becomes O''Neil. Null passes through as null.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// If code1Chosen is not in codes1, codes2Code keeps whatever the caller passed in. The two
        /// callers pass an empty string, so the description lookup then searches codes2 for an
        /// empty code. The description is always re-read from codes2.
        /// </summary>
        private void GetCodeAndDescription(DataView codes1, DataView codes2, string code1Chosen, string code1DefaultField,
            ref string codes2Code, ref string codes2Description)
        {
            // Find the code1Chosen
            codes1.RowFilter = "Code = '" + EscapeFilterValue(code1Chosen) + "'";

            if (codes1.Count > 0)
            {
                // Found code, so set to default code
                codes2Code = Convert.ToString(codes1[0][code1DefaultField]);
            }

            // Set the description
            codes2Description = GetDescription(codes2, codes2Code);
        }

        private string GetDescription(DataView codes, string codeChosen)
        {
            return GetDescription(codes, codeChosen, "Code", "Description");
        }

        /// <summary>
        /// Returns an empty string when no row matches. When several rows match, the first row in
        /// the view's order wins.
        /// </summary>
        private string GetDescription(DataView codes, string codeChosen, string codeField, string descriptionField)
        {
            string result = "";

            // Find the code
            codes.RowFilter = codeField + " = '" + EscapeFilterValue(codeChosen) + "'";

            if (codes.Count > 0)
            {
                result = Convert.ToString(codes[0][descriptionField]);
            }

            return result;
        }

        private bool IncludeOrExcludeItem(EOBInfoItem item)
        {
            return IncludeOrExcludeItem(item, false);
        }

        /// <summary>
        /// Returns true when the item is in the EOB's list afterwards. Traces: amount 5 → added.
        /// Amount 0 with forceAdd and no toggle → added, which is how Allowed always shows a row.
        /// Amount 0 with forceAdd and toggle → removed. Amount -5 with forceAdd and toggle → added.
        /// Amount -5 without forceAdd → removed.
        /// </summary>
        private bool IncludeOrExcludeItem(EOBInfoItem item, bool forceAdd, bool featureToggle=false)
        {
            bool allowed = false;
            var shouldAdd = true;

            if (item.Amount > 0  || forceAdd)
            {
              if (featureToggle && item.Amount == 0)
                 {
                     shouldAdd = false;
                }
            }
            else
            {
                shouldAdd = false;
            }

            if (shouldAdd)
            {
                // The Contains check prevents the same item from being added twice when SyncViews
                // runs repeatedly.
                if (!_eob.Items.Contains(item))
                {
                    _eob.Items.Add(item);
                }

                allowed = true;
            }
            else
            {
                if (_eob.Items.Contains(item))
                {
                    _eob.Items.Remove(item);
                }
            }

            return allowed;
        }

        /// <summary>
        /// The handler is detached from every old simple item before the dictionary is cleared and
        /// attached to every new one afterward. Without this, reused items would raise the handler
        /// twice and dropped items would keep raising it.
        /// </summary>
        private void GetItemTypesFromAdvanced(EventHandler dataModifiedHandler)
        {
            foreach (EOBInfoItem item in _eobItems.Values)
            {
                item.DataModified -= dataModifiedHandler;
            }

            _eobItems.Clear();

            EOBInfoItem item1;
            foreach (EOBInfoItem itemSimple in _simpleToAdvancedMapping)
            {
                item1 = GetOrCreateItem(itemSimple);
                _eobItems.Add(itemSimple.UniqueName, item1);
            }

            // Runs after matching, so items found in the EOB's list get their parent set. Newly
            // created items are not in that list yet.
            _eob.SetParentItem();

            _allowed.DataSource = _eobItems[AllowedTypeText];
            _contractAdjustment.DataSource = _eobItems[ContractAdjustmentTypeText];
            _secondAdjustment.DataSource = _eobItems[SecondAdjustmentTypeText];
            _paid.DataSource = _eobItems[PaidTypeText];
            _deductible.DataSource = _eobItems[DeductibleTypeText];
            _coinsurance.DataSource = _eobItems[CoinsuranceTypeText];
            _copay.DataSource = _eobItems[CopayTypeText];

            foreach (EOBInfoItem item in _eobItems.Values)
            {
                item.DataModified += dataModifiedHandler;
            }
        }

        private EOBInfoItem GetItem(BindingSource bs)
        {
            return (EOBInfoItem)bs.DataSource;
        }

        /// <summary>
        /// Scans the EOB's items in list order and checks each against each of the template's
        /// types. An item counts when its type matches, its category is in the template's
        /// categories (or the template lists none), and its reason code matches when the template
        /// requires that. An empty reason code also counts.
        /// </summary>
        private EOBInfoItem GetOrCreateItem(EOBInfoItem mappingItem)
        {
            var matchingCategoryEobItemsTotal = 0;
            EOBInfoItem resultEobItem = null;

            foreach (EOBInfoItem eobItem in _eob.Items)
            {
                foreach (string type in mappingItem.Types)
                {
                    if (eobItem.Type == type)
                    {
                        if (mappingItem.MappingCategories.Count == 0
                            || mappingItem.MappingCategories.Contains(eobItem.Category))
                        {
                            if (!mappingItem.CheckCodeWhenMatching
                                || eobItem.DescriptionReasonCode.Length == 0
                                || eobItem.DescriptionReasonCode == mappingItem.DescriptionReasonCode)
                            {
                                matchingCategoryEobItemsTotal++;
                            }
                        }
                    }

                    // The check runs after every type comparison, and the item under inspection at
                    // the moment the running count equals CategoryCount is returned. It is then
                    // renamed with the template's display type and unique name. With CategoryCount
                    // 1, for example, the first qualifying item is taken.
                    if (mappingItem.CategoryCount == matchingCategoryEobItemsTotal)
                    {
                        resultEobItem = eobItem;
                        resultEobItem.DisplayType = mappingItem.DisplayType;
                        resultEobItem.UniqueName = mappingItem.UniqueName;
                        return resultEobItem;
                    }
                }
            }

            // No match: a new item is built from the template's type, category and reason code. It
            // is not added to the EOB's list here. IncludeOrExcludeItem adds it later if its
            // amount warrants it.
            if (resultEobItem == null)
            {
                resultEobItem = new EOBInfoItem();
                resultEobItem.Type = mappingItem.Type;
                resultEobItem.Category = mappingItem.Category;
                resultEobItem.SetDescriptionReasonCode(mappingItem.DescriptionReasonCode);
                resultEobItem.DisplayType = mappingItem.DisplayType;
            }
            return resultEobItem;
        }

        /// <summary>
        /// Builds an item for a new posting line. It reuses the matching simple item from the
        /// dictionary when that item is not yet in the EOB's list. foundItems is not reset between
        /// templates and is compared after each type.
        /// </summary>
        public EOBInfoItem GetInfoItem(string type, decimal amount, string category, string code)
        {
            int foundItems = 0;
            EOBInfoItem resultItem = null;

            foreach (EOBInfoItem mappingItem in _simpleToAdvancedMapping)
            {
                foreach (string mappingType in mappingItem.Types)
                {
                    if (mappingType == type)
                    {
                        if ((mappingItem.MappingCategories.Contains(category)) || (mappingItem.MappingCategories.Count == 0))
                        {
                            if ((mappingItem.DescriptionReasonCode == code) || (mappingItem.DescriptionReasonCode.Length == 0))
                            {
                                foundItems++;
                            }
                        }
                    }

                    if (foundItems == mappingItem.CategoryCount)
                    {
                        resultItem = _eobItems[mappingItem.UniqueName];
                        resultItem.DisplayType = mappingItem.DisplayType;
                        resultItem.UniqueName = mappingItem.UniqueName;
                        break;
                    }
                }

                if (resultItem != null)
                {
                    break;
                }
            }

            // A simple item already in the list would be overwritten in place, so a fresh item is
            // used instead. The one that is returned always gets the given type, amount, category
            // and code.
            if ((resultItem == null) || (_eob.Items.Contains(resultItem)))
            {
                resultItem = new EOBInfoItem();
            }

            resultItem.Type = type;
            resultItem.Amount = amount;
            resultItem.Category = category;
            resultItem.DescriptionReasonCode = code;
            return resultItem;
        }

        /// <summary>
        /// Remark items store their code in DescriptionReasonCode. Their text comes from the remark
        /// table's RemittanceCode and RemittanceDescription columns.
        /// </summary>
        private void UpdateRemittanceRemarkCodeDescriptions()
        {
            foreach (EOBInfoItem item in _eob.Items)
            {
                if (item.Type == RemarkTypeText)
                {
                    item.DescriptionReasonText = GetDescription(_remittanceRemarkCodes, item.DescriptionReasonCode,
                        "RemittanceCode", "RemittanceDescription");
                }
            }
        }

        /// <summary>
        /// Queries the view's underlying table, so any RowFilter on the view is ignored. Each
        /// matched code yields a line "code:  description" ending in a newline. Codes with no row
        /// are skipped, and an empty list gives an empty string.
        /// </summary>
        public static string GetRemarkDescriptions(List<string> remarkCodes, DataView remitanceRemarks)
        {
            StringBuilder sb = new StringBuilder();
            DataRow[] remarks;

            foreach (string remarkCode in remarkCodes)
            {
                remarks =
                    remitanceRemarks.Table.Select(string.Format("RemittanceCode = '{0}'", EscapeFilterValue(remarkCode)));

                if (remarks.Length > 0)
                {
                    sb.Append(string.Format("{0}:  {1}\n", remarkCode,
                        remarks[0]["RemittanceDescription"].ToString()));
                }
            }

            return sb.ToString();
        }

        public static List<string> GetRemarkCodesFromEob(EOBInfo eobData)
        {
            List<string> remarkCodes = new List<string>();

            foreach (EOBInfoItem infoItem in eobData.Items)
            {
                if (infoItem.Type.Equals(RemarkTypeText))
                {
                    remarkCodes.Add(infoItem.DescriptionReasonCode);
                }
            }

            return remarkCodes;
        }

        /// <summary>
        /// Each entry is "Category-Code". For example, category CO with code 45 gives "CO-45",
        /// which GetReasonDescriptions splits back apart.
        /// </summary>
        public static List<string> GetReasonCodesFromEob(EOBInfo eobData)
        {
            List<string> reasonCodes = new List<string>();

            foreach (EOBInfoItem infoItem in eobData.Items)
            {
                if (infoItem.Type.Equals(ReasonTypeText))
                {
                    reasonCodes.Add(string.Format("{0}-{1}", infoItem.Category, infoItem.DescriptionReasonCode));
                }
            }

            return reasonCodes;
        }

        /// <summary>
        /// The lookup uses the text after the first hyphen, so "CO-45" searches for Code 45, while
        /// the output line keeps the full "CO-45". With no hyphen, IndexOf gives -1, and the whole
        /// string is used. A null table yields an empty string.
        /// </summary>
        public static string GetReasonDescriptions(List<string> reasonCodes, DataTable reasonRemarks)
        {
            StringBuilder sb = new StringBuilder();
            DataRow[] reasons;

            if (reasonRemarks != null)
            {
                foreach (string reasonCode in reasonCodes)
                {
                    reasons =
                        reasonRemarks.Select(string.Format("Code = '{0}'", EscapeFilterValue(reasonCode.Substring(reasonCode.IndexOf("-") + 1))));

                    if (reasons.Length > 0)
                    {
                        sb.Append(string.Format("{0}:  {1}\n", reasonCode, reasons[0]["Description"]));
                    }
                }
            }

            return sb.ToString();
        }
        #endregion
    }
}
