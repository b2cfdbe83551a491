/*
 * Extension helpers that classify EOB records by payer stage (1 is primary, 2 is secondary) and
 * link items back to their EOB. Every check returns false on null input instead of throwing.
 */
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;

namespace Norvavo.Superbill.Windows.Tasks.Extensions
{
    public static class EOBExtensions
    {
        public static bool IsPrimaryPayer(this EOBInfo eobInfo)
        {
            return eobInfo != null && eobInfo.Stage == 1;
        }

        public static bool IsSecondaryPayer(this EOBInfo eobInfo)
        {
            return eobInfo != null && eobInfo.Stage == 2;
        }

        /// <summary>
        /// Returns false until ParentItem is set, for example by SetParentItem.
        /// </summary>
        public static bool IsSecondaryPayer(this EOBInfoItem eobInfoItem)
        {
            return eobInfoItem != null && eobInfoItem.ParentItem != null && eobInfoItem.ParentItem.Stage == 2;
        }

        /// <summary>
        /// Points each item's ParentItem at this EOB; a null EOB or Items list is left untouched.
        /// </summary>
        public static void SetParentItem(this EOBInfo eob)
        {
            if(eob != null && eob.Items != null)
            {
                foreach (EOBInfoItem item in eob.Items)
                    item.ParentItem = eob;
            }
        }

        /// <summary>
        /// True only when the item has a parent, the customer feature flag is enabled and the
        /// parent is at stage 2; the flag is evaluated before the stage.
        /// </summary>
        public static bool MustOverrideAdjustments(this EOBInfoItem item)
        {
            return item != null && item.ParentItem != null
                   && (Controllers.CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-override-sec-payer-adj")
                       && item.ParentItem.IsSecondaryPayer());
        }
    }
}
