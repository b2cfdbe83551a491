using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Base of the tasks that show one record, either an existing one being edited or a new one.
    /// </summary>
    public class GenericDetailTaskController : GenericTaskController
    {
        /// <summary>
        /// True when the task edits an existing record, false for a new one.
        /// </summary>
        protected bool _editing;

        public bool Editing
        {
            get { return _editing; }
        }

        /// <summary>
        /// The topic of the Edit or New HelpTopicId attribute that fits the mode, else the base topic.
        /// </summary>
        public override string HelpTopicId
        {
            get
            {
                if (_helpTopidId.Length == 0)
                {
                    foreach (HelpTopicId topic in Attribute.GetCustomAttributes(GetType(), typeof(HelpTopicId)))
                    {
                        if (topic.Type == (_editing ? HelpTopicIdType.Edit : HelpTopicIdType.New)) return topic.TopicId;
                    }
                }
                return base.HelpTopicId;
            }
            set { base.HelpTopicId = value; }
        }
    }
}
