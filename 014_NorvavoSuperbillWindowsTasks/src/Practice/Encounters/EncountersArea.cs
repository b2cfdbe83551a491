/*
 * Registers the encounter task types and their menu and toolbar shortcuts, then builds each task
 * in StartTask by matching the request's full type name and records it as a running task. Lookup
 * data (procedures and macros, ICD-9 and ICD-10 diagnosis codes, modifiers, claim types and more)
 * is loaded on a background thread and merged into one DataSet. Detail and macro-detail tasks get
 * that same DataSet, so merges and the macro refresh lock it. Results from detail tasks are passed
 * on through OnUpdateEncounter to the open browser tasks, which unsubscribe when they unload. The
 * static diagnosis-code DataSet is shared by every area and locked while it is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
	{
		#region Nested type: EncounterOptions

		public partial class EncounterOptions
		{
			/// <summary>
			/// Provider and location identifiers start as DBNull.Value, a database null, rather
			/// than null or zero.
			/// </summary>
			object _schedulingProviderID = DBNull.Value;
			object _renderingProviderID = DBNull.Value;
			object _supervisingProviderID = DBNull.Value;
			object _serviceLocationID = DBNull.Value;
			object _serviceLocationTypeCode = DBNull.Value;
			/// <summary>
			/// Description display, eligibility and copay flags start true; the dashboard type
			/// starts at 1.
			/// </summary>
			bool _showProcedureDescription = true;
			bool _showDiagnosisDescription = true;
			bool _enableEligibilityInfoOnEncounter = true;
			bool _enableAutoEligibilityCheckOnEncounter = true;
			bool _autopopulateCopay = true;
			int _dashboardTypeID = 1;

			public bool ClaimTypeVisible
			{
				get { return _claimTypeVisible; }
				set { _claimTypeVisible = value; }
			}
			public int DefaultRevenueCodeID { get; set; }

			/// <summary>
			/// Copies each argument into its property. The names do not all match: claimTypeID is
			/// stored as DefaultClaimTypeID and defaultRevenueCode as DefaultRevenueCodeID.
			/// </summary>
			public EncounterOptions(object schedulingProviderID, object renderingProviderID, object supervisingProviderID, object serviceLocationID, object serviceLocationTypeCode, bool showProcedureDescription, bool showDiagnosisDescription, bool autopopulateCopay, int dashboardTypeID,
			                          int claimTypeID, bool claimTypeVisible, int defaultRevenueCode, string supervisingProviderDisplayName, bool eOCheckCodesOnApproval, bool enableEligibilityInfoOnEncounter, bool enableAutoEligibilityCheckOnEncounter, int eoTimeFormat, bool showOrphanDxCodes)
			{
				SchedulingProviderID = schedulingProviderID;
				RenderingProviderID = renderingProviderID;
				SupervisingProviderID = supervisingProviderID;
				SupervisingProviderDisplayName = supervisingProviderDisplayName;
				ServiceLocationID = serviceLocationID;
				ServiceLocationTypeCode = serviceLocationTypeCode;
				ShowProcedureDescription = showProcedureDescription;
				ShowDiagnosisDescription = showDiagnosisDescription;
				AutopopulateCopay = autopopulateCopay;
				DashboardTypeID = dashboardTypeID;
				DefaultClaimTypeID = claimTypeID;
				ClaimTypeVisible = claimTypeVisible;
				DefaultRevenueCodeID = defaultRevenueCode;
				EOCheckCodesOnApproval = eOCheckCodesOnApproval;
				EnableEligibilityInfoOnEncounter = enableEligibilityInfoOnEncounter;
				EnableAutoEligibilityCheckOnEncounter = enableAutoEligibilityCheckOnEncounter;
				EOTimeFormat = eoTimeFormat;
				ShowOrphanDxCodes = showOrphanDxCodes;
			}
		}

		#endregion
	}

	public class EncountersArea : AreaBase
	{
		#region Events
		/// <summary>
		/// Raised by UpdateEncounterHandler. Each browser task subscribes when StartTask creates it
		/// and unsubscribes in encounterBrowserTask_Unload.
		/// </summary>
		public event TaskResultHandler OnUpdateEncounter;
		#endregion

		#region Members
		/// <summary>
		/// Static flags, so one value is shared by every EncountersArea in the process.
		/// </summary>
		public static bool WorkersCompFeatureEnabled;
		public static bool WorkersCompEnhancements;
		public static bool PrimaryInsuranceInFindEncountersFeatureEnabled;
		/// <summary>
		/// The dictionaries are keyed by an int and are shared by all instances.
		/// </summary>
		public static Dictionary<int, bool> PatientEligibilityCheckFeatureEnabledPractices = new Dictionary<int, bool>();
		public static Dictionary<int, bool> AutomaticEligibilityCheckFeatureEnabledPractices = new Dictionary<int, bool>();
		public static Dictionary<int, bool> EligibilityTrackingFeatureEnabledPractices = new Dictionary<int, bool>();
		int _practiceId;
		/// <summary>
		/// Filled by MergeLookupData and refreshed by MergeProcedureMacros. The same instance is
		/// handed to detail and macro-detail tasks, so every change is made under a lock on it.
		/// </summary>
		internal DataSet _encounterLookupData = new DataSet("LookupData");
		/// <summary>
		/// Static, so it is built at most once per process while it holds ICD-10 rows.
		/// LoadLookupDataInBackground locks it while it checks it and fills it.
		/// </summary>
		public static DataSet Diagnosiscodes = new DataSet();
		/// <summary>
		/// Static counter of negative task ids. Each non-Edit detail launch takes the current value
		/// and then decrements it, so the first launch gets -2 and the next gets -3.
		/// </summary>
		static int _encounterDetailTaskId = -2;
		#endregion

		#region Constructor
		/// <summary>
		/// Lookup data is not loaded here; LoadLookupData has to be called separately.
		/// </summary>
		public EncountersArea(int practiceId)
		{
			_practiceId = practiceId;
			RegisterTask(typeof (EncounterBrowserTaskController));
			RegisterTask(typeof (EncounterSelectorTask));
			RegisterTask(typeof (EncounterDetailTaskController));
			RegisterTask(typeof (AuthorizationSelectorTask));
			RegisterTask(typeof (DiagnosisSelectorTask));
			RegisterTask(typeof (ICD10DiagnosisSelectorTask));
			RegisterTask(typeof (ModifierSelectorTask));
			RegisterTask(typeof (MobileEncounterBrowserTask));
			RegisterTask(typeof (MobileEncounterDetailTask));
			RegisterTask(typeof (Settings.ProcedureMacroBrowserTask));
			RegisterTask(typeof (Settings.ProcedureMacroDetailTask));
			RegisterTask(typeof (EncounterConvertCodeTask));
			RegisterTask(typeof (ProcedureSelectorTask));
			SetupShortcuts();
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Any type name not listed throws TypeLoadException. Every listed case assigns a task,
		/// which then gets a TaskDescription that is stored on the request and added to
		/// _runningTasks.
		/// </summary>
		protected override TaskDescription StartTask(TaskRequest request)
		{
			TaskDescription ret = null;
			GenericTaskController task = null;
			switch (request.Type.ToString())
			{

				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncounterBrowserTaskController":
					// Stays -1 when no DefaultTab is supplied. When the parameters are not
					// GeneralParameters, p is null and is passed on as null.
					int tab = -1;
					GeneralParameters p = request.Parameters as GeneralParameters;
					if (p != null && p.Parameters.ContainsKey("DefaultTab"))
					{
						tab = (int)p.Parameters["DefaultTab"];
					}
					EncounterBrowserTaskController encounterBrowserTask = new EncounterBrowserTaskController(_practiceId, tab, p);
					// Lets the browser refresh when any detail task reports a result.
					this.OnUpdateEncounter += encounterBrowserTask.Detail_Result;
					encounterBrowserTask.Unload += encounterBrowserTask_Unload;
					task = encounterBrowserTask;
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncounterSelectorTask":
					GeneralParameters generalParameters = null;
					// The check is on the exact type. A null or any other type, including a
					// subclass, is replaced by new parameters that hold only PracticeID.
					if (request.Parameters == null || request.Parameters.GetType() != typeof(GeneralParameters))
                    {
						generalParameters = new GeneralParameters();
						generalParameters.Add("PracticeID", this._practiceId);
                    }
					else
					{
						generalParameters = (GeneralParameters)request.Parameters;
					}
				
					task = new EncounterSelectorTask(generalParameters);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncounterDetailTaskController":
					// Detail requests have to carry GeneralParameters with an EncounterCommand
					// entry, because both are dereferenced directly.
					GeneralParameters detailGeneralParameters = request.Parameters as GeneralParameters;
                    if (!detailGeneralParameters.ContainsKey("PracticeID"))
                    {
						detailGeneralParameters.Add("PracticeID", _practiceId);
					}

					// Create and every other command except Edit get a fresh negative TaskId. Edit
					// requests keep the parameters they were given.
					if (detailGeneralParameters.Parameters["EncounterCommand"].ToString() != EncounterCommand.Edit.ToString())
						detailGeneralParameters.Add("TaskId", _encounterDetailTaskId--, true);
					
					EncounterDetailTaskController encounterDetailTask = new EncounterDetailTaskController(_encounterLookupData, detailGeneralParameters);
					encounterDetailTask.Result += UpdateEncounterHandler;

					task = encounterDetailTask;
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.AuthorizationSelectorTask":
					// The selector cases cast with "as" and then read members, so each request has
					// to carry the matching parameter type.
					InitialIntSelectorParameters parameters = request.Parameters as InitialIntSelectorParameters;
					task = new AuthorizationSelectorTask(this._practiceId, parameters.Initial, parameters.Topic, parameters.Id);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.DiagnosisSelectorTask":
					InitialStringSelectorParameters param = request.Parameters as InitialStringSelectorParameters;
					task = new DiagnosisSelectorTask(this._practiceId, param.Initial, param.Topic, param.Id);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.ICD10DiagnosisSelectorTask":
					task = new ICD10DiagnosisSelectorTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.ModifierSelectorTask":
					task = new ModifierSelectorTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.MobileEncounterBrowserTask":
					task = new MobileEncounterBrowserTask(_practiceId);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.MobileEncounterDetailTask":
					CommandParameters commandParameters = request.Parameters as CommandParameters;
					task = new MobileEncounterDetailTask(this._practiceId, commandParameters.CommandName, commandParameters.CommandArgument);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProcedureMacroBrowserTask":
					// The callback lets macro changes refresh the macro rows in the shared lookup
					// table.
					task = new Settings.ProcedureMacroBrowserTask(_practiceId,
						  new EventHandler(this.MergeProcedureMacros));
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProcedureMacroDetailTask":
					SimpleDetailParameters p1 = request.Parameters as SimpleDetailParameters;
					task = new Settings.ProcedureMacroDetailTask(_practiceId, p1.Id, p1.Edit, _encounterLookupData,
						  new EventHandler(this.MergeProcedureMacros));
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncounterConvertCodeTask":
					task = new EncounterConvertCodeTask(
                        (GeneralParameters)request.Parameters, this._practiceId);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.ProcedureSelectorTask":
					InitialStringSelectorParameters pr = request.Parameters as InitialStringSelectorParameters;
					// Uses the PracticeID from the parameters, not the area's own _practiceId.
					task = new ProcedureSelectorTask(pr.PracticeID, pr.Initial, pr.Topic, pr.Id);
					break;
				default:
					throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
			}
			if (task != null)
			{
				ret = GetTaskDescription(task, request);
				request.RunningTask = ret;
				_runningTasks.Add(ret);
			}
			return ret;
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Each entry's Tag holds the TaskRequest that its handler starts; the new and find entries
		/// are shown in both the menubar and the toolbar.
		/// </summary>
		void SetupShortcuts()
		{
			// 'new encounter' shortcut
			ShortcutEntry newEncounterShortcut = new ShortcutEntry(
				"&New Encounter...", new EventHandler(Event_StartTask), ShortcutEntry.UniversalHotkey("encounters-new"),
				new ShortcutLocation[] { new ShortcutLocation("menubar", "encounters", "encounters-new"), new ShortcutLocation("menubar", "encounters", "new"), new ShortcutLocation("toolbar", "encounters-new") }
				);

			TaskRequest newEncounterRequest = new TaskRequest("Encounter Detail");
			// The Create command makes StartTask give each new encounter its own negative TaskId.
			newEncounterRequest.Parameters = new GeneralParameters("EncounterCommand", EncounterCommand.Create, true);
			newEncounterShortcut.Tag = newEncounterRequest;
            newEncounterShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Encounter_New");

			// 'find encounter' shortcut)
			ShortcutEntry findEncounterShortcut = new ShortcutEntry(
				"&Find Encounter...", new EventHandler(Event_StartTask), ShortcutEntry.UniversalHotkey("encounters-find"),
				new ShortcutLocation[] { new ShortcutLocation("menubar", "encounters", "encounters-find"), new ShortcutLocation("menubar", "encounters", "find"), new ShortcutLocation("toolbar", "encounters-find") }
				);

			findEncounterShortcut.Tag = new TaskRequest("Encounter Browser");
            findEncounterShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Encounter_Review");

			// "Procedure Macros" shortcut for settings
			ShortcutEntry macrosShortcut = new ShortcutEntry(
				"Procedure &Macros", new EventHandler(this.Event_StartTask), Shortcut.None,
				new ShortcutLocation("menubar", "settings", "procedure-macros-find")
				);
			// The macros entry has no hotkey and is placed only in the settings menu.
			macrosShortcut.Tag = new TaskRequest("Procedure Macro Browser");

			RegisterShortcut(newEncounterShortcut);
			RegisterShortcut(findEncounterShortcut);
			RegisterShortcut(macrosShortcut);
		}
		/// <summary>
		/// The incoming args are dropped; subscribers always get fresh args with a
		/// ResultObject(true). The null check skips raising the event when no browser is
		/// subscribed.
		/// </summary>
		void UpdateEncounterHandler(object sender, ResultEventArgs args)
		{
			if (OnUpdateEncounter != null)
			{
				ResultObject result = new ResultObject(true);
				ResultEventArgs newArgs = new ResultEventArgs();
				newArgs.ResultObject = result;
				OnUpdateEncounter(this, newArgs);
			}
		}

		void encounterBrowserTask_Unload(object sender, EventArgs e)
		{
			// The sender has to be the browser task whose handler was added in StartTask.
			this.OnUpdateEncounter -= (sender as EncounterBrowserTaskController).Detail_Result;
		}

		#region Lookups
		/// <summary>
		/// Returns at once; the data arrives later. As a background thread it does not keep the
		/// process alive at exit.
		/// </summary>
		internal void LoadLookupData()
		{
			Thread loadDataThread = new Thread(LoadLookupDataInBackground);
			loadDataThread.IsBackground = true;
			loadDataThread.Name = "Lookup data loader";
			loadDataThread.Start();
		}

		/// <summary>
		/// Fetches each lookup, shapes the tables and merges them in order. The first exception
		/// goes to ExceptionHandler and skips the merges still to come; the control setup at the
		/// end runs either way.
		/// </summary>
		void LoadLookupDataInBackground()
		{
			FutureBrokerFactory futureFactory = new FutureBrokerFactory();

            IDoctorBroker doctorBroker = BrokerFactory.GetDoctorBroker(futureFactory);
            IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker(futureFactory);
            IServiceLocationBroker serviceLocationBroker = BrokerFactory.GetServiceLocationBroker(futureFactory);
			ILookupBroker lookupBroker = BrokerFactory.GetLookupBroker();
            IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker(futureFactory);
            IProcedureBroker procedureBroker = BrokerFactory.GetProcedureBroker();

			try
			{
				// Procedures and macros for this practice; the two zero arguments go to the broker
				// unchanged.
				QueryServiceResponse procedureResponse = lookupBroker.GetProcedureAndMacros(0, 0, _practiceId);

				bool bShowOrphanCodes = true;

				lock (Diagnosiscodes)
				{
                    // Tables[1] is the ICD-10 table added by an earlier run, so the codes are
                    // rebuilt only if it is absent or empty.
                    if (Diagnosiscodes.Tables.Count == 2 && Diagnosiscodes.Tables[1].Rows.Count > 0) 
					{
						bShowOrphanCodes = false;
					}

					if (bShowOrphanCodes)
					{
						DataTable diagnosisCodeTableICD9 = new DataTable();
						List<DiagnosisCode> diagnosisCodeLSICD9 = lookupBroker.GetAllICD9DiagnosisCodeDictionary(0).ICDDiagnosisCodes; 
						diagnosisCodeTableICD9.TableName = "DIAGNOSISCODEDICTIONARY";
						diagnosisCodeTableICD9.Columns.Add("DiagnosisCodedictionaryID", typeof(int));
						diagnosisCodeTableICD9.Columns.Add("DiagnosisCode", typeof(string));
						diagnosisCodeTableICD9.Columns.Add("DisplayMember", typeof(string));
						diagnosisCodeTableICD9.Columns.Add("DescriptionResolved", typeof(bool));
						diagnosisCodeTableICD9.Columns.Add("Active", typeof(bool));
						// DisplayMember starts as the bare code, and DescriptionResolved is false
						// for every row.
						diagnosisCodeLSICD9.ForEach(x => { diagnosisCodeTableICD9.Rows.Add(new object[] { x.DiagnosisDictionaryID, x.Code, x.Code, false, x.Active }); });


                        // The column order here differs from ICD-9: Active is third. The row
                        // arrays below follow this order.
                        DataTable diagnosisCodeTableICD10 = new DataTable();
						diagnosisCodeTableICD10.TableName = "ICD10DIAGNOSISCODEDICTIONARY";
						diagnosisCodeTableICD10.Columns.Add("DiagnosisCodedictionaryID", typeof(int));
						diagnosisCodeTableICD10.Columns.Add("DiagnosisCode", typeof(string));
                        diagnosisCodeTableICD10.Columns.Add("Active", typeof(bool));
						diagnosisCodeTableICD10.Columns.Add("DisplayMember", typeof(string));
						diagnosisCodeTableICD10.Columns.Add("DescriptionResolved", typeof(bool));
                        // Pages of 20000 are requested until a page comes back short. For 45000
                        // codes the pages are 20000, 20000 and 5000, and the loop stops after the
                        // third.
                        int requestIdSize = 20000;
                        int startIndex = 0;
                        int resultSize = 0;
                        List<DiagnosisCode> diagnosisCodeLSICD10 = new List<DiagnosisCode>();
                        do
                        {
                            diagnosisCodeLSICD10 = lookupBroker.GetAllICD10DiagnosisCodeDictionary(0, startIndex, requestIdSize).ICDDiagnosisCodes;
                            resultSize = diagnosisCodeLSICD10.Count;
                            // startIndex ends up as the largest DiagnosisDictionaryID seen in the
                            // page and is sent as the start of the next request.
                            startIndex = diagnosisCodeLSICD10[0].DiagnosisDictionaryID;
							diagnosisCodeLSICD10.ForEach(x =>
							{
								diagnosisCodeTableICD10.Rows.Add(new object[] { x.DiagnosisDictionaryID, x.Code, x.Active, x.Code, false });
								startIndex = startIndex < x.DiagnosisDictionaryID ? x.DiagnosisDictionaryID : startIndex;
							});
                        } while (resultSize == requestIdSize);

						// The tables are attached only after both lists are complete, still inside
						// the lock.
						Diagnosiscodes.Tables.Add(diagnosisCodeTableICD9);
						Diagnosiscodes.Tables.Add(diagnosisCodeTableICD10);
						Diagnosiscodes.DataSetName = "DIAGNOSISCODEDICTIONARY";
						// Marks all rows Unchanged before the set is merged into the lookup data.
						Diagnosiscodes.AcceptChanges();
					}
				}

                QueryServiceResponse modifierResponse = generalBroker.GetProcedureModifiers();
                QueryServiceResponse ediNotesResponse = generalBroker.GetEDIServiceNoteReferenceTypes();
                QueryServiceResponse tSvcResponse = generalBroker.GetTypesOfService();
                QueryServiceResponse claimResponse = encounterBroker.GetClaimTypes();

                QueryServiceResponse revenResponse = encounterBroker.GetRevenueCodes();
				QueryServiceResponse unitOfMeasureResponse = procedureBroker.GetUnitOfMeasure();
                // The first claim type gets a fixed caption and the third row is removed before
                // the merge, so the UI never sees the server's version.
                claimResponse.Data.Tables[0].Rows[0]["Caption"] = "Professional (CMS-1500)";
                claimResponse.Data.Tables[0].Rows.RemoveAt(2);

				QueryServiceResponse submitReasonResponse = encounterBroker.GetSubmitReasons();

				// Procedure rows get the same DisplayMember/DescriptionResolved pair as the
				// diagnosis tables, with DisplayMember set to ProcedureCode.
				procedureResponse.Data.Tables[0].Columns.Add("DisplayMember", typeof(string));
				procedureResponse.Data.Tables[0].Columns.Add("DescriptionResolved", typeof(bool));

				foreach (DataRow r in procedureResponse.Data.Tables[0].Rows)
                {
					r["DisplayMember"] = r["ProcedureCode"];
                    r["DescriptionResolved"] = false;
                }

				// This is the first merge into the empty lookup set, so the procedure table
				// becomes Tables[0]. MergeProcedureMacros relies on that index.
				MergeLookupData(procedureResponse.Data, "procedureAndMacrosResp");
				MergeLookupData(Diagnosiscodes, "Diagnosiscodes");
                MergeLookupData(modifierResponse.Data, "procedureModResp");
				MergeLookupData(ediNotesResponse.Data, "ediNotesResp");

                MergeLookupData(tSvcResponse.Data, "typesOfSvcResp");
				MergeLookupData(claimResponse.Data, "claimTypesResp");
				// Adds an empty Name column to the submit reasons before they are merged.
				submitReasonResponse.Data.Tables[0].Columns.Add("Name", typeof(string));

				MergeLookupData(submitReasonResponse.Data, "submitReasonsResp");
				MergeLookupData(revenResponse.Data, "revenuesCode");
				MergeLookupData(unitOfMeasureResponse.Data, "unitOfMeasure");
			}
			catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }

            //initialize dev express xtralayout control
            //initialize dev express grid control
            using (DevExpress.XtraLayout.LayoutControl layout = new DevExpress.XtraLayout.LayoutControl())
            {
                using (DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit())
                {
                    using (DevExpress.XtraGrid.GridControl layoutControl = new DevExpress.XtraGrid.GridControl())
                    {
                    }
                }
            }
		}

		/// <summary>
		/// A null response throws inside the try, and the catch wraps it. The caller then sees
		/// "name has an error", with the inner exception saying "name is null".
		/// </summary>
		void MergeLookupData(DataSet response, string name)
		{
			try
			{
				if(response == null)
					throw new Exception(name + " is null. PracticeID = " + _practiceId);
				// Locked because open tasks and MergeProcedureMacros use the same DataSet.
				lock (_encounterLookupData)
				{
					_encounterLookupData.Merge(response);
				}
			}
			catch (Exception e)
			{
				throw new Exception(name + " has an error. PracticeID = " + _practiceId, e);
			}
		}

		/// <summary>
		/// Removes every macro row from the procedure table, then inserts the currently active
		/// macros at the top in server order.
		/// </summary>
		void MergeProcedureMacros(object sender, EventArgs e)
		{
			lock (_encounterLookupData)
			{
				DataTable tbl = _encounterLookupData.Tables[0];
				int startingMacroPosition = 0;
				// Only current rows are selected, so rows already deleted are not removed again.
				DataRow[] macros = tbl.Select("IsMacro=True", "", DataViewRowState.CurrentRows);
				foreach (DataRow r in macros)
				{
					tbl.Rows.Remove(r);
				}

				IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

				QueryServiceResponse procedureResponse = encounterBroker.GetProcedureMacrosSummary(_practiceId, new SearchCriteria());

				DataTable procedureTable = procedureResponse.Data.Tables[0];
				procedureTable.BeginLoadData();
				foreach (DataRow r in procedureTable.Rows)
				{
					// Active comes back as text, so only rows whose value is "Yes" are kept.
					if (r["Active"].ToString() == "Yes")
					{
						DataRow newRow = tbl.NewRow();
						// The ID is negated, so macro 7 is stored as ProcedureCodeDictionaryID -7.
						newRow["ProcedureCodeDictionaryID"] = (-1) * ((int)r["ProcedureMacroID"]);
						newRow["IsMacro"] = true;
						newRow["ProcedureCode"] = r["Name"];
						newRow["DisplayMember"] = r["Name"];
						// startingMacroPosition climbs 0, 1, 2, which keeps the macros in server
						// order ahead of the procedures.
						tbl.Rows.InsertAt(newRow, startingMacroPosition++);
					}
				}
				procedureTable.EndLoadData();
			}
		}

		#endregion
		#endregion
	}
}
