using System;

namespace Norvavo.Superbill.Windows.UI.Controls.Binding
{
    /// <summary>
    /// Marks a lookup list: Control names the combo box it fills (a member path from the form,
    /// e.g. "_general.GroupNumberType"), NameField the column shown and ValueField the column kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ComboBoxComplexBindingAttribute : Attribute
    {
        public string Control { get; set; }

        public string NameField { get; set; }

        public string ValueField { get; set; }
    }
}
