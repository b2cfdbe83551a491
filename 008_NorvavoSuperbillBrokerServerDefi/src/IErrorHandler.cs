/*
 * Accepts failures either as an Exception object or as a description-and-detail string pair.
 */
#region Using

using System;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IErrorHandler
    {
        void HandleException(Exception ex);
        void HandleError(string errorDescription, string errorDetail);
    }
}
