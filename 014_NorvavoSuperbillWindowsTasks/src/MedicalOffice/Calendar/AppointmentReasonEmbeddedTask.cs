using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    [TaskName("appointment-reason-embedded")]
    public class AppointmentReasonEmbeddedTask : GalvatronHtml5Task
    {
        /// <summary>
        /// Web App which for viewing the Visit Reasons
        /// </summary>
        private const string SERVICE_NAME = "web-app-visit-reasons";
        private const string TASK_NAME = "appointment-reason-embedded";
        private const string TITLE = "Appointment Reasons";

        /// <summary>
        /// The title is set before the browser is initialised, so the task shows its name while the
        /// page loads.
        /// </summary>
        public AppointmentReasonEmbeddedTask(int practiceId) : base(practiceId)
        {
            SetTitle(TITLE);
            var url = this.BuildUrl();
            InitBrowser(url, false);
        }

        /// <summary>
        /// Get the Visit Reasons Galvatron  URL from the Service Registry
        /// </summary>
        private string BuildUrl()
        {
            string url;
            // The return value is ignored, so when the registry has no cached endpoint the url
            // passed on is whatever the out parameter holds, and the browser gets no fallback.
            ServiceRegistryRepository.GetInstance().TryGetCachedServiceEndpoint(SERVICE_NAME, out url);

            return url ;
        }
    }
}
