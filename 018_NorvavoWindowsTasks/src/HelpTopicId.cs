using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Help topic of a task class; a class may carry one per HelpTopicIdType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class HelpTopicId : Attribute
    {
        private string _topicId;
        private HelpTopicIdType _type;

        public HelpTopicId(string topicId) : this(topicId, HelpTopicIdType.None)
        {
        }

        public HelpTopicId(string topicId, HelpTopicIdType type)
        {
            _topicId = topicId;
            _type = type;
        }

        public string TopicId
        {
            get { return _topicId; }
        }

        public HelpTopicIdType Type
        {
            get { return _type; }
        }
    }

    /// <summary>
    /// Key of a task class's help page in the configured help addresses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HelpTopicUrl : Attribute
    {
        private string _url;

        public HelpTopicUrl(string url)
        {
            _url = url;
        }

        public string Url
        {
            get { return _url; }
        }
    }
}
