/*
 * Opens a referral address, looked up by name from a directory service, through Process.Start; the
 * address is fetched on first use and cached in a field.
 */
using System;
using System.Web;
using System.Diagnostics;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    public class ReferAFriendController
    {

        private const string REFER_A_FRIEND_KEY = "ReferAFriendUrl";
        private string referAFriendUrl = string.Empty;



        public void Start()
        {

            // A blank or failed lookup skips the launch, so Start then does nothing.
            if(!String.IsNullOrWhiteSpace(ReferAFriendUrl))
            {
                Process.Start(ReferAFriendUrl);
            }
        }
           
      

        private string ReferAFriendUrl
        {
            get
            {
                if (String.IsNullOrWhiteSpace(referAFriendUrl))
                {
                    new PublicDirectoryServiceRepository().TryGetServiceAddressByName(REFER_A_FRIEND_KEY, out referAFriendUrl);
                }


                return referAFriendUrl;
            }
        }


    }
}
