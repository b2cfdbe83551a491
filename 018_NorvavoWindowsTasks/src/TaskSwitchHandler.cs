namespace Norvavo.Windows.Tasks
{
	/// <summary>
	/// Delegate used by the ITaskSwitcher interface
	/// </summary>
	/// <param name="request">The request for the task to switch to.</param>
	public delegate bool TaskSwitchHandler(TaskRequest request);
}
