/*
 * Result object that pairs a success flag with a Hashtable.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    using System.Collections;
    using Norvavo.Windows.Tasks;

    /// <summary>
    /// Summary description for HashtableResultObject.
    /// </summary>
    public class HashtableResultObject : ResultObject
    {
        /// <summary>
        /// Set in the constructor and replaceable through the property. It may be null.
        /// </summary>
        protected Hashtable _hashtable = null;

        public Hashtable Hashtable
        {
            get
            {
                return this._hashtable;
            }
            set
            {
                this._hashtable = value;
            }
        }

        public HashtableResultObject(bool success, Hashtable hashtable) : base(success)
        {
            this._hashtable = hashtable;
        }
    }
}
