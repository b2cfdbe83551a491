/*
 * Drops tasks from an area when the practice's software features exclude them. Setting Section
 * runs ValidateTasksForSection, which reads each handled task type's
 * SoftwareFeatureRestrictionAttribute, asks the practice's SoftwareFeatures for an action, and
 * removes ExcludedWithUpsell or ExcludedHidden tasks from both _handledTasks and _taskTypes.
 * Sections that are not PracticeController keep every task and make CheckSoftwareFeature answer
 * Included.
 */
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	public class BaseAreaController : AreaBase
	{
        public override Norvavo.Windows.Tasks.GenericSectionController Section
        {
            get { return base.Section; }
            set 
            {
                base.Section = value;
                ValidateTasksForSection();
            }
        }

        protected virtual void ValidateTasksForSection()
        {
            if (!(Section is PracticeController)) return;

            PracticeController practiceSection = Section as PracticeController;

            //find handled tasks which are excluded because of software feature restrictions
            List<string> tasksToRemove = new List<string>();
            // Keys to remove are gathered first and removed after the loop, so _handledTasks is
            // not changed while it is being enumerated.
            foreach (string key in this._handledTasks)
            {
                System.Type taskType = _taskTypes[key] as System.Type;
                SoftwareFeatureRestrictionAttribute swFeatureRestrictions = System.Attribute.GetCustomAttribute(taskType, typeof(SoftwareFeatureRestrictionAttribute)) as SoftwareFeatureRestrictionAttribute;
                if (swFeatureRestrictions != null)
                {
                    SoftwareFeatureAction swTaskFeatureActionNone = practiceSection.SoftwareFeatures.CheckFeature(swFeatureRestrictions);

					// Only the two exclusion actions fall through to removal; every other action
					// moves on to the next task, as do types without the attribute.
					switch(swTaskFeatureActionNone.Action)
					{
						case SoftwareFeatureAction.ActionType.ExcludedWithUpsell:
						case SoftwareFeatureAction.ActionType.ExcludedHidden:
							break;
						default:
							continue;
					}
					tasksToRemove.Add(key);
				}
			}

            //remove any excluded tasks
            foreach (string key in tasksToRemove)
            {
                _handledTasks.Remove(key);
                _taskTypes.Remove(key);
            }
		}

		protected virtual SoftwareFeatureAction CheckSoftwareFeature(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature feature)
		{
			if (false == (Section is PracticeController)) return new SoftwareFeatureAction(SoftwareFeatureAction.ActionType.Included);

            PracticeController practiceSection = Section as PracticeController;

            return practiceSection.SoftwareFeatures.CheckFeature(feature);
		}
	}
}
