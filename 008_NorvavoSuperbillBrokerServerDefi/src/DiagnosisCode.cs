/*
 * Serializable diagnosis code entry made of a dictionary id, the code text and an active flag,
 * each a plain property over a private field.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    [Serializable]
    public class DiagnosisCode
    {
        /// <summary>
        /// Until the setters run, an instance has an id of 0, a null code and an inactive flag.
        /// </summary>
        private int _diagnosisDictionaryID = 0;

        private string _diagnosisCode;

        private bool _active = false;

        public int DiagnosisDictionaryID
        {
            get
            {
                return _diagnosisDictionaryID;
            }

            set
            {
                _diagnosisDictionaryID = value;
            }
        }

        public string Code
        {
            get
            {
                return _diagnosisCode;
            }

            set
            {
                _diagnosisCode = value;
            }
        }

        public bool Active
        {
            get
            {
                return _active;
            }

            set
            {
                _active = value;
            }
        }
    }
}
