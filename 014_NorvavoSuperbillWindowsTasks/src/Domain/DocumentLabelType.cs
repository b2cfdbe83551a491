/*
 * Column names for document label types and a loader that returns them as a view from the general
 * broker.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Exceptions;

    /// <summary>
    /// Summary description for DocumentLabelType.
    /// </summary>
    public class DocumentLabelType
    {
        public const string DocumentLabelTypeID = "DocumentLabelTypeID";
        public const string Name = "Name";

        /// <summary>
        /// Returns the default view of the DOCUMENTLABELTYPES table. It returns null after
        /// ExceptionHandler runs, either on a failed response or on an exception, and the cursor is
        /// restored in finally.
        /// </summary>
        public static DataView GetDocumentLabelTypes()
        {
            DataView returnValue = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = broker.GetDocumentLabelTypes();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
                else
                {
                    // A response without this table throws here, and the catch block turns that
                    // into a null result.
                    returnValue = response.Data.Tables["DOCUMENTLABELTYPES"].DefaultView;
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
