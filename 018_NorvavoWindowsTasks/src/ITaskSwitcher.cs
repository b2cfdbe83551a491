namespace Norvavo.Windows.Tasks
{
	/// <summary>
	/// ITaskSwitcher interface
	/// </summary>
	public interface ITaskSwitcher
	{
        /// <summary>
        /// Raised to switch to a task.
        /// </summary>
		event TaskSwitchHandler SwitchTo;
	}
}
