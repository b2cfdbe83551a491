// Stand-in for DevExpress.XtraEditors.Repository: the settings object ("Properties") an editor keeps;
// the editor applies a change as soon as the settings are out of BeginInit/EndInit.
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private int _initCount;

        public virtual string EditorTypeName
        {
            get { return "TextEdit"; }
        }

        internal event EventHandler PropertiesChanged;

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0)
                _initCount--;
            OnPropertiesChanged();
        }

        protected void OnPropertiesChanged()
        {
            if (_initCount == 0 && PropertiesChanged != null)
                PropertiesChanged(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private bool _readOnly;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection _buttons = new EditorButtonCollection();

        public RepositoryItemButtonEdit()
        {
            _buttons.Changed += delegate { OnPropertiesChanged(); };
        }

        public EditorButtonCollection Buttons
        {
            get { return _buttons; }
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
    }
}
