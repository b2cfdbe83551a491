using System.ComponentModel;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// Two columns of captioned editors, as the sections of the patient detail General tab lay
    /// them out; the owner sets the caption widths so the sections line up.
    /// </summary>
    public class PatientDetailInfoBase : UserControl
    {
        internal readonly FieldTable LeftFields = new FieldTable { Padding = new Padding(0) };
        internal readonly FieldTable RightFields = new FieldTable { Padding = new Padding(0) };

        public PatientDetailInfoBase()
        {
            Controls.Add(FieldTable.Columns(LeftFields, RightFields));
        }

        [DefaultValue(0f)]
        public float LeftLabelColumnWidth
        {
            get { return LeftFields.LabelWidth; }
            set { LeftFields.LabelWidth = value; }
        }

        [DefaultValue(0f)]
        public float RightLabelColumnWidth
        {
            get { return RightFields.LabelWidth; }
            set { RightFields.LabelWidth = value; }
        }
    }
}
