using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace Norvavo.Windows.Tasks
{
	/// <summary>
	/// The task manager keeps a list of all open tasks.
	/// </summary>
	public class TaskManager : ITaskManager
	{
		/// <summary>
		/// An updated event is fired when the list of open tasks change.
		/// </summary>
		public event EventHandler Updated;
		//task used to limit the number of times the information message can appear on the desktop
		private int _maxTaskInfoMsgCount = 0;

        private const string MSG_MAXIMUM_TASKS_INFO = "You currently have {0} windows open.  In order to keep the system functioning properly, please close \nat least one window from the Open Windows list on the navigation pane before you continue.";
        private const string MSG_EXCEED_MAXIMUM_TASKS = "Sorry, you cannot open more than {0} windows at the same time.  Please close at least \none window from the Open Windows list on the navigation pane in order to continue.";
        private const string MSG_MAXIMUM_USER_OBJECTS = @"Sorry, you currently have too many windows open.  Please close at least one window from the Open Windows list on the navigation pane in order to continue.";

		//task used with updates to change the currently selected task
		private TaskDescription _currentTask;
		
		List<string> _tasks = new List<string>();
		List<GenericAreaController> _areas = new List<GenericAreaController>();
		Dictionary<string, GenericAreaController> _taskAreas = new Dictionary<string, GenericAreaController>();
		Dictionary<GenericAreaController, List<string>> _areaTasks = new Dictionary<GenericAreaController, List<string>>();

		List<TaskDescription> _runningTasks = new List<TaskDescription>();
		Dictionary<TaskDescription, TaskRequest> _runningTaskRequests = new Dictionary<TaskDescription, TaskRequest>();

		int _maximumTasks = 30;

		int _maximumUserObjects = 9500;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TaskManager()
		{

		}

		/// <summary>
		/// Maximum number of tasks.
		/// </summary>
		public int MaximumTasks
		{
			get { return _maximumTasks ; }
			set { _maximumTasks = value ; }
		}

		/// <summary>
		/// Registers or signs up an area for this tasks manager.
		/// </summary>
		/// <param name="area"></param>
		public void RegisterArea(GenericAreaController area)
		{
			if (_areas.Contains(area))
			{
				throw new ApplicationException("The task manager already knows about area " + area.GetType().FullName);
			}

			_areas.Add(area);

			List<string> handledTasks = new List<string>(area.HandledTasks.Length);

			foreach (string taskName in area.HandledTasks)
			{				
				handledTasks.Add(taskName);
				// Duplicate names across areas are all added to _tasks. Only the first area
				// registered for a name is kept in _taskAreas, so later areas never receive that
				// name.
				_tasks.Add(taskName);
				
				// The first registration of a task name wins.
				if (_taskAreas.ContainsKey(taskName) == false)
				{
					_taskAreas.Add(taskName, area);
				}
			}

			_areaTasks.Add(area, handledTasks);

			//register to recieve switch events
			area.SwitchTo += new TaskSwitchHandler(Area_SwitchTo);
			//register to recieve unload events
			area.Unload += new EventHandler(Area_UnloadTask);
		}

		/// <summary>
		/// Unregisters or removes an area from this task manager.
		/// </summary>
		/// <param name="area"></param>
		public void UnregisterArea(GenericAreaController area)
		{
			if (_areas.Contains(area))
			{
				_areas.Remove(area);

				if (_areaTasks.ContainsKey(area))
				{
					List<string> area_tasknames = _areaTasks[area];

					foreach (string taskname in area_tasknames)
					{
						// List.Remove removes only the first occurrence, so a duplicate name added
						// by another area stays in _tasks.
						if (_tasks.Contains(taskname)) { _tasks.Remove(taskname); }
						// Removes the name even when another area registered it first, so that
						// task name becomes unroutable.
						if (_taskAreas.ContainsKey(taskname)) { _taskAreas.Remove(taskname); }
					}
				}

				_areaTasks.Remove(area);

				area.SwitchTo -= new TaskSwitchHandler(Area_SwitchTo);
				area.Unload -= new EventHandler(Area_UnloadTask);
			}
		}

		/// <summary>
		/// Removes all areas from the task manager
		/// </summary>
		public void UnregisterAllAreas()
		{
			// Iterates over a copy because UnregisterArea removes items from _areas during the
			// loop.
			List<GenericAreaController> areas_to_remove = new List<GenericAreaController>(_areas);

			foreach (GenericAreaController area in areas_to_remove)
			{
				UnregisterArea(area);
			}

		}

		/// <summary>
		/// Gets list of actively loaded tasks.
		/// </summary>
		public List<TaskDescription> TaskList
		{
			// Returns the live list, not a copy. Index 0 is always the most recently started or
			// swapped-to task.
			get	{ return _runningTasks; }
		}

		//gets and sets the current task.  
		/// <summary>
		/// Gets and sets the current task
		/// </summary>
		public TaskDescription CurrentTask
		{
			get{ return _currentTask; }
			set{ _currentTask = value; }
		}

		/// <summary>
		/// Either swaps to an existing task, or loads a new one if criteria met.
		/// Fires OnUpdate at end of successful routine.
		/// </summary>
		/// <param name="request">The request to start the task.</param>
		public void SwitchTo(TaskRequest request)
		{
			StartTask(request);
		}

		/// <summary>
		/// OnUpdate - used when a change in the _runningTasks collection
		/// takes place to notify the explorer bar to refresh the task list window
		/// Fire OnUpdate event
		/// </summary>
		private void OnUpdated()
		{
			if (Updated != null)
			{
				Updated(this, null);
			}
		}

		/// <summary>
		/// Checks to see if a task is already running.  If found, attaches a reference to TaskRequest (_request).
		/// If not found, clears the reference of TaskRequest (_request).
		/// </summary>
		/// <returns>Returns true of the task is already running.</returns>
		private bool TaskAlreadyRunning(TaskRequest request)
		{
			try
			{
				//search for any tasks that match the request
				foreach (TaskDescription task in _runningTasks)
				{
					if (task.Name == request.TaskName)
					{
						//we found a task now see if it has matching parameters
						string existingTaskHash = task.Parameters == null ? "" : task.Parameters.UniqueHash();
						string requestedTaskHash = request.Parameters == null ? "" : request.Parameters.UniqueHash();
						// Only the first running task with the same name and hash is reused.
						if (existingTaskHash == requestedTaskHash)
						{
							//attach the task to the taskrequest
							request.RunningTask = task;											
							return true;
						}
					}
				}

				//there are no tasks that match the task request so clear the reference
				request.RunningTask = null;
			}
			catch (NullReferenceException)
			{
				string requestName = request != null ? request.TaskName : "{null}";
				string requestMode = request != null ? Enum.GetName(typeof(RequestMode), request.RequestMode) : "{null}";
				bool requestIsNull = ( request == null ? true : false ) ;

				// Rethrows with the request name and mode so the failing request can be
				// identified. The original stack trace is not kept.
				throw new NullReferenceException(string.Format("The task request ({0}) caused a NullReferenceException. RequestMode: {1}, Null Req: {2}", requestName, requestMode, requestIsNull));
			}

			return false;
		}

		/// <summary>
		/// Starts a new task.  
		/// Fires OnUpdate at end of successful routine.
		/// </summary>
		/// <param name="request">The request to start the task.</param>
		private bool StartTask(TaskRequest request)
		{
			//first find the controller for the requested task
			GenericAreaController areaController;
			_taskAreas.TryGetValue(request.TaskName, out areaController);

			//now pass to check to see if we already have the requested task
			if (TaskAlreadyRunning(request))
			{
				//task is already loaded, swap to existing task and pass parameters
				this.SwapTo(request.RunningTask, request.Parameters);

				//allow the controller to load any task-specific requirements
				//this also acts as the controllers ok to finish loading request once
				//it has switched to the existing task
				areaController.LoadExistingTask(request);
				return false;
			}
			else
			{
				//check the number of tasks
				if (_tasks.Contains(request.TaskName) && _taskAreas.ContainsKey(request.TaskName))
				{
					// Refuses the request when it would exceed the limit. With the default of 30,
					// opening a 31st task is refused, and the warning shows the limit itself.
					if (_runningTasks.Count + 1 > _maximumTasks)
					{
                        MessageBox.Show(string.Format(MSG_EXCEED_MAXIMUM_TASKS, _maximumTasks), Form.ActiveForm != null ? Form.ActiveForm.Text : "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
					else if (_runningTasks.Count + 1 > _maximumTasks - 2)
					{
						//if we havent displayed a message display a message
						if (_maxTaskInfoMsgCount < 1)
						{
                            // The counter keeps this message from appearing again on each open
                            // until the count drops back below the warning band.
                            MessageBox.Show(string.Format(MSG_MAXIMUM_TASKS_INFO, _runningTasks.Count), Form.ActiveForm != null ? Form.ActiveForm.Text : "", MessageBoxButtons.OK, MessageBoxIcon.Information);
							_maxTaskInfoMsgCount++;
						}
					}
					else
					{
						//clear out current count
						_maxTaskInfoMsgCount = 0;
					}

					// Counts this process's USER handles, which is separate from the task count. A
					// request can pass the task limit and still be refused here.
					uint userObjects = GetUserObjects();
					// The cast makes this an unsigned comparison against the count returned by
					// GetGuiResources. It is refused only when strictly more than 9500 objects are
					// in use.
					if ((uint)_maximumUserObjects < userObjects)
					{
                        MessageBox.Show(MSG_MAXIMUM_USER_OBJECTS, Form.ActiveForm != null ? Form.ActiveForm.Text : "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
					}

					//task is not already loaded so tell the controller to init it.
					TaskDescription newTask = areaController.LoadTask(request);

					//if the controller returns the new task make it the current one
					if (newTask != null)
					{
						// A null task from the controller leaves the running list unchanged, and
						// the method returns false.
						_currentTask = newTask;
					
						//add the task to the top of the already open list
						_runningTasks.Insert(0, _currentTask);

						//add a reference so we can remove the running task when unloaded event called
						_runningTaskRequests.Add(_currentTask, request);

						OnUpdated();
					}

					// Returns true only when the controller loaded a new task. Swapping to an
					// existing task, a task that did not open, and any refusal, return false.
					return newTask != null;
				}
			}

			// Reached when the task name is not in both _tasks and _taskAreas.
			return false;
		}

		[Flags]
		private enum GuiResourcesFlag : uint
		{
			GR_GDIOBJECTS = 0,   //Count of GDI objects
			GR_USEROBJECTS = 1, //Count of USER objects
			GR_GDIOBJECTS_PEAK = 2, //Peak count of GDI objects
			GR_USEROBJECTS_PEAK = 4 //Peak count of USER objects
		}

		[DllImport("user32.dll")]
		private static extern uint GetGuiResources(IntPtr hProcess, GuiResourcesFlag uiFlag);

		public static uint GetUserObjects()
		{
			// Outside Windows (Mono) user32 has no GetGuiResources; the count is then taken as 0.
			try
			{
				return GetGuiResources(Process.GetCurrentProcess().Handle, GuiResourcesFlag.GR_USEROBJECTS);
			}
			catch (EntryPointNotFoundException) { return 0; }
			catch (DllNotFoundException) { return 0; }
		}

		/// <summary>
		/// Since the task area can't know the specifics of the task needing to be swapped to,
		/// this method serves as a pass-through which verifies what to do with the task request.
		/// </summary>
		/// <param name="request">The task request.</param>
		/// <returns>Returns true if successful, other wise false.</returns>
		private bool Area_SwitchTo(TaskRequest request)
		{
			// Swap mode trusts request.RunningTask. SwapTo throws if that task is no longer
			// running.
			if (request.RequestMode == RequestMode.Swap)
			{
				SwapTo(request.RunningTask, request.Parameters);
				return true;
			}
			else
			{
				return StartTask(request);
			}

		}

		/// <summary>
		/// Handles the unload event from a task area.
		/// </summary>
		/// <param name="oldTask">The unloading task.</param>
		/// <param name="e">null</param>
		void Area_UnloadTask(object oldTask, EventArgs e)
		{
			TaskDescription task = oldTask as TaskDescription;

			//remove the old index from the list of running tasks
			_runningTasks.Remove(task);

            //set the running task to null
            _runningTaskRequests[task].RunningTask = null;

            //remove the reference from the running task request list
            _runningTaskRequests.Remove(task);

			if (_runningTasks.Count > 0)
			{
				// After an unload, the most recent remaining task becomes current.
				_currentTask = _runningTasks[0];
			}
			else
			{
				_currentTask = null;
			}

			OnUpdated();
		}

		/// <summary>
		/// This method switches to a running task.  It activates the
		/// task with the parameters.  Then it FIRES the task manager's Updated event
		/// </summary>
		/// <param name="task">The running task to switch to.</param>
		/// <param name="parameters">The parameters object.</param>
		public void SwapTo(TaskDescription task, ParametersObject parameters)
		{
			try
			{
				//check to see if the task is actually running
				if (!_runningTasks.Contains(task))
				{
					// Only tasks already in the running list can be swapped to.
					throw new ApplicationException(string.Format("The task requested ({0}) is not currently running!", task.Name));
				}

				//the selected task is now the top of the list
				_runningTasks.Remove(task);
				// Moves the task to the front so the list stays most-recent-first.
				_runningTasks.Insert(0, task);

				//now set the current task to this requested task
				_currentTask = task;

				//now notify the current task that it's been switched to
				//and send its parameters
				task.Task.Activate(parameters);

				OnUpdated();
			}
			catch (NullReferenceException)
			{
				string taskName = task != null ? task.Name : "{null}" ;
				string taskType = task != null ? task.Type.ToString() : "{null}";
				bool nulltask = false;

				if(task == null || task.Task == null)
				{
					nulltask = true;
				}

				// Wraps the exception with the task name and type. The NullReferenceException
				// becomes an ApplicationException.
				throw new ApplicationException(string.Format("The task requested ({0}) caused a NullReferenceException. Type: {1}, Null Task: {2}", taskName, taskType, nulltask));
			}
		}
	}
}
