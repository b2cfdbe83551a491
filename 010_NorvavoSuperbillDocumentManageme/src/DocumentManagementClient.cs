using System;
using System.Runtime.Remoting.Messaging;
using System.Drawing.Imaging;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client.Enumeration;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
    /// <summary>
    /// Delegate for event to process transfer complete.
    /// </summary>
    public delegate void UploadCompleteEventHandler(object sender, UploadCompleteEventArgs e);

    /// <summary>
    /// Delegate for event to process download complete.
    /// </summary>
    public delegate void DownloadCompleteEventHandler(object sender, DownloadCompleteEventArgs e);

    /// <summary>
    /// Delegate for event to process transfer progress.
    /// </summary>
    public delegate void TransferProgressEventHandler(object sender, TransferProgressEventArgs e);

    /// <summary>
    /// Enumeration to identify file request type.
    /// </summary>
    public enum FileRequestInfoType
    {
        /// <summary>
        /// Indicates that it is a download request.
        /// </summary>
        Download,
        /// <summary>
        /// Indicates that it is an upload request.
        /// </summary>
        Upload,
        /// <summary>
        /// Indicates that it is a metadata request.
        /// </summary>
        Metadata
    };
}
