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
    }
}
