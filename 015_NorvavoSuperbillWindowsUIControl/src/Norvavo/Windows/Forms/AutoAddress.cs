namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// A postal address by its parts.
    /// </summary>
    public class AutoAddress
    {
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Country { get; set; }

        /// <summary>No part holds anything but spaces.</summary>
        public bool IsEmpty
        {
            get
            {
                return Blank(AddressLine1) && Blank(AddressLine2) && Blank(City) && Blank(State) && Blank(ZipCode) && Blank(Country);
            }
        }

        /// <summary>The first street line, city, state and ZIP code are all given.</summary>
        public bool IsComplete
        {
            get { return !Blank(AddressLine1) && !Blank(City) && !Blank(State) && !Blank(ZipCode); }
        }

        private static bool Blank(string part)
        {
            return string.IsNullOrEmpty(part) || part.Trim().Length == 0;
        }
    }
}
