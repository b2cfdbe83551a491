using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Norvavo.Windows.UI.Controllers
{
	/// <summary>
	/// Process-wide store of named colours, bitmaps, strings and form settings, reached only
	/// through static members backed by one instance.
	/// </summary>
	public class AppearanceManager
	{
		#region Public Properties
		public static ColorCollection Colors { get { return _instance._colors; } }
		public static BitmapCollection Bitmaps { get { return _instance._bitmaps; } }
		public static StringCollection Strings { get { return _instance._strings; } }
		public static FormDefinitionCollection FormDefinitions { get { return _instance._formDefinitions; } }
		#endregion

		/// <summary>
		/// Get the application's fullname
		/// </summary>
		public static string ApplicationName
		{
			get
			{
				// An unset name yields an empty string, not null, so callers never need a null
				// check.
				return Strings["application.name"];
			}
		}

        /// <summary>
        /// True when the application runs under a name of its own rather than the company's.
        /// </summary>
        public static bool IsRebranded
        {
            get { return ApplicationName.Length > 0 && !_appNameRegex.IsMatch(ApplicationName); }
        }

        /// <summary>
        /// Get the application's short name
        /// </summary>
        public static string ApplicationNameShort
        {
            get
            {
                string applicationNameShort = Strings["application.name.short"];

                // Falls back to the full name when the short name is unset or empty.
                if (string.IsNullOrEmpty(applicationNameShort))
                    return ApplicationName;

                return applicationNameShort;
            }
        }

		/// <summary>
		/// rebrands the string, using our norvavo regex that makes sure the norvavo string has no .com at the end.
		/// </summary>
		/// <param name="input">the string to rebrand</param>
		/// <returns>the rebranded string</returns>
		public static string RebrandString(string input)
		{
			string result = input;
			// Order matters: the name is replaced first, so a configured name containing an e-mail
			// or phone pattern is rewritten again by the steps below.
			result = _appNameRegex.Replace(result, Strings["application.name"]);
			// Replacing with an unset key inserts an empty string, removing the matched text.
			result = _supportEmailRegex.Replace(result, Strings["application.support.email"]);
			result = _billingEmailRegex.Replace(result, Strings["application.billing.email"]);
			result = _phoneNumberRegex.Replace(result, Strings["application.support.phone"]);
			return result;
		}

		/// <summary>
		/// rebrands the string, using our norvavo regex that makes sure the norvavo string has no .com at the end and replacing the app name with the short name.
		/// </summary>
		/// <param name="input">the string to rebrand</param>
		/// <returns>the rebranded string</returns>
		public static string RebrandStringWithShortName(string input)
		{
			string result = input;
			result = _appNameRegex.Replace(result, ApplicationNameShort);
			result = _supportEmailRegex.Replace(result, Strings["application.support.email"]);
			result = _billingEmailRegex.Replace(result, Strings["application.billing.email"]);
			result = _phoneNumberRegex.Replace(result, Strings["application.support.phone"]);
			return result;
		}

		/// <summary>
		/// Rebrands all the rows in a data table. Make sure you don't rebrand on primary key fields.  bad times go down if you do.
		/// </summary>
		/// <param name="table">the table to rebrand</param>
		/// <param name="colums">the columns to go through</param>
		public static void RebrandDataRows(DataTable table, params string[] colums)
		{
			if(table==null)
				return;

			// Every listed column must exist in the table, or the row indexer throws; null cells
			// are left as they are.
			foreach(DataRow row in table.Rows)
			{
				foreach(string col in colums)
				{
                    if (!row.IsNull(col))
                        row[col] = RebrandString(row[col].ToString());
				}
			}
			// Marks all rows unchanged, so the rebranded values are not seen as edits and any
			// pending changes made before this call are committed too.
			table.AcceptChanges();
		}


		internal ColorCollection _colors = new ColorCollection();
		internal BitmapCollection _bitmaps = new BitmapCollection();
		internal StringCollection _strings = new StringCollection();
		internal FormDefinitionCollection _formDefinitions = new FormDefinitionCollection();

		private AppearanceManager() { }

		/// <summary>
		/// The lookahead leaves occurrences followed by ".com" untouched, e.g. a web or mail
		/// domain, while matching any casing of the word elsewhere.
		/// </summary>
		private static System.Text.RegularExpressions.Regex _appNameRegex = new System.Text.RegularExpressions.Regex( @"norvavo(?!\.com)", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
		private static System.Text.RegularExpressions.Regex _supportEmailRegex = new System.Text.RegularExpressions.Regex( @"support@company.example", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
		private static System.Text.RegularExpressions.Regex _billingEmailRegex = new System.Text.RegularExpressions.Regex( @"billing@company.example", System.Text.RegularExpressions.RegexOptions.IgnoreCase );
		/// <summary>
		/// IgnorePatternWhitespace drops the layout whitespace and the # comments, so only the
		/// explicit \s? tokens match spaces in the input.
		/// </summary>
		private static System.Text.RegularExpressions.Regex _phoneNumberRegex = new System.Text.RegularExpressions.Regex( 
				@"\(?555\)?	# match 555 with optional parens
								-?\s?	# optionally match a dash and/or a space
								010
								-?\s?	# optionally match a dash and/or a space
								0142", System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);

		private static AppearanceManager _instance;

		/// <summary>
		/// Creates the single instance on first use of the class, before any static member returns
		/// a collection.
		/// </summary>
		static AppearanceManager()
		{
			_instance = new AppearanceManager();
		}

		/// <summary>
		/// Provides storage for Strings that determine the visual appearance
		/// of the users interface.
		/// </summary>
		public class StringCollection
		{
			private Dictionary<string, string> _strings = new Dictionary<string, string>();

			internal StringCollection() { }

			public string this[string name]
			{
				get
				{
					// Missing names return empty rather than throwing, so a misspelt key fails
					// silently.
					if (_strings.ContainsKey(name))
						return _strings[name];
					else
						return string.Empty;
				}
				set
				{
					// store the original value in the collection
					_strings[name] = value;
				}
			}
		}

		/// <summary>
		/// Provides storage for colors that determine the visual appearance
		/// of the users interface.
		/// </summary>
		public class ColorCollection
		{
			private Dictionary<string, Color> _colors = new Dictionary<string, Color>();

			internal ColorCollection() { }

			/// <summary>
			/// Sets and retrieves colors by name.
			/// </summary>
			/// <param name="name">The name of the color to set or retrieve</param>
			public Color this[string name]
			{
				get
				{
					// Color.Empty for a missing name, which controls treat as unset.
					if (_colors.ContainsKey(name))
						return _colors[name];
					else
						return Color.Empty;
				}
				set
				{
					// store the original value in the collection
					_colors[name] = value;
				}
			}
		}

		/// <summary>
		/// Provides storage for bitmaps that determine the visual appearance
		/// of the users interface.
		/// </summary>
		public class BitmapCollection
		{
			private Dictionary<string, Bitmap> _bitmaps = new Dictionary<string, Bitmap>();

			internal BitmapCollection() { }

			/// <summary>
			/// Sets and retrieves bitmaps by name.
			/// </summary>
			/// <param name="name">The name of the bitmap to set or retrieve</param>
			public Bitmap this[string name]
			{
				get
				{
					if (_bitmaps.ContainsKey(name))
						return _bitmaps[name];
					else
						return null;
				}
				set
				{
					// store the original value in the collection
					_bitmaps[name] = value;
				}
			}
		}

		/// <summary>
		/// Provides storage for form data that determine the visual appearance
		/// of the users interface.
		/// </summary>
		public class FormDefinitionCollection
		{
			Hashtable _formDefinitions = new Hashtable();

			internal FormDefinitionCollection() { }

			/// <summary>
			/// Sets and retrieves form data by name.
			/// </summary>
			/// <param name="name">The name of the form data to set or retrieve</param>
			public object this[string name]
			{
				get
				{
					if (_formDefinitions.ContainsKey(name))
						return _formDefinitions[name];
					else
						return null;
				}
				set
				{
					_formDefinitions[name] = value;
				}
			}
		}
	}
}
