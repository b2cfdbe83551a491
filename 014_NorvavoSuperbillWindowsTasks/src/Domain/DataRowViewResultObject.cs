/*
 * Result object that carries a success flag from ResultObject together with a single DataRowView.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    using System.Data;
    using Norvavo.Windows.Tasks;

    /// <summary>
    /// Summary description for DataRowViewResultObject.
    /// </summary>
    public class DataRowViewResultObject : ResultObject
    {
        /// <summary>
        /// Set by the constructor and replaceable through the property. It may be null.
        /// </summary>
        protected DataRowView _rowView = null;

        public DataRowView DataRowView
        {
            get
            {
                return this._rowView;
            }
            set
            {
                this._rowView = value;
            }
        }

        public DataRowViewResultObject(bool success, DataRowView data) : base(success)
        {
            this._rowView = data;
        }
    }
}
