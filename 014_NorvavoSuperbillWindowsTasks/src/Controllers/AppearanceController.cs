namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Choices the home screens hand to the tasks they open.
    /// </summary>
    public static class AppearanceController
    {
        /// <summary>The due-date choice the task browser opens with (its "Due" list's values).</summary>
        public enum TaskDropDownState
        {
            OnlyOverdue = 1,
            Today = 2,
            Today_Overdue = 6
        }
    }
}
