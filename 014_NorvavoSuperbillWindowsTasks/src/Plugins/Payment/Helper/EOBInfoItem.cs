/*
 * Models one amount line of an EOBInfo record: its type, category, amount, units and the code or
 * reason-code descriptions, of which only five values map to XML attributes. The Amount,
 * DescriptionCode and DescriptionReasonCode setters note real value changes and raise DataModified
 * through OnDataModified. Amount also keeps the first value it receives as OriginalAmount.
 * ViewableDescription builds display text from the code and reason fields according to
 * DisplayType. The small subclasses at the end are preset templates that fill in type, category,
 * reason code, display type and the list of types they accept.
 */
using Norvavo.Superbill.Windows.Tasks.Extensions;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    public class EOBInfoItem
    {
        /// <summary>
        /// Raised at most once per pending change, and only by the Amount, DescriptionCode and
        /// DescriptionReasonCode setters and by Clear.
        /// </summary>
        public event EventHandler DataModified;

        [XmlIgnore]
        public EOBInfoItemDisplayType DisplayType { get { return _displayType; } set { _displayType = value; } }
        EOBInfoItemDisplayType _displayType;

        [XmlIgnore]
        public string UniqueName { get { return _uniqueName; } set { _uniqueName = value; } }
        string _uniqueName = "";

        [XmlAttribute("type")]
        public string Type { get { return _type; } set { _type = value; } }
        string _type = "";

        [XmlIgnore]
        public List<string> Types { get { return _types; } set { _types = value; } }
        List<string> _types = new List<string>();

        [XmlIgnore]
        public bool CheckCodeWhenMatching { get { return _checkCodeWhenMatching; } set { _checkCodeWhenMatching = value; } }
        bool _checkCodeWhenMatching = false;

        [XmlIgnore]
        public decimal OriginalAmount { get { return _originalAmount; } }

        [XmlAttribute("amount")]
        public decimal Amount
        {
            get { return _amount; }
            set 
            { 
                // If the amount will be changing mark the item as modified                
                if (_amount != value)
                    _dataModified = true;
                // The pending-change flag stays set when no handler is attached, so a handler
                // attached later is told about that change at the next setter call, even an
                // unchanged one.
                _amount = value;
                OnDataModified();
                // Set the original amount if it has never been set
                if (!_originalAmountSet)
                {
                    _originalAmount = _amount;
                    _originalAmountSet = true;
                }
            }
        }


        [XmlIgnore]
        public decimal ZeroAmount
        {
            // Reads a separate stored value when the IsSecondaryPayer extension returns true;
            // otherwise it is another view of the main amount.
            get
            {
                if (this.IsSecondaryPayer())
                {
                    return _zeroAmount;
                }
                else
                {
                    return _amount;
                }
            }
            set
            {
                if (this.IsSecondaryPayer())
                {
                    _zeroAmount = value;
                }
                else
                {
                    // This writes the field directly, so no DataModified event is raised and
                    // OriginalAmount is not captured.
                    _amount = value;
                }
            }
        }

        [XmlIgnore]
        public bool OriginalAmountSet { get { return _originalAmountSet; } set { _originalAmountSet = value; } }

        bool _originalAmountSet = false;
        decimal _originalAmount = 0;
        decimal _amount = 0;
        decimal _zeroAmount = 0;

        [XmlAttribute("units")]
        public decimal Units { get { return _units; } set { _units = value; } }
        decimal _units = 1;

        [XmlAttribute("category")]
        public string Category { get { return _category; } set { _category = value; } }
        /// <summary>
        /// Backing list for MappingCategories, kept apart from the single serialized Category
        /// string.
        /// </summary>
        List<string> _categories = new List<string>();
        string _category = "";

        [XmlIgnore]
        public List<string> MappingCategories
        {
            get
            {
                // Seeded lazily from Category on first read of an empty list; a later change to
                // Category does not update a list that is already filled.
                if (_categories.Count == 0 && _category.Length > 0)
                {
                    _categories.Add(_category);
                }

                return _categories;
            }
            set
            {
                _categories = value; 
            }
        }

        [XmlAttribute("code")]
        public string DescriptionCode { get { return _descriptionCode; } set 
        {

            // An actual change marks the code as the default description source;
            // DescriptionReasonCode below does the same for the reason code, so the last one
            // changed wins.
            if (_descriptionCode != value)
            {
                _defaultDescriptionTypeSource = EOBInfoItemDescriptionSourceType.Code;
                _dataModified = true;
            }

            _descriptionCode = value; 
            OnDataModified();
        } }
        string _descriptionCode = "";

        [XmlIgnore]
        public string DescriptionText { get { return _descriptionText; } set { _descriptionText = value; } }
        string _descriptionText = "";


        [XmlAttribute("description")]
        public string DescriptionReasonCode 
        { get 
            { return _descriptionReasonCode; } 
            set 
            {
                if (_descriptionReasonCode != value)
                {
                    _defaultDescriptionTypeSource = EOBInfoItemDescriptionSourceType.ReasonCode;
                    _dataModified = true;
                }
                
                _descriptionReasonCode = value;
                OnDataModified();
            } 
        }
        string _descriptionReasonCode = "";

        [XmlIgnore]
        public string DescriptionReasonText { get { return _descriptionReasonText; } set { _descriptionReasonText = value; } }
        string _descriptionReasonText = "";


        [XmlIgnore]
        public string ViewableDescription
        {
            get
            {
                string description = "";

                // For code "45" with reason text "X" this gives "45 - X"; code alone gives "45";
                // text alone gives an empty string.
                if (_displayType == EOBInfoItemDisplayType.ReasonCodeReasonDescription)
                {
                    if (_descriptionReasonCode.Length > 0 &&
                        _descriptionReasonText.Length > 0)
                    {
                        description = _descriptionReasonCode + " - " + _descriptionReasonText;
                    }
                    else if (_descriptionReasonCode.Length > 0)
                    {
                        description = _descriptionReasonCode;
                    }

                }
                else if (_displayType == EOBInfoItemDisplayType.CodeDescription)
                {
                    // Needs both the code and its text; with either one empty the result stays
                    // empty.
                    if (_descriptionCode.Length > 0 &&
                        _descriptionText.Length > 0)
                    {
                        description = _descriptionCode + " - " + _descriptionText;
                    }
                }
                else if (_displayType == EOBInfoItemDisplayType.ReasonDescriptionOnly)
                {
                    // None, and any other display type, leaves the description empty.
                    description = _descriptionReasonText;
                }

                return description;
            }
        }


        [XmlIgnore]
        public int CategoryCount
        {
            get
            {
                return _categoryCount;
            }
            set
            {
                _categoryCount = value;
            }
        }
        /// <summary>
        /// Defaults to 1; only the SecondAdjustment template sets it to 2.
        /// </summary>
        int _categoryCount = 1;


        [XmlIgnore]
        public EOBInfoItemDescriptionSourceType DefaultDescriptionTypeSource { get { return _defaultDescriptionTypeSource; } set { _defaultDescriptionTypeSource = value; } }
        EOBInfoItemDescriptionSourceType _defaultDescriptionTypeSource = EOBInfoItemDescriptionSourceType.Unknown;

        [XmlIgnore]
        public EOBInfo ParentItem { get { return _parentItem; } set { _parentItem = value; } }
        EOBInfo _parentItem = null;

        /// <summary>
        /// Unlike the property, these two setters skip change detection, the default-source update
        /// and the DataModified event.
        /// </summary>
        public void SetDescriptionCode(string descriptionCode)
        {
            this._descriptionCode = descriptionCode;
        }

        public void SetDescriptionReasonCode(string descriptionReasonCode)
        {
            this._descriptionReasonCode = descriptionReasonCode;
        }

        /// <summary>
        /// Sets both amounts silently but leaves OriginalAmountSet alone, so with the flag still
        /// false, SetAmount(10) then Amount = 7 makes OriginalAmount 7.
        /// </summary>
        public void SetAmount(decimal amount)
        {
            _amount = amount;
            _originalAmount = amount;
        }


        public void Clear()
        {
            // Goes through the property, so clearing a nonzero amount raises DataModified when a
            // handler is attached.
            this.Amount = 0;
        }

        bool _dataModified = false;

        private void OnDataModified()
        {
            if(_dataModified &&  DataModified != null)
            {
                // The flag is cleared before the handler runs, so a handler that changes nothing
                // does not trigger a second event.
                _dataModified = false;
                DataModified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Compares only the five XML-mapped values; units, texts and display settings are ignored,
        /// and a null argument throws NullReferenceException.
        /// </summary>
        public static bool CheckValueEquality(EOBInfoItem a, EOBInfoItem b)
        {
            bool equal = false;

            if (a.Type == b.Type &&
                a.Amount == b.Amount &&
                a.Category == b.Category &&
                a.DescriptionCode == b.DescriptionCode &&
                a.DescriptionReasonCode == b.DescriptionReasonCode)
            {
                equal = true;
            }

            return equal;
        }

    }

    /// <summary>
    /// Matches items of type "Allowed" or "Denial" and shows only the reason text.
    /// </summary>
    class AllowedItemType : EOBInfoItem
    {
        public AllowedItemType()
        {
            this.UniqueName = "Allowed";
            this.Type = "Allowed";
            this.DisplayType = EOBInfoItemDisplayType.ReasonDescriptionOnly;
            this.Types.Add(this.Type);
            this.Types.Add("Denial");
        }
    }

    class ContractAdjustmentItemType : EOBInfoItem
    {
        public ContractAdjustmentItemType()
        {
            this.UniqueName = "ContractAdjustment";
            this.Type = "Reason";
            this.Category = "CO";
            // The getter seeds the list with Category first, so after these two Adds it holds CO,
            // CO and PI.
            this.MappingCategories.Add("CO");
            this.MappingCategories.Add("PI");
            this.DisplayType = EOBInfoItemDisplayType.ReasonCodeReasonDescription;
            this.Types.Add(this.Type);
        }
    }

    class SecondAdjustmentItemType : EOBInfoItem
    {
        public SecondAdjustmentItemType()
        {
            this.UniqueName = "SecondAdjustment";
            this.Type = "Reason";
            this.Category = "CO";
            // Same type and category as the contract adjustment, but without extra mapping
            // categories and with CategoryCount 2.
            this.CategoryCount = 2;
            this.DisplayType = EOBInfoItemDisplayType.ReasonCodeReasonDescription;
            this.Types.Add(this.Type);
        }
    }

    class PaidItemType : EOBInfoItem
    {
        public PaidItemType()
        {
            this.UniqueName = "Paid";
            this.Type = "Paid";
            // DisplayType None makes ViewableDescription always empty for this template.
            this.DisplayType = EOBInfoItemDisplayType.None;
            this.Types.Add(this.Type);
        }
    }

    class DeductibleItemType : EOBInfoItem
    {
        public DeductibleItemType()
        {
            this.UniqueName = "Deductible";
            this.Type = "Reason";
            this.Category = "PR";
            // Going through the property marks ReasonCode as the default source and leaves a
            // change pending before any handler can be attached.
            this.DescriptionReasonCode = "1";
            this.DisplayType = EOBInfoItemDisplayType.ReasonCodeReasonDescription;
            // The three PR templates share type and category and differ only in reason code, set
            // at 331, 346 and 360, so this flag is set on each of them.
            this.CheckCodeWhenMatching = true;
            this.Types.Add(this.Type);
        }
    }


    class CoinsuranceItemType : EOBInfoItem
    {
        public CoinsuranceItemType()
        {
            this.UniqueName = "Coinsurance";
            this.Type = "Reason";
            this.Category = "PR";
            this.DescriptionReasonCode = "2";
            this.DisplayType = EOBInfoItemDisplayType.ReasonCodeReasonDescription;
            this.CheckCodeWhenMatching = true;
            this.Types.Add(this.Type);
        }
    }

    class CopayItemType : EOBInfoItem
    {
        public CopayItemType()
        {
            this.UniqueName = "Copay";
            this.Type = "Reason";
            this.Category = "PR";
            this.DescriptionReasonCode = "3";
            this.DisplayType = EOBInfoItemDisplayType.ReasonCodeReasonDescription;
            this.CheckCodeWhenMatching = true;
            this.Types.Add(this.Type);

        }
    }
}
