/*
 * Table names for a document detail DataSet, plus a loader that fetches that DataSet from the DMS
 * broker for one document ID.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Exceptions;

    /// <summary>
    /// Summary description for DocumentDetailRecord.
    /// </summary>
    public class DocumentDetailRecord
    {
        /// <summary>
        /// Table names that callers use to pick parts out of the DataSet returned by
        /// GetDocumentDetail.
        /// </summary>
        public const string DocumentTableName = "Document";
        public const string DocumentToRecordAssociationTableName = "DocumentToRecordAssociation";
        public const string DocumentFileInfoTableName = "DocumentFileInfo";
        public const string DocumentMaxSizeTableName = "DocumentMaxSize";

        /// <summary>
        /// Returns the broker's whole DataSet for the given document ID, or null when the response
        /// reports failure or an exception is thrown. In both cases ExceptionHandler deals with the
        /// error, and the wait cursor is reset in finally.
        /// </summary>
        public static DataSet GetDocumentDetail(Int32 dmsDocumentID)
        {
            DataSet returnValue = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IDMSBroker broker = BrokerFactory.GetDMSBroker();
                QueryServiceResponse response = broker.GetDocumentDetail(dmsDocumentID);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
                else
                {
                    // Returns the whole DataSet rather than one table, unlike the other loaders.
                    returnValue = response.Data;
                }
            }
            catch (Exception exception)
            {
                 ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return returnValue;
        }
    }
}
