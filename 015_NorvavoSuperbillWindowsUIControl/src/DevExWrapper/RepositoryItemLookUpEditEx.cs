/*
 * Registers a lookup editor variant under its own name in the DevExpress editor registry, so that
 * LookUpEditEx can be created from this repository item. The static constructor runs the
 * registration when the type is first used. EditorTypeName returns the same name, which links the
 * item to that registration.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
    [UserRepositoryItem("RegisterLookUpEditEx")]
    public class RepositoryItemLookUpEditEx : RepositoryItemLookUpEdit
    {
        public const string CustomEditName = "LookUpEditEx";
        static RepositoryItemLookUpEditEx() { RegisterLookUpEditEx(); }

        public RepositoryItemLookUpEditEx(): base() { }

        public static void RegisterLookUpEditEx()
        {
            // Pairs the editor type and item type with the standard lookup view info, painter,
            // image index and accessibility object.
            EditorClassInfo info = new EditorClassInfo(CustomEditName, typeof(LookUpEditEx), 
                typeof(RepositoryItemLookUpEditEx), typeof(DevExpress.XtraEditors.ViewInfo.LookUpEditViewInfo), 
                new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true,
                EditImageIndexes.LookUpEdit, typeof(DevExpress.Accessibility.PopupEditAccessible));

            EditorRegistrationInfo.Default.Editors.Add(info);
        }

        public override string EditorTypeName
        {
            get
            {
                return CustomEditName;
            }
        }
    }
}
