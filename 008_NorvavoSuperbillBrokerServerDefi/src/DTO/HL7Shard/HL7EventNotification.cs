/*
 * Carries HL7 event notifications built from DataTable rows, and a processing-log entry that
 * mirrors them. FromTable turns each row of a result table into an HL7EventNotification tagged
 * with the shard name passed in, and ToLogString renders the identifying fields as one line.
 * HL7ProcessingLogEntryDto repeats the notification's identifying fields and adds sent, accepted
 * and gave-up flags, start and end times, per-stage timings, the message text, any exception text
 * and a response as an XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.HL7Shard
{
    public class HL7EventNotification
    {
        public long EventNotificationID { get; set; }
        public int CustomerID { get; set; }
        public int PracticeID { get; set; }
        public int UserID { get; set; }
        public string MessageTypeCode { get; set; }
        public string EventTypeCode { get; set; }
        public string EventSource { get; set; }
        public string HL7PartnerApplicationName { get; set; }
        public string HL7PartnerFacilityName { get; set; }
        public string HL7NorvavoApplicationName { get; set; }
        public string HL7NorvavoFacilityName { get; set; }

        public string ReferenceID { get; set; }
        public bool Processed { get; set; }
        public bool Duplicate { get; set; }
        public bool GaveUp { get; set; }
        /// <summary>
        /// Filled from the PickupCount column, not a column of this name, and the byte type caps it
        /// at 255.
        /// </summary>
        public byte AttemptNumber { get; set; }
        public DateTime CreatedDateUtc { get; set; }
        public DateTime PickupDateUtc { get; set; }

        public string ContextData { get; set; }

        public string Shard { get; set; }

        /// <summary>
        /// An empty table yields an empty list, and capacity is preset to the row count so the list
        /// never has to grow. A missing column throws ArgumentException, Convert.ToByte throws
        /// OverflowException above 255, and the direct casts unbox, so a DBNull or a column of
        /// another numeric type, say Int64 for CustomerID, throws InvalidCastException.
        /// </summary>
        public static List<HL7EventNotification> FromTable(string shard, DataTable table)
        {
            List<HL7EventNotification> list = new List<HL7EventNotification>(table.Rows.Count);
            foreach (DataRow dr in table.Rows)
            {
                // Columns read with ToString turn DBNull into an empty string, while ReferenceID
                // uses a cast and so rejects DBNull; only ContextData is checked with IsNull and
                // becomes null, keeping a missing value apart from an empty one.
                list.Add(new HL7EventNotification()
                {
                    Shard = shard,
                    AttemptNumber = Convert.ToByte(dr["PickupCount"]),
                    CreatedDateUtc = (DateTime)dr["CreatedDateUtc"],
                    CustomerID = (int)dr["CustomerID"],
                    Duplicate = (bool)dr["Duplicate"],
                    EventNotificationID = (long)dr["EventNotificationID"],
                    EventSource = dr["EventSource"].ToString(),
                    EventTypeCode = dr["EventTypeCode"].ToString(),
                    GaveUp = (bool)dr["GaveUp"],
                    MessageTypeCode = dr["MessageTypeCode"].ToString(),
                    PickupDateUtc = (DateTime)dr["PickupDateUtc"],
                    PracticeID = (int)dr["PracticeID"],
                    Processed = (bool)dr["Processed"],
                    ReferenceID = (string)dr["ReferenceID"],
                    UserID = (int)dr["UserID"],
                    HL7PartnerApplicationName = dr["HL7PartnerApplicationName"].ToString(),
                    HL7PartnerFacilityName = dr["HL7PartnerFacilityName"].ToString(),
                    HL7NorvavoApplicationName = dr["HL7NorvavoApplicationName"].ToString(),
                    HL7NorvavoFacilityName = dr["HL7NorvavoFacilityName"].ToString(),
                    ContextData = dr.IsNull("ContextData") ? null : dr["ContextData"].ToString()
                });
            }

            return list;
        }

        /// <summary>
        /// Includes only the fields that identify the event and its partner; UserID, timestamps and
        /// ContextData are left out, and a null string shows as empty brackets.
        /// </summary>
        public string ToLogString()
        {
            return string.Format("EventNotificationID [{0}], " +
                "Shard [{1}], " +
                "CustomerID [{2}], " +
                "PracticeID [{3}], " +
                "EventTypeCode [{4}], " +
                "ReferenceID [{5}], " +
                "PartnerApp [{6}], " +
                "PartnerFac [{7}]",
                EventNotificationID,
                Shard,
                CustomerID,
                PracticeID,
                EventTypeCode,
                ReferenceID,
                HL7PartnerApplicationName,
                HL7PartnerFacilityName);
        }
    }

    public class HL7ProcessingLogEntryDto
    {
        public HL7ProcessingLogEntryDto()
        {
            // The chained assignment runs right to left, so all three timings start at -1, which
            // keeps a stage that was never timed apart from one that took 0 ms.
            MessageTransmissionElapsedMS = TotalElapsedMS = MessageGenerationElapsedMS = -1;
        }

        /// <summary>
        /// Nullable, so it stays null until a value is assigned, unlike EventNotificationID, which
        /// defaults to 0.
        /// </summary>
        public long? ProcessingLogID { get; set; }
        public long EventNotificationID { get; set; }
        public string ShardName { get; set; }

        public bool Sent { get; set; }
        public bool Accepted { get; set; }
        public bool GaveUp { get; set; }
        public byte AttemptNumber { get; set; }

        public int CustomerID { get; set; }
        public int PracticeID { get; set; }
        public int UserID { get; set; }
        public string MessageTypeCode { get; set; }
        public string EventTypeCode { get; set; }
        public string EventSource { get; set; }
        public string ContextData { get; set; }

        public string ReferenceID { get; set; }
        public string HL7PartnerApplicationName { get; set; }
        public string HL7PartnerFacilityName { get; set; }
        public string HL7NorvavoApplicationName { get; set; }
        public string HL7NorvavoFacilityName { get; set; }

        public DateTime StartTimeUtc { get; set; }
        public DateTime EndTimeUtc { get; set; }

        public int MessageGenerationElapsedMS { get; set; }
        public int MessageTransmissionElapsedMS { get; set; }
        public int TotalElapsedMS { get; set; }

        public string Message { get; set; }
        public string Exception { get; set; }
        public XmlDocument ResponseData { get; set; }
    }
}
