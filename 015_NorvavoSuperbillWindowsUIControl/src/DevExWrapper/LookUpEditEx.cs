using DevExpress.XtraEditors;

namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
    /// <summary>
    /// Lookup editor registered under RepositoryItemLookUpEditEx.CustomEditName, so it keeps its
    /// settings in a RepositoryItemLookUpEditEx.
    /// </summary>
    public class LookUpEditEx : LookUpEdit
    {
        // Registration must happen before the first editor asks for its settings by name.
        static LookUpEditEx() { RepositoryItemLookUpEditEx.RegisterLookUpEditEx(); }

        public override string EditorTypeName
        {
            get { return RepositoryItemLookUpEditEx.CustomEditName; }
        }

        public new RepositoryItemLookUpEditEx Properties
        {
            get { return (RepositoryItemLookUpEditEx)base.Properties; }
        }
    }
}
