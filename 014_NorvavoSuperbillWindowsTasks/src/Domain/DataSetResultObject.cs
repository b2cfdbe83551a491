/*
 * Result object that pairs a success flag with a DataSet.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    using System.Data;
    using Norvavo.Windows.Tasks;

    /// <summary>
    /// Summary description for DataSetResultObject.
    /// </summary>
    public class DataSetResultObject : ResultObject
    {
        /// <summary>
        /// Assigned in the constructor and replaceable through the property. It may be null.
        /// </summary>
        protected DataSet _data = null;

        public DataSet DataSet
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }

        public DataSetResultObject(bool success, DataSet data) : base(success)
        {
            this._data = data;
        }
    }
}
