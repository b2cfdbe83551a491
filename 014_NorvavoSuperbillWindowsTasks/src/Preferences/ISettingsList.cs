/*
 * Contract for a settings list that exposes a read-write Type string.
 */
namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    public interface ISettingsList
    {
        string Type { get; set; }
    }
}
