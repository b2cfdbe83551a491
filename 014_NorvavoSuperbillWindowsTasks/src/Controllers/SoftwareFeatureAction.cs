/*
 * Holds the outcome of a feature check: the feature is included, excluded with an upsell link, or
 * hidden.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SoftwareFeatureAction
    {
        public enum ActionType
        {
            Included = 1,
            ExcludedWithUpsell = 2,
            ExcludedHidden = 3,
            // the names the main window's menu check gives them
            IsDisabled = ExcludedWithUpsell,
            IsHidden = ExcludedHidden,
        }

        /// <summary>
        /// ExcludedHidden is the most restrictive outcome; the constructor always replaces it.
        /// </summary>
        private ActionType _action = ActionType.ExcludedHidden;
        public ActionType Action
        {
            get { return _action; }
        }

        /// <summary>
        /// SoftwareFeatureController fills this for ExcludedWithUpsell rows.
        /// </summary>
        private string _upsellUrl;
        public string UpsellUrl
        {
            get { return _upsellUrl; }
            set { _upsellUrl = value; }
        }

        public SoftwareFeatureAction(ActionType action)
        {
            _action = action;
        }
    }
}
