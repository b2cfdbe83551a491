/*
 * Combines the actions of several features so the most restrictive one wins, for requests that
 * need all features. Add ignores duplicates, while the params constructor copies its array as
 * given.
 */
using System;
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SoftwareFeatureGroupAll : ISoftwareFeatureGroup
    {
        protected List<SoftwareFeature> _features = new List<SoftwareFeature>();

        public SoftwareFeatureGroupAll()
        {
        }

        public SoftwareFeatureGroupAll(params SoftwareFeature[] features)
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
        /// The restriction order is ExcludedHidden, then ExcludedWithUpsell, then Included. A
        /// hidden result anywhere returns at once without checking the rest; otherwise an upsell
        /// replaces an included result. Example: Included, ExcludedWithUpsell, Included gives the
        /// upsell action. An empty group returns null.
        /// </summary>
        public SoftwareFeatureAction Validate(SoftwareFeatureActionDelegate validator)
        {
            SoftwareFeatureAction ret = null;

            foreach (SoftwareFeature feature in _features)
            {
                SoftwareFeatureAction action = validator(feature);
                if (ret == null)
                {
                    ret = action;

                    // The first action does not pass through the switch, so only later features
                    // with an undefined action value throw.
                    if (ret.Action == SoftwareFeatureAction.ActionType.ExcludedHidden)
                        return action;
                }
                else
                {
                    switch (action.Action)
                    {
                        case SoftwareFeatureAction.ActionType.ExcludedHidden:
                            return action;
                        case SoftwareFeatureAction.ActionType.Included:
                            break;
                        case SoftwareFeatureAction.ActionType.ExcludedWithUpsell:
                            if (ret.Action == SoftwareFeatureAction.ActionType.Included)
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
