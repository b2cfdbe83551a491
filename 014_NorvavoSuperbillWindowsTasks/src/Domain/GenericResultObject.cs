/*
 * Result object that carries a typed value of any type along with a success flag.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    using Norvavo.Windows.Tasks;

    /// <summary>
    /// Summary description for GenericResultObject.
    /// </summary>
    public class GenericResultObject<T> : ResultObject
    {
        public T Data { get; set; }

        /// <summary>
        /// A convenience constructor that always sets success to true. Use the two-argument form to
        /// report a failure.
        /// </summary>
        public GenericResultObject(T data) : base(true)
        {
            Data = data;
        }
        public GenericResultObject(bool success, T data) : base(success)
        {
            Data = data;
        }
    }
}
