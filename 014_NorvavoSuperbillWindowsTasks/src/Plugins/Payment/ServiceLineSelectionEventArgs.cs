/*
 * Event data holding payment, patient, encounter and claim IDs together with an event type. All of
 * these values are set once in the constructor and exposed only through read-only properties.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class ServiceLineSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// Because this is a flags enum, values can be combined bitwise. None is zero, meaning no
        /// bit is set, and Remove is the single bit 1.
        /// </summary>
        [Flags]
        public enum EventTypeEnum
        {
            None = 0,
            Remove = 1
        }

        private EventTypeEnum _eventType;
        /// <summary>
        /// The constructor always replaces these -1 defaults with its arguments.
        /// </summary>
        private int _paymentID = -1;
        private int _patientID = -1;
        private int _encounterID = -1;
        private int _claimID = -1;

        public ServiceLineSelectionEventArgs(int paymentID, int patientID, int encounterID, int claimID, EventTypeEnum eventType)
        {
            _paymentID = paymentID;
            _patientID = patientID;
            _encounterID = encounterID;
            _claimID = claimID;
            _eventType = eventType;
        }

        public int PaymentID
        {
            get { return _paymentID; }
        }
        public int PatientID
        {
            get { return _patientID; }
        }
        public int EncounterID
        {
            get { return _encounterID; }
        }
        public int ClaimID
        {
            get { return _claimID; }
        }

        public EventTypeEnum EventType
        {
            get { return _eventType; }
        }
    }
}
