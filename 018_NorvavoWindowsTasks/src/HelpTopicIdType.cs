namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// The HelpTopicIdType enumerator (not used in Norvavo.Windows.Tasks assembly).
    /// </summary>
    public enum HelpTopicIdType
    {
        /// <summary>
        /// New panel.
        /// </summary>
        New,

        /// <summary>
        /// Edit panel.
        /// </summary>
        Edit,

        /// <summary>
        /// No help button.
        /// </summary>
        None,

        // The names the tasks give the New and Edit panels.
        NewItem = New,
        Add = New,
        Insert = New,
        EditItem = Edit,

        // Other kinds of topic the tasks name; they count as neither New nor Edit.
        Appointments, Area, CodeId, Context, ContextSensitive, Detail, Docked, ElectronicClaims, Form, Index, MDI, Manual,
        Memo, Online, Sales, ShortcutId, TableOfContents, Task, Topic, TopicWithinBook, VersionNumber, Web, WebId
    }
}
