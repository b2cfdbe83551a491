/*
 * Lays out the three provider lookups, each followed on its row by a "..." select button, and the
 * service location list across PatientDetailInfoBase's two columns. Besides the editors it carries
 * two GUID strings, which stay null until the owner sets them.
 */
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// The providers section of the patient detail General tab. The owner keeps the GUIDs of the
    /// chosen rendering provider and primary care physician here.
    /// </summary>
    public class PatientDetailProvidersInfo : PatientDetailInfoBase
    {
        public LookupBox RenderingProviderLookupBox = new LookupBox { Width = 200 };
        public Button RenderingSelectButton = new Button { Text = "...", Width = 30 };
        public LookupBox PrimaryPhysLookupBox = new LookupBox { Width = 200 };
        public Button PrimaryPhysSelectButton = new Button { Text = "...", Width = 30 };
        public LookupBox ReferringPhysLookupBox = new LookupBox { Width = 200 };
        public Button ReferringPhysSelectButton = new Button { Text = "...", Width = 30 };
        public ComboBox ServiceLocationComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        /// <summary>
        /// GUIDs are kept only for the rendering provider and the primary care physician, not for
        /// the referring provider.
        /// </summary>
        public string RenderingProviderGuid { get; set; }
        public string PrimaryPhysicanGuid { get; set; }

        public PatientDetailProvidersInfo()
        {
            LeftFields.Add("Rendering provider:", RenderingProviderLookupBox, RenderingSelectButton);
            LeftFields.Add("Primary care physician:", PrimaryPhysLookupBox, PrimaryPhysSelectButton);
            RightFields.Add("Referring provider:", ReferringPhysLookupBox, ReferringPhysSelectButton);
            RightFields.Add("Service location:", ServiceLocationComboBox);
        }
    }
}
