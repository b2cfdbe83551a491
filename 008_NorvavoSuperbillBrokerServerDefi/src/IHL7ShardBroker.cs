/*
 * Pulls HL7 event notifications from a named shard in batches, marks them processed by long IDs on
 * that shard, and writes processing log entries. Its log call returns a long ID.
 */
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition.DTO.HL7Shard;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IHL7ShardBroker
    {
        /// <summary>
        /// hl7PartnerName defaults to null, so callers may omit the partner filter.
        /// </summary>
        GenericResponse<IList<HL7EventNotification>> GetEventNotificationBatchFromShard(string shard, int batchSize, string hl7PartnerName = null);
        UpdateServiceResponse MarkEventNotificationsAsProcessed(string shard, List<long> eventNotificationIds);
        GenericResponse<long> CreateProcessingLogEntry(HL7ProcessingLogEntryDto logEntry);
    }
}
