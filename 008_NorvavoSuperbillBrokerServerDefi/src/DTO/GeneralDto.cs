/*
 * Abstract serializable base for DTOs with two read-only timestamps. TimeGenerated is taken from
 * local DateTime.Now at construction, and TimeDataLastCrunched stays DateTime.MinValue unless a
 * derived class assigns it.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public abstract class GeneralDto
    {
        protected DateTime _timeDataLastCrunched;
        protected DateTime _timeGenerated = DateTime.Now;

        protected GeneralDto()
        {
        }

        public DateTime TimeGenerated
        {
            get { return _timeGenerated; }
        }

        public DateTime TimeDataLastCrunched
        {
            get { return _timeDataLastCrunched; }
        }
    }
}
