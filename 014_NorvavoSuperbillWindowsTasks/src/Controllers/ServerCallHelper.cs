using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Runs a broker call under the wait cursor and reports a refused answer or a failure to the
    /// user, as the detail tasks do around each call: the caller gets the data, or null when the
    /// call did not succeed.
    /// </summary>
    public static class ServerCallHelper
    {
        /// <summary>The records the query answers, or null.</summary>
        public static DataSet GetQueryData(QueryServiceResponseDelegate call)
        {
            QueryServiceResponse response = Run(() => call());
            return response == null ? null : response.Data;
        }

        /// <summary>The blank records (schema and defaults) a Create...Detail call answers, or null.</summary>
        public static DataSet GetCreateData(CreateServiceResponseDelegate call)
        {
            CreateServiceResponse response = Run(() => call());
            return response == null ? null : response.BlankData;
        }

        /// <summary>Sends the update; on success hands its answer to successAction.</summary>
        public static void SendUpdateData(UpdateServiceResponseDelegate call, UpdateActionDelegate successAction)
        {
            UpdateServiceResponse response = Run(() => call());
            if (response != null && successAction != null)
                successAction(response);
        }

        private static T Run<T>(Func<T> call) where T : ServiceResponse
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                T response = call();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                return response;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return null;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
