/*
 * Shows and saves the claim settings mode. The constructor creates the control, refreshes the
 * customer settings, shows the current mode and wires save and cancel. The control is read-only
 * when claims settings are not visible. Saving writes the selected mode, asks for a restart and
 * closes.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
	using System;
	
	using Norvavo.Windows.Tasks;

	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;

	[TaskName("Claim Setting Mode")]
	public class ClaimSettingsModeTask : GenericDetailTaskController
	{
		#region Fields

		private ClaimSettingsModeControl _visual;

		#endregion
		#region Constructors

		public ClaimSettingsModeTask()
		{
			// _visual must be assigned before LoadData, which reads its edit control.
			this._control = this._visual = new ClaimSettingsModeControl();
			this.SetTitle("Claim Settings Mode");
			this.LoadData();
			
			this._visual.Save +=new EventHandler( SaveButtonClicked );
			this._visual.Cancel +=new EventHandler( CancelButtonClicked );
			this._visual.ReadOnlyMode = !CustomerSettingsController.Instance.ClaimsSettingsVisible;
		}
		#endregion

		#region Methods

		private void LoadData()
		{
			CustomerSettingsController.Instance.Refresh();
			this._visual._general.ClaimSettingEdit.SelectedValue = CustomerSettingsController.Instance.ClaimSettingsMode;
		}
	
		private void SaveData()
		{
			// The selected value is cast to int.
			CustomerSettingsController.Instance.SaveData( (int) this._visual._general.ClaimSettingEdit.SelectedValue );
			MessageBoxHelper.ShowInformation("Please restart the appication in order for new settings to take effect.");
		}

		#endregion

		#region Event Handlers

		private void SaveButtonClicked(object sender, EventArgs e)
		{
			SaveData();
			Close();
		}

		private void CancelButtonClicked(object sender, EventArgs e)
		{
			Close();
		}

		#endregion
	}
}
