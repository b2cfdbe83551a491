namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;
    using Norvavo.Superbill.Windows.Tasks.Extensions;

    /// <summary>
    /// An EOB holds information about an remittance from a insurance
    /// </summary>
    [XmlRootAttribute("eob")]
    public class EOBInfo
    {
        /// <summary>
        /// Starts empty, so a new EOBInfo has every derived flag false and every sum 0.
        /// </summary>
        private List<EOBInfoItem> _items = new List<EOBInfoItem>();

        /// <summary>
        /// Invoked when Data was modified
        /// </summary>
        public event EventHandler DataModified;

        /// <summary>
        /// Holds the EOBInfo stage
        /// </summary>
        [XmlElement("stage")]
        public int Stage
        {
            get
            {
                return _stage;
            }

            set
            {
                _stage = value;
            }
        }
        private int _stage = 0;
        /// <summary>
        /// Holds the StageOverride status of EOBInfo
        /// </summary>
        [XmlElement("stageOverride")]
        public bool StageOverride
        {
            get
            {
                return _stageOverride;
            }

            set
            {
                _stageOverride = value;
            }
        }
        private bool _stageOverride;

        /// <summary>
        /// Holds the _insurancePolicyID of EOBInfo
        /// </summary>
        [XmlElement("insurancePolicyID")]
        public int InsurancePolicyID
        {
            get
            {
                return _insurancePolicyID;
            }

            set
            {
                _insurancePolicyID = value;
                // Of the setters here, only this one raises DataModified.
                OnDataModified();
            }
        }
        private int _insurancePolicyID = 0;

        /// <summary>
        /// Holds the information for the crossover flag
        /// </summary>
        [XmlElement("crossover")]
        public bool Crossover
        {
            get
            {
                // The stored value is overwritten on every read from the item list. A value given
                // to the setter, including one read from XML, lasts only until the next read
                // unless an item of type Crossover exists. SetCrossover is what makes a change
                // stick.
                UpdateFlag(ref _crossover, "Crossover");
                return _crossover;
            }

            set
            {
                _crossover = value;
            }
        }
        private bool _crossover = false;

        /// <summary>
        /// Holds the information for the crossover due to a default change of status flag (set to 'Crossover')
        /// </summary>
        [XmlElement("defaultCrossover")]
        public bool CrossoverDueToDefaultChangeStatus
        {
            get
            {
                return _crossoverDueToDefaultChangeStatus;
            }

            set
            {
                _crossoverDueToDefaultChangeStatus = value;
            }
        }
        /// <summary>
        /// Not derived from the items: it changes only through its setter, as SetCrossover does.
        /// </summary>
        private bool _crossoverDueToDefaultChangeStatus = false;

        /// <summary>
        /// Holds the information for the reversal flag
        /// </summary>
        [XmlElement("reversal")]
        public bool Reversal
        {
            get
            {
                // Same rule as Crossover: the result depends only on whether an item of type
                // Reversal exists.
                UpdateFlag(ref _reversal, "Reversal");
                return _reversal;
            }

            set
            {
                _reversal = value;
            }
        }
        private bool _reversal = false;

        /// <summary>
        /// Holds the information for the denial flag
        /// </summary>
        [XmlElement("denial")]
        public bool Denial
        {
            get
            {
                // An encounter denial wins: while it is set, Denial reads true and the grid flag
                // is not refreshed from the items.
                if (!_denialInEncounter)
                {
                    UpdateFlag(ref _denialExistsInGrid, "Denial");
                }

                return _denialInEncounter || _denialExistsInGrid;
            }

            set
            {
                _denialExistsInGrid = value;
            }
        }

        private bool _denialExistsInGrid = false;

        /// <summary>
        /// Holds the information for the denial in encounter flag
        /// </summary>
        [XmlElement("encounterDenial")]
        public bool EncounterDenial
        {
            get
            {
                return _denialInEncounter;
            }

            set
            {
                _denialInEncounter = value;
            }
        }
        private bool _denialInEncounter = false;
        
        /// <summary>
        /// Holds the information for the Status Unknown flag
        /// </summary>
        [XmlElement("statusUnknown")]
        public bool StatusUnknown
        {
            get
            {
                return _statusUnknown;
            }

            set
            {
                _statusUnknown = value;
            }
        }
        private bool _statusUnknown = false;

        /// <summary>
        /// Gets or sets the notes on the EOB
        /// </summary>
        [XmlIgnore]
        public string Note
        {
            get
            {
                return _note;
            }

            set
            {
                _note = value;
            }
        }

        /// <summary>
        /// Note is not serialized, so a deserialized EOBInfo always starts with Note null.
        /// </summary>
        private string _note = null;

        /// <summary>
        /// Gets or sets the amount paid by payment application
        /// </summary>
        [XmlElement("encounterPaid")]
        public decimal EncounterPaidAmount
        {
            get
            {
                return _encounterPaidAmount;
            }

            set
            {
                _encounterPaidAmount = value;
            }
        }

        private decimal _encounterPaidAmount;

        #region EOBInfo Special Cases
        /// <summary>
        /// Gets a value indicating whether this EOB has an item of type "Paid"
        /// </summary>
        [XmlIgnore]
        public bool HasPayments
        {
            get
            {
                return HasItemType("Paid", "", "");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this EOB has an item of type "Allowed"
        /// </summary>
        [XmlIgnore]
        public bool HasAllowed
        {
            get
            {
                return HasItemType("Allowed", "", "");
            }
        }

        /// <summary>
        /// Gets the sum of all items of type "Paid"
        /// </summary>
        [XmlIgnore]
        public decimal SumPayments
        {
            get
            {
                return GetSumOfItems("Paid", "", "");
            }
        }

        /// <summary>
        /// Gets the sum of all items of type "Allowed"
        /// </summary>
        [XmlIgnore]
        public decimal SumAllowed
        {
            get
            {
                return GetSumOfItems("Allowed", "", "");
            }
        }

        /// <summary>
        /// Gets a value indicating this EOB has co-pay or deductible info, stored in any EOBInfoItem of type "Reason", and category "3"
        /// </summary>
        [XmlIgnore]
        public bool HasCopayNeededInfo
        {
            get
            {
                // Matches Type "Reason", Category "PR" and DescriptionReasonCode "3" together.
                return HasItemType("Reason", "PR", "3");
            }
        }

        /// <summary>
        /// Gets the co-pay or deductible info, stored in EOBInfoItems Type="Reason", Category="3"
        /// </summary>
        [XmlIgnore]
        public decimal CopayNeeded
        {
            get
            {
                // Example: two PR items with reason code 3, of 15 and 10, give 25. With no such
                // item the result is 0.
                return GetSumOfItems("Reason", "PR", "3");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this EOB has contractual adjustments, marked by any EOBInfoItem of type "Reason", and category "CO"
        /// It is different if it's a primary or secondary in that: if the Service Line is being billed to a primary, it looks for an EOBItem of category OA and PI as well as CO since
        /// those are adjustments external to the contract. If Service Line is being billed to a secondary, it ignores OA and PI, even they aret here.
        /// </summary>
        [XmlIgnore]
        public bool HasContractualAdjustments
        {
            get
            {
                // Uses the same categories as SumContractualAdjustments, so this is true exactly
                // when that sum draws on at least one item.
                if (EOBExtensions.IsPrimaryPayer(this))
                {
                    return HasItemType("Reason", "CO", "") || HasItemType("Reason", "PI", "") || HasItemType("Reason", "OA", "");
                }
                else
                {
                    return HasItemType("Reason", "CO", "");
                }
            }
        }

        /// <summary>
        /// It is different if it's a primary or secondary in that: if the Service Line is being billed to a primary, it looks for an EOBItem of category OA and PI
        /// as well as CO since those are adjustments external to the contract. If Service Line is being billed to a secondary, it ignores PI
        /// </summary>
        /// <param name="ignoreData">The IgnoreAdjustmentData that holds the reason codes that need to be ignored</param>
        /// <returns>A dictionary with keys "DescriptionCode" and values the sum of all amounts associated with those description codes</returns>
        public Dictionary<string, decimal> SumContractualAdjustmentsIgnoreByType(IgnoreAdjustmentData ignoreData)
        {
            // The primary branch never reads ignoreData, so it may be null there; the secondary
            // branch dereferences it.
            if (EOBExtensions.IsPrimaryPayer(this))
            {
                return GetSumOfItemsByType("Reason", new List<string>() { "CO", "PI", "OA" }, "", "");
            }
            else
            {
                // For a non-primary payer PI items are left out, and the reason codes from
                // ignoreData filter the CO and OA items.
                return GetSumOfItemsByType("Reason", new List<string>() { "CO", "OA" }, "", ignoreData.IgnoredAdjustmentCodes);
            }
        }
        
        /// <summary>
        /// Gets a dictionary with all the "DescriptionCode" as keys and the total sum of all EOBInfoItem of type "Reason" and category "CO" or with category "OA" and "PI" if billing is primary (which means its a contractual adjustment not accounted in the eob)
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, decimal> SumContractualAdjustmentsByType
        {
            get
            {
                if (EOBExtensions.IsPrimaryPayer(this))
                {
                    return GetSumOfItemsByType("Reason", new List<string>() { "CO", "PI", "OA" }, "", "");
                }
                else
                {
                    return GetSumOfItemsByType("Reason", new List<string>() { "CO" }, "", "");
                }
            }
        }

        /// <summary>
        /// Gets the sum of all EOBInfoItem of type "Reason" and category "CO" or with category "OA" and "PI" if billing is primary (which means its a contractual adjustment not accounted in the eob)
        /// </summary>
        [XmlIgnore]
        public decimal SumContractualAdjustments
        {
            get
            {
                // Example: CO 30, PI 5 and OA 2 give 37 when primary and 30 otherwise.
                if (EOBExtensions.IsPrimaryPayer(this)) 
                {
                    return GetSumOfItems("Reason", "CO", "") + GetSumOfItems("Reason", "PI", "") + GetSumOfItems("Reason", "OA", ""); 
                }
                else
                { 
                    return GetSumOfItems("Reason", "CO", ""); 
                }
            }
        }

        /// <summary>
        /// Gets the original charge mentioned in the EOB
        /// </summary>
        [XmlIgnore]
        public decimal OriginalCharge
        {
            get
            {
                return GetItemAmount("Original Charge");
            }
        }
        #endregion

        /// <summary>
        /// Sets or gets the EOB information items
        /// </summary>
        [XmlArray("items")]
        [XmlArrayItem("item")]
        public List<EOBInfoItem> Items
        {
            get
            {
                return _items;
            }

            set
            {
                // Every flag getter and sum walks this list, so it must not be null.
                _items = value;
            }
        }

        #region public modifiers
        /// <summary>
        /// Set Crossover boolean flag and ensure consistency by ensuring an EOB Item of Type Crossover exists
        /// </summary>
        /// <param name="isCrossover">Flag for crossover</param>
        /// <param name="isCrossoverDueToDefaultChangeStatus">Flag indicating whether this crossover is had to a change-status of the default insurance</param>
        public void SetCrossover(bool isCrossover, bool isCrossoverDueToDefaultChangeStatus)
        {
            CrossoverDueToDefaultChangeStatus = isCrossoverDueToDefaultChangeStatus;
            Crossover = isCrossover;
            // Passes the field, not the Crossover property: reading the property would first reset
            // the field from the items, so with no Crossover item yet the value just assigned
            // would be lost and no item would be added.
            UpdateItemsForFlag(_crossover, "Crossover");
        }

        /// <summary>
        /// Sets the reversal flag and ensure consistency with EOB Items
        /// </summary>
        /// <param name="isReversal">Reversal flag</param>
        public void SetReversal(bool isReversal)
        {
            Reversal = isReversal;
            UpdateItemsForFlag(_reversal, "Reversal");
        }

        /// <summary>
        /// Sets the denial flag and ensure consistency with EOB Items
        /// </summary>
        /// <param name="isDenial">Denial flag</param>
        public void SetDenial(bool isDenial)
        {
            Denial = isDenial;
            // The Denial setter writes only the grid flag, so after SetDenial(false) Denial still
            // reads true while EncounterDenial is set.
            UpdateItemsForFlag(_denialExistsInGrid, "Denial");
        }

        /// <summary>
        /// Sets the description source for all items in the EOB
        /// </summary>
        /// <param name="source">The source to use to lookup descriptions for DescriptionReasonCodes</param>
        public void SetDescriptionSourceType(EOBInfoItemDescriptionSourceType source)
        {
            // Affects only items present now. Items added later, including those added by
            // SetCrossover, SetReversal and SetDenial, keep their own default.
            foreach (var item in this._items)
            {
                item.DefaultDescriptionTypeSource = source;
            }
        }

        #endregion

        #region private modifiers
        /// <summary>
        /// Sets the correct boolean flag given what is in the EOB. Used by properties Crossover, Reversal, Denial
        /// </summary>
        /// <param name="flag">The flag to update</param>
        /// <param name="itemType">The type of flag to set</param>
        private void UpdateFlag(ref bool flag, string itemType)
        {
            // Reset first so an empty list or a list with no matching item yields false.
            flag = false;
            foreach (EOBInfoItem item in _items)
            {
                if (item.Type == itemType)
                {
                    flag = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the correct EOB Item with the flag itemtype and value given.
        /// Used by SetCrossover, SetReversal, SetDenial.
        /// </summary>
        /// <param name="flag">Flag value to use in EOB Itemized List</param>
        /// <param name="itemType">The type of item to change in the EOB Itemized List</param>
        private void UpdateItemsForFlag(bool flag, string itemType)
        {
            // -1 means no item of this type. Only the first match is found, so when the flag is
            // false just that one item is removed and any further items of the type remain,
            // keeping the derived flag true.
            int indexOfItemType = -1;
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].Type == itemType)
                {
                    indexOfItemType = i;
                    break;
                }
            }

            if (indexOfItemType < 0)
            {
                if (flag == true)
                {
                    // The new item has only its Type set here; nothing else on it is filled in.
                    EOBInfoItem Item = new EOBInfoItem();
                    Item.Type = itemType;
                    _items.Add(Item);
                }
            }

            if ((indexOfItemType >= 0) && (flag == false))
            {
                _items.RemoveAt(indexOfItemType);
            }
        }

        /// <summary>
        /// Returns the sum of all EOBInfoItems with Type, Category, DescriptionReasonCode given
        /// </summary>
        /// <param name="type">The EOB Item type to match</param>
        /// <param name="category">The EOB Category to match</param>
        /// <param name="descriptionReasonCode">The DescriptionReasonCode to match</param>
        /// <returns>the sum of all EOBInfoItems that match the type, category, description inputs</returns>
        private decimal GetSumOfItems(string type, string category, string descriptionReasonCode)
        {
            // An empty string for any filter matches every value of that field, and no match
            // returns 0. Example: Paid items of 40 and 10.50 give SumPayments 50.50.
            decimal sum = 0;
            foreach (EOBInfoItem item in _items)
            {
                if ((item.Type == type) || (type == ""))
                {
                    if ((item.Category == category) || (category == ""))
                    {
                        if ((item.DescriptionReasonCode == descriptionReasonCode) || (descriptionReasonCode == ""))
                        {
                            sum += item.Amount;
                        }
                    }
                }
            }

            return sum;
        }

        /// <summary>
        /// Returns a dictionary where it contains the string key of the unique DescriptionCode as keys, and the sum of all amounts for those as value
        /// </summary>
        /// <param name="type">The type of eob item it should be</param>
        /// <param name="categories">The categories it should be</param>
        /// <param name="descriptionCode">The Description code it should be</param>
        /// <param name="ignoreDescriptionReasonCode">If a specific description reason code should be ignored, enter it here, or enter empty string if nothing should be ignored</param>
        /// <returns>A dictionary where it contains the string key of the unique DescriptionCode as keys, and the sum of all amounts for those as value</returns>
        private Dictionary<string, decimal> GetSumOfItemsByType(string type, List<string> categories, string descriptionCode, string ignoreDescriptionReasonCode)
        {
            Dictionary<string, decimal> listOfDescriptionsAndSums = new Dictionary<string, decimal>();
            
            foreach (EOBInfoItem item in _items)
            {
                if ((item.Type == type) || (type == ""))
                {
                    // A null or empty category list lets every category through.
                    if ((categories == null) || (categories.Contains(item.Category)) || (categories.Count == 0))
                    {
                        if ((item.DescriptionCode == descriptionCode) || (descriptionCode == ""))
                        {
                            // Leaves out only items whose reason code equals the given one; an
                            // empty string leaves out nothing.
                            if ((item.DescriptionReasonCode != ignoreDescriptionReasonCode) || (ignoreDescriptionReasonCode == ""))
                            {
                                // Items are grouped by DescriptionCode, which must not be null
                                // because Dictionary rejects null keys. Example: CO items X 20, X
                                // 5 and Y 2 give {X: 25, Y: 2}.
                                var key = item.DescriptionCode;

                                if (listOfDescriptionsAndSums.ContainsKey(key))
                                {
                                    listOfDescriptionsAndSums[key] = listOfDescriptionsAndSums[key] + item.Amount;
                                }
                                else
                                {
                                    listOfDescriptionsAndSums.Add(key, item.Amount);
                                }
                            }
                        }
                    }
                }
            }

            return listOfDescriptionsAndSums;
        }

        /// <summary>
        /// Returns a dictionary where it contains the string key of the unique DescriptionCode as keys, and the sum of all amounts for those as value
        /// </summary>
        /// <param name="type">The type of eob item it should be</param>
        /// <param name="categories">The categories it should be</param>
        /// <param name="descriptionCode">The Description code it should be</param>
        /// <param name="ignoreDescriptionReasonCodes">A dictionary of reason codes per category</param>
        /// <returns>A dictionary where it contains the string key of the unique DescriptionCode as keys, and the sum of all amounts for those as value</returns>
        private Dictionary<string, decimal> GetSumOfItemsByType(string type, List<string> categories, string descriptionCode, Dictionary<string, List<string>> ignoreDescriptionReasonCodes)
        {
            Dictionary<string, decimal> listOfDescriptionsAndSums = new Dictionary<string, decimal>();

            foreach (EOBInfoItem item in _items)
            {
                if ((item.Type == type) || (type == ""))
                {
                    if ((categories == null) || (categories.Contains(item.Category)) || (categories.Count == 0))
                    {
                        if ((item.DescriptionCode == descriptionCode) || (descriptionCode == ""))
                        {
                            // An item is left out only when its category is a key and that key's
                            // list holds its reason code. An item whose category is not a key is
                            // counted. An empty dictionary counts every item, and a null
                            // dictionary throws.
                            var bIgnore = (ignoreDescriptionReasonCodes.ContainsKey(item.Category)) ? ignoreDescriptionReasonCodes[item.Category].Contains(item.DescriptionReasonCode) : false;
                            if ((!bIgnore) || (ignoreDescriptionReasonCodes.Count == 0))
                            {
                                var key = item.DescriptionCode;

                                if (listOfDescriptionsAndSums.ContainsKey(key))
                                {
                                    listOfDescriptionsAndSums[key] = listOfDescriptionsAndSums[key] + item.Amount;
                                }
                                else
                                {
                                    listOfDescriptionsAndSums.Add(key, item.Amount);
                                }
                            }
                        }
                    }
                }
            }

            return listOfDescriptionsAndSums;
        }

        /// <summary>
        /// Returns a dictionary where it contains the string key of the unique DescriptionCode as keys, and the sum of all amounts for those as value
        /// </summary>
        /// <param name="type">The type of eob item it should be</param>
        /// <param name="categories">The categories it should be</param>
        /// <param name="descriptionCode">The Description code it should be</param>
        /// <param name="ignoreDescriptionReasonCodes">A list of reason codes</param>
        /// <returns>A dictionary where it contains the string key of the unique DescriptionCode as keys, and the sum of all amounts for those as value</returns>
        private Dictionary<string, decimal> GetSumOfItemsByType(string type, List<string> categories, string descriptionCode, List<string> ignoreDescriptionReasonCodes)
        {
            Dictionary<string, decimal> listOfDescriptionsAndSums = new Dictionary<string, decimal>();

            foreach (EOBInfoItem item in _items)
            {
                if ((item.Type == type) || (type == ""))
                {
                    if ((categories == null) || (categories.Contains(item.Category)) || (categories.Count == 0))
                    {
                        if ((item.DescriptionCode == descriptionCode) || (descriptionCode == ""))
                        {
                            // Items are kept only when their reason code is in the list, and an
                            // empty list keeps all of them. A null list throws.
                            if ((ignoreDescriptionReasonCodes.Contains(item.DescriptionReasonCode)) || (ignoreDescriptionReasonCodes.Count == 0))
                            {
                                var key = item.DescriptionCode;

                                if (listOfDescriptionsAndSums.ContainsKey(key))
                                {
                                    listOfDescriptionsAndSums[key] = listOfDescriptionsAndSums[key] + item.Amount;
                                }
                                else
                                {
                                    listOfDescriptionsAndSums.Add(key, item.Amount);
                                }
                            }
                        }
                    }
                }
            }

            return listOfDescriptionsAndSums;
        }

        /// <summary>
        /// Returns true/false if it has an EOBInfoItem with the Type, Category, and DescriptionReasonCode given
        /// </summary>
        /// <param name="type">The EOB Item type to match</param>
        /// <param name="category">The EOB Category to match</param>
        /// <param name="descriptionReasonCode">The DescriptionReasonCode to match</param>
        /// <returns>True/False if it has an EOBInfoItem with the Type, Category, and DescriptionReasonCode given</returns>
        private bool HasItemType(string type, string category, string descriptionReasonCode)
        {
            foreach (EOBInfoItem item in _items)
            {
                // Empty filters match anything, so HasItemType("", "", "") is true for any
                // non-empty list.
                if (item.Type == type || type == "")
                {
                    if (item.Category == category || category == "")
                    {
                        if (item.DescriptionReasonCode == descriptionReasonCode || descriptionReasonCode == "")
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the amount of the first EOBInfoItem that matches the type given
        /// </summary>
        /// <param name="type">The type of item to look for</param>
        /// <returns>the amount of the first EOBInfoItem that matches the type given</returns>
        private decimal GetItemAmount(string type)
        {
            foreach (EOBInfoItem item in _items)
            {
                // Returns the first match only, so later items of the same type are never read. No
                // match gives 0.
                if (item.Type == type || type == "")
                {
                    return item.Amount;
                }
            }

            return 0.0m;
        }

        /// <summary>
        /// Invokes DataModified event
        /// </summary>
        private void OnDataModified()
        {
            // The event is null while it has no subscribers.
            if (DataModified != null)
            {
                DataModified(this, EventArgs.Empty);
            }
        }
        #endregion
        #region Helper functions for testing

        /// <summary>
        /// Checks whether 2 EOBs are value equal, useful for Test Automation comparisons
        /// </summary>
        /// <param name="ignoreInsurancePolicy">True for ignoring the Insurance Policy and stage.  False is normal value</param>
        /// <returns>Compares with a == operator the values of all the members, except initialized ones, does not use memberwise equality</returns>
        public static bool CheckValueEquality(EOBInfo a, EOBInfo b, bool ignoreInsurancePolicy)
        {
            bool flag = true;
            // Two nulls count as equal; exactly one null counts as unequal.
            if ((a != null) && (b != null))
            {
                // ignoreInsurancePolicy skips both Stage and InsurancePolicyID, while
                // StageOverride is always compared.
                if ((ignoreInsurancePolicy || (a.Stage == b.Stage)) && (a.StageOverride == b.StageOverride))
                {
                    // Crossover, Reversal and Denial are read through their getters, which refresh
                    // the stored flags of both objects from their items. EncounterPaidAmount and
                    // CrossoverDueToDefaultChangeStatus are not part of the comparison.
                    if ((ignoreInsurancePolicy || (a.InsurancePolicyID == b.InsurancePolicyID)) && (a.Crossover == b.Crossover && a.Reversal == b.Reversal && a.Denial == b.Denial && a.EncounterDenial == b.EncounterDenial && a.StatusUnknown == b.StatusUnknown && a.Note == b.Note && a.Items.Count == b.Items.Count))
                    {
                        // Items are compared by position, so the same items in another order make
                        // the EOBs unequal.
                        for (int i = 0; i < a.Items.Count; i++)
                        {
                            if (!EOBInfoItem.CheckValueEquality(a.Items[i], b.Items[i]))
                            {
                                flag = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                }
            }
            else if ((a != null || b != null))
            {
                flag = false;
            }

            return flag;
        }
        #endregion
    }
}
