using Norvavo.Superbill.BrokerServer.Definition;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Class used to cache data and also present it via convienent faccessors. 
    /// </summary>
    /// <remarks>
    /// The fact that the accessors are read-only providse basic protection from direct modification of internal data
    /// </remarks>
    public class CashingController
    {
        #region Fields

        private static CashingController _instance;

        /// <summary>
        /// Holds the institutional lookup DataSet once loaded. It stays null until the first read
        /// of InstitutionalLookupData.
        /// </summary>
        private DataSet _institutionalLookupData;

        #endregion
        /// <summary>
        /// Prevents a default instance of the <see cref="CashingController"/> class from being created. 
        /// </summary>
        private CashingController()
        {
        }
        #region Properties

        /// <summary>
        /// Singleton instaneous
        /// </summary>
        public static CashingController Instance
        {
            get
            {
                // The instance is created on first access and reused for every later access.
                if (_instance == null)
                {
                    _instance = new CashingController();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Properity used to exponed lookup data for the institutional encounter screen.
        /// </summary>
        public DataSet InstitutionalLookupData
        {
            get
            {
                if (_institutionalLookupData == null)
                {
                    // The first read fetches the lookups through the encounter broker and keeps
                    // the returned DataSet. Later reads return that same object without calling
                    // the broker again, so changes made to it are seen by every caller.
                    IEncounterBroker broker = BrokerFactory.GetEncounterBroker();

                    _institutionalLookupData = broker.GetInstitutionalEncounterLookups().Data;
                }
                return _institutionalLookupData;
            }
        }
        #endregion
    }
}
