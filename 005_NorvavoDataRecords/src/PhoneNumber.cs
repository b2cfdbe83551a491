using System;

namespace Norvavo.Data.Records
{
    /// <summary>Represents telephoen number with optional extension..</summary>
    [Serializable]
    public class PhoneNumber
    {
        /// <summary>Containes empty string or just digits for given phone number.</summary> 
        private string m_phoneNumber = "";

        /// <summary>Contains empty string or just digits for given phone extension.</summary>
        private string m_phoneExtension = "";

        /// <summary>Formatted phone number with bracets, delimiters, dash...</summary>
        public string FormattedPhoneNumber
		{ 
			get 
			{ 
				// Stored digits go in groups 3/3/rest. For example, 5551234567 gives "(555)
				// 123-4567" and 55512 gives "(555) 12". Digits past the tenth are appended after
				// the dash.
				return FormatPhoneNumberNumber(m_phoneNumber); 
			} 
			set 
			{ 
					// Only ASCII digits 0-9 are kept, so a leading "+1" becomes "1" and shifts the
					// grouping. A null value throws.
					this.m_phoneNumber = ParsePhoneNumberText(value); 
			}
        }
        /// <sumary> Formatted phone extension, add a space between x infront of number if exists</summary>        
        public string FormattedPhoneExtension 
		{ 
			get 
			{ 
				return FormatPhoneExtensionNumber(m_phoneExtension); 
			} 
			set 
			{ 
				this.m_phoneExtension =  ParsePhoneExtensionText(value); 
			}
        }
        
        /// <sumary> combine Formatted Phone, and Extension (if exists)</summary>
        public string DisplayPhoneNumber 
		{ 
			get 
			{ 
				// The extension is shown only when it has digits, because
				// FormatPhoneExtensionNumber would return "x " for an empty one.
				if (this.m_phoneExtension.Length > 0)
				{ 
					return this.FormattedPhoneNumber + " " + this.FormattedPhoneExtension; 
				}
                else
				{
				   return this.FormattedPhoneNumber;
				}
			} 
        }

        /// <summary>Set or get raw phone number. Will discard all non-digits on Set.</summary>
        /// <returns>Phone number digits string</returns>
        public string RawNumber
        {
            get
            {
                return m_phoneNumber;
            }
            set
            {
                m_phoneNumber = ParsePhoneNumberText(value);
            }
        }

        /// <summary>Set or get raw phone extension. Will discard all non-digits on Set.</summary>
        /// <returns>Phone extension digits string</returns>
        public string RawPhoneExtension
        {
            get
            {
                return m_phoneExtension;
            }
            set
            {
                m_phoneExtension = ParsePhoneExtensionText(value);
            }
        }
        
        /// <summary>Constructor</summary>
        public PhoneNumber()
        { 
        }

        /// <summary>Constructor, which takes a phone number</summary>
        /// <param name="number">Phone number</param>
        public PhoneNumber(string number)  
        {
            // A null number leaves the field as "", whereas the setters throw on null.
            if (number != null)
            {
                this.m_phoneNumber = ParsePhoneNumberText(number);
            }
        }

        /// <summary>Constructor, which takes a phone number and extension</summary>
        /// <param name="number">Phone number</param>
        /// <param name="extension">Phone extension</param>
        public PhoneNumber(string number, string extension)
        {
            if (number != null)
            {
                this.m_phoneNumber = ParsePhoneNumberText(number);
            }
            if (extension != null)
            {
                this.m_phoneExtension = ParsePhoneExtensionText(extension);
            }
        }

        /// <summary>Parse through phone number text, and return the digits.</summary>
        /// <param name="text">phone extension text</param>
        /// <returns>phone extension digits</returns>
        private string ParsePhoneExtensionText(string text)
        {
            string itemp = "";
            for (int i = 0; i < text.Length; i++)
            {
                if ( (text[i] >= '0' ) && ( text[i] <= '9') )
                {
                    itemp = itemp + text[i];
                }
              }
                return(itemp);
        }

        /// <summary>Parse through phone number text, and return the digits.</summary>
        /// <param name="text">phone number text</param>
        /// <returns>phone number digits</returns>
        private string ParsePhoneNumberText(string text)
        {
            string itemp = "";
            for (int i = 0; i < text.Length; i++)
            {
                if ( (text[i] >= '0' ) && ( text[i] <= '9') )
                    {
                        itemp = itemp + text[i];
                    }
            }
                
            return(itemp);
        }

        /// <summary>Take a string of digits and add a 'x' infront of it, 
        /// unless it's empty.</summary>
        /// <param name="number">Phone extension.</param>
        /// <returns>Formatted Extension Number.</returns>
        private string FormatPhoneExtensionNumber(string number)
        {
        	string sFormattedExtension = "";

        	number = ParsePhoneExtensionText(number); 
        	sFormattedExtension =  "x " +  number;

        	return sFormattedExtension;
        }

        /// <summary>Format phone number into (555) 123-4567 format (US).</summary>
        /// <param name="number">Phone number</param>
        /// <returns>Formatted phone number</returns>
        private string FormatPhoneNumberNumber(string number)
        {
            string s_formattedPhoneNumber="";
    
        	number = ParsePhoneNumberText(number);

            for (int i = 0; i < number.Length; i++)
            {   
                if (i == 0)
                {
                    s_formattedPhoneNumber = s_formattedPhoneNumber + "(";
                }
                else if (i == 3)
                {
                    s_formattedPhoneNumber = s_formattedPhoneNumber + ") ";
                }
                else if (i == 6)
                {
                    s_formattedPhoneNumber = s_formattedPhoneNumber + "-";
                }
                s_formattedPhoneNumber = s_formattedPhoneNumber + number[i];
            }

            return s_formattedPhoneNumber;
        }
    }
}
