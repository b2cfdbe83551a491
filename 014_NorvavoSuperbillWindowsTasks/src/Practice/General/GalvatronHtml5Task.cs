/*
 * Hosts an HTML5 browser plugin in a panel for one practice and turns special page links into
 * desktop task launches. Subclasses call InitBrowser before the task loads, because OnLoadTask
 * attaches the plugin it creates. Navigations to "task:" URLs, optionally prefixed "unsafe:", are
 * marshalled to the UI thread, where the URL path picks the task and its query supplies
 * identifiers. "mailto:" links go to the shell. An Encounter Selector request blocks this task
 * until its result handler passes the chosen encounters back to the page through a script call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General {
	public abstract class GalvatronHtml5Task : GenericTaskController, IDisposable {
		protected readonly int _practiceId;
		private readonly Panel _panel;

		protected GalvatronHtml5Plugin _detail;

    	protected GalvatronHtml5Task(int practiceId) {
			_practiceId = practiceId;

			_control = _panel = new Panel();
			_panel.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Must run before OnLoadTask, Navigate or ExecuteScript, since all of them use _detail
		/// without a null check.
		/// </summary>
		protected void InitBrowser(string url, bool showDevTools = false) {
			_detail = new GalvatronHtml5Plugin(_practiceId, url, showDevTools);
			_detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
			_detail.Browser.BeforeBrowse += Browser_BeforeBrowse;
		}

		protected virtual bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect) {
			// Because && binds tighter than ||, this matches any URL starting with "task:", or one
			// starting with "unsafe:" that contains "task:" anywhere. For example,
			// "unsafe:task:Document?dmsDocumentId=5" becomes "task:Document?dmsDocumentId=5".
			if (request.Url.StartsWith("unsafe:") && request.Url.Contains("task:") || request.Url.StartsWith("task:")) {
				var uriString = request.Url;
				if (uriString.StartsWith("unsafe:")) {
					uriString = uriString.Substring("unsafe:".Length);
				}

				var uri = new Uri(uriString);
				try
				{
					// Flow is suppressed only around the synchronous Invoke and restored in
					// finally, so the flag is reset even if the launch throws.
					System.Threading.ExecutionContext.SuppressFlow();
					try {
						Control.Invoke(new MethodInvoker(() => { LaunchTaskFromUri(uri); }));
					} finally {
						System.Threading.ExecutionContext.RestoreFlow();
					}
				}
				catch (Exception)
				{
					//do not show error to user
				}

				// Returns true for every task link, even one whose launch threw, because
				// exceptions from Invoke surface here and are swallowed.
				return true;
			}

            if (request.Url.StartsWith("mailto:"))
			{
                try
                {
                    System.Diagnostics.Process.Start(request.Url);
                }
                catch
                {
                }
                return true;
            }

			return false;
		}

		private void LaunchTaskFromUri(Uri uri) {
			// The URL path after the scheme is the task name. uri.Query keeps its leading '?',
			// which is why Substring(1) comes before parsing.
			var taskName = uri.LocalPath;
			var task = new TaskRequest(taskName);
			if (!string.IsNullOrEmpty(uri.Query)) {
			    var @params = System.Web.HttpUtility.ParseQueryString(uri.Query.Substring(1));
                if (taskName == "Patient Detail") {
			        // A missing or malformed patientGuid throws here. The exception propagates
			        // back through Invoke and is swallowed by Browser_BeforeBrowse.
			        var patientGuid = new Guid(@params["patientGuid"]);
                    var parameters = new Hashtable();
                    parameters.Add("PatientGuid", patientGuid);
					task.Parameters = new ComplexDetailParameters(patientGuid.GetHashCode(), true, parameters);
					task.RequestMode = RequestMode.SwitchTo;
                }
                else if (taskName == "Encounter Detail") {
					var parameters = new GeneralParameters();
			        parameters.Add("EncounterGuid", new Guid(@params["encounterGuid"]));
			        parameters.Add("EncounterCommand", EncounterCommand.Edit);

					task.Parameters = parameters;
					task.RequestMode = RequestMode.SwitchTo;
				}
			    else if (taskName == "Document") {
			        var dmsDocumentId = Convert.ToInt32(@params["dmsDocumentId"]);
			        var pageNumber = 0;
			        // pageNumber is optional and stays 0 when it is absent.
			        if (@params["pageNumber"] != null) {
			            pageNumber = Convert.ToInt32(@params["pageNumber"]);
			        }

					// Replaces the request built from the task name with the one from the builder.
					task = OpenDocumentTaskRequestBuilder.BuildDocumentOpenTaskRequest(_practiceId, dmsDocumentId, pageNumber);
					task.RequestMode = RequestMode.None;
			    }
			}
			else if (taskName == "Encounter Selector") {
				task.TaskName = "Encounter Selector";
				task.RequestMode = RequestMode.Request;

				task.ResultHandler = FindEncounter_Result;

				var parameters = new GeneralParameters();
				parameters.Add("PracticeID", _practiceId);
				parameters.Add("MultiSelect", true);

				task.Parameters = parameters;

				if (! Blocked) {
					BlockReason = "Please close the Encounter Selector window first";
					BlockTask = task.RunningTask;
				}
			} 

			// Only a Request-mode task that OnSwitchTo accepts blocks this task.
			// FindEncounter_Result clears the block.
			if (OnSwitchTo(task) && task.RequestMode == RequestMode.Request) {
				Blocked = true;
				BlockTask = task.RunningTask;
			}
		}

		/// <summary>
		/// Switches synchronously, invoking on the UI thread only when called from another thread.
		/// </summary>
		protected void LoadTask(TaskRequest task) {
			var method = new MethodInvoker(() => { Section.SwitchTo(task); });
			if (Control.InvokeRequired) {
				System.Threading.ExecutionContext.SuppressFlow();
				try {
					Control.Invoke(method);
				} finally {
					System.Threading.ExecutionContext.RestoreFlow();
				}
			} else {
				method();
			}
		}

		private void FindEncounter_Result(object sender, ResultEventArgs args) {
			Blocked = false;

			var result = (GenericResultObject<IList<Guid>>)args.ResultObject;
			// Two selected GUIDs yield "['g1','g2']". On failure the string stays empty, so the
			// script becomes "encountersSelected();".
			var selectedEncountersListGuidStringBuilder = "";
			if (result.Success) {
				var selectedEncounters = result.Data;
				var selectedEncountersListGuid = new string[selectedEncounters.Count];
				
				for (int i = 0; i < selectedEncounters.Count; i++) {
                    selectedEncountersListGuid[i] = string.Format("'{0}'", selectedEncounters[i]);
				}

                selectedEncountersListGuidStringBuilder = string.Format("[{0}]", string.Join(",", selectedEncountersListGuid));
			}

            string script = string.Format("encountersSelected({0});",selectedEncountersListGuidStringBuilder);

			_detail.Browser.ExecuteScript(script);
		}

    	public override void OnLoadTask() {
            AttachPluginControl(_panel, _detail);
        }

        protected void Navigate(string url) {
			_detail.Navigate(url);
		}

        protected void ExecuteScript(string script) {
            _detail.ExecuteScript(script);
        }

	    /// <summary>
	    /// Unlike LoadTask, this uses BeginInvoke off the UI thread, so it returns before
	    /// OnSwitchTo runs.
	    /// </summary>
	    protected void StartTask(TaskRequest request) {
			var method = new MethodInvoker(() => {  
                OnSwitchTo(request);
            });
            if (Control.InvokeRequired) {
                System.Threading.ExecutionContext.SuppressFlow();
                Control.BeginInvoke(method);
                System.Threading.ExecutionContext.RestoreFlow();
			} else {
				method();
			}
		}

        /// <summary>
        /// Detaches the plugin before the base unload runs.
        /// </summary>
        protected override void OnUnload() {
            DetachPluginControl(_detail);
            base.OnUnload();
        }

		#region Destructor

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// From the finalizer, disposing is false and nothing is released.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
                _panel?.Dispose();
			    if (_detail != null)
			    {
			        _detail.Dispose();
			        // Clearing the field makes a second Dispose skip the plugin.
			        _detail = null;
			    }
            }
		}

        ~GalvatronHtml5Task() {
			Dispose(false);
		}

		#endregion Destructor
	}
}
