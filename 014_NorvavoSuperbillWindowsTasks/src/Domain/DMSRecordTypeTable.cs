/*
 * Column names for document record types, plus a loader that fetches those types from the general
 * broker as a data view.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for DMSRecordTypeTable.
    /// </summary>
    public class DMSRecordTypeTable
    {
        public const string RecordTypeID = "RecordTypeID";
        public const string TableName = "TableName";
        public const string Name = "Name";
        public const string Description = "Description";
        public const string SortOrder = "SortOrder";
        public const string Visible = "Visible";

        /// <summary>
        /// Asks the broker for record types and returns the default view of the DMSRECORDTYPES
        /// table. It returns null if the call reports failure or throws, after passing the problem
        /// to ExceptionHandler.
        /// </summary>
        public static System.Data.DataView GetDMSRecordTypes()
        {
            System.Data.DataView returnValue = null;

            try
            {
                // Shows the wait cursor during the broker round trip, and the finally block
                // restores it.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                Norvavo.Superbill.BrokerServer.Definition.IGeneralBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetGeneralBroker();
                Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = broker.GetDMSRecordTypes();
                if (!response.Success)
                {
                    Norvavo.Superbill.Windows.Tasks.ExceptionHandler.HandleServiceResponseError(response);
                }
                else
                {
                    // Expects a table named DMSRECORDTYPES in the response. If that table is
                    // absent, the catch block handles the resulting exception and the method
                    // returns null.
                    returnValue = response.Data.Tables["DMSRECORDTYPES"].DefaultView;
                }
            }
            catch (System.Exception exception)
            {
                Norvavo.Superbill.Windows.Tasks.ExceptionHandler.HandleException(exception);
            }
            finally
            {
                // Runs on every path, so the cursor never stays as the wait cursor.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            return returnValue;
        }
    }
}
