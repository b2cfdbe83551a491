// Stand-in for DevExpress.XtraEditors.Registrator: the list of editor kinds by name, from which an
// editor takes the settings type registered under its EditorTypeName.
using System;
using System.Collections.ObjectModel;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Registrator
{
    public enum EditImageIndexes
    {
        TextEdit,
        ButtonEdit,
        LookUpEdit
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName)
        {
        }
    }

    public class EditorClassInfo
    {
        private readonly string _name;
        private readonly Type _propertiesType;

        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType,
            ButtonEditPainter painter, bool designTimeVisible, EditImageIndexes imageIndex, Type accessibleType)
        {
            // Only the name and settings type are kept in this stub; the DevExpress
            // EditorClassInfo also keeps the editor type, view info type, painter and the other
            // arguments.
            _name = name;
            _propertiesType = propertiesType;
        }

        public string Name
        {
            get { return _name; }
        }

        public Type PropertiesType
        {
            get { return _propertiesType; }
        }
    }

    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
        /// <summary>
        /// The last info added under a name wins, so registering a name again replaces it.
        /// </summary>
        public EditorClassInfo this[string name]
        {
            get
            {
                for (int i = Count - 1; i >= 0; i--)
                {
                    if (this[i].Name == name)
                        return this[i];
                }
                return null;
            }
        }
    }

    public class EditorRegistrationInfo
    {
        private static readonly EditorRegistrationInfo _default = new EditorRegistrationInfo();
        private readonly EditorClassInfoCollection _editors = new EditorClassInfoCollection();

        private EditorRegistrationInfo()
        {
            // This stub registers only six editors, far fewer than the set DevExpress registers.
            _editors.Add(new EditorClassInfo("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit), null, null, true, EditImageIndexes.TextEdit, null));
            _editors.Add(new EditorClassInfo("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit), null, null, true, EditImageIndexes.ButtonEdit, null));
            _editors.Add(new EditorClassInfo("LookUpEdit", typeof(LookUpEdit), typeof(RepositoryItemLookUpEdit), null, null, true, EditImageIndexes.LookUpEdit, null));
            _editors.Add(new EditorClassInfo("CalcEdit", typeof(CalcEdit), typeof(RepositoryItemCalcEdit), null, null, true, EditImageIndexes.ButtonEdit, null));
            _editors.Add(new EditorClassInfo("DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit), null, null, true, EditImageIndexes.ButtonEdit, null));
            _editors.Add(new EditorClassInfo("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit), null, null, true, EditImageIndexes.TextEdit, null));
        }

        public static EditorRegistrationInfo Default
        {
            get { return _default; }
        }

        public EditorClassInfoCollection Editors
        {
            get { return _editors; }
        }

        internal RepositoryItem CreateRepositoryItem(string editorTypeName)
        {
            return (RepositoryItem)Activator.CreateInstance(_editors[editorTypeName].PropertiesType);
        }
    }
}
