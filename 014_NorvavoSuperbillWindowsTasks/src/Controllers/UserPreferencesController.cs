/*
 * Lazily builds one controller, which holds a single PreferencesHelper, and hands that helper out
 * through the static Preferences property so callers share one settings object.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Preferences;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class UserPreferencesController
    {
        private static UserPreferencesController _instance;
        private ISettingsHelper _preferences = new PreferencesHelper();

        /// <summary>
        /// The private constructor leaves Instance as the only way to get a controller.
        /// </summary>
        private UserPreferencesController() { }

        public static ISettingsHelper Preferences
        {
            get { return Instance._preferences; }
        }

        private static UserPreferencesController Instance
        {
            get
            {
                // The first access creates the controller, and later accesses reuse it.
                if (_instance == null)
                {
                    _instance = new UserPreferencesController();
                }
                return _instance;
            }
        }
    }
}
