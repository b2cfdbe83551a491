using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// A postal address: an "Address..." button that opens a dialog with the parts (two street
    /// lines, city, state, ZIP code and country, the country a list when CountryDataSource is set),
    /// beside a box showing the address as it is written on an envelope (AddressText).
    /// </summary>
    public class AutoAddressControl : UserControl
    {
        private readonly Button _button = new Button();
        private readonly TextBox _text = new TextBox();
        private string _line1 = string.Empty;
        private string _line2 = string.Empty;
        private string _city = string.Empty;
        private string _state = string.Empty;
        private string _zip = string.Empty;
        private string _country = string.Empty;
        private bool _readOnly;

        public AutoAddressControl()
        {
            _button.Text = "Address...";
            _button.Dock = DockStyle.Left;
            _button.Width = 76;
            _button.Click += Button_Click;
            _text.Dock = DockStyle.Fill;
            _text.Multiline = true;
            _text.ReadOnly = true;
            Controls.Add(_text);
            Controls.Add(_button);
            Size = new Size(244, 75);
        }

        public string AddressStreetLine1 { get { return _line1; } set { _line1 = Clean(value); ShowAddress(); } }
        public string AddressStreetLine2 { get { return _line2; } set { _line2 = Clean(value); ShowAddress(); } }
        public string AddressCity { get { return _city; } set { _city = Clean(value); ShowAddress(); } }
        public string AddressState { get { return _state; } set { _state = Clean(value); ShowAddress(); } }
        public string AddressZipCode { get { return _zip; } set { _zip = Clean(value); ShowAddress(); } }
        public string AddressCountry { get { return _country; } set { _country = Clean(value); ShowAddress(); } }

        /// <summary>
        /// The address as shown: street lines, "city, state zip", country. Each change of a part
        /// writes it again.
        /// </summary>
        public string AddressText
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public int AddressLine1MaxLength { get; set; }
        public int AddressLine2MaxLength { get; set; }
        public int CityMaxLength { get; set; }
        public int StateMaxLength { get; set; }
        public int ZipCodeMaxLength { get; set; }
        public int CountryMaxLength { get; set; }

        public object CountryDataSource { get; set; }
        public string CountryDisplayMember { get; set; }
        public string CountryValueMember { get; set; }

        public string AddressButtonText
        {
            get { return _button.Text; }
            set { _button.Text = value; }
        }

        public ContentAlignment AddressButtonTextAlignment
        {
            get { return _button.TextAlign; }
            set { _button.TextAlign = value; }
        }

        public int AddressButtonWidth
        {
            get { return _button.Width; }
            set { _button.Width = value; }
        }

        public FlatStyle ButtonFlatStyle
        {
            get { return _button.FlatStyle; }
            set { _button.FlatStyle = value; }
        }

        /// <summary>
        /// Whether the picture beside the button shows; no picture ships, so nothing is drawn.
        /// </summary>
        public bool ImageShown { get; set; }

        /// <summary>
        /// Whether the address is to be checked against an address lookup service; no such
        /// service is reached from here, so the flag is only kept.
        /// </summary>
        public bool UseSmartyStreets { get; set; }

        /// <summary>
        /// Whether the owner wants the ZIP code to carry its four-digit extension (see ValidateZip4).
        /// </summary>
        public bool ValidateZipPlus4 { get; set; }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; _button.Enabled = !value; }
        }

        /// <summary>
        /// Empties every part.
        /// </summary>
        public void Clear()
        {
            _line1 = _line2 = _city = _state = _zip = _country = string.Empty;
            ShowAddress();
        }

        /// <summary>
        /// Checks that the ZIP code has nine digits (ZIP+4). On success the response is the code
        /// as the records keep it, its nine digits (the owners write it back when it differs);
        /// otherwise it fails with the nine-digit error message. An address
        /// without a ZIP code (an optional address left empty) has nothing to check: it succeeds
        /// with an empty response.
        /// </summary>
        public GenericResponse<string> ValidateZip4()
        {
            string digits = _zip.Replace("-", string.Empty).Replace(" ", string.Empty);
            if (digits.Length == 0)
                return new GenericResponse<string>(string.Empty);
            bool valid = digits.Length == 9;
            foreach (char c in digits)
                valid &= char.IsDigit(c);
            if (!valid)
                return new GenericResponse<string>(null, AddressHelper.ToFourDigitExtensionError());
            return new GenericResponse<string>(digits);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            using (PartsDialog dialog = new PartsDialog("Address"))
            {
                dialog.AddText("Street:", _line1, AddressLine1MaxLength);
                dialog.AddText("", _line2, AddressLine2MaxLength);
                dialog.AddText("City:", _city, CityMaxLength);
                dialog.AddText("State:", _state, StateMaxLength);
                dialog.AddText("ZIP code:", _zip, ZipCodeMaxLength);
                dialog.AddList("Country:", _country, CountryDataSource, CountryDisplayMember, CountryValueMember, CountryMaxLength);
                if (dialog.ShowParts(this) != DialogResult.OK)
                    return;
                _line1 = dialog.PartText(0);
                _line2 = dialog.PartText(1);
                _city = dialog.PartText(2);
                _state = dialog.PartText(3);
                _zip = dialog.PartText(4);
                _country = dialog.PartText(5);
                ShowAddress();
            }
        }

        private void ShowAddress()
        {
            string street = _line2.Length > 0 ? _line1 + Environment.NewLine + _line2 : _line1;
            string place = (_city + (_city.Length > 0 && _state.Length > 0 ? ", " : string.Empty) + _state + " " + _zip).Trim();
            _text.Text = street + Environment.NewLine + place + (_country.Length > 0 ? Environment.NewLine + _country : string.Empty);
        }

        private static string Clean(string value)
        {
            return (value ?? string.Empty).Trim();
        }
    }
}
