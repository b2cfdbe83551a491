using System.Collections.Generic;

namespace Norvavo.Windows.Tasks
{
	/// <summary>
	/// Task Manager interface.
	/// </summary>
	public interface ITaskManager
	{
		/// <summary>
		/// Gets list of actively loaded tasks.
		/// </summary>
		List<TaskDescription> TaskList { get; }

		/// <summary>
		/// Gets the current task.
		/// </summary>
		TaskDescription CurrentTask { get; }

		/// <summary>
		/// Swaps the task to the requested task.  This can open a new task or swap to an
		/// existing one.
		/// </summary>
		/// <param name="request">The requested destination.</param>
		void SwitchTo(TaskRequest request);

		/// <summary>
		/// This event is invoked when the list of open tasks changes.
		/// </summary>
		event System.EventHandler Updated;
	}
}
