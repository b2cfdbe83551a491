using System;

namespace Norvavo.Data.Records
{
    /// <summary>Represents a full person name</summary>
    /// <para>Supports easy combining into a single string, or parsing from as single string (title, first, middle and last name, suffix)</para>
    [Serializable]
    public class FullName
    {
        private string m_title    = "";
        private string m_pedigree = "";
        private string m_degree   = "";

        private string m_firstName  = "";
        private string m_middleName = "";
        private string m_lastName   = "";

        private int m_max_title    = -1;
        private int m_max_pedigree = -1;

        private int m_max_firstName  = -1;
        private int m_max_middleName = -1;
        private int m_max_lastName   = -1;

        /// <summary>Title ("Mr", "Ms" or "Doctor" when combining into one string) (read only)</summary>
        public string Title
        {
            get
            {
                return m_title;
            }
        }

        /// <summary>Prefix ("Mr", "Ms" or "Doctor" when combining into one string)</summary>
        public string Prefix
        {
            get
            {
                return m_title;
            }
            set
            {
                // PrefixMaxLength is never applied here, so titles are stored at full length.
                m_title = value;
            }
        }

        /// <summary>Prefix max length (substring this long used when parsing)</summary>
        /// <para>Set to -1 to disable limiting</para>
        public int PrefixMaxLength
        {
            get
            {
                return m_max_title;
            }
            set
            {
                m_max_title = value;
            }
        }

        /// <summary>First name</summary>
        public string FirstName
        {
            get
            {
				return m_firstName;
            }
            set
            {
				// A limit of -1 or lower turns truncation off. The limit is applied when the value
				// is set, so changing the max length later leaves stored values untouched.
				m_firstName = (m_max_firstName > -1) && (value.Length > m_max_firstName) ? value.Substring(0, m_max_firstName) : value;
            }
        }

        /// <summary>First name max length (substring this long used when parsing)</summary>
        /// <para>Set to -1 to disable limiting</para>
        public int FirstNameMaxLength
        {
            get
            {
                return m_max_firstName;
            }
            set
            {
                m_max_firstName = value;
            }
        }

        /// <summary>Middle name</summary>
        public string MiddleName
        {
            get
            {
				return m_middleName;
            }
            set
            {
				m_middleName = (m_max_middleName > -1) && (value.Length > m_max_middleName) ? value.Substring(0, m_max_middleName) : value;
            }
        }

        /// <summary>Middle name max length (substring this long used when parsing)</summary>
        /// <para>Set to -1 to disable limiting</para>
        public int MiddleNameMaxLength
        {
            get
            {
                return m_max_middleName;
            }
            set
            {
                m_max_middleName = value;
            }
        }

        /// <summary>Last name</summary>
        public string LastName
        {
            get
            {
				return m_lastName;
            }
            set
            {
				m_lastName = (m_max_lastName > -1) && (value.Length > m_max_lastName) ? value.Substring(0, m_max_lastName) : value;
            }
        }

        /// <summary>Last name max length (substring this long used when parsing)</summary>
        /// <para>Set to -1 to disable limiting</para>
        public int LastNameMaxLength
        {
            get
            {
                return m_max_lastName;
            }
            set
            {
                m_max_lastName = value;
            }
        }

        /// <summary>Pedigree ("Jr", "Jr" etc when combining into one string)</summary>
        public string Pedigree
        {
            get
            {
				return m_pedigree;
            }
        }

        /// <summary>Degree ("MD", "DNP" etc when combining into one string)</summary>
        public string Degree
        {
            get
            {
				return m_degree;
            }
        }

        /// <summary>Suffix ("Jr", "Jr" etc when combining into one string)</summary>
        public string Suffix
        {
            get
            {
				return m_pedigree;
            }
            set
            {
				// Suffix and Pedigree share m_pedigree, which is truncated by SuffixMaxLength.
				m_pedigree = (m_max_pedigree > -1) && (value.Length > m_max_pedigree) ? value.Substring(0, m_max_pedigree) : value;
            }
        }

        /// <summary>Suffix max length (substring this long used when parsing)</summary>
        /// <para>Set to -1 to disable limiting</para>
        public int SuffixMaxLength
        {
            get
            {
                return m_max_pedigree;
            }
            set
            {
                m_max_pedigree = value;
            }
        }

        /// <summary>Combined full name string</summary>
        public string Value
        {
            get
            {
                return ToString();
            }
            set
            {
                // Parse fills only the parts it finds, so fields from an earlier value are cleared
                // first.
                m_title = m_pedigree = m_degree = "";
                m_firstName = m_middleName = m_lastName = "";
                Parse(value);
            }
        }

        /// <summary>Returns the combination of all parts in one string</summary>
        public override string ToString()
        {
            System.Text.StringBuilder val = new System.Text.StringBuilder();

            bool needSpace = false;

            if ((Prefix != null) && (Prefix.Length > 0))
            {
                val.Append(Prefix);
                needSpace = true;
            }
            if ((FirstName != null) && (FirstName.Length > 0))
            {
                if (needSpace)
                    val.Append(' ');
                val.Append(FirstName);
                needSpace = true;
            }

            if ((MiddleName != null) && (MiddleName.Length > 0))
            {
                if (needSpace)
                    val.Append(' ');
                val.Append(MiddleName);
                needSpace = true;
            }

            if ((LastName != null) && (LastName.Length > 0))
            {
                if (needSpace)
                    val.Append(' ');
                val.Append(LastName);
                needSpace = true;
            }
            if ((Suffix != null) && (Suffix.Length > 0))
            {
                if (needSpace)
                    val.Append(' ');
                val.Append(Suffix);
                needSpace = true;
            }

            // The degree follows a comma, for example "John Smith Jr, MD". With no other part set
            // it is written alone.
            if ((m_degree != null) && (m_degree.Length > 0))
            {
                if (needSpace)
                    val.Append(", ");
                val.Append(m_degree);
            }

            return val.ToString();
        }

        /// <summary>Creates empty FullName object</summary>
        public FullName()
        {

        }

        /// <summary>Creates FullName object with given fiedls</summary>
        public FullName(string firstName, string middleName, string lastName)
        {
            Prefix        = "";
            // Null arguments become "" because the setters read value.Length and would throw on
            // null.
            FirstName     = firstName == null ? "" : firstName;
            MiddleName    = middleName == null ? "" : middleName;
            LastName      = lastName == null ? "" : lastName;
            Suffix        = "";
            m_degree      = "";
        }

        /// <summary>Creates FullName object with given fiedls</summary>
        public FullName(string title, string firstName, string middleName, string lastName, string pedigree)
        {
            Prefix        = title == null ? "" : title;
            FirstName     = firstName == null ? "" : firstName;
            MiddleName    = middleName == null ? "" : middleName;
            LastName      = lastName == null ? "" : lastName;
            Suffix        = pedigree == null ? "" : pedigree;
            m_degree      = "";
        }

        /// <summary>Creates FullName object with given fiedls</summary>
        public FullName(string title, string firstName, string middleName, string lastName, string pedigree, string degree)
        {
            Prefix        = title == null ? "" : title;
            FirstName     = firstName == null ? "" : firstName;
            MiddleName    = middleName == null ? "" : middleName;
            LastName      = lastName == null ? "" : lastName;
            Suffix        = pedigree == null ? "" : pedigree;
            m_degree      = degree == null ? "" : degree;
        }

        /// <summary>Cuts last "word" (separated with spaces) and returns it</summary>
        /// <returns>Last word or empty string</returns>
        private string CutLastWord(ref string str)
        {
            string value = "";
            str = str.Trim();
            // Taking i > 0 rather than i >= 0 is safe, because after Trim no space can stand at
            // index 0.
            int i = str.LastIndexOf(" ");
            if (i > 0)
            {
                value = str.Substring(i + 1).Trim();
                str = str.Substring(0, i).Trim();
            }
            else
            {
                value = str;
                str = "";
            }

            return value;
        }

        /// <summary>Cuts first "word" (separated with spaces) and returns it</summary>
        /// <returns>First word or empty string</returns>
        private string CutFirstWord(ref string str)
        {
            string value = "";
            str = str.Trim();
            int i = str.IndexOf(" ");
            if (i > 0)
            {
                value = str.Substring(0, i).Trim();
                str = str.Substring(i + 1).Trim();
            }
            else
            {
                value = str;
                str = "";
            }

            return value;
        }

        /// <summary>
        /// A null fullName leaves every part empty.
        /// </summary>
        public FullName(string fullName)
        {
            Parse(fullName);
        }

        /// <summary>Parses given string and fills either with full-name data (title, names, suffix, degree)</summary>
        /// <para>If not recognized - sets the whole string into first name</para>
        private void Parse(string fullName)
        {
            // Parse string...
            if (fullName == null)
                return;

            // Titles are matched case-insensitively against this upper-cased list; a first word
            // not in it is put back and parsing goes on.
            string str_titles = "Mr.,Mr,Mrs.,Mrs,Ms.,Ms,Dr.,Dr,Mme.,Mme,Mssr.,Mssr,Mister,Miss,Doctor".ToUpper();
            System.Collections.ArrayList list_tiltes = new System.Collections.ArrayList(str_titles.Split(','));

            // Parse title
            string title = CutFirstWord(ref fullName);
            // CutFirstWord returns the whole string when there is no space, so a single word like
            // "Dr" becomes the title and leaves the rest empty.
            if (list_tiltes.Contains(title.ToUpper()))
                Prefix = title; // ok, FirstName..
            else
                fullName = title + " " + fullName; // return it back to the string, and try to continue..

            // Parse degree
            int comma_pos = fullName.LastIndexOf(",");
            // Only the text after the last comma is checked. "Smith, Jr" puts Jr back as the last
            // word so the suffix step can take it, while "Smith, MD" is kept as the degree.
            if (comma_pos > -1)
            {
                string str_pedigrees = "Jr.,Jr,Sr.,Sr,II,III,IV,VIII,IX,XIII".ToUpper();
                System.Collections.ArrayList list_pedigrees = new System.Collections.ArrayList(str_pedigrees.Split(','));

                string val = fullName.Substring(comma_pos + 1).Trim();
                if (!list_pedigrees.Contains(val.ToUpper()))
                {
                    // it's degree...
                    m_degree = val;
                    fullName = fullName.Substring(0, comma_pos).Trim();
                }
                else
                {
                    fullName = fullName.Substring(0, comma_pos).Trim();
                    fullName = fullName + " " + val; // suffix - go ahead and parse it
                }
            }

            // Parse Suffix

            title = CutLastWord(ref fullName);
            // This list must match the one in the comma check, or a suffix kept back there would
            // fall through here into LastName.
            string str_pedigrees2 = "Jr.,Jr,Sr.,Sr,II,III,IV,VIII,IX,XIII".ToUpper();
            System.Collections.ArrayList list_pedigrees2 = new System.Collections.ArrayList(str_pedigrees2.Split(','));
            // If the last word is not a suffix it is appended again so that it can become the last
            // name.
            if (list_pedigrees2.Contains(title.ToUpper()))
                Suffix = title;
            else
                // return it back to the string, and try to continue..
                fullName = fullName + " " + title;

            // Parse LastName & FirstName
            LastName  = CutLastWord(ref fullName).Trim();
            FirstName = CutFirstWord(ref fullName).Trim();

            // all what's left - MiddleName; note trim..
            MiddleName = fullName.Trim();

        }

    }
}
