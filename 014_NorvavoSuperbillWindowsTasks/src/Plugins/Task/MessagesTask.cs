/*
 * Shows the messages web page in an embedded browser task and chooses which view it opens from the
 * GeneralParameters it is given. BuildUrl builds the relative route; the constructor loads it
 * directly, and Activate rebuilds it from new parameters and navigates through _detail.GetAuthUrl
 * unless the call came through Windows_ItemSelected.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task
{
    [TaskName("messages-task")]
    public class MessagesTask : GalvatronHtml5Task
    {
        #region Constants

        public const string TASK_NAME = "messages-task";
        private const string TITLE = "Messages";
        
        #endregion

        #region Constructors and Destructor

        public MessagesTask(int practiceId, GeneralParameters parameters) : base(practiceId)
        {
            SetTitle(TITLE);

            var url = BuildUrl(parameters);
            InitBrowser(url);
        }
       

        #endregion

        #region Public Methods

        public override void Activate(ParametersObject parameter)
        {
            base.Activate(parameter);

            if (Environment.StackTrace.Contains("Windows_ItemSelected"))
            {
                return;
            }

            var parameters = (GeneralParameters)parameter;

            string url = BuildUrl(parameters);

            Navigate(_detail.GetAuthUrl(url));
        }

        #endregion

        #region Private Methods
        

        /// <summary>
        /// Checks in priority order: an entity reference fragment, then the
        /// CreateNewMessageWithtoutReference key, then a ConversationStateFilter, and otherwise the
        /// staff list. A null parameters object therefore gives
        /// "/messages-ui/#/message-center/messages/staff/".
        /// </summary>
        private string BuildUrl(GeneralParameters parameters)
        {
            var reference = BuildMessageEntityReferenceFragment(parameters);
            var url = "/messages-ui/#";
            var root = "/message-center";
            if (!string.IsNullOrEmpty(reference))
            {
                url += reference;
            }
            else if (parameters != null && parameters.ContainsKey("CreateNewMessageWithtoutReference"))
            {
                // Only the key's presence matters; its value is not read.
                url += "/" + "newmessage";

            }
            else if (parameters != null && parameters.ContainsKey("ConversationStateFilter"))
            {
                var filterValue = (ConversationStateFilter)parameters["ConversationStateFilter"];
                // A filter value not listed falls to default and leaves the bare "/messages-ui/#"
                // route.
                switch (filterValue)
                {
                    case ConversationStateFilter.NoConversationState:
                        url += root + "/messages/staff/";
                        break;
                    case ConversationStateFilter.Archived:
                        url += root + "/messages/archived/";
                        break;
                    case ConversationStateFilter.Flagged:
                        url += root + "/messages/flagged/";
                        break;
                    case ConversationStateFilter.SentMessage:
                        url += root + "/messages/sent/";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                url += root + "/messages/staff/";
            }
            return url;
        }

        /// <summary>
        /// Returns an empty string unless at least one of the four MessageEntityReference keys is
        /// present, which sends BuildUrl on to its later branches.
        /// </summary>
        private string BuildMessageEntityReferenceFragment(GeneralParameters parameters)
        {
            if (parameters==null)
            {
                return "";
            }

            if (!parameters.ContainsKey("MessageEntityReferenceGuid") &&
                !parameters.ContainsKey("MessageEntityReferenceID") &&
                !parameters.ContainsKey("MessageEntityReferencePageNumber") &&
                !parameters.ContainsKey("MessageEntityReferenceType"))
            {
                return "";
            }

            var format = "/newmessage/{0}/{1}/";

            // Null values fall back: a missing GUID or ID becomes "-1" and a missing page number
            // becomes empty.
            var messageEntityReferenceGuid = parameters["MessageEntityReferenceGuid"] ?? "-1";
            var messageEntityReferenceId = parameters["MessageEntityReferenceID"] ?? "-1";
            var pageNumber = parameters["MessageEntityReferencePageNumber"] ?? "";
            // The enum value is written as its integer, not its name.
            var entityReferenceType =(int)(MessageEntityReferenceType)parameters["MessageEntityReferenceType"];

            // The GUID is used unless its text is "-1", in which case the ID is used. Example:
            // type integer 2, GUID null, ID 45 and page 3 give "/newmessage/2/45/3", so BuildUrl
            // returns "/messages-ui/#/newmessage/2/45/3".
            var fragment = string.Format(format,entityReferenceType,
                (messageEntityReferenceGuid.ToString() != "-1") ? messageEntityReferenceGuid : messageEntityReferenceId);
            // The page number is appended after the trailing slash only when its text is
            // non-empty.
            if (pageNumber.ToString() != "")
            {
                fragment += pageNumber;
            }
            return fragment;


        }
        #endregion


    }
}
