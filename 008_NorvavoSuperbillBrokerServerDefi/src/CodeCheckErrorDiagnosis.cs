/*
 * Mutable, serializable record of one code-check failure: the user, customer and practice ids, the
 * time, the IsKMBCustomer flag, and the collected error messages. Every property is a plain get
 * and set over its backing field, with no validation.
 */
using System;
using System.Collections;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    [Serializable]
    public class CodeCheckErrorDiagnosis
    {
        int userId;

        ArrayList errorMessage;

        int customerId;

        int practiceId;

        DateTime time;

        bool isKMBCustomer;

        /// <summary>
        /// ErrorMessage starts as an empty list so callers can add to it directly. The setter can
        /// still replace it with another list, or with null.
        /// </summary>
        public CodeCheckErrorDiagnosis ()
        {
            errorMessage = new ArrayList();
        }

        public int UserId
        {
            get
            {
                return userId;
            }

            set
            {
                userId = value;
            }
        }

        public bool IsKMBCustomer
        {
            get
            {
                return isKMBCustomer;
            }

            set
            {
                isKMBCustomer = value;
            }
        }

        public ArrayList ErrorMessage
        {
            get
            {
                return errorMessage;
            }

            set
            {
                errorMessage = value;
            }
        }

        public int CustomerId
        {
            get
            {
                return customerId;
            }

            set
            {
                customerId = value;
            }
        }

        public int PracticeId
        {
            get
            {
                return practiceId;
            }

            set
            {
                practiceId = value;
            }
        }

        /// <summary>
        /// Time stays DateTime.MinValue until it is set, because no clock value is filled in
        /// automatically.
        /// </summary>
        public DateTime Time
        {
            get
            {
                return time;
            }

            set
            {
                time = value;
            }
        }
    }
}
