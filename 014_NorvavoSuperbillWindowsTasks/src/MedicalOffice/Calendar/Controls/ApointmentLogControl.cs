/*
 * Shows four caption-and-value rows laid out by LabeledRows: who created the appointment, when,
 * who last changed it and when. Each property only reads or writes the matching label's text, so
 * callers format names and dates themselves.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// Who created and last changed an appointment, and when.
    /// </summary>
    public class ApointmentLogControl : UserControl
    {
        /// <summary>
        /// The values stay empty until the caller sets the matching Label...Text property.
        /// </summary>
        private readonly Label _createdBy = new Label();
        private readonly Label _createdDate = new Label();
        private readonly Label _modifiedBy = new Label();
        private readonly Label _modifiedDate = new Label();

        public ApointmentLogControl()
        {
            LabeledRows rows = new LabeledRows(this);
            rows.Add("Created by:", _createdBy);
            rows.Add("Created on:", _createdDate);
            rows.Add("Last modified by:", _modifiedBy);
            rows.Add("Last modified on:", _modifiedDate);
            // The size is set once from the finished rows; longer text set later does not resize
            // the control.
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        public string LabelCreatedByText
        {
            get { return _createdBy.Text; }
            set { _createdBy.Text = value; }
        }

        public string LabelCreatedDateText
        {
            get { return _createdDate.Text; }
            set { _createdDate.Text = value; }
        }

        public string LabelLastModifiedByText
        {
            get { return _modifiedBy.Text; }
            set { _modifiedBy.Text = value; }
        }

        public string LabelLastModifiedDateText
        {
            get { return _modifiedDate.Text; }
            set { _modifiedDate.Text = value; }
        }
    }
}
