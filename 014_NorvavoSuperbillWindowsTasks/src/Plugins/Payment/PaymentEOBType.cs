/*
 * Whether a payment EOB is for a patient, for insurance, or neither. With no access modifier, the
 * enum is internal.
 */
using DevExpress.XtraGrid.Columns;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    enum PaymentEOBType { 
        Patient,
        Insurance,
        None
    }
}
