/*
 * Answers whether a practice may use each software feature. The constructor fetches the practice's
 * feature usage once through the practice broker and caches one SoftwareFeatureAction per feature,
 * and later checks read only that cache. A string request is parsed into an any-of or all-of
 * group. Group checks delegate back to the single-feature lookup, where any feature not in the
 * cache counts as hidden.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SoftwareFeatureController
    {
        private int _practiceId;

        #region Private Fields
        /// <summary>
        /// Filled once by LoadFeatureUsage; features absent from it are treated as ExcludedHidden.
        /// </summary>
        private Dictionary<SoftwareFeature, SoftwareFeatureAction> _featureUsage = new Dictionary<SoftwareFeature, SoftwareFeatureAction>();
        #endregion

        public SoftwareFeatureController(int practiceID)
        {
            _practiceId = practiceID;
            LoadFeatureUsage();
        }

        private void LoadFeatureUsage()
        {
            DataSet features = ServerCallHelper.GetQueryData(delegate
            {
                return BrokerFactory.GetPracticeBroker().GetPracticeSoftwareFeatureUsage(_practiceId);
            });

            SoftwareFeature feature;
            SoftwareFeatureAction action;
            foreach (DataRow row in features.Tables[0].Rows)
            {
                try
                {
                    // Enum.Parse matches the text to a SoftwareFeature name case-sensitively. A
                    // row whose feature or usage value fails to convert throws and is skipped by
                    // the catch. So does a row repeating a feature already added, so the first row
                    // for a feature wins.
                    feature = (SoftwareFeature)Enum.Parse(typeof(SoftwareFeature), row["FeatureValue"].ToString());
                    // The usage column value is cast straight to ActionType, so 1 means Included,
                    // 2 ExcludedWithUpsell and 3 ExcludedHidden.
                    action = new SoftwareFeatureAction((SoftwareFeatureAction.ActionType)row["SoftwareFeatureUsageID"]);

                    if (SoftwareFeatureAction.ActionType.ExcludedWithUpsell == action.Action)
                    {
                        // A null UpsellUrl column becomes an empty string, since DBNull converts
                        // to "".
                        action.UpsellUrl = row["UpsellUrl"].ToString();
                    }

                    _featureUsage.Add(feature, action);
                }
                catch
                {
                    //if something's fishy and we don't know what to do with a given software feature, ignore it.
                }
            }
        }

        public SoftwareFeatureAction CheckFeature(string featureName)
        {
            ISoftwareFeatureGroup requestGroup = null;
            SoftwareFeature feature;

            // "|" is tested before "&", so a mixed string such as A|B&C splits only on "|". The
            // piece B&C then fails to parse and is dropped.
            if (featureName.Contains("|"))
            {
                requestGroup = new SoftwareFeatureGroupAny();

                foreach (string modFeature in featureName.Split('|'))
                {
                    // Names that do not parse are silently left out of the group.
                    try
                    {
                        feature = (SoftwareFeature)Enum.Parse(typeof(SoftwareFeature), modFeature);
                        requestGroup.Add(feature);
                    }
                    catch
                    {
                    }
                }
            }
            else if (featureName.Contains("&"))
            {
                requestGroup = new SoftwareFeatureGroupAll();

                foreach (string modFeature in featureName.Split('&'))
                {
                    try
                    {
                        feature = (SoftwareFeature)Enum.Parse(typeof(SoftwareFeature), modFeature);
                        requestGroup.Add(feature);
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                try
                {
                    feature = (SoftwareFeature)Enum.Parse(typeof(SoftwareFeature), featureName);
                    requestGroup = new SoftwareFeatureGroupAny(feature);
                }
                catch
                {
                }
            }

            // This is null only when a single name fails to parse. A separated string whose names
            // all fail gives an empty group, whose Validate returns null rather than an action.
            if (requestGroup == null)
                return new SoftwareFeatureAction(SoftwareFeatureAction.ActionType.ExcludedHidden);
            else
                return CheckFeature(requestGroup);
        }

        public bool AllowFeature(SoftwareFeature feature)
        {
            // Only ExcludedWithUpsell and ExcludedHidden deny; Included and any other value allow.
            bool allowed = false;
            switch (CheckFeature(feature).Action)
            {
                case SoftwareFeatureAction.ActionType.ExcludedWithUpsell:
                case SoftwareFeatureAction.ActionType.ExcludedHidden:
                    allowed = false;
                    break;
                default:
                    allowed = true;
                    break;
            }
            return allowed;
        }

        public SoftwareFeatureAction CheckFeature(SoftwareFeature feature)
        {
            // An unknown feature gets a fresh ExcludedHidden action, while a known one returns the
            // cached instance itself.
            if (!_featureUsage.ContainsKey(feature))
                return new SoftwareFeatureAction(SoftwareFeatureAction.ActionType.ExcludedHidden);

            return _featureUsage[feature];
        }

        public SoftwareFeatureAction CheckFeature(ISoftwareFeatureGroup group)
        {
            // The group calls back into the single-feature overload for each member and combines
            // the results by its own rule.
            return group.Validate(delegate(SoftwareFeature feature) { return CheckFeature(feature); });
        }
    }
}
