/*
 * Shows one clearinghouse response in a detail control and carries out the actions the control
 * raises. The constructor reads the task parameters, subscribes to the control's events, loads
 * regex formatting patterns from an embedded XML map, and then fetches and binds the response
 * through the bill broker. Review and comment saves call the broker and close the task with a
 * positive result, which OnUnload passes back together with the current row. Encounter, claim and
 * patient links are followed only in practice-specific mode, and only after a search scoped to the
 * practice finds exactly one record. Print either previews the HTML or prints a text report, and
 * SaveEra writes the 835 text to a file the user picks.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.TextPrinting;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
	[HelpTopicId("258")]
	[TaskName("Clearinghouse Report Detail")]
	public class ClearinghouseReportDetailTask : GenericTaskController
	{
		#region Declarations

		#region Constants

		/// <summary>
		/// Table name used both when normalizing the file contents and when building the view, so
		/// it has to match the table the broker's detail query returns.
		/// </summary>
		private const string _ClearinghouseReportTable = "ClearinghouseResponse";
		private const string Message_ReviewConfirm = "Are you sure you want to mark this entry as reviewed?";
        private const string Message_EncounterDoesNotExist = "Sorry, the encounter you selected does not exist in the system.  It may have been deleted.";
        private const string Message_ClaimDoesNotExist = "Sorry, the claim you selected does not exist in the system.  It may have been deleted.";
        private const string Message_PatientDoesNotExist = "Sorry, the patient you selected does not exist in the system.  It may have been deleted.";
        private const string Message_PatientUpdated = "Successfully updated the selected patient.";
        private const string Message_PatientUpdateFailed = "Sorry, the patient you selected was not updated.  It may have been deleted.";
        private const string Message_AllPatientsUpdated = "Successfully updated the patients.";
        private const string Message_AllPatientsUpdateFailed = "Sorry, one or more patients were not updated.  The patient(s) may have been deleted.";

		#endregion // Constants

		#region Fields

        private ClearinghouseReportDetailControl _detail;
        private DataSet _data;
        private DataView _dataDV;
        private CurrencyManager _dataBM;
        private Int32 _practiceID;
        /// <summary>
        /// Key for every broker call in this task: detail load, review, comment save and 835 fetch.
        /// </summary>
        private Int32 _ClearinghouseReportId;
        /// <summary>
        /// Set to true only after a review or comment save succeeds. OnUnload hands it to OnResult,
        /// so the caller can tell whether anything changed.
        /// </summary>
        private Boolean _result;
        /// <summary>
        /// The constructor always overwrites this from the parameters. When it is false,
        /// _practiceID stays 0, no link patterns are added, and the Show handlers return at once.
        /// </summary>
        private Boolean _practiceSpecific = true;

		#endregion // Fields

		#endregion // Declarations

		#region Constructor

		public ClearinghouseReportDetailTask(GeneralParameters parameters)
		{
            // These are direct casts, so "ClearinghouseReportID" and "PracticeSpecific" must be
            // supplied as Int32 and Boolean. "PracticeID" is read only in practice-specific mode.
            _ClearinghouseReportId = (Int32)parameters["ClearinghouseReportID"];
            _practiceSpecific = (Boolean)parameters["PracticeSpecific"];
            if (_practiceSpecific)
            {
                _practiceID = (Int32)parameters["PracticeID"];
            }

			// The control has to exist before Init, which subscribes to its events and assigns
			// Patterns. BindData runs last, so the patterns are already set when Data is assigned.
			_control = _detail = new ClearinghouseReportDetailControl();
			this.Init();

			_detail.Editing = true;

            this.BindData();
		}

		#endregion // Constructor

		#region Overrides

		protected override void OnUnload()
		{
			if (_dataBM != null)
			{
                // _dataBM is set only by a successful BindData, so if the load failed, no result
                // is raised. The as-cast yields null when Current is not a DataRowView.
                var r = new DataRowViewResultObject(_result, _dataBM.Current as DataRowView);
				this.OnResult(r);
			}

			base.OnUnload();
		}

		#endregion // Overrides

		#region Methods

		private void Init()
		{
			_detail.Cancel += this.Detail_Cancel;
			_detail.Reviewed += this.Detail_Reviewed;
			_detail.Print += this.Detail_Print;
            _detail.SaveEra += this.Detail_SaveEra;
            _detail.ShowEncounter += this.Detail_ShowEncounter;
            _detail.ShowClaim += this.Detail_ShowClaim;
            _detail.ShowPatient += this.Detail_ShowPatient;
            _detail.UpdatePatientAddress += this.Detail_UpdatePatientAddress;
            _detail.UpdateAllPatientAddresses += this.Detail_UpdateAllPatientAddresses;
            _detail.HtmlFileContents.PreviewKeyDown += this.HtmlFileContents_PreviewKeyDown;
            _detail.SaveComments +=this.Detail_SaveComments;

			// Ctrl+S runs the same handler as the control's SaveEra event.
			this.RegisterShortcut(new ShortcutEntry(this.Detail_SaveEra, Shortcut.CtrlS, typeof(SaveButton)));

            this.LoadTextFilePatterns();
		}

        private void Detail_SaveComments(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker broker = BrokerFactory.GetBillBroker();
                // Sends whatever is in the comments text box. Only a successful response marks the
                // result and closes the task; a failure is reported and the task stays open.
                UpdateServiceResponse response = broker.UpdateCommentsForClearinghouseResponse(this._ClearinghouseReportId, _detail._general.textComments.Text);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
                else
                {
                    this._result = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void LoadTextFilePatterns()
        {
            // The map is expected to hold /patterns/style elements with name and format
            // attributes, and /patterns/pattern elements whose style attribute names one of those
            // styles.
            XmlDocument docMap = ResourceLoader.LoadDocumentFromResource(this.GetType(), "ClearinghouseReportTextFileFormattingMap.xml");

            // shouldn't happen but just in case...
            if (docMap == null)
            {
                return;
            }

            // first get all the style definitions
            Dictionary<string, string> styles = new Dictionary<string, string>();
            foreach (XmlElement s in docMap.SelectNodes("/patterns/style"))
            {
                // Dictionary.Add throws on a duplicate style name or match string. The styles
                // lookup throws KeyNotFoundException for an unknown style, and because Init is not
                // wrapped in a try, such an error leaves the constructor.
                styles.Add(s.GetAttribute("name"), s.GetAttribute("format"));
            }

            Dictionary<string, string> patterns = new Dictionary<string, string>();
            foreach (XmlElement p in docMap.SelectNodes("/patterns/pattern"))
            {
                patterns.Add(p.GetAttribute("match"),
                    styles[p.GetAttribute("style")]);
            }

            if (this._practiceSpecific)
            {
                // Example: "1234Z5678" matches with $1 = "1234Z5678" and $2 = "1234", so it
                // becomes a link to task:Encounter Detail?1234 that still shows the full text.
                patterns.Add("(([0-9]+)Z([0-9]+))", "<a href=\"task:Encounter Detail?$2\">$1</a>");
                // Example: "S12K4567K9" gives $2 = "4567" and is shown as the link "S4567" to
                // task:Claim Detail?4567. ClaimExists builds the same S…K…K9 shape when searching.
                patterns.Add("(S[0-9]+K([0-9]+)K9)", "<a href=\"task:Claim Detail?$2\">S$2</a>");
            }

            _detail.Patterns = patterns;
        }

		#region Event handling

		private void Detail_Cancel(Object sender, EventArgs e)
		{
			this.Close();
		}

		private void Detail_Reviewed(Object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

                Int32 clearing = this._ClearinghouseReportId;

				// Answering No in the yes/no prompt leaves the task open and makes no broker call.
				if (this.ConfirmReview())
				{
					IBillBroker broker = BrokerFactory.GetBillBroker();
                    UpdateServiceResponse response = broker.ReviewClearinghouseResponse(clearing);

					if (!response.Success)
					{
						ExceptionHandler.HandleServiceResponseError(response, "", false);
					}
					else
					{
						this._result = true;
						this.Close();
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void Detail_Print(Object sender, EventArgs e)
		{
			try
			{
                // HTML content uses the viewer's own print preview. Plain text goes through the
                // printable report below.
                if (_detail.IsHtml)
                {
                    _detail.HtmlFileContents.PrintPreview();
                }
                else
                {
                    // Commits any pending edit on the bound row before values are read for
                    // printing.
                    _dataBM.EndCurrentEdit();

                    // With no printers installed, a validation message is shown and no dialog
                    // opens.
                    if (PrinterSettings.InstalledPrinters.Count < 1)
                    {
                        ExceptionHandler.HandleValidationError("No printers installed.");
                        return;
                    }

                    // Header values come from the first row of the view, not the current position.
                    // The FileReceiveDate cast needs a non-null DateTime in that row.
                    ClearinghouseTransmissionVerificationReport report = new ClearinghouseTransmissionVerificationReport(
                        _detail.FileContents,
                        Convert.ToString(_dataDV[0]["ClearinghouseResponseID"]),
                        Convert.ToString(_dataDV[0]["FileName"]),
                        ((DateTime)_dataDV[0]["FileReceiveDate"]).ToLongDateString());

                    PrintDialog dlg = new PrintDialog();
                    dlg.UseEXDialog = true;
                    dlg.Document = report;

                    Control owner = sender as Control;
                    // Defaults to Cancel, so nothing prints unless the dialog actually returns OK.
                    DialogResult result = DialogResult.Cancel;
                    if (owner != null)
                    {
                        // When the sender is a control, the dialog is shown through Invoke on that
                        // control's thread with the control as owner. The lambda stores the dialog
                        // result in the local variable.
                        owner.Invoke(new MethodInvoker(() => result = dlg.ShowDialog(owner)));
                    }
                    else
                    {
                        result = dlg.ShowDialog();
                    }

                    if (result == DialogResult.OK)
                    {
                        report.Print();
                    }
                }
			}
			catch (Exception ex)
			{
				// Every exception from either branch, including a preview failure, is reported
				// with this printer message.
				ExceptionHandler.HandleException("Sorry, the system could not reach your printer. Please contact your network administrator.", ex);
			}
		}

        private void Detail_SaveEra(Object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker broker = BrokerFactory.GetBillBroker();
                // The 835 text is fetched again from the broker rather than taken from the bound
                // contents. It is read from the "data" column of the first row in the
                // "PrefetchedFile" table. An unsuccessful response does nothing, with no message.
                QueryServiceResponse response = broker.GetClearinghouseResponse835Text(this._ClearinghouseReportId);

                if (response.Success)
                {
                    DataSet data = response.Data;
                    String fileText = (String)data.Tables["PrefetchedFile"].Rows[0]["data"];

                    SaveFileDialog fileDialog = new SaveFileDialog();
                    fileDialog.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
                    
                    if(fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // StreamWriter(path) creates the file or overwrites an existing one, using
                        // UTF-8 encoding.
                        TextWriter fileWriter = new StreamWriter(fileDialog.FileName);

                        try
                        {
                            fileWriter.Write(fileText);
                            fileWriter.Flush();
                        }
                        catch
                        {
                            // A write failure is rethrown with a message naming the file, and the
                            // outer catch reports it. The finally block below still closes the
                            // writer.
                            throw new Exception("failed to save " + fileDialog.FileName);
                        }
                        finally
                        {
                            fileWriter.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Searches the practice's encounters by the SpecificEncounterID domain with the ID
        /// followed by Z; for example, 1234 becomes "1234Z". Returns true only when the call
        /// succeeds and exactly one record is found.
        /// </summary>
        private Boolean EncounterExists(Int32 encounterID)
        {
            IEncounterBroker broker = BrokerFactory.GetEncounterBroker();

            SearchCriteria searchParams = new SearchCriteria();
			searchParams.Query = string.Format("{0}Z", encounterID);
			searchParams.QueryDomain = EncounterSearchQueryDomain.SpecificEncounterID.ToString();
			searchParams.MaxRecords = 1;

            QueryServiceResponse response = broker.GetEncounterSummary(this._practiceID, EncounterStatus.All, searchParams, "EncounterID", "ASC");
            if (!response.Success || response.TotalRecords != 1)
            {
                return false;
            }

            return true;
        }

        private Boolean ClaimExists(Int32 claimID)
        {
            IClaimBroker broker = BrokerFactory.GetClaimBroker();

            SearchCriteria searchParams = new SearchCriteria();
			// Example: claim 4567 is searched as "S1K4567K9". As with encounters, only a single
			// hit counts as existing.
			searchParams.Query = string.Format("S1K{0}K9", claimID);
			searchParams.QueryDomain = "ClaimID";
			searchParams.MaxRecords = 1;

			QueryServiceResponse response = broker.GetClaimSummary(_practiceID, "All", searchParams, string.Empty, string.Empty);
			if (!response.Success || response.TotalRecords != 1)
            {
				return false;
            }

			return true;
        }

		private Boolean PatientExists(Int32 patientID)
		{
			IPatientBroker broker = BrokerFactory.GetPatientBroker();

			SearchCriteria searchParams = new SearchCriteria();
			// Searches by plain numeric ID with exact matching, so 12 does not match 123.
			searchParams.Query = patientID.ToString();
			searchParams.QueryDomain = "PatientID";
			searchParams.MaxRecords = 1;
			searchParams.ExactMatch = true;

			QueryServiceResponse response = broker.GetPatientSummary(_practiceID, searchParams);
			if (!response.Success || response.TotalRecords != 1)
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// The guards run in order. Outside practice mode, or when the ID is below 1, nothing
        /// happens and nothing is shown. A missing encounter gets a notice. Otherwise the task
        /// switches to Encounter Detail in edit mode.
        /// </summary>
        private void Detail_ShowEncounter(Int32 encounterId)
        {
            if (!_practiceSpecific)
            {
                return;
            }

            if (encounterId < 1)
            {
                return;
            }

            if (!this.EncounterExists(encounterId))
            {
                _detail.Notify(Message_EncounterDoesNotExist, BaseDetailControl.ConfirmOptions.Ok);
                return;
            }

            TaskRequest request = new TaskRequest("Encounter Detail");
            GeneralParameters parameters = new GeneralParameters("EncounterCommand", EncounterCommand.Edit, true);
			parameters.Add("EncounterID", encounterId, true);
			request.Parameters = parameters;

            OnSwitchTo(request);
        }

        /// <summary>
        /// Follows the same guard order as Detail_ShowEncounter, but checks with ClaimExists and
        /// opens Claim Detail.
        /// </summary>
        private void Detail_ShowClaim(Int32 claimId)
        {
            if (!_practiceSpecific)
            {
                return;
            }

            if (claimId < 1)
            {
                return;
            }

            if (!this.ClaimExists(claimId))
            {
                _detail.Notify(Message_ClaimDoesNotExist, BaseDetailControl.ConfirmOptions.Ok);
                return;
            }

            TaskRequest request = new TaskRequest("Claim Detail");
            request.Parameters = new SimpleDetailParameters(claimId, true);

            this.OnSwitchTo(request);
        }

        /// <summary>
        /// Follows the same guard order, checks with PatientExists, and opens Patient Detail.
        /// </summary>
        private void Detail_ShowPatient(Int32 patientId)
        {
            if (!_practiceSpecific)
            {
                return;
            }

            if (patientId < 1)
            {
                return;
            }

            if (!this.PatientExists(patientId))
            {
                _detail.Notify(Message_PatientDoesNotExist, BaseDetailControl.ConfirmOptions.Ok);
                return;
            }

            TaskRequest request = new TaskRequest("Patient Detail");
            request.Parameters = new SimpleDetailParameters(patientId, true);

            this.OnSwitchTo(request);
        }

        private void Detail_UpdatePatientAddress(Object sender, EventArgs<PatientAddressDetail> e)
        {
            using (new CursorScope(Cursors.WaitCursor))
            {
			    IPatientBroker broker = BrokerFactory.GetPatientBroker();
                // Loads the full patient detail so the whole dataset can be sent back. Exactly one
                // response record is required; otherwise the patient is reported as missing.
                QueryServiceResponse detailResponse = broker.GetPatientDetail(e.Data.ID, this._practiceID);

                if (!detailResponse.Success || detailResponse.ResponseRecords != 1)
                {
                    _detail.Notify(Message_PatientDoesNotExist, BaseDetailControl.ConfirmOptions.Ok);
                    return;
                }
                else
                {
					var newAddress = e.Data.NewAddress;
                    
					DataTable patientTable = detailResponse.Data.Tables["PATIENT"];
					DataRow patient = patientTable.Rows[0];
					// Only the six address columns of the first PATIENT row are overwritten. The
					// rest of the fetched dataset goes back to the broker unchanged.
					patient["AddressLine1"] = newAddress.AddressLine1;
					patient["AddressLine2"] = newAddress.AddressLine2;
					patient["City"] = newAddress.City;
					patient["State"] = newAddress.State;
					patient["ZipCode"] = newAddress.ZipCode;
					patient["Country"] = newAddress.Country;
                    
					var updateResponse = broker.UpdatePatientDetail(detailResponse.Data, false);
                    if (updateResponse.Success)
                    {
                        _detail.Notify(Message_PatientUpdated, BaseDetailControl.ConfirmOptions.Information);
                    }
                    else
                    {
                        _detail.Notify(Message_PatientUpdateFailed, BaseDetailControl.ConfirmOptions.Ok);
                    }
                }
            }
		}

        private void Detail_UpdateAllPatientAddresses(Object sender, EventArgs<DataSet> e)
        {
            using (new CursorScope(Cursors.WaitCursor))
            {
			    IPatientBroker broker = BrokerFactory.GetPatientBroker();
                // The dataset built by the control goes to the broker as a single call. One
                // success or failure notice covers all patients in it.
                var response = broker.UpdatePatients(e.Data);

                if (response.Success)
                {
                    _detail.Notify(Message_AllPatientsUpdated, BaseDetailControl.ConfirmOptions.Information);
                }
                else
                {
                    _detail.Notify(Message_AllPatientsUpdateFailed, BaseDetailControl.ConfirmOptions.Ok);
                }
            }
        }

        /// <summary>
        /// Pressing Escape inside the HTML viewer closes the task, the same as Cancel.
        /// </summary>
        private void HtmlFileContents_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

		#endregion // Event handling

        private Boolean ConfirmReview()
		{
			// The prompt's caption is the active form's title, so an active form must exist when
			// this runs.
			DialogResult result = MessageBox.Show(Message_ReviewConfirm, Form.ActiveForm.Text, MessageBoxButtons.YesNo);
			if (DialogResult.Yes == result)
			{
				return true;
			}

			return false;
		}

        /// <summary>
        /// Loads the response detail, normalizes each row's file contents, and binds a view of the
        /// table to the control.
        /// </summary>
        private void BindData()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				IBillBroker broker = BrokerFactory.GetBillBroker();
                QueryServiceResponse response = broker.GetClearinghouseResponseDetail(this._ClearinghouseReportId);

				if (response.Success)
				{
					this._data = response.Data;

                    foreach (DataRow data in this._data.Tables[_ClearinghouseReportTable].Rows)
                    {
                        // Concatenating with "" turns a null or DBNull value into an empty string
                        // rather than failing.
                        String contents = "" + data["FileContents"];
                        
                        // Line feeds are converted only when the text has no CRLF anywhere. For
                        // example, "A\nB" becomes "A\r\nB", while text that already has any CRLF
                        // is left as it is.
                        if (contents.IndexOf("\r\n") == -1)
                        {
                            contents = contents.Replace("\n", "\r\n");
                        }
                        
                        contents = AppearanceManager.RebrandString(contents);
                        
                        // Writes the normalized text back into the dataset before the view is
                        // built, so the control only ever sees the converted contents.
                        data["FileContents"] = contents;
                    }
					
					this._dataDV = new DataView(this._data.Tables[_ClearinghouseReportTable]);

					_detail.Data = this._dataDV;
					// This binding manager is what Detail_Print and OnUnload use. It stays null if
					// this line is never reached.
					_dataBM = _detail.BindingManager;

					// The title is set only on success. After a failed load, the task stays open
					// with nothing bound.
					this.SetTitle("View Clearinghouse Report  (" + this._ClearinghouseReportId + ")");
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion // Methods
	}
}
