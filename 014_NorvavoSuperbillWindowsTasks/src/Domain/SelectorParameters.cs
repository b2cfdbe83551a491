using System;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Parameter object to specify the topic and the id of the topic to select.</summary>
	/// <remarks>
	/// This object is used as a paramter for tasks that need to select a specific topic and the Id of a topic.
	/// The idea behind this object is that the topic and the Id are required to get the desired dataset.
	/// </remarks>
	/// <seealso cref="ParametersObject"/>
	public class SelectorParameters : Norvavo.Windows.Tasks.ParametersObject
	{
		private int _id;
		private string _topic;
		private string _displayText;

		/// <summary>Id of target topic.</summary>
		/// <value>Readonly value.</value>
		public int Id 
		{
			get	{ return _id; }
		}

		/// <summary>Topic for data the target is.</summary>
		/// <value>Readonly value.</value>
		public string Topic 
		{
			get	{ return _topic; }
		}

		/// <summary>Optional text paramater that can be to specify the text used in the selector dialog.</summary>
		/// <value>Readonly value.</value>
		public string DisplayText
		{
			get { return _displayText; }
		}

		/// <summary>Constructor that takes the topic and id.</summary>
		/// <param name="topic">String that represent the topic to select.</param>
		/// <param name="id">Number that represents the id of the topic.</param>
		public SelectorParameters(string topic, int id) 
		{ 
			_id = id;
			_topic = topic;
			_displayText = "";
			// Display text is left out of the hash, so targets differing only in title count as
			// the same.
			this.__Data = _topic + "|" + _id.ToString();
		}

		/// <summary>Constructor that takes the topic and id, and the display text.</summary>
		/// <param name="topic">String that represent the topic to select.</param>
		/// <param name="id">Number that represents the id of the topic.</param>
		/// <param name="displayText">The disply text for the window.</param>
		public SelectorParameters(string topic, int id, string displayText) 
		{ 
			_id = id;
			_topic = topic;
			_displayText = displayText;
			// Same hash rule as above: display text does not take part.
			this.__Data = _topic + "|" + _id.ToString();
		}
	}
	/// <summary>Parameter object to specify the topic and the id of the topic to select, as well as an initial search based on a string value.</summary>
	/// <seealso cref="SelectorParameters"/>
	public class InitialStringSelectorParameters : SelectorParameters
	{
		private string _initial;
		private int _practiceId;

		/// <summary>Search text to use as an initial search param in selector.</summary>
		/// <value>This is a readonly value.</value>
		public string Initial 
		{
			get	{ return _initial; }
		}

		/// <summary>Retrieves the PracticeID from the object.</summary>
		/// <value>The PracticeID value is readonly.</value>
		public int PracticeID
		{
			get { return _practiceId; }
		}

		/// <summary>Constructor that is provided with a topic, Id, and a string display name.</summary>
		/// <param name="topic">String that represent the topic to select.</param>
		/// <param name="id">Number that represents the id of the topic.</param>
		/// <param name="practiceId">Number that represents the id of the practice.</param>
		/// <param name="initial">Search text to use as an initial search param in selector.</param>
		public InitialStringSelectorParameters(int practiceId, string initial, string topic, int id) 
			: base(topic, id)
		{ 
			_practiceId = practiceId;
			_initial = initial;
			// The practice id is left out of the hash; the initial search text is added to it.
			this.__Data = this.Topic + "|" + this.Id.ToString() + "|" + _initial;
		}

		/// <summary>Constructor for a selection that no record id goes with (the id is 0).</summary>
		public InitialStringSelectorParameters(int practiceId, string initial, string topic)
			: this(practiceId, initial, topic, 0)
		{
		}
	}

	/// <summary>Parameter object to specify the topic and the id of the topic to select, as well as an initial search based on a integer value.</summary>
	/// <seealso cref="SelectorParameters"/>
	public class InitialIntSelectorParameters : SelectorParameters
	{
		private int _initial;

		/// <summary>Search integer to use as an initial search param in selector.</summary>
		/// <value>This is a readonly value.</value>
		public int Initial 
		{
			get	{ return _initial; }
		}

		/// <summary>Constructor that is provided with a topic, Id, and a string display name.</summary>
		/// <param name="topic">String that represent the topic to select.</param>
		/// <param name="id">Number that represents the id of the topic.</param>
		/// <param name="initial">Search integer to use as an initial search param in selector.</param>
		public InitialIntSelectorParameters(int initial, string topic, int id) 
			: base(topic, id)
		{ 
			_initial = initial;
			// The initial number is added to the hash, e.g. 7, "Patient" and 3 give "Patient|3|7".
			this.__Data = this.Topic + "|" + this.Id.ToString() + "|" + _initial.ToString();
		}
	}
}
