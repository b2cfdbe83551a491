using System;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Rcm
{
    /// <summary>
    /// The practice's revenue cycle work list (RcmTask, "rcm-task"), for the practice the area is
    /// opened with.
    /// </summary>
    public class RcmArea : AreaBase
    {
        private readonly int _practiceId;

        public RcmArea(int practiceId)
        {
            _practiceId = practiceId;
            RegisterTask(typeof(RcmTask));
        }

        protected override TaskDescription StartTask(TaskRequest request)
        {
            if (request.Type != typeof(RcmTask))
                throw new TypeLoadException("Could not find or launch task type " + request.Type);

            TaskDescription description = GetTaskDescription(new RcmTask(_practiceId), request);
            request.RunningTask = description;
            _runningTasks.Add(description);
            return description;
        }
    }
}
