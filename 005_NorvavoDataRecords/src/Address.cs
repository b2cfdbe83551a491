#region using

using System;

#endregion

namespace Norvavo.Data.Records
{
	/// <summary>
	/// Address contact information
	/// </summary>
	[Serializable]
	public class Address : IAddress
	{
	#region fields

		/// <summary>
		/// The first line of the address
		/// </summary>
		private string m_addressLine1 = "";
		/// <summary>
		/// The second line of the address
		/// </summary>
		private string m_addressLine2 = "";
		/// <summary>
		/// The city in the address
		/// </summary>
		private string m_city = "";
		/// <summary>
		/// The state in the address
		/// </summary>
		private string m_state = "";
		/// <summary>
		/// The zipcode from the address
		/// </summary>
		private string m_zipCode = "";
		/// <summary>
		/// The country from the address
		/// </summary>
		private string m_country = "United States of America";

		/// <summary>
		/// Max length of AddressLine1
		/// </summary>
		private int m_max_addressLine1 = -1;
		/// <summary>
		/// Max length of AddressLine2
		/// </summary>
		private int m_max_addressLine2 = -1;
		/// <summary>
		/// Max length of city
		/// </summary>
		private int m_max_city = -1;
		/// <summary>
		/// Max length of state
		/// </summary>
		private int m_max_state = -1;
		/// <summary>
		/// Max length of zipCode
		/// </summary>
		private int m_max_zipCode = -1;
		/// <summary>
		/// Max length of Country
		/// </summary>
		private int m_max_country = -1;

		/// <summary>
		///  List of state abbreviations
		/// </summary>
		private static string[]	_allStates =
			{
				"AK","AL","AR","AZ","CA","CO","CT","DC","DE","FL","GA","HI","IA","ID","IL","IN","KS",
				"KY","LA","MA","MD","ME","MI","MN","MO","MS","MT","NC","ND","NE","NH","NJ","NM","NV","NY",
				"OH","OK","OR","PA","RI","SC","SD","TN","TX","UT","VA","VT","WA","WI","WV","WY"
			};

		/// <summary>
		/// Hash table for states list
		/// </summary>
		private static System.Collections.Hashtable AllStates;
		#endregion

		#region constructors
		
		static Address()
		{
			// Keys are the upper-case abbreviations, so callers must upper-case a token before
			// looking it up.
			AllStates = new System.Collections.Hashtable();
			foreach (string state in _allStates)
			{
				AllStates.Add(state, null);
			}
		}
		/// <summary>
		/// Initialize empty Address structure
		/// </summary>
		public Address()
		{}

		/// <summary>
		/// Address constructor
		/// </summary>
		public Address(
			string addressLine1, 
			string addressLine2, 
			string city, 
			string state, 
			string zipCode)
		{
			AddressLine1 = addressLine1;
			AddressLine2 = addressLine2;
			City = city;
			State = state;
			ZipCode = zipCode;
		}

		/// <summary>
		/// Address constructor
		/// </summary>
		public Address(
			string addressLine1, 
			string addressLine2, 
			string city, 
			string state,
			string country,
			string zipCode)
		{
			AddressLine1 = addressLine1;
			AddressLine2 = addressLine2;
			City = city;
			State = state;
			Country = country;
			ZipCode = zipCode;
		}

		/// <summary>
		/// Initialize an Address object and parse the contained strings
		/// </summary>
		/// <param name="sl"></param>
		public Address(string[] sl)
		{
			Parse(sl);
		}
		#endregion

		#region properties

		/// <summary>
		/// Get and Set the AddressLine1
		/// </summary>
		public string AddressLine1
		{
			get
			{
				return m_addressLine1;
			}

			set
			{
				m_addressLine1	= (null == value) ? "" : value;
                // A max length of -1 (the default) means no limit; a positive limit truncates the
                // value before the character replacements run.
                m_addressLine1 = (m_max_addressLine1 > -1) && (m_addressLine1.Length > m_max_addressLine1) ? m_addressLine1.Substring(0, m_max_addressLine1) : m_addressLine1;
                // Colons and asterisks are never kept in address lines: a colon becomes a period
                // and an asterisk becomes a space.
                m_addressLine1 = m_addressLine1.Replace(":", ".");
                m_addressLine1 = m_addressLine1.Replace("*", " ");
			}
		}

		public int AddressLine1MaxLength
		{
			get
			{
				return m_max_addressLine1;
			}

			set
			{
				m_max_addressLine1 = value;
			}
		}

		/// <summary>
		/// Get and Set the AddressLine2
		/// </summary>
		public string AddressLine2
		{
			get
			{
				return m_addressLine2;
			}

			set
			{
				m_addressLine2	= (null == value) ? "" : value;
                m_addressLine2 = (m_max_addressLine2 > -1) && (m_addressLine2.Length > m_max_addressLine2) ? m_addressLine2.Substring(0, m_max_addressLine2) : m_addressLine2;
                m_addressLine2 = m_addressLine2.Replace(":", ".");
                m_addressLine2 = m_addressLine2.Replace("*", " ");
			}
		}

		public int AddressLine2MaxLength
		{
			get
			{
				return m_max_addressLine2;
			}

			set
			{
				m_max_addressLine2 = value;
			}
		}

		/// <summary>
		/// Get and Set the city
		/// </summary>
		public string City
		{
			get
			{
				return m_city;
			}

			set
			{
                m_city = (null == value) ? "" : value;
                m_city = (m_max_city > -1) && (m_city.Length > m_max_city) ? m_city.Substring(0, m_max_city) : m_city;
			}
		}

		public int CityMaxLength
		{
			get
			{
				return m_max_city;
			}

			set
			{
				m_max_city = value;
			}
		}

		/// <summary>
		/// Get and Set the state
		/// </summary>
		public string State
		{
			get
			{
				// The state is stored as given but always read back upper-cased, while ToString
				// and ToShortString use the stored casing.
				return m_state.ToUpper();
			}

			set
			{
				m_state = (null == value) ? "" : value;
                m_state = (m_max_state > -1) && (m_state.Length > m_max_state) ? m_state.Substring(0, m_max_state) : m_state;
			}
		}

		public int StateMaxLength
		{
			get
			{
				return m_max_state;
			}

			set
			{
				m_max_state = value;
			}
		}		

		/// <summary>
		/// Get and Set the zipcode
		/// </summary>
		public string ZipCode
		{
			get
			{
				return m_zipCode;
			}

			set
			{
                m_zipCode = (null == value) ? "" : value;
                m_zipCode = (m_max_zipCode > -1) && (m_zipCode.Length > m_max_zipCode) ? m_zipCode.Substring(0, m_max_zipCode) : m_zipCode;
			}
		}

		public int ZipCodeMaxLength
		{
			get
			{
				return m_max_zipCode;
			}

			set
			{
				m_max_zipCode = value;
			}
		}

		/// <summary>
		/// Get and Set the country
		/// </summary>
		public string Country
		{
			get
			{
				return m_country;
			}

			set
			{
				m_country = (null == value) ? "" : value;
                m_country = (m_max_country > -1) && (m_country.Length > m_max_country) ? m_country.Substring(0, m_max_country) : m_country;
			}
		}

		public int CountryMaxLength
		{
			get
			{
				return m_max_country;
			}

			set
			{
				m_max_country = value;
			}
		}

		#endregion

		/// <summary>
		/// Parse the last token of a Street address to find the "City, State ZipCode"
		/// </summary>
		/// <param name="str"></param>
		/// <param name="noCity"></param>
		/// <returns></returns>
		private bool ParseCityStateZip(string str, bool noCity)
		{
			bool	hasZip   = false;
			bool	hasState = false;
			bool	hasCity  = false;
			try
			{
				// Commas become spaces and double spaces collapse once, so "Springfield, IL 62701"
				// becomes "Springfield IL 62701" before splitting on the last space.
				str = str.Replace(",", " ");
				str = str.Replace("  ", " ");
				str = str.Trim();

				int i = str.LastIndexOf(" ");
				// With noCity set, a single token with no space is itself treated as the zip or
				// state candidate.
				if (noCity && i == -1)
					i = 0;

				if (i >= 0 )
				{
					string zip = (i == 0) ? str : str.Substring(i + 1);

					string test = zip.Replace("-", "");
					int len = test.Length;
					// A zip counts only if it has 5 or 9 digits once dashes are removed and parses
					// as a number, so "62701-1234" is accepted.
					if (len == 5 || len == 9)
					{
						try
						{
							Convert.ToInt64(test);
							hasZip = true;
						} 
						catch {}
					}
					
					if (hasZip)
					{
						ZipCode = zip;
						str = str.Substring(0, i).Trim();
					}

					// The state is looked for in the token before the zip, or in the last token
					// when no zip was found.
					i = str.LastIndexOf(" ");
					if (noCity && i == -1)
						i = 0;

					if (i >= 0)
					{
						string state = (i == 0) ? str : str.Substring(i + 1);

						if (AllStates.ContainsKey(state.ToUpper()))
						{
							State =  state;
							hasState = true;
							str = str.Substring(0, i).Trim();
						}
					}
				}

				// Whatever remains after removing zip and state becomes the city; in noCity mode
				// the remainder is dropped.
				if (!noCity && str.Length > 0)
				{
					City = str;
					hasCity = true;
				}

				// True only when zip, state and city were all found; partial results are still
				// written to the properties.
				return hasZip && hasState && hasCity;
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Clear all the components of the address
		/// </summary>
		public void Clear()
		{
			AddressLine1 = "";
			AddressLine2 = "";
			City = "";
			State = "";
			ZipCode = "";
			Country = "";
		}

		/// <summary>
		/// Parse the Address into known components {AddressLine1, AddressLine2, City, State, PostalCode, Country}
		/// </summary>
		/// <param name="sl"></param>
		public void Parse(string[] sl)
		{
			// Clearing first also empties Country, so a parsed address without a country line has
			// no country rather than the default.
			Clear();

			System.Collections.ArrayList aList = new System.Collections.ArrayList(sl);
			// Blank lines are removed first so that line positions drive the state machine.
			for (int i = aList.Count - 1; i >= 0; --i)
				if (0 >= ((string)aList[i]).Trim().Length)
					aList.RemoveAt(i);

			int		parseState	= 0;
			for (int i = 0; i < aList.Count; ++i)
			{
				string	s	= ((string)aList[i]).Trim();
				bool	done	= false;
	
				while (!done)
				{
					done = true;
					switch (parseState)
					{
						case 0:
							AddressLine1 = s;
							parseState	 = 1;
							break;

						case 1:
							// A second line containing a comma is taken as the city line, so the
							// loop runs again on the same string in state 2.
							parseState = 2;
							if (-1 == s.IndexOf(","))
							{
								AddressLine2 = s;
							}
							else
							{
								done = false;
							}
							break;

						case 2:
							if (ParseCityStateZip(s, false))
								parseState = 4;
							else
								parseState = 3;
							break;

						case 3:
							ParseCityStateZip(s, true);
							parseState = 4;
							break;

						case 4:
							// Lines after the country (state 5) are ignored.
							Country	   = s;
							parseState = 5;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Stringify the Address structure
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return
				((0 < m_addressLine1.Length) ? m_addressLine1+"\r\n" : "") +
				((0 < m_addressLine2.Length) ? m_addressLine2+"\r\n" : "") +
				((0 < m_city.Length) ? m_city+"," : "") +
				((0 < m_city.Length) & (0 < m_state.Length) ? " " : "") +
				((0 < m_state.Length) ? m_state : "") +
				((0 < m_zipCode.Length) & (0 < m_state.Length) ? " " : "") +
				((0 < m_zipCode.Length) ? m_zipCode : "") +
				((0 < m_country.Length) ? "\r\n"+m_country : "");
		}

		
		/// <summary>
		/// Stringify the Address structure into a string array
		/// </summary>
		/// <returns></returns>
		public string[] ToStringArray()
		{
			// Splitting on both characters yields an empty entry between each "\r" and "\n".
			return ToString().Split(new char[]{'\r','\n'});
		}


		/// <summary>
		/// Stringify the address with only the first two lines of the address,
		/// the city, state and zip over one line
		/// </summary>
		/// <returns></returns>
		public string ToShortString()
		{
			return
				((0 < m_addressLine1.Length) ? m_addressLine1+", " : "") +
				((0 < m_addressLine2.Length) ? m_addressLine2+", " : "") +
				((0 < m_city.Length) ? m_city+", " : "") +
				((0 < m_state.Length) ? m_state : "") +
				((0 < m_zipCode.Length) & (0 < m_state.Length) ? " " : "") +
				((0 < m_zipCode.Length) ? m_zipCode : "");
		}
	}
}
