/*
 * Creates or edits one patient referral source. Edit mode fetches the record by ID; new mode
 * starts from the broker's blank DataSet and adds one row stamped with the practice ID. Save
 * requires a non-blank caption and rejects invalid characters before writing through the patient
 * broker and clearing the cached referral source list. Only a successful save sets _success and
 * closes, and OnUnload reports that flag to the caller.
 */
using System;
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Summary description for ReferralSourceDetailTask.
	/// </summary>
	[TaskName( "Referral Source Detail" )]
	public class ReferralSourceDetailTask : BaseDetailTask
    {
		#region Private Members

		private ReferralSourceDetailControl _detail;
		private bool _editMode;
		private bool _success;
		private int _referralSourceID;
		private int _practiceID;
		private DataSet _data;
        	
		#endregion

		#region Constructors

        public ReferralSourceDetailTask( bool editMode, int referralSourceID, int practiceID )
		{
			this._editMode = editMode;
			this._referralSourceID = referralSourceID;
            this._practiceID = practiceID;
			InitDetail();		
			// A loading exception goes to ExceptionHandler, and construction still goes on to bind
			// _data and set the title.
			try
			{
				GetData ();
			}
			catch( Exception e )
			{
				ExceptionHandler.HandleException ( e );
			}
			
			this._detail.BindData ( this._data );
			UpdateTitle();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Each time the task becomes active, the control's first item is selected.
		/// </summary>
		public override void	OnTaskActivated()
		{
			_detail.SelectFirst();
		}

		protected override void	OnUnload()
		{
			// Tell the caller what happened.
			ResultObject result = new DataRowViewResultObject ( _success, null );
			OnResult( result );

			base.OnUnload ();
		}

		#endregion

		#region Event Handlers

		private void CancelButtonClicked( object sender, System.EventArgs e )
		{
			Close ();
		}
		
		private void SaveButtonClicked( object sender, System.EventArgs e )
		{
			// A blank or whitespace-only caption shows a required-field message and skips
			// SaveData.
			if (this._detail.Caption.Trim() ==  "")
			{
				this._detail.SetReferralValidationMsg("This field is required.");
				return;
			}

			try
			{
				// When SaveData returns false, its error message is already shown and the window
				// stays open.
				if ( SaveData () )
				{
					this._success = true;
					Close ();
				}
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException ( ex );		
			}
		}

		/// <summary>
		/// Keeps an edit title in step with the caption as the user types.
		/// </summary>
		private void CaptionChanged(object sender, EventArgs e)
		{
			this.UpdateTitle();
		}

		#endregion

		#region Private Methods

		private void InitDetail ()
		{
			ContentControl = (this._detail = new ReferralSourceDetailControl() );
			// NewRecord is the inverse of edit mode.
			this._detail.NewRecord = !this._editMode;

			this._detail.SaveButtonClicked += new EventHandler(this.SaveButtonClicked);
			this._detail.CancelButtonClicked += new System.EventHandler(this.CancelButtonClicked);
			this._detail.CaptionChanged += new EventHandler(this.CaptionChanged);
        }

		private void GetData ()
		{
			IPatientBroker broker = BrokerFactory.GetPatientBroker ();

			if (this._editMode)
			{
				QueryServiceResponse response = broker.GetPatientReferralSource( _referralSourceID);
				_data = response.Data;
				return;
			}
			else
			{
				// The blank DataSet gets exactly one new row, carrying the practice ID, so later
				// code can read row 0.
				CreateServiceResponse reponse = broker.CreatePatientReferralSource ();
				this._data = reponse.BlankData;

                DataTable tbl = this._data.Tables["PatientReferralSource"];
                DataRow row = tbl.NewRow();
                row["PracticeID"] = this._practiceID;
                tbl.Rows.Add(row);
			}
						
		}

		private bool SaveData ()
		{
            System.Collections.ArrayList errorMessages;

            // ValidatePatientData returns true when it found invalid characters; in that case the
            // messages are shown and nothing is sent to the broker.
            if (this.ValidatePatientData(out errorMessages))
            {
                _detail.ErrorMessage = SpecialCharactersHelper.ToErrorMessage(errorMessages);
                _detail.DisplayErrorMessage = true;
                return false;
            }

			IPatientBroker broker = BrokerFactory.GetPatientBroker ();
			broker.UpdatePatientReferralSource ( this._data );
			
			IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
			// Clearing the cached list lets other screens that read referral sources through the
			// general broker see the change.
			if( generalBroker is ICacheProxy )
			{
				((ICacheProxy)generalBroker).ClearCache( "GetPatientReferralSources" );
			}

			return true;
		}

        /// <summary>
        /// Returns true, with one message added, when the caption in row 0 contains characters that
        /// SpecialCharactersHelper rejects; otherwise it returns false with an empty list.
        /// </summary>
        private bool ValidatePatientData(out ArrayList errorMessages)
        {
            bool hasInvalidCharacters = false;
            errorMessages = new ArrayList();

            // Get primary patient table
            DataTable tbl = this._data.Tables["PatientReferralSource"];
           

            string caption = this._data.Tables["PatientReferralSource"].Rows[0]["PatientReferralSourceCaption"].ToString();
            if (SpecialCharactersHelper.HasInvalidCharacters(caption))
            {
                errorMessages.Add(SpecialCharactersHelper.ToErrorMessage("Referring\u00A0Physician\u00A0or\u00A0Other\u00A0Source", false));
                hasInvalidCharacters = true;
            }


            return hasInvalidCharacters;
        }

		private void UpdateTitle ()
		{
            // Edit mode shows the current caption, for example "Edit Referral Source - Newspaper";
            // new records keep a fixed title.
            SetTitle( _editMode ? 
				string.Format("Edit Referral Source - {0}", _detail.Caption) : 
				"New Referral Source");
		}

		#endregion

	}
}
