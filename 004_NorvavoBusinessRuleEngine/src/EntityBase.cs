/*
 * Common base for rule steps. It holds the RuleRuntime passed in at construction, keeps a step's
 * captured exception for RuleRuntime.ProcessException to report, and writes each message to both
 * the RuleLog text log and the binary log as a Note.
 */
using System;

namespace Norvavo.BusinessRule.Engine
{
    public abstract class EntityBase
    {
        #region members

        protected RuleRuntime _runtime;
        protected Exception _error = null;

        #endregion

        #region code

        protected EntityBase(RuleRuntime runtime)
        {
            _runtime = runtime;
            return;
        }

        public Exception Exception
        {
            get
            {
                return _error;
            }
            protected set
            {
                // A null assignment is ignored, so once an error is stored it can be replaced but
                // never cleared.
                if (null != value)
                {
                    _error = value;
                }
            }
        }

        public void Log(string topic, string message)
        {
            RuleLog.AppendLog(topic, message);
            RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Note, message);
            return;
        }
        public void Log(string message)
        {
            Log("Rule", message);
            return;
        }


        #endregion

        #region properties

        protected RuleRuntime Runtime
        {
            get
            {
                return _runtime;
            }
        }

        #endregion
    }
}
