/*
 * Area for the general admin section that registers and starts only AdminHomeTask, adding each
 * started instance to the area's running task list.
 */
using System;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.General
{
    public class GeneralArea : AreaBase
    {
        public GeneralArea()
            : base()
        {
            RegisterTask(typeof(AdminHomeTask));
        }
        protected override TaskDescription StartTask(TaskRequest request)
        {
            // task to launch vs. area task
            TaskDescription td = null;

            // defined tasks
            GenericTaskController gtc = null;

            if (typeof(AdminHomeTask) == request.Type)
            {
                // Activator uses the parameterless constructor, which AdminHomeTask has.
                gtc = Activator.CreateInstance(request.Type) as AdminHomeTask;
            }
            else
            {
                // Any other requested type fails here, so adding a task to this area needs its own
                // branch besides the RegisterTask call.
                throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
            }

            // create a task description
            td = GetTaskDescription(gtc, request);

            // track the running task
            request.RunningTask = td;
            _runningTasks.Add(td);

            // return the task
            return td;
        }
    }
}
