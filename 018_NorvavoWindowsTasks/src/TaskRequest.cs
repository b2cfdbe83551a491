using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Task request class.
    /// </summary>
    public class TaskRequest
    {
        private string _taskName = "";
        private TaskDescription _task;
        private TaskDescription _sourceTask;
        private GenericTaskController _sourceTaskController;
        private ParametersObject _parameters;
        private Type _type;
        private TaskResultHandler _resultHandler;
        /// <summary>
        /// New requests default to Start. Only an explicit Swap causes Area_SwitchTo to skip the
        /// task limits.
        /// </summary>
        private RequestMode _mode = RequestMode.Start;

        public TaskRequest() { }

        public TaskRequest(string taskName)
        {
            _taskName = taskName;
        }

        public TaskRequest(string taskName, ParametersObject parameters)
        {
            _taskName = taskName;
            _parameters = parameters;
        }

        public TaskDescription RunningTask
        {
            get { return _task; }
            set { _task = value; }
        }

        /// <summary>
        /// SourceTask used with request to show the task whose object initiated the request
        /// Not currently used for anything.
        /// </summary>
        public TaskDescription SourceTask
        {
            get { return _sourceTask; }
            set { _sourceTask = value; }
        }

        /// <summary>
        /// Controller of the task that initiated the request; unblocked when a blocked request returns its result.
        /// </summary>
        public GenericTaskController SourceTaskController
        {
            get { return _sourceTaskController; }
            set { _sourceTaskController = value; }
        }

        /// <summary>
        /// Name of the task being requested.
        /// </summary>
        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }

        /// <summary>
        /// Parameter object containing the parameter.
        /// </summary>
        public ParametersObject Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// The type of the tasks area controller.
        /// </summary>
        public Type Type
        {
            get { return _type; }
            set { _type = value; }
        }

		/// <summary>
		/// Optional result handler that is called when the task returns a result.
		/// </summary>
		public TaskResultHandler ResultHandler
		{
			get { return _resultHandler; }
			set
			{
                if (RequestMode == RequestMode.StartBlocked)
                {
					// In StartBlocked mode, the caller's handler runs first and then the source
					// controller is unblocked. RequestMode must be set before ResultHandler,
					// because the mode is checked only at assignment.
					_resultHandler = (o, e) =>
					{
						value(o, e);
						// This requires SourceTaskController to be set before the result is
						// delivered. The controller is read when the handler runs, not when it is
						// assigned.
						_sourceTaskController.Blocked = false;
					};
                }
                else
                {
                    // Other modes store the handler unchanged, so setting the mode to StartBlocked
                    // later does not add the unblocking step.
                    _resultHandler = value;
                }

			}
		}

        public RequestMode RequestMode
        {
            get { return _mode; }
            set { _mode = value; }
        }
    }
}
