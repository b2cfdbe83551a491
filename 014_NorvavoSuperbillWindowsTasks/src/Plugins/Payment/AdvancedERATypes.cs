/*
 * Defines a family of preset row kinds, each a subclass whose constructor fixes a label in Type,
 * turns on the amount, category or date inputs that kind uses and picks how its description is
 * set. The base class keeps all state in plain backing fields with defaults, and subclasses only
 * assign values. Every setter is public, so callers can still change any preset after
 * construction.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    internal abstract class AdvancedERAType : IAdvancedERATypeObject
    {
        /// <summary>
        /// Text fields start as empty strings rather than null, so a subclass that never sets one
        /// still yields "" to callers.
        /// </summary>
        private string _type = "";
        private string _amount = "";
        private string _category = "";
        private string _description = "";
        /// <summary>
        /// The three visibility flags start false, and each subclass enables only what its kind
        /// needs; AdjudicationDateType, for example, enables DateVisible alone.
        /// </summary>
        private bool _amountVisible;
        private bool _categoryVisible;
        private bool _dateVisible;
        /// <summary>
        /// Stays None unless a subclass picks a list-based style; ReasonType and DenialType are the
        /// only kinds here that do.
        /// </summary>
        private DescriptionStyleType _descriptionStyle = DescriptionStyleType.None;

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Type is not virtual, but this and the remaining properties are, so a further subclass
        /// may override their accessors.
        /// </summary>
        public virtual string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public virtual string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public virtual string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public virtual bool AmountVisible
        {
            get { return _amountVisible; }
            set { _amountVisible = value; }
        }

        public virtual bool CategoryVisible
        {
            get { return _categoryVisible; }
            set { _categoryVisible = value; }
        }

        public virtual bool DateVisible
        {
            get { return _dateVisible; }
            set { _dateVisible = value; }
        }

        public virtual DescriptionStyleType DescriptionStyle
        {
            get { return _descriptionStyle; }
            set { _descriptionStyle = value; }
        }
    }

    internal class AllowedType : AdvancedERAType
    {
        public AllowedType()
        {
            Type = "Allowed";
            AmountVisible = true;
        }
    }

    internal class ReasonType : AdvancedERAType
    {
        public ReasonType()
        {
            Type = "Reason";
            AmountVisible = true;
            CategoryVisible = true;
            // Reason is the only kind that shows both amount and category and also takes its
            // description from the adjustment reason style.
            DescriptionStyle = DescriptionStyleType.AdjustmentReasons;
        }
    }

    internal class PaidType : AdvancedERAType
    {
        public PaidType()
        {
            Type = "Paid";
            AmountVisible = true;
        }
    }

    internal class ReversalType : AdvancedERAType
    {
        public ReversalType()
        {
            Type = "Reversal";
            // Reversal and Crossover carry fixed description text and show no amount, category or
            // date input.
            Description = "Claim is being reversed by payer";
        }
    }

    internal class CrossoverType : AdvancedERAType
    {
        public CrossoverType()
        {
            Type = "Crossover";
            Description = "Payer being crossed over to";
        }
    }

    internal class DenialType : AdvancedERAType
    {
        public DenialType()
        {
            Type = "Denial";
            // Denial shows no amount and takes its description from the denial reason style
            // instead of fixed text.
            DescriptionStyle = DescriptionStyleType.DenialReasons;
        }
    }

    internal class OriginalChargeType : AdvancedERAType
    {
        public OriginalChargeType()
        {
            Type = "Original Charge";
            AmountVisible = true;
        }
    }

    internal class AdjudicationDateType : AdvancedERAType
    {
        public AdjudicationDateType()
        {
            Type = "Adjudication Date";
            DateVisible = true;
        }
    }
}
