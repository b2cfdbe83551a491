/*
 * Declares GenericFormControl as a GenericControl subclass adding no members.
 */
namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class GenericFormControl : GenericControl
    {
    }
}
