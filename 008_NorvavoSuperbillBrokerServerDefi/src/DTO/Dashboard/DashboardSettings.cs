using Newtonsoft.Json;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard
{
    /// <summary>
    /// A user's dashboard choices, kept as the text of a preference value.
    /// </summary>
    public class DashboardSettings
    {
        /// <summary>
        /// The chart the dashboard shows, e.g. "DRO".
        /// </summary>
        public string ChartType { get; set; }

        /// <summary>
        /// Reads settings written by ToString; empty text gives empty settings.
        /// </summary>
        public static DashboardSettings CreateInstance(string value)
        {
            return JsonConvert.DeserializeObject<DashboardSettings>(value ?? "") ?? new DashboardSettings();
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
