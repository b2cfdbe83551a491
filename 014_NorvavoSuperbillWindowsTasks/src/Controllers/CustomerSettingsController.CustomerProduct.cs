namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public partial class CustomerSettingsController
    {
        /// <summary>
        /// Products a customer may have bought, by the product id the product check asks for.
        /// </summary>
        public enum CustomerProduct
        {
            KMB = 1
        }
    }
}
