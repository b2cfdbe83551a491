/*
 * Event data holding one encounter ID, fixed by the constructor and read-only afterwards.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class EncounterRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor always overwrites this -1 default.
        /// </summary>
        private int _encounterID = -1;

        public EncounterRemovedEventArgs(int encounterID)
        {
            _encounterID = encounterID;
        }

        public int EncounterID
        {
            get { return _encounterID; }
        }
    }
}
