namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    /// <summary>
    /// An entry of the task screens' lists: its id and its caption (the kind of record a task is
    /// about, or a filter of the task list).
    /// </summary>
    public class RecordType
    {
        public RecordType(int recordTypeId, string recordTypeCaption)
        {
            RecordTypeID = recordTypeId;
            RecordTypeCaption = recordTypeCaption;
        }

        public int RecordTypeID { get; private set; }

        public string RecordTypeCaption { get; private set; }
    }
}
