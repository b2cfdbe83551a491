using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// A shortcut was used: where from (e.g. "practice-home"), the task it starts and the practice.
    /// </summary>
    public class ShortcutEntryEventArgs : EventArgs
    {
        private readonly string _invokedFrom;
        private readonly string _taskName;
        private readonly int _practiceId;

        public ShortcutEntryEventArgs(string invokedFrom, string taskName, int practiceId)
        {
            _invokedFrom = invokedFrom;
            _taskName = taskName;
            _practiceId = practiceId;
        }

        public string InvokedFrom
        {
            get { return _invokedFrom; }
        }

        public string TaskName
        {
            get { return _taskName; }
        }

        public int PracticeId
        {
            get { return _practiceId; }
        }
    }
}
