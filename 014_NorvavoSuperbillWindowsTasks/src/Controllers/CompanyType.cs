/*
 * Kinds of customer company, each with a Description attribute holding its display label;
 * UpsellConditions treats value 2 as the billing company.
 */
using System.ComponentModel;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public enum CompanyType
    {
       [Description("Healthcare Provider")]
       HealthcareProvider = 1,
       [Description("Billing Services Provider")]
       BillingServicesProvider = 2,
       [Description("Other")]
       Other = 3,
       [Description("Support")]
       NorvavoSupport = 4
    }
}
