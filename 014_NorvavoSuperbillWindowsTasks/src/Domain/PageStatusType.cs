/*
 * Column names for page status types, plus a loader that fetches them from the general broker as a
 * data view. The Active constant names the page status given to a new page, taken from the
 * PageStatusTypes enumeration.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for PageStatusType.
    /// </summary>
    public class PageStatusType
    {
        public const string PageStatusTypeID = "PageStatusTypeID";
        public const string Name = "Name";
        public const string Description = "Description";
        public const string SortOrder = "SortOrder";

        /// <summary>
        /// The status of a new document's page (PageStatusTypes.Normal).
        /// </summary>
        public const PageStatusTypes Active = PageStatusTypes.Normal;

        /// <summary>
        /// Returns the default view of the PAGESTATUSTYPES table, or null after ExceptionHandler
        /// has handled a failed response or an exception. The wait cursor is shown during the call
        /// and reset in finally.
        /// </summary>
        public static System.Data.DataView GetPageStatusTypes()
        {
            System.Data.DataView returnValue = null;

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                Norvavo.Superbill.BrokerServer.Definition.IGeneralBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetGeneralBroker();
                Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = broker.GetPageStatusTypes();
                if (!response.Success)
                {
                    Norvavo.Superbill.Windows.Tasks.ExceptionHandler.HandleServiceResponseError(response);
                }
                else
                {
                    // If the response lacks this table, the lookup throws and the catch block
                    // makes the result null.
                    returnValue = response.Data.Tables["PAGESTATUSTYPES"].DefaultView;
                }
            }
            catch (System.Exception exception)
            {
                Norvavo.Superbill.Windows.Tasks.ExceptionHandler.HandleException(exception);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            // Callers must check for null, because every error path falls through to this line
            // without a value.
            return returnValue;
        }

    }
}
