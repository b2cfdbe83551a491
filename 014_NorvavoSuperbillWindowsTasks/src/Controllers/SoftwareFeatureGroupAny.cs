/*
 * Combines the actions of several features so the least restrictive one wins, for requests that
 * any one feature satisfies. Add ignores duplicates, while the params constructor copies its array
 * as given.
 */
using System;
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SoftwareFeatureGroupAny : ISoftwareFeatureGroup
    {
        protected List<SoftwareFeature> _features = new List<SoftwareFeature>();

        public SoftwareFeatureGroupAny()
        {
        }

        public SoftwareFeatureGroupAny(params SoftwareFeature[] features)
        {
            if (features != null)
                _features.AddRange(features);
        }

        #region ISoftwareFeatures Members

        public void Add(SoftwareFeature feature)
        {
            if (!_features.Contains(feature))
                _features.Add(feature);
        }

        /// <summary>
        /// Every feature is checked, with no early exit. Included replaces any result, so the last
        /// included feature's action is returned. ExcludedWithUpsell replaces only a hidden result,
        /// so the first upsell and its URL are kept. Example: ExcludedHidden, ExcludedWithUpsell
        /// gives the upsell. An empty group returns null.
        /// </summary>
        public SoftwareFeatureAction Validate(SoftwareFeatureActionDelegate validator)
        {
            SoftwareFeatureAction ret = null;

            foreach (SoftwareFeature feature in _features)
            {
                SoftwareFeatureAction action = validator(feature);
                if (ret == null)
                {
                    // The first action is taken without the switch, so an undefined action value
                    // throws only from later features.
                    ret = action;
                }
                else
                {
                    switch (action.Action)
                    {
                        case SoftwareFeatureAction.ActionType.ExcludedHidden:
                            break;
                        case SoftwareFeatureAction.ActionType.Included:
                            ret = action;
                            break;
                        case SoftwareFeatureAction.ActionType.ExcludedWithUpsell:
                            if (ret.Action == SoftwareFeatureAction.ActionType.ExcludedHidden)
                                ret = action;
                            break;
                        default:
                            throw new ApplicationException("Sorry, this software feature restriction is not handled.");
                    }
                }
            }

            return ret;
        }

        #endregion
    }
}
