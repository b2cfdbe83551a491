/*
 * Launches a referral address, looked up by name from a directory service, through Process.Start
 * when Start is called; nothing launches if the lookup yields null or whitespace.
 */
using System;
using System.Web;
using System.Diagnostics;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    public class ReferAColleagueController
    {

        private const string REFER_A_COLLEAGUE_KEY = "ReferAColleague";
        private string referAColleagueUrl = string.Empty;



        public void Start()
        {

            if(!String.IsNullOrWhiteSpace(ReferAColleagueUrl))
            {
                Process.Start(ReferAColleagueUrl);
            }

        }
           
      

        private string ReferAColleagueUrl
        {
            get
            {
                if (String.IsNullOrWhiteSpace(referAColleagueUrl))
                {
                    // The out argument overwrites the cached field, so a blank result is looked up
                    // again on the next read.
                    new PublicDirectoryServiceRepository().TryGetServiceAddressByName(REFER_A_COLLEAGUE_KEY, out referAColleagueUrl);
                }


                return referAColleagueUrl;
            }
        }


    }
}
