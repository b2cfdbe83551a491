using System;
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{

	/// <summary>Controller uses to store data to pass on to detail screen.
	/// <seealso cref="GeneralParameters"/>
	/// </summary>
		public class GeneralParameters : Norvavo.Windows.Tasks.ParametersObject, ICloneable, IEnumerable
		{
			/// <summary>PracticeID key in dictionary.</summary>
			public const string PracticeID = "PracticeID";

			/// <summary>Keys of the practice and of the provider browser's doctor and active filters.</summary>
			public const string PracticeIDParam = "PracticeID";
			public const string DoctorFilterType = "DoctorFilterType";
			public const string ActiveFilterType = "ActiveFilterType";

			/// <summary>Data store.</summary>
			private Hashtable _parameters;

		/// <summary>Indicates if this object should by uniqufied. true=Always generate a unique hash.  false=Compar atributes to generate unique hash.  </summary>
		private bool _isUnique;
		/// <summary>A guid used to genetate a unique ID for this object.  When Unique is not set to true, this guid will be generated from a hash of all attributes.</summary>
		private Guid _uniqueGuid = Guid.Empty;
		/// <summary>SortedList holds a hashtable of keys.  This hash table is used to make the Hash on items that Unique is not enabled.  If one of these keys is present in the hash, hte key is included in the unique hash generation.</summary>
		private SortedList _uniqueKeys;

		/// <summary>
		/// Default constructor.  Creates the data holder.
		/// </summary>
		public GeneralParameters()
		{
			// Both stores start empty, so __Data is not set until a hashed key is added.
			_parameters = new Hashtable();
			_uniqueKeys = new SortedList();
		}

		/// <summary>
		/// Constructor that takes a single key and value pair.
		/// </summary>
		/// <param name="key">The key for the key value pair.</param>
		/// <param name="value">The value for the key value pair.</param>
		public GeneralParameters(string key, object value)
		{
			_parameters = new Hashtable();
			_uniqueKeys = new SortedList();
			// This overload leaves the pair out of the hash, so __Data stays unset.
			this.Add(key, value);
		}

		/// <summary>
		/// Constructor that takes a single key value pair and if it should be included in the unique hash.
		/// </summary>
		/// <param name="key">The key for the key value pair.</param>
		/// <param name="value">The value for the key value pair.</param>
		/// <param name="includeInHash">Indecates if this key value pair should be included in the hash.</param>
		public GeneralParameters(string key, object value, bool includeInHash)
		{
			_parameters = new Hashtable();
			_uniqueKeys = new SortedList();
			this.Add(key, value, includeInHash);
		}

		/// <summary>
		/// Indecates if the values in this ParameterObject should be considered unique from all other GeneralParameter Objects.  If the values 
		/// in this object should be considered unique, set to true.  Otherwise, only attributes that have been type added as unique to the instance will
		/// used as composits of the unique hash.
		/// </summary>
		public bool Unique			
		{
			// Turning on adds a fresh guid entry that is part of the hash, so two instances with
			// equal values still hash apart.
			get
			{
				return _isUnique;
			}
			set
			{
				// Only a real change of state does anything; setting the same value twice is a
				// no-op.
				if (value == false && this._isUnique == true)
				{
					//  going from uniqueness to not unique, need to remove the uniquness
					_parameters.Remove(_uniqueGuid.ToString());
					// The guid key stays in _uniqueKeys, but CreateUniqueHash skips it since its
					// parameter was removed above.
					_uniqueGuid = Guid.Empty;
					_isUnique = false;
					// Rebuilt after the guid entry is gone, so the hash again depends only on the
					// hashed values.
					__Data = this.CreateUniqueHash();	//	Set the Hash
				}
				else if (value == true && this._isUnique == false)
				{
					//  going from not unique to unique, need to genrated a unique parameter to assure hash uniqueness
					_isUnique = true;
					_uniqueGuid = Guid.NewGuid();
					Add(_uniqueGuid.ToString(), _uniqueGuid, true);
				}
			}
		}

		/// <summary>
		/// Access the parameters in a readonly fashion. Return is a copy of the internal values.
		/// </summary>
		public Hashtable Parameters
		{
			get
			{
				// A shallow copy: callers can add or remove keys freely, but the value objects
				// themselves are shared.
				return (Hashtable) _parameters.Clone();
			}
		}

		/// <summary>
		/// Index accessor to obtain a return a parameter value.
		/// </summary>
		/// <remarks>
		/// This method is case sensitive.
		/// </remarks>
		/// <param name="parameterName">The parameter key whose value you want.</param>
		/// <returns>The value requested.</returns>
		public object this[string parameterName]
		{
			get
			{
				// A missing key returns null rather than throwing, as Hashtable does.
				return this._parameters[parameterName];
			}
		}

		/// <summary>
		/// Checks to see if a parameter exists in the underlying hash table.
		/// </summary>
		/// <param name="key">The key to look for in the parameters.</param>
		/// <returns>True if the param exists, false if it does not.</returns>
		/// <remarks>
		/// This method is case sensitive.
		/// </remarks>
		public bool ContainsKey(Object key)
		{
			return this._parameters.ContainsKey(key);
		}

		/// <summary>
		/// Checks to see if a value exists in the underlying hash table.
		/// </summary>
		/// <param name="value">The value to look for in the parameters.</param>
		/// <returns>True if the param exists, false if it does not.</returns>
		/// <remarks>
		/// This method is case sensitive.
		/// </remarks>
		public bool ContainsValue(Object value)
		{
			return this._parameters.ContainsValue(value);
		}

		/// <summary>
		/// Adds a key and value parameter to the hastable.
		/// </summary>
		/// <param name="key">The key to track the parameter with.</param>
		/// <param name="value">The value of the parameter.</param>
		public void Add(string key, object value)
		{
			// Throws on a duplicate key, unlike the three-argument overload, and never touches the
			// hash.
			_parameters.Add(key, value);
		}

		/// <summary>
		/// Adds a key and value parameter to the hastable. Indicates if if should be included in unique hash.
		/// </summary>
		/// <param name="key">The key to track the parameter with.</param>
		/// <param name="value">The value of the parameter.</param>
		/// <param name="includeInHash">Indicates if this item is to be included in the key values pairs to 
		/// be used to create the unique hash key.</param>
		public void Add(string key, object value, bool includeInHash)
		{
			// A duplicate key is ignored silently: the first value wins and the hash does not
			// change.
			if (!_parameters.ContainsKey(key))
			{
				_parameters.Add(key, value);	//  add the parameter
				if (includeInHash)
				{
					_uniqueKeys.Add(key, key);	//	if we are adding this value to the unique key hash, add tell that up
					// The hash is rebuilt on every hashed add, so it always reflects the current
					// set.
					__Data = CreateUniqueHash();	//	Update the hash value
				}
			}
		}

		/// <summary>
		/// Takes the unique key indexed values stored in attributeHash and creates a new hash key
		/// based on these attributes.
		/// </summary>
		private string CreateUniqueHash()
		{
			string key = "";

			// SortedList keeps keys in order, so the hash is the same whatever order they were
			// added in; e.g. keys A=1 and B=2 give "1|2|".
			foreach(string s in _uniqueKeys.Keys)
				if (_parameters.ContainsKey(s))
				{
					// Null values become an empty string, so null and "" hash alike.
					key += Convert.ToString(_parameters[s]) + "|";
				}

			return key;
		}

		/// <summary>
		/// Walks the parameters as key and value entries (lets a collection initializer fill it).
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _parameters.GetEnumerator();
		}

		#region ICloneable Members

		/// <summary>
		/// Provide a mechanism to clone a GeneralParameters object.
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// Built empty, so Unique is not carried over; any guid key is copied as an ordinary
			// hashed entry.
			GeneralParameters clone = new GeneralParameters();

			foreach(string key in this._parameters.Keys)
				clone.Add(key, _parameters[key], _uniqueKeys.ContainsKey(key));

			return clone;
		}
		#endregion
	}
}
