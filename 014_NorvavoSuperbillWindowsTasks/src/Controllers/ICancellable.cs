/*
 * Contract for an object carrying a settable cancelled flag.
 */
namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public interface ICancellable
    {
        bool Cancelled { get; set; }
    }
}
