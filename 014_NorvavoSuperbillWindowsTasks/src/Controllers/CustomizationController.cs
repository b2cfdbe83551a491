/*
 * Coordinates switching customizations for one application ID, with one shared controller per ID.
 * The saved CustomizationConfig is the source of truth, and every read of CurrentCustomization
 * copies its value. Assigning a customization uninstalls the old one, downloads the new one if
 * needed and installs it, and each of these steps saves the config. ResetToDefault lets listeners
 * restore the default appearance before a customization is laid over it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Norvavo.IO.OpenPackaging;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class CustomizationController
    {
        private CustomizationConfig _config;
        private Customization _currentCustomization;

        /// <summary>
        /// Returns the cached controller for the ID, creating and caching it on the first request,
        /// so all callers share one config and one event.
        /// </summary>
        public static CustomizationController GetInstance(string applicationID)
        {
            if (_instances.ContainsKey(applicationID))
            {
                return _instances[applicationID];
            }
            else
            {
                CustomizationController controller = new CustomizationController(applicationID);
                _instances[applicationID] = controller;
                return controller;
            }
        }

        /// <summary>
        /// Raised when null is assigned to CurrentCustomization and by InstallDefaultCustomization.
        /// It is not raised when a new customization fails to download.
        /// </summary>
        public event EventHandler ResetToDefault;

        public Customization CurrentCustomization
        {
            get
            {
                // Re-reads the config every time, so the field assignment at the end of the setter
                // is replaced by the config's value on the next read.
                EnsureCustomizationLoaded();
                return _currentCustomization;
            }
            set
            {
                // The old customization is uninstalled first, which clears and saves the config.
                // If the new one then cannot be fetched, the application ends up with none.
                if (CurrentCustomization != null)
                    _currentCustomization.Uninstall();

                Customization newCustomization = value;
                if (newCustomization != null)
                {
                    // Exists is checked first to skip the server call when the package is already
                    // local.
                    if (newCustomization.Exists || newCustomization.Download())
                    {
                        newCustomization.Install();
                    }
                    else
                    {
                        newCustomization = null;
                    }
                }
                else if (this.ResetToDefault != null)
                {
                    this.ResetToDefault(this, EventArgs.Empty);
                }
                _currentCustomization = newCustomization;
            }
        }

        private CustomizationController(string applicationID)
        {
            _config = new CustomizationConfig(applicationID);
        }

        public void InstallDefaultCustomization()
        {
            // Listeners reset to defaults before the current customization is installed again, so
            // its values overwrite the defaults.
            if (this.ResetToDefault != null)
            {
                this.ResetToDefault(this, EventArgs.Empty);
            }

            if (this.CurrentCustomization != null)
                this.CurrentCustomization.Install();
        }

        public void LoadCustomization(Guid newCustomizationGuid)
        {
            // Assigning the same GUID again is skipped, which avoids an uninstall and reinstall.
            if (CurrentCustomization != null && CurrentCustomization.Guid == newCustomizationGuid)
            {
                return;
            }

            CurrentCustomization = new Customization(newCustomizationGuid, _config);
        }

        private void EnsureCustomizationLoaded()
        {
            _currentCustomization = _config.CurrentCustomization;
        }

        internal void ClearCustomization()
        {
            CurrentCustomization = null;
        }

        private static Dictionary<string, CustomizationController> _instances = new Dictionary<string, CustomizationController>();
    }
}
