using System.ComponentModel;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    /// <summary>
    /// The advanced ERA tab's entry being posted (type, amount, reason or denial code, category),
    /// bound to the tab's editors; a change tells the bound editors to read it again.
    /// </summary>
    public class AdvancedERAPostData : INotifyPropertyChanged
    {
        private string _type = "";
        private decimal _amount;
        private string _adjustmentCode = "";
        private string _denialCode = "";
        private string _category = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public string Type
        {
            get { return _type; }
            set { _type = value; OnChanged("Type"); }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; OnChanged("Amount"); }
        }

        public string AdjustmentCode
        {
            get { return _adjustmentCode; }
            set { _adjustmentCode = value; OnChanged("AdjustmentCode"); }
        }

        public string DenialCode
        {
            get { return _denialCode; }
            set { _denialCode = value; OnChanged("DenialCode"); }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; OnChanged("Category"); }
        }

        private void OnChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
