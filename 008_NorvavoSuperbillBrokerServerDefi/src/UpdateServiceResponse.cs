/*
 * Update result that reports generated ids keyed by name. GeneratedID is a single-id shortcut over
 * the same dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public class UpdateServiceResponse : ServiceResponse
	{
		private const string _DefaultKey = "ID";

		public virtual int GeneratedID
		{
			get
			{
				int id = 0;
				if (_generatedIDs.Count > 0)
				{
					// Returns the first value the dictionary enumerates, which is not necessarily
					// the one stored under "ID". An empty dictionary gives 0.
					foreach (string key in _generatedIDs.Keys)
					{
						id = _generatedIDs[key];
						break;
					}
				}
				return id;
			}

			set
			{
				if (_generatedIDs.ContainsKey(_DefaultKey))
				{
					_generatedIDs[_DefaultKey] = value;
				}
				else
				{
					_generatedIDs.Add(_DefaultKey, value);
				}
			}
		}

		public virtual IDictionary<string, int> GeneratedIDs
		{
			get
			{
				return (_generatedIDs);
			}
		}

		private IDictionary<string, int> _generatedIDs = new Dictionary<string, int>();

		public UpdateServiceResponse()
		{
			Success = true;
		}

		public UpdateServiceResponse(int ID) : this()
		{
			GeneratedID = ID;
		}

		public UpdateServiceResponse(IDictionary<string, int> IDs) : this()
		{
			// The caller's dictionary replaces the default one, so later changes made through
			// GeneratedIDs or by the caller are visible on both sides.
			_generatedIDs = IDs;
		}

		public UpdateServiceResponse(string securityViolation, string businessViolation)
		{
			Success = false;
			SecurityViolation = securityViolation;
			BusinessViolation = businessViolation;
		}
	}
}
