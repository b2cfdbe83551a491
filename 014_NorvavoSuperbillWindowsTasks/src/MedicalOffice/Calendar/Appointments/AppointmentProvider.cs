/*
 * Immutable provider value carried on appointments: a display name plus the provider's default
 * encounter template, with -1 meaning none.
 */
namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments {
    public struct AppointmentProvider {
        private string _providerName;
        private int _defaultEncounterTemplateID;

        public string ProviderName {
            get {
                return _providerName;
            }
        }

        public int DefaultEncounterTemplateID {
            get {
                return _defaultEncounterTemplateID;
            }
        }

        /// <summary>
        /// Uses -1 for the template, the same value the factory stores when the template column is
        /// null.
        /// </summary>
        public AppointmentProvider(string providerName)
            : this(providerName, -1) {
        }

        public AppointmentProvider(string providerName, int defaultEncounterTemplateID) {
            _providerName = providerName;
            _defaultEncounterTemplateID = defaultEncounterTemplateID;
        }
    }
}
