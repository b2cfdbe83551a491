/*
 * Fee entry state (empty, no user entry, user entry), and whether fees belong to an encounter or a
 * macro.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public enum FeeEntryState
    {
        Empty,
        NoUserEntry,
        UserEntry
    }

    public enum FeeEntryMode
    {
        Encounter,
        Macro
    }
}
