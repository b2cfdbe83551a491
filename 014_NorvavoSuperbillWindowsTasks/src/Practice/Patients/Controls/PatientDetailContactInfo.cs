/*
 * A user control that shows a patient's address, email and phone fields. The constructor keeps the
 * practice id for the upsell link. OnLoad sets the phone-reminder label text and tooltip from the
 * customer setting. The width properties map to column styles of the inner tables, and the two
 * link handlers open a dialog or a configured URL.
 */
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Upsell;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
	public partial class PatientDetailContactInfo : UserControl
	{private int practiceId;

		public PatientDetailContactInfo(int practiceId)
		{this.practiceId = practiceId;
			InitializeComponent();
		}

		[DefaultValue(150)]
		[Description("Gets and sets the absolute width of the left label column.")]
		[Browsable(true)]
		public float LeftLabelColumnWidth
		{
			get
			{
				return LeftPanel.ColumnStyles[0].Width;
			}
			set
			{
				LeftPanel.ColumnStyles[0].Width = value;
				// Keeps the address button 8 pixels narrower than its column, so 155 gives 147.
				Address.AddressButtonWidth = Convert.ToInt32(value) - 8;
			}
		}

		[DefaultValue(150)]
		[Description("Gets and sets the absolute width of the right label column.")]
		[Browsable(true)]
		public float RightLabelColumnWidth
		{
			get
			{
				return RightPanel.ColumnStyles[0].Width;
			}
			set
			{
				RightPanel.ColumnStyles[0].Width = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// At design time the customer setting and resource lookups are skipped.
			if (!DesignMode)
			{
				string labelText = "Enable Auto Phone Call Reminders   ";

				// IsQuestCustomer gets the plain text and no tooltip; other customers get the text
				// wrapped in pipes and one tooltip read from resources.
				if (CustomerSettingsController.IsQuestCustomer)
				{
					lblPhoneCallReminders.TooltipText = new string[] { };
					lblPhoneCallReminders.PipedText = labelText;
				}
				else
				{
					System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatientDetailContactInfo));
					lblPhoneCallReminders.TooltipText = new string[] { resources.GetString("lblPhoneCallReminders.TooltipText") };
					lblPhoneCallReminders.PipedText = string.Format("|{0}|", labelText);
				}
			}

			base.OnLoad(e);
		}

		private void lnkUpsellWellalix_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			new UpsellDialog(new WellalixBrowserTask("http://www.vendor.example/documents/ads/wellalix/wellalix-general.html", practiceId)).Show();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void LearnMoreLabelClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			LearnMoreLabel.LinkVisited = true;
			// Opens the configured prior-data URL, not the URL in the label's Links.
			Process.Start( PMClientSection.CurrentConfiguration.LearnMorePriorDataURL );
		}

		/// <summary>
		/// InitializeComponent calls this; if the label has no text it becomes "Not Found", and
		/// that text is returned.
		/// </summary>
		private string GetPriorAddressData()
		{
			if( string.IsNullOrEmpty( PriorAddressData.Text ) )
			{
				PriorAddressData.Text = "Not Found";
			}
			return PriorAddressData.Text;
		}
	}
}
