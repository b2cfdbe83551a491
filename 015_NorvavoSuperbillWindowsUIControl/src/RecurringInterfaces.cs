/*
 * Declares a download-progress contract with two long counters, and two enums whose alias members
 * reuse earlier values, so aliases compare equal to them.
 */
namespace Norvavo.Superbill.Windows.UI.Controls
{
    public interface IDownloadProgress
    {
        long ContentLength { get; }
        long ProgressLength { get; }        
    }

    public enum RecurringSelectionType
    {
        Occurrence,
        Series,
        /// <summary>The action does not concern a series.</summary>
        None,
        /// <summary>
        /// SingleInSeries equals Occurrence (0) and AllInSeries equals Series (1); None keeps 2.
        /// </summary>
        SingleInSeries = Occurrence,
        AllInSeries = Series
    }

    public enum RecurringItemStyle
    {
        Delete,
        Open,
        Modify,
        /// <summary>
        /// Open is 1 and Modify is 2, so Edit and Resize are the same value.
        /// </summary>
        Appointment = Open,
        Edit = Modify,
        Resize = Modify
    }
}
