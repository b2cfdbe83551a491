namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Keys that any task's GeneralParameters may carry.</summary>
	public static class TaskParameters
	{
		/// <summary>A title that replaces the task's own.</summary>
		public const string TaskTitle = "TaskTitle";
	}
}
