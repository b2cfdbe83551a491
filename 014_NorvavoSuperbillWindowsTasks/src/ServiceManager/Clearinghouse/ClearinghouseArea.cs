/*
 * Registers the six clearinghouse task types with AreaBase and builds a controller when one of
 * them is requested. StartTask matches the request's full type name against each task class and
 * constructs that controller. For the payer and connection detail tasks, it passes Id and Edit
 * from the request's SimpleDetailParameters. The new task becomes a TaskDescription that is stored
 * on the request and added to _runningTasks; a type with no case throws TypeLoadException.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse
{
	public class ClearinghouseArea : AreaBase
	{
		public ClearinghouseArea()
		{
			// Clearinghouse tasks
			RegisterTask(typeof(ClearinghousePayerBrowserTask));
			RegisterTask(typeof(ClearinghouseConnectionBrowserTask));
			RegisterTask(typeof(ClearinghouseConnectionDetailTask));
			RegisterTask(typeof(ClearinghousePayerDetailTask));
			RegisterTask(typeof(ClearinghouseConnectionSelectorTask));
			RegisterTask(typeof(ClearinghouseHomeTask));
			SetupShortcuts();
		}

		protected override TaskDescription StartTask(TaskRequest request)
		{
			TaskDescription td = null;
			GenericTaskController task = null;

			// Clearinghouse Tasks
			switch (request.Type.ToString())
			{
				// Cases compare full type name strings, so renaming or moving a task class without
				// changing its string here sends it to the TypeLoadException branch.
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.ClearinghouseHomeTask":
					task = new ClearinghouseHomeTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.ClearinghousePayerBrowserTask":
					task = new ClearinghousePayerBrowserTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.ClearinghousePayerDetailTask":
					// Requires SimpleDetailParameters; any other parameter type leaves
					// payerParameters null and the next line throws NullReferenceException.
					SimpleDetailParameters payerParameters = request.Parameters as SimpleDetailParameters;
					task = new ClearinghousePayerDetailTask(payerParameters.Id, payerParameters.Edit);
					break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.ClearinghouseConnectionBrowserTask":
					task = new ClearinghouseConnectionBrowserTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.ClearinghouseConnectionDetailTask":
					SimpleDetailParameters connectionParameters = request.Parameters as SimpleDetailParameters;
					task = new ClearinghouseConnectionDetailTask(connectionParameters.Id, connectionParameters.Edit);
					break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.ClearinghouseConnectionSelectorTask":
					task = new ClearinghouseConnectionSelectorTask();
					break;
			}
			if (task != null)
			{
				td = GetTaskDescription(task, request);
				request.RunningTask = td;
				_runningTasks.Add(td);
			}
			else
				throw new System.TypeLoadException("Could not find or launch task type " + request.Type.ToString());
			return td;
		}

		private void SetupShortcuts()
		{
		}
	}
}
