/*
 * Describes a display item with its type, amount, category and description held as strings. It has
 * visibility flags for amount, category and date. DescriptionStyleType chooses adjustment reasons,
 * denial reasons or none.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    enum DescriptionStyleType
    { 
        AdjustmentReasons,
        DenialReasons,
        None
    }

    interface IAdvancedERATypeObject 
    {
        String Type { get; set; }
        /// <summary>
        /// Amount is a string, so any arithmetic first needs parsing.
        /// </summary>
        String Amount { get; set; }
        String Category { get; set; }
        String Description { get; set; }

        Boolean AmountVisible { get; set; }
        Boolean CategoryVisible { get; set; }
        Boolean DateVisible { get; set; }

        DescriptionStyleType DescriptionStyle { get; set; }
    }
}
