using System;

using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
	public partial class PaymentNavigationPlugin
	{
		private bool _bindingSourcesAreSet = false;

		
		private int _practiceID = -1;
		private System.Windows.Forms.BindingSource _paymentBindingSource = new System.Windows.Forms.BindingSource();
		private System.Windows.Forms.BindingSource _patientSearchModeBindingSource = new System.Windows.Forms.BindingSource();
		private System.Windows.Forms.BindingSource _patientBindingSource = new System.Windows.Forms.BindingSource();
		private System.Windows.Forms.BindingSource _encounterBindingSource = new System.Windows.Forms.BindingSource();
		private System.Windows.Forms.BindingSource _serviceLineByEncounterBindingSource = new System.Windows.Forms.BindingSource();
		private System.Windows.Forms.BindingSource _serviceLineByPatientBindingSource = new System.Windows.Forms.BindingSource();

		private System.Data.DataSet _encounterServicesData;
		private System.Data.DataTable _serviceLineDataTable;

		private PaymentNavigationPluginControl _detail = new PaymentNavigationPluginControl();

		private bool _serviceLineChangedEventEnabled = true;
		private int _lastSelectedServiceLineID = 0;

		private PaymentSource _paymentSource;
		private bool _showFilterAll = true;

		private System.Data.DataTable _encounterFilterData;
		
		#region Private Methods

		private bool SetSelectedPatientRow(int patientID)
		{
			bool retVal = false;
			System.Data.DataRowView rowView;
			
			for (int patientIdx = 0; patientIdx < _patientBindingSource.Count; patientIdx++)
			{
				rowView = (System.Data.DataRowView) _patientBindingSource[patientIdx];
				if ((int) rowView["PatientID"] == patientID)
				{
					_patientBindingSource.Position = patientIdx;
					retVal = true;
					break;
				}
			}

			return retVal;
		}

		private bool SetSelectedEncounterRow(int encounterID)
		{
			bool retVal = false;
			System.Data.DataRowView rowView;

			for (int encounterIdx = 0; encounterIdx < _encounterBindingSource.Count; encounterIdx++)
			{
				rowView = (System.Data.DataRowView) _encounterBindingSource[encounterIdx];
				if ((int) rowView["EncounterID"] == encounterID)
				{
					_encounterBindingSource.Position = encounterIdx;
					retVal = true;
					break;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Retrieves the service line data for the specified claim ID.
		/// </summary>
		/// <param name="claimID"></param>
		public System.Data.DataRow GetServiceLineByClaimID(int claimID)
		{
			System.Data.DataRow[] dr = _encounterServicesData.Tables["SERVICELINES"].Select("ClaimID = " + claimID);

			if (dr.Length > 0)
				return dr[0];

			return null;
		}

		public bool ClearData()
		{
			bool retVal = true;

			if (_encounterServicesData.Tables["LASTCLAIMTRANSACTIONIDS"].Rows.Count > 0
				|| _encounterServicesData.Tables["CLAIMTRANSACTIONS"].Rows.Count > 0
				|| _encounterServicesData.Tables["PAYMENTCLAIMS"].Rows.Count > 0
				|| _encounterServicesData.Tables["SERVICELINES"].Rows.Count > 0
				|| _encounterServicesData.Tables["ENCOUNTERS"].Rows.Count > 0
				|| _encounterServicesData.Tables["PATIENTS"].Rows.Count > 0)
			{
				System.Windows.Forms.DialogResult answer = Controllers.MessageBoxHelper.ShowInformation(MSG_SWITCH_PAYER_TYPE, System.Windows.Forms.MessageBoxButtons.OKCancel);

				if (answer == System.Windows.Forms.DialogResult.OK)
				{
					_encounterServicesData.Tables["PAYMENTCLAIMS"].Rows.Clear();
					_encounterServicesData.Tables["CLAIMTRANSACTIONS"].Rows.Clear();
					_encounterServicesData.Tables["LASTCLAIMTRANSACTIONIDS"].Rows.Clear();
					_encounterServicesData.Tables["SERVICELINES"].Rows.Clear();
					_encounterServicesData.Tables["ENCOUNTERS"].Rows.Clear();
					_encounterServicesData.Tables["PATIENTS"].Rows.Clear();
					retVal = true;
				}
				else
				{
					retVal = false;
				}

			}
			return retVal;
		}

		/// <summary>Selects the next sub-encounter, encounter, or patient in the list.</summary>
		public void NextLine()
		{
			if (_paymentSource == PaymentSource.Medical)
			{
				if (!IncrementBindingSourcePosition(_serviceLineByEncounterBindingSource))
				{
					if (!IncrementBindingSourcePosition(_encounterBindingSource))
					{
						if (!IncrementBindingSourcePosition(_patientBindingSource))
						{
							if (_patientBindingSource.Count >= 0)
							{
								_patientBindingSource.Position = 0;
							}
							if (_encounterBindingSource.Count >= 0)
							{
								_encounterBindingSource.Position = 0;
							}
							if (_serviceLineByEncounterBindingSource.Count >= 0)
							{
								_serviceLineByEncounterBindingSource.Position = 0;
							}
						}
					}
				}
			}
			else if (_paymentSource == PaymentSource.Other)
			{
				if (!IncrementBindingSourcePosition(_serviceLineByPatientBindingSource))
				{
					if (!IncrementBindingSourcePosition(_patientBindingSource))
					{
						if (_patientBindingSource.Count >= 0)
						{
							_patientBindingSource.Position = 0;
						}
						if (_serviceLineByPatientBindingSource.Count >= 0)
						{
							_serviceLineByPatientBindingSource.Position = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Increments the binding source's position if the source's current position is before the end of the source.
		/// Returns true if the position was incremented; otherwise false.
		/// </summary>
		private bool IncrementBindingSourcePosition(System.Windows.Forms.BindingSource source)
		{
			bool retVal = false;
			
			if (source.Position < source.Count - 1)
			{
				source.Position++;
				retVal = true;
			}

			return retVal;
		}

		/// <summary>Sets the control focus to the search textbox with the specified mode selected.</summary>
		/// <param name="mode">The patient search mode to set.</param>
		public void SetPatientSearchMode(PatientSearchMode mode)
		{
			switch(mode)
			{
				case PatientSearchMode.AddEncounter:
					_detail.PatientSearchModeBindingSource.Position = 0;
					break;
				case PatientSearchMode.AddPatient:
					_detail.PatientSearchModeBindingSource.Position = 1;
					break;
			}

			_detail.SetFocusToControl(PaymentNavigationPluginControl.FocusedControl.SearchTextbox);
		}

		public void SetPaymentSource(PaymentSource source)
		{
			_paymentSource = source;
			_detail.PaymentSource = _paymentSource;
		}

		public void SetFocusToControl(PaymentNavigationPluginControl.FocusedControl _controlToSetFocus)
		{
			_detail.SetFocusToControl(_controlToSetFocus);
		}
		#endregion
		#region Initialization Methods

		private void InitPaymentNavigationDetail()
		{
			_encounterFilterData = GetEncounterFiltersData();
			_detail.SearchEncounter += new System.EventHandler(Detail_SearchEncounter);
			_detail.SearchPatient += new System.EventHandler(Detail_SearchPatient);
			_detail.RemoveEncounter += new System.EventHandler(Detail_RemoveEncounter);
			_detail.RemovePatient += new System.EventHandler(Detail_RemovePatient);
			_detail.AutoApplyPayment += new System.EventHandler(Detail_AutoApplyPayment);
			_detail.UnapplyPaymentsAndAdjustments += new System.EventHandler(Detail_UnapplyPaymentsAndAdjustments);
			_detail.PaymentBindingSource = _paymentBindingSource;
			_detail.PatientSearchModeBindingSource = _patientSearchModeBindingSource;
			_detail.EncounterFilterDataView = _encounterFilterData.DefaultView;
			_detail.ShowOnlyFilterChanged += new System.EventHandler(Detail_ShowOnlyFilterChanged);
			_detail.ClearFilterChanged += new System.EventHandler(Detail_ClearFilterChanged);
			_detail.ViewClaimDetail += new System.EventHandler(Detail_ViewClaimDetail);
			_detail.ServiceLineGridTabbed += new System.EventHandler(Detail_ServiceLineGridTabbed);

			_detail.PatientsGridColumnDef = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadDocumentFromResource(this.GetType(), PATIENTS_GRID_COLUMN_DEF);
			_detail.EncountersGridColumnDef = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadDocumentFromResource(this.GetType(), ENCOUNTERS_GRID_COLUMN_DEF);
			_detail.ServiceLinesSimpleGridColumnDef = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadDocumentFromResource(this.GetType(), SERVICE_LINES_SIMPLE_GRID_COLUMN_DEF);
			if (Controllers.CustomerSettingsController.IsFeatureEnabled("dark-feature.payment-track-visit-details"))
			{
				_detail.ServiceLinesExtendedGridColumnDef = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadDocumentFromResource(this.GetType(), SERVICE_LINES_EXTENDED_GRID_COLUMN_DEF_PAYMENTS_RECOMMENDATION);
			}
			else
			{
				_detail.ServiceLinesExtendedGridColumnDef = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadDocumentFromResource(this.GetType(), SERVICE_LINES_EXTENDED_GRID_COLUMN_DEF);
			}

		}

		#endregion

		#region Event Handlers

		/// <summary>Raises an event notifying listeners that the search button on the detail control has been pressed for patients.</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_SearchPatient(object sender, System.EventArgs e)
		{
			if (FindPatient != null)
				FindPatient(this, new System.EventArgs());
		}

		/// <summary>Raises an event notifying listeners that the search button on the detail control has been pressed for encounters.</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_SearchEncounter(object sender, System.EventArgs e)
		{
			if (FindEncounter != null)
				FindEncounter(this, new System.EventArgs());
		}

		/// <summary>Raises an event notifying listeners that the tab key was pressed in the service line control</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_ServiceLineGridTabbed(object sender, System.EventArgs e)
		{
			if (OnServiceLineTabbed != null)
				OnServiceLineTabbed(sender, new System.EventArgs());
		}

		/// <summary>Handles the change of the encounter filter.</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_ShowOnlyFilterChanged(object sender, System.EventArgs e)
		{
			_serviceLineChangedEventEnabled = false;
			SuspendDataBindings();

			this.ApplyEncounterServicesDataFilter(_detail.CurrentEncounterDataFilter);

			ResumeDataBindings();

			_detail.PatientsGrid.RefreshRows();
			_detail.EncountersGrid.RefreshRows();

			SetDefaultEncounterPosition();

			_serviceLineChangedEventEnabled = true;
			OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum.None);
		}

		/// <summary>Raises an event notifying listeners that the clear filter button has been clicked on the detail control.</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_ClearFilterChanged(object sender, System.EventArgs e)
		{
			if (OnClearCurrentServiceLine != null)
				OnClearCurrentServiceLine(this, new System.EventArgs());
		}

		private System.Data.DataView GetPatientSearchModes()
		{
			System.Data.DataTable table;
			System.Data.DataRow row;

			table = new System.Data.DataTable("SearchPatientModes");
			table.Columns.Add(new System.Data.DataColumn("Name", System.Type.GetType("System.String")));
			table.Columns.Add(new System.Data.DataColumn("Code", System.Type.GetType("System.String")));

			row = table.NewRow();
			row["Name"] = "Add Encounter";
			row["Code"] = "E";
			table.Rows.Add(row);

			row = table.NewRow();
			row["Name"] = "Add Patient";
			row["Code"] = "P";
			table.Rows.Add(row);

			return table.DefaultView;
		}

		private System.Data.DataTable GetEncounterFiltersData()
		{
			System.Data.DataTable table;
			System.Data.DataRow row;

			table = new System.Data.DataTable("EncounterFilters");
			table.Columns.Add(new System.Data.DataColumn("Name", System.Type.GetType("System.String")));
			table.Columns.Add(new System.Data.DataColumn("Mode", System.Type.GetType("System.String")));
			table.Columns.Add(new System.Data.DataColumn("Filter", System.Type.GetType("System.String")));

			if (_showFilterAll)
			{
				row = table.NewRow();
				row["Name"] = "All";
				row["Mode"] = "Both";
				row["Filter"] = "";
				table.Rows.Add(row);
			}

			row = table.NewRow();
			row["Name"] = "Selected";
			row["Mode"] = "Insurance";
			row["Filter"] = "[IsSelected] = 1";
			table.Rows.Add(row);

			row = table.NewRow();
			row["Name"] = "Selected";
			row["Mode"] = "Patient";
			row["Filter"] = "[IsSelected] = 1";
			table.Rows.Add(row);

			row = table.NewRow();
			row["Name"] = "Open";
			row["Mode"] = "Both";
			row["Filter"] = "[IsSettled] = 0";
			table.Rows.Add(row);

			row = table.NewRow();
			row["Name"] = "Settled";
			row["Mode"] = "Both";
			row["Filter"] = "[IsSettled] = 1";
			table.Rows.Add(row);
 
			row = table.NewRow();
			row["Name"] = "Denials";
			row["Mode"] = "Insurance";
			row["Filter"] = "[HasDenials] = 1";
			table.Rows.Add(row);

			row = table.NewRow();
			row["Name"] = "Reversals";
			row["Mode"] = "Insurance";
			row["Filter"] = "[IsReversed] = 1";
			table.Rows.Add(row);

			row = table.NewRow();
			row["Name"] = "Errors";
			row["Mode"] = "Insurance";
			row["Filter"] = "[HasErrors] = 1";
			table.Rows.Add(row);
						
			row = table.NewRow();
			row["Name"] = "Negative Balances";
			row["Mode"] = "Both";
			row["Filter"] = "[IsSelected] = 1 and ( [PatRespAmount] < 0 or [Balance] < 0 )";
			table.Rows.Add(row);


			return table;
		}

		private System.Data.DataSet GetEncounterServicesDataByEncounter(int encounterID, int paymentID)
		{
			System.Data.DataSet retVal = null;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				Norvavo.Superbill.BrokerServer.Definition.IPaymentBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetPaymentBroker();
				Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = broker.GetEncounterServicesForEncounter(encounterID, paymentID);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}
				retVal = (System.Data.DataSet) response.Data;
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return null;
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			return retVal;
		}

		private System.Data.DataSet GetEncounterServicesDataByPatient(int patientID, int paymentID)
		{
			System.Data.DataSet retVal = null;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				Norvavo.Superbill.BrokerServer.Definition.IPaymentBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetPaymentBroker();
				Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = broker.GetEncounterServicesForPatient(patientID, paymentID);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}
				retVal = (System.Data.DataSet) response.Data;
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return null;
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			return retVal;
		}

		/// <summary>Falls through to a method that deletes a patient</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_RemovePatient(object sender, System.EventArgs e)
		{
			RemoveCurrentPatient(true);
		}

		/// <summary>Falls through to a method that deletes an encounter</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_RemoveEncounter(object sender, System.EventArgs e)
		{
			RemoveCurrentEncounter(true);
		}

		/// <summary>Marks service lines for inclusion in a payment based on their current visibility.</summary>
		private void ApplyEncounterServicesDataFilter(string filter)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				System.Data.DataView serviceLines = new System.Data.DataView(_encounterServicesData.Tables["SERVICELINES"]);
				System.Data.DataView encountersView = new System.Data.DataView(_encounterServicesData.Tables["ENCOUNTERS"]);
				System.Data.DataView patientsView = new System.Data.DataView(_encounterServicesData.Tables["PATIENTS"]);
				System.Data.DataRowView row;
				int encounterID = 0, patientID = 0, encPos = -1, patPos = -1;

				serviceLines.RowFilter = filter;
				serviceLines.Sort = "EncounterID";
				encountersView.Sort = "EncounterID";
				patientsView.Sort = "PatientID";

				foreach (System.Data.DataRowView encRow in encountersView)
				{
					encRow["Visible"] = 0;
					encRow.EndEdit();
				}
				foreach (System.Data.DataRowView patRow in patientsView)
				{
					patRow["IsSelected"] = 0;
					patRow.EndEdit();
				}

				if (filter != "")
				{
					foreach (System.Data.DataRowView serviceLine in serviceLines)
					{
						if (encounterID != (int) serviceLine["EncounterID"])
						{
							encounterID = (int) serviceLine["EncounterID"];
							encPos = encountersView.Find(encounterID);
							if (encPos > -1)
							{
								row = encountersView[encPos];
								row["Visible"] = 1;
								row.EndEdit();
							}
						}
					}

					encountersView.RowFilter = "[IsDeleted] = 0 AND [Visible] = 1";
					encountersView.Sort = "PatientID";
					foreach (System.Data.DataRowView encRow in encountersView)
					{
						if (patientID != (int) encRow["PatientID"])
						{
							patientID = (int) encRow["PatientID"];
							patPos = patientsView.Find(patientID);
							if (patPos > -1)
							{
								row = patientsView[patPos];
								row["IsSelected"] = 1;
								row.EndEdit();
							}
						}
					}

					_patientBindingSource.Filter = "[IsDeleted] = 0 AND [IsSelected] = 1";
					_encounterBindingSource.Filter = "[IsDeleted] = 0 AND [Visible] = 1";
				}
				else
				{
					_patientBindingSource.Filter = "[IsDeleted] = 0";
					_encounterBindingSource.Filter = "[IsDeleted] = 0";
				}
				
				_serviceLineByEncounterBindingSource.Filter = filter;
				_serviceLineByPatientBindingSource.Filter = filter;
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.HandleException("There was a problem in applying your selected filter", ex);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>Raises an event notifying listeners that the auto apply payment button has been pressed.</summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void Detail_AutoApplyPayment(object sender, System.EventArgs e)
		{
			if (AutoApplyPayment != null)
				AutoApplyPayment(sender, new System.EventArgs());
		}

		/// <summary>Raises an event notifying listeners that the clear payments button has been pressed.</summary>
		private void Detail_UnapplyPaymentsAndAdjustments(object sender, System.EventArgs e)
		{
			if (UnapplyPaymentsAndAdjustments != null)
				UnapplyPaymentsAndAdjustments(sender, new System.EventArgs());
		}

		private void PatientBindingSource_CurrentChanged(object sender, System.EventArgs e)
		{
			_serviceLineChangedEventEnabled = false;
			_detail.UpdatePatientAlertPanel();
		}


		private void ServiceLineByEncounterBindingSource_CurrentChanged(object sender, System.EventArgs e)
		{
			if (_paymentSource == PaymentSource.Medical)
			{
				OnCurrentServiceLineChanged(_serviceLineByEncounterBindingSource, ServiceLineSelectionEventArgs.EventTypeEnum.None);
			}
		}

		private void ServiceLineByPatientBindingSource_CurrentChanged(object sender, System.EventArgs e)
		{
			if (_paymentSource == PaymentSource.Other)
			{
				OnCurrentServiceLineChanged(_serviceLineByPatientBindingSource, ServiceLineSelectionEventArgs.EventTypeEnum.None);
			}
		}


		private void OnEncounterRemoved(int encounterID)
		{
			if (EncounterRemoved != null)
				EncounterRemoved(this, new EncounterRemovedEventArgs(encounterID));
		}

		private void OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum eventType)
		{
			if (_paymentSource == PaymentSource.Medical)
			{
				OnCurrentServiceLineChanged(_serviceLineByEncounterBindingSource, eventType);
			}
			else if (_paymentSource == PaymentSource.Other)
			{
				OnCurrentServiceLineChanged(_serviceLineByPatientBindingSource, eventType);
			}
		}

		private void OnCurrentServiceLineChanged(System.Windows.Forms.BindingSource source, ServiceLineSelectionEventArgs.EventTypeEnum eventType)
		{
			if (!_serviceLineChangedEventEnabled)
				return;

			System.Data.DataRowView sourceDataRow = (source.Current as System.Data.DataRowView);
			System.Data.DataRowView paymentRow = (_paymentBindingSource.Current as System.Data.DataRowView);

			if (OnSelectedServiceLineChanged != null)
			{
				if (sourceDataRow != null)
				{
					int PatientID = (int)sourceDataRow["PatientID"];
					int EncounterID = (int)sourceDataRow["EncounterID"];
					int ClaimID = (int)sourceDataRow["ClaimID"];

					if (ClaimID != _lastSelectedServiceLineID)
					{
						_lastSelectedServiceLineID = ClaimID;
						OnSelectedServiceLineChanged(this,
							new ServiceLineSelectionEventArgs((int)paymentRow["PaymentID"], PatientID,
							EncounterID, ClaimID, eventType));
					}
				}
				else if (_lastSelectedServiceLineID != -1)
				{
					_lastSelectedServiceLineID = -1;
					OnSelectedServiceLineChanged(this,
						new ServiceLineSelectionEventArgs((int) paymentRow["PaymentID"], -1, 
																  -1, -1, eventType));
				}
			}
		}

		#endregion

		#region Delete Methods
		
		/// <summary>Deletes the currently selected encounter and all of its service lines.</summary>
		/// <param name="showNotification">Determines whether a confirmation notice should pop up or not.</param>
		private void RemoveCurrentEncounter(bool showNotification)
		{
			if (_encounterBindingSource == null || _encounterBindingSource.Count < 1 || 
											    _encounterBindingSource.Position < 0 ||
													!(_encounterBindingSource.Current is System.Data.DataRowView))
			{
				return;
			}


			_serviceLineChangedEventEnabled = false;

			bool moreEncounters = true;

			System.Data.DataView encountersView = _encounterServicesData.Tables["ENCOUNTERS"].DefaultView;
			System.Data.DataView serviceLineView = _encounterServicesData.Tables["SERVICELINES"].DefaultView;
			System.Data.DataRowView patientRow = (_patientBindingSource.Current as System.Data.DataRowView);
			System.Data.DataRowView encounterRow = (_encounterBindingSource.Current as System.Data.DataRowView);

			encountersView.RowFilter = String.Format("PatientID = {0} AND IsDeleted = 0", System.Convert.ToString(patientRow["PatientID"]));

			serviceLineView.RowFilter = "EncounterID = " + System.Convert.ToString(encounterRow["EncounterID"]);
			foreach (System.Data.DataRowView serviceLineRow in serviceLineView)
			{
				if ((bool) serviceLineRow.Row["Included", System.Data.DataRowVersion.Current])
				{
					moreEncounters = false;
					break;
				}
			}


			System.Windows.Forms.DialogResult result;
			if (!moreEncounters)
			{
				if (showNotification)
				{
					result = System.Windows.Forms.MessageBox.Show(_detail, "Removing the selected encounter will also remove all of the " +
						"\nrelated transactions entered that have not been saved. " +
						"\nAre you sure you want to remove the selected encounter?",
						System.Windows.Forms.Form.ActiveForm != null ? System.Windows.Forms.Form.ActiveForm.Text : Norvavo.Windows.UI.Controllers.AppearanceManager.Strings["application.name"],
						System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question);
					moreEncounters = result == System.Windows.Forms.DialogResult.Yes;
				}
			}

			if (moreEncounters)
			{
				string encounterID = System.Convert.ToString(encounterRow["EncounterID"]);
				serviceLineView.RowFilter = "EncounterID = " + encounterID;
			
				for (int slIdx = serviceLineView.Count - 1; slIdx > -1; slIdx--)
				{
					serviceLineView[slIdx].Delete();
				}
				encounterRow["IsDeleted"] = 1;
				encounterRow.EndEdit();
				if (encountersView.Count == 0)
				{
					patientRow["IsDeleted"] = 1;
					patientRow.EndEdit();
				}

				_encounterServicesData.AcceptChanges();

				OnEncounterRemoved(System.Convert.ToInt32(encounterID));
			}

			_serviceLineChangedEventEnabled = true;
			OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum.None);

		}
		
		/// <summary>Deletes the currently selected patient and all of its encounters and service lines.</summary>
		/// <param name="showNotification">Determines whether a confirmation notice should pop up or not.</param>
		private void RemoveCurrentPatient(bool showNotification)
		{
			if (_patientBindingSource == null || _patientBindingSource.Count < 1 ||
													_patientBindingSource.Position < 0 ||
													!(_patientBindingSource.Current is System.Data.DataRowView))
			{
				return;
			}

			_serviceLineChangedEventEnabled = false;

			bool moreEncounters = true;

			System.Data.DataView encountersView = _encounterServicesData.Tables["ENCOUNTERS"].DefaultView;
			System.Data.DataView serviceLineView = _encounterServicesData.Tables["SERVICELINES"].DefaultView;

			System.Data.DataRowView patientRow = (_patientBindingSource.Current as System.Data.DataRowView);
			encountersView.RowFilter = "PatientID = " + System.Convert.ToString(patientRow["PatientID"]);
			
			foreach (System.Data.DataRowView encountersViewRow in encountersView)
			{
				serviceLineView.RowFilter = "EncounterID = " + System.Convert.ToString(encountersViewRow["EncounterID"]);
				foreach (System.Data.DataRowView serviceLineViewRow in serviceLineView)
				{
					if ((bool) serviceLineViewRow.Row["Included", System.Data.DataRowVersion.Current])
					{
						moreEncounters = false;
						break;
					}
				}
				if (!moreEncounters)
				{
					break;
				}
			}

			System.Windows.Forms.DialogResult result;
			if (!moreEncounters)
			{
				if (showNotification)
				{
					result = System.Windows.Forms.MessageBox.Show(_detail, "Removing the selected patient will also remove all of the " +
						"\nrelated transactions entered that have not been saved. " +
						"\nAre you sure you want to remove the selected patient?",
						System.Windows.Forms.Form.ActiveForm != null ? System.Windows.Forms.Form.ActiveForm.Text : Norvavo.Windows.UI.Controllers.AppearanceManager.Strings["application.name"],
						System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question);
					moreEncounters = result == System.Windows.Forms.DialogResult.Yes;
				}
			}

			if (moreEncounters)
			{

				for (int encounterIdx = encountersView.Count - 1; encounterIdx > -1; encounterIdx--)
				{
					serviceLineView.RowFilter = "EncounterID = " + System.Convert.ToString(encountersView[encounterIdx]["EncounterID"]);
					for (int slIdx = serviceLineView.Count - 1; slIdx > -1; slIdx--)
					{
						serviceLineView[slIdx].Delete();
					}
					encountersView[encounterIdx]["IsDeleted"] = 1;
					encountersView[encounterIdx].EndEdit();
					OnEncounterRemoved(System.Convert.ToInt32(encountersView[encounterIdx]["EncounterID"]));
				}

				patientRow["IsDeleted"] = 1;
				patientRow.EndEdit();

				_encounterServicesData.AcceptChanges();
			}

			_serviceLineChangedEventEnabled = true;
			OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum.Remove);
		}
		#endregion
		#region Datasource Methods


		/// <summary>
		/// Sets up the relationship between Patients->Encounters->ServiceLines
		/// </summary>
		private void UpdateEncounterServicesBindingSources()
		{
			_patientBindingSource.DataSource = _encounterServicesData;
			_patientBindingSource.DataMember = "PATIENTS";
			_patientBindingSource.Filter = "IsDeleted = 0";
			 _patientBindingSource.Sort = "PatientFullName ASC";			

			_patientBindingSource.PositionChanged += new System.EventHandler(PatientBindingSource_PositionChanged);

			// Over a payment with no patients yet, a child list may lack the relation's columns
			// (so under Mono) and cannot be wired or sorted; this runs again once patients are
			// added. Child lists wired already stay so: when a patient is added again its
			// bindings are suspended, and Mono then gives the lists under a suspended one an
			// empty stand-in that cannot be sorted.
			if (_patientBindingSource.Count == 0 || _encounterBindingSource.DataSource == _patientBindingSource)
			{
				return;
			}

			// Each child list is named before its source is given, so it is never bound to its
			// parent's rows in between (with a filter or a current-row handler that read its own
			// columns).
			_encounterBindingSource.DataMember = "PatientsToEncounters";
			_encounterBindingSource.DataSource = _patientBindingSource;
			_encounterBindingSource.Filter = "IsDeleted = 0";
			_encounterBindingSource.Sort = "DateOfService ASC";

			_encounterBindingSource.PositionChanged += new System.EventHandler(EncounterBindingSource_PositionChanged);
			_encounterBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(EncounterBindingSource_ListChanged);
			_serviceLineByEncounterBindingSource.DataMemberChanged += new System.EventHandler(ServiceLineByEncounterBindingSource_DataMemberChanged);

			_serviceLineByEncounterBindingSource.DataMember = "EncountersToServiceLines";
			_serviceLineByEncounterBindingSource.DataSource = _encounterBindingSource;
			// Under a patient with no encounters Mono gives this list an empty stand-in that
			// cannot be sorted.
			if (_encounterBindingSource.Count > 0)
				_serviceLineByEncounterBindingSource.Sort = "ProcedureID ASC";

			_serviceLineByPatientBindingSource.DataMember = "PatientsToServiceLines";
			_serviceLineByPatientBindingSource.DataSource = _patientBindingSource;
			_serviceLineByPatientBindingSource.Sort = "ProcedureID ASC";
		}

		private void EncounterBindingSource_PositionChanged(object sender, System.EventArgs e)
		{
			SetDefaultEncounterServiceLinesPosition();
		}

		/// <summary>
		/// While no patient is listed (a Show Only filter deselects them all before it selects
		/// some again), Mono gives the encounter list an empty stand-in without its relations and
		/// drops the service lines' member; listing the encounters themselves, the service lines
		/// would then set their own filter on the encounter list. They are unbound until the
		/// encounters are listed again, and then bound again as they were wired.
		/// </summary>
		private void ServiceLineByEncounterBindingSource_DataMemberChanged(object sender, System.EventArgs e)
		{
			if (_serviceLineByEncounterBindingSource.DataMember == "")
				_serviceLineByEncounterBindingSource.DataSource = null;
		}

		private void EncounterBindingSource_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			if (_serviceLineByEncounterBindingSource.DataSource == null && _encounterBindingSource.List is System.Data.DataView)
			{
				_serviceLineByEncounterBindingSource.DataMember = "EncountersToServiceLines";
				_serviceLineByEncounterBindingSource.DataSource = _encounterBindingSource;
			}
		}

		private void PatientBindingSource_PositionChanged(object sender, System.EventArgs e)
		{
			_serviceLineChangedEventEnabled = true;
			SetDefaultEncounterPosition();
			SetDefaultPatientServiceLinesPosition();
			OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum.None);
		}

		private void SetDefaultEncounterServiceLinesPosition()
		{	
			if (_serviceLineByEncounterBindingSource.Count > 0)
			{
				_serviceLineByEncounterBindingSource.Position = 0;
			}
		}
		
		private void SetDefaultPatientServiceLinesPosition()
		{
			if (_serviceLineByPatientBindingSource.Count > 0)
			{
				_serviceLineByPatientBindingSource.Position = 0;
			}
		}

		private void SetDefaultEncounterPosition()
		{
			if (_encounterBindingSource.Count > 0)
			{
				_encounterBindingSource.Position = 0;
			}
		}
		
		/// <summary>
		/// Updates the encounter and patient/encounter service controls on screen with
		/// the data retrieved from the server
		/// </summary>
		/// <param name="encounterServicesData">The data returned from the server</param>
		public void UpdateEncounterServicesData(System.Data.DataSet encounterServicesData, ref bool draftMode)
		{
			_encounterServicesData = encounterServicesData;
			_serviceLineDataTable = encounterServicesData.Tables["SERVICELINES"];

			draftMode = ProcessDraftMode();
			_serviceLineDataTable.ColumnChanged += new System.Data.DataColumnChangeEventHandler(ServiceLineDataTable_ColumnChanged);

			UpdateEncounterServicesBindingSources();
			_detail.PatientsGrid.RefreshRows();
			_detail.EncountersGrid.RefreshRows();
			
			UpdateBindingSourcesForDetailControl();

			OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum.None);
		}

		public void SetCurrentEncounterFilter(string filterName)
		{
			_detail.SetCurrentEncounterFilter(filterName);
		}

		private bool ProcessDraftMode()
		{
			bool draftMode = false;
			
			System.Data.DataView listView = new System.Data.DataView(_serviceLineDataTable);
			listView.RowFilter = "IsDraft = true";
			if (listView.Count > 0)
			{																									   
				draftMode = true;
				foreach (System.Data.DataRowView drv in listView)
				{
					drv["HasErrors"] = true;
				}
			}
			
			return draftMode;
		}


		/// <summary>
		/// Passes service line column changes on to listeners
		/// </summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void ServiceLineDataTable_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			if (OnSelectedServiceLineColumnChanged != null)
				OnSelectedServiceLineColumnChanged(sender, e);
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Initializes the binding (singleton pattern)
		/// </summary>
		private void UpdateBindingSourcesForDetailControl()
		{
			if (!_bindingSourcesAreSet)
			{
				_detail.PatientBindingSource = _patientBindingSource;
				if (_patientBindingSource != null)
					_patientBindingSource.CurrentChanged += new System.EventHandler(this.PatientBindingSource_CurrentChanged);
				_detail.EncounterBindingSource = _encounterBindingSource;
				_detail.ServiceLineByEncounterBindingSource = _serviceLineByEncounterBindingSource;
				_detail.ServiceLineByPatientBindingSource = _serviceLineByPatientBindingSource;
				// Check if there are any recommended levels
				if (_encounterServicesData.Tables.Contains("RECOMMENDATIONS"))
				{
					_detail.ServiceLineByPayment = _encounterServicesData.Tables["RECOMMENDATIONS"];
				}
				_serviceLineByEncounterBindingSource.CurrentChanged += new System.EventHandler(this.ServiceLineByEncounterBindingSource_CurrentChanged);
				_serviceLineByPatientBindingSource.CurrentChanged += new System.EventHandler(this.ServiceLineByPatientBindingSource_CurrentChanged);

				_bindingSourcesAreSet = true;
			}
		}

		/// <summary>Marks the ENCOUNTERS dataset for sending to server if the encounter is present in the dataset.</summary>
		/// <param name="encounterServicesData">The dataset to mark.</param>
		/// <param name="selectedEncounterID"></param>
		private void MarkEncountersForSaving(System.Data.DataSet encounterServicesData, int selectedEncounterID)
		{
			System.Data.DataTable encountersTable = encounterServicesData.Tables["ENCOUNTERS"];
			foreach (System.Data.DataRow rowEncounter in encountersTable.Rows)
			{
				if ((int) rowEncounter["EncounterID"] == selectedEncounterID)
				{
					rowEncounter["IsNew"] = 1;
					rowEncounter.EndEdit();
				}
			}
		}

		/// <summary>Merges the new data from the server into the current data.</summary>
		/// <param name="encounterID">The selected encounterID to be used to restore the edit mode upon a new dataset merge.</param>
		public void UpdateEncounterServicesDataByEncounter(int encounterID)
		{
			int patientID=0;

			_serviceLineChangedEventEnabled = false;
			this.SuspendDataBindings();

			System.Data.DataRowView paymentRow = (_paymentBindingSource.Current as System.Data.DataRowView);
			System.Data.DataSet newDataSet = this.GetEncounterServicesDataByEncounter(encounterID, (int) paymentRow["PaymentID"]);
			if (newDataSet == null)
			{
				this.ResumeDataBindings();
				_serviceLineChangedEventEnabled = true;
				return;
			}

			System.Data.DataView patientsView = newDataSet.Tables["ENCOUNTERS"].DefaultView;
			if (patientsView.Count > 0)
			{
				patientID = System.Convert.ToInt32(patientsView[0]["PatientID"]);
			}

			this.MergeEncounterServicesDataFromEncounter(newDataSet, encounterID);

			this.UpdateEncounterServicesBindingSources();
			this.ApplyEncounterServicesDataFilter(_detail.CurrentEncounterDataFilter);
			this.ResumeDataBindings();

			_detail.PatientsGrid.RefreshRows();
			_detail.EncountersGrid.RefreshRows();

			if (SetSelectedPatientRow(patientID))
			{
				if (!SetSelectedEncounterRow(encounterID))
				{
					SetDefaultEncounterPosition();
				}
			}
			else
			{
				SetDefaultEncounterPosition();
			}

			_serviceLineChangedEventEnabled = true;
			OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum.None);
		}

		/// <summary>Merges the new data from the server into the current data.</summary>
		/// <param name="patientID">The selected patient to be used to restore the edit mode upon a new dataset merge.</param>
		public void UpdateEncounterServicesDataByPatient(int patientID)
		{
			_serviceLineChangedEventEnabled = false;
			this.SuspendDataBindings();

			System.Data.DataRowView paymentRow = (_paymentBindingSource.Current as System.Data.DataRowView);
			System.Data.DataSet newDataSet = this.GetEncounterServicesDataByPatient(patientID, (int) paymentRow["PaymentID"]);
			if (newDataSet == null)
			{
				this.ResumeDataBindings();
				_serviceLineChangedEventEnabled = true;
				return;
			}

			System.Data.DataView serviceLinesView = newDataSet.Tables["SERVICELINES"].DefaultView;
			if (serviceLinesView.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show(MSG_PATIENT_HAS_NO_SERVICE_LINES, "Receive Payment", System.Windows.Forms.MessageBoxButtons.OK);
			}
			else
			{
				serviceLinesView.RowFilter = "[IsSelected] = 1";
				if (serviceLinesView.Count == 0)
				{
					System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show(MSG_PATIENT_HAS_NO_OPEN_SERVICE_LINES, "Receive Payment", System.Windows.Forms.MessageBoxButtons.YesNo);

					if (answer == System.Windows.Forms.DialogResult.Yes)
					{
						_detail.SetCurrentEncounterFilter("Settled");
					}
				}
			}

			this.MergeEncounterServicesDataFromPatient(newDataSet);

			this.UpdateEncounterServicesBindingSources();
			this.ApplyEncounterServicesDataFilter(_detail.CurrentEncounterDataFilter);
			this.ResumeDataBindings();
	
			_detail.PatientsGrid.RefreshRows();
			_detail.EncountersGrid.RefreshRows();

			SetSelectedPatientRow(patientID);
			SetDefaultEncounterPosition();

			_serviceLineChangedEventEnabled = true;
			OnCurrentServiceLineChanged(ServiceLineSelectionEventArgs.EventTypeEnum.None);
		}

		private void MergeEncounterServicesDataFromEncounter(System.Data.DataSet newDataSet, int selectedEncounterID)
		{
			System.Data.DataTable existingPatientsTable = _encounterServicesData.Tables["PATIENTS"];
			System.Data.DataTable newPatientsTable = newDataSet.Tables["PATIENTS"];
			System.Data.DataView existingPatientsView = new System.Data.DataView(existingPatientsTable);

			foreach (System.Data.DataRow rowPatient in newPatientsTable.Rows)
			{
				existingPatientsView.RowFilter = String.Format("[IsNew] = 0 AND [IsSelected] = 1 AND PatientID = {0}", System.Convert.ToString(rowPatient["PatientID"]));
				rowPatient["IsNew"] = (existingPatientsView.Count == 0 ? 1 : 0);
				rowPatient.EndEdit();
			}

			existingPatientsTable.Merge(newPatientsTable, false, System.Data.MissingSchemaAction.Ignore);

			System.Data.DataTable existingEncountersTable = _encounterServicesData.Tables["ENCOUNTERS"];
			System.Data.DataTable newEncountersTable = newDataSet.Tables["ENCOUNTERS"];
			System.Data.DataView existingEncounterView = new System.Data.DataView(existingEncountersTable);

			foreach (System.Data.DataRow rowEncounter in newEncountersTable.Rows)
			{
				existingEncounterView.RowFilter = String.Format("[IsNew] = 0 AND [IsSelected] = 1 AND [EncounterID] = {0}", System.Convert.ToString(rowEncounter["EncounterID"]));
				rowEncounter["IsNew"] = (existingEncounterView.Count == 0 && (int)rowEncounter["EncounterID"] == selectedEncounterID ? 1 : 0);
				rowEncounter.EndEdit();
			}

			existingEncountersTable.Merge(newEncountersTable, false, System.Data.MissingSchemaAction.Ignore);

			System.Data.DataTable existingServiceLinesTable = _encounterServicesData.Tables["SERVICELINES"];
			System.Data.DataTable newServiceLinesTable = newDataSet.Tables["SERVICELINES"];
			System.Data.DataView existingSLView = new System.Data.DataView(existingServiceLinesTable);

			foreach (System.Data.DataRow rowSL in newServiceLinesTable.Rows)
			{
				existingSLView.RowFilter = String.Format("ClaimID = {0}", System.Convert.ToString(rowSL["ClaimID"]));
				if (existingSLView.Count > 0 && System.Convert.ToBoolean(rowSL["IsSelected"]))
				{
					existingSLView[0]["IsSelected"] = 1;
					existingSLView[0].EndEdit();
				}
			}

			existingSLView.RowFilter = "EncounterID = " + selectedEncounterID;
			foreach (System.Data.DataRowView rowSLView in existingSLView)
			{
				rowSLView["IsSelected"] = 1;
				rowSLView.EndEdit();
			}

			existingServiceLinesTable.Merge(newServiceLinesTable, true, System.Data.MissingSchemaAction.Ignore);
		}

		private void MergeEncounterServicesDataFromPatient(System.Data.DataSet newDataSet)
		{
			System.Data.DataTable existingPatientsTable = _encounterServicesData.Tables["PATIENTS"];
			System.Data.DataTable newPatientsTable = newDataSet.Tables["PATIENTS"];
			System.Data.DataView existingPatientsView = new System.Data.DataView(existingPatientsTable);

			foreach (System.Data.DataRow rowPatient in newPatientsTable.Rows)
			{
				existingPatientsView.RowFilter = String.Format("[IsNew] = 0 AND [IsSelected] = 1 AND [PatientID] = {0}", System.Convert.ToString(rowPatient["PatientID"]));
				rowPatient["IsNew"] = (existingPatientsView.Count == 0 ? 1 : 0);
				rowPatient.EndEdit();
			}

			existingPatientsTable.Merge(newPatientsTable, false, System.Data.MissingSchemaAction.Ignore);

			System.Data.DataTable existingEncountersTable = _encounterServicesData.Tables["ENCOUNTERS"];
			System.Data.DataTable newEncountersTable = newDataSet.Tables["ENCOUNTERS"];
			System.Data.DataView existingEncounterView = new System.Data.DataView(existingEncountersTable);

			foreach (System.Data.DataRow rowEncounter in newEncountersTable.Rows)
			{
				existingEncounterView.RowFilter = String.Format("[IsNew] = 0 AND [IsSelected] = 1 AND [EncounterID] = {0}", System.Convert.ToString(rowEncounter["EncounterID"]));
				rowEncounter["IsNew"] = (existingEncounterView.Count == 0 ? 1 : 0);
				rowEncounter.EndEdit();
			}

			existingEncountersTable.Merge(newEncountersTable, false, System.Data.MissingSchemaAction.Ignore);

			System.Data.DataTable existingServiceLinesTable = _encounterServicesData.Tables["SERVICELINES"];
			System.Data.DataTable newServiceLinesTable = newDataSet.Tables["SERVICELINES"];
			System.Data.DataView existingSLView = new System.Data.DataView(existingServiceLinesTable);

			foreach (System.Data.DataRow rowSL in newServiceLinesTable.Rows)
			{
				existingSLView.RowFilter = String.Format("ClaimID = {0}", System.Convert.ToString(rowSL["ClaimID"]));
				if (existingSLView.Count > 0 && System.Convert.ToBoolean(rowSL["IsSelected"]))
				{
					existingSLView[0]["IsSelected"] = 1;
					existingSLView[0].EndEdit();
				}
			}

			existingServiceLinesTable.Merge(newServiceLinesTable, true, System.Data.MissingSchemaAction.Ignore);
		}

		/// <summary>Temporarily suspends data bindings for the binding sources.</summary>
		private void SuspendDataBindings()
		{
			_patientBindingSource.SuspendBinding();
			_encounterBindingSource.SuspendBinding();
			_serviceLineByEncounterBindingSource.SuspendBinding();
			_serviceLineByPatientBindingSource.SuspendBinding();
		}

		/// <summary>Resumes data bindings for the binding sources.</summary>
		private void ResumeDataBindings()
		{
			_patientBindingSource.ResumeBinding();
			_encounterBindingSource.ResumeBinding();
			_serviceLineByEncounterBindingSource.ResumeBinding();
			_serviceLineByPatientBindingSource.ResumeBinding();
		}

		#endregion

		#region ServiceLine Events

		/// <summary>Raised when one of the service lines has changed.</summary>
		public event SelectedServiceLineChangedHandler OnSelectedServiceLineChanged;

		/// <summary>Raised when the clear filter button has been clicked on the detail control.</summary>
		public event System.EventHandler OnClearCurrentServiceLine;

		/// <summary>Raised when an encounter has been removed from the list.</summary>
		public event System.EventHandler<EncounterRemovedEventArgs> EncounterRemoved;

		/// <summary>Raised when one of the service lines has changed.</summary>
		public event System.Data.DataColumnChangeEventHandler OnSelectedServiceLineColumnChanged;

		/// <summary>Raised when service line grid is navigated</summary>
		public event System.EventHandler OnServiceLineTabbed;


		public event System.EventHandler AutoApplyPayment;
		public event System.EventHandler UnapplyPaymentsAndAdjustments;

		public event System.EventHandler FindPatient;
		public event System.EventHandler FindEncounter;


		#endregion

		#region View Claims
		void Detail_ViewClaimDetail(object sender, System.EventArgs e)
		{
			System.Windows.Forms.BindingSource sourceBindingSource = null;

			if (_paymentSource == PaymentSource.Medical)
			{
				sourceBindingSource = _serviceLineByEncounterBindingSource;
			}
			else if (_paymentSource == PaymentSource.Other)
			{
				sourceBindingSource = _serviceLineByPatientBindingSource;
			}

			if (sourceBindingSource == null)
				return;

			if (sourceBindingSource.Count > 0 && sourceBindingSource.Current != null)
			{
				System.Data.DataRowView view = sourceBindingSource.Current as System.Data.DataRowView;
				if (view != null)
				{
					Norvavo.Windows.Tasks.TaskRequest task = new Norvavo.Windows.Tasks.TaskRequest();
					task.TaskName = "Claim Detail";
					task.RequestMode = Norvavo.Windows.Tasks.RequestMode.Service;
					task.Parameters = new Domain.SimpleDetailParameters((int) view["ClaimID"], true);

					OnSwitchTo(task);
				}            
			}
		}
		#endregion
	}
}
