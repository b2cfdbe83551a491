/*
 * Lets a class declare the features it requires as an attribute. The attribute acts as a feature
 * group itself, forwarding Validate and Add to the group it wraps.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SoftwareFeatureRestrictionAttribute : Attribute, ISoftwareFeatureGroup
    {
        private ISoftwareFeatureGroup _features;

        /// <summary>
        /// A single feature is wrapped in an any-of group of one.
        /// </summary>
        public SoftwareFeatureRestrictionAttribute(SoftwareFeature feature)
        {
            _features = new SoftwareFeatureGroupAny(feature);
        }

        public SoftwareFeatureRestrictionAttribute(Type groupType, params SoftwareFeature[] features)
        {
            // groupType needs a public parameterless constructor, as SoftwareFeatureGroupAll and
            // SoftwareFeatureGroupAny have. A type that does not implement ISoftwareFeatureGroup
            // leads to an ApplicationException.
            ISoftwareFeatureGroup group = Activator.CreateInstance(groupType) as ISoftwareFeatureGroup;
            if (group != null)
            {
                foreach (SoftwareFeature feature in features)
                {
                    group.Add(feature);
                }

                _features = group;
            }
            else throw new ApplicationException(String.Format("Cannot create attribute: invalid type; please inherit from {0}", typeof(ISoftwareFeatureGroup)));
        }

        #region ISoftwareFeatureGroup Members

        public SoftwareFeatureAction Validate(SoftwareFeatureActionDelegate validator)
        {
            return _features.Validate(validator);
        }

        public void Add(SoftwareFeature feature)
        {
            _features.Add(feature);
        }

        #endregion
    }
}
