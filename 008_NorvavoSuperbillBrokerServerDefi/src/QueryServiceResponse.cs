/*
 * Query result that carries rows as a DataSet, serialized XML, a list of diagnosis codes, or free
 * text, together with paging counts. Each constructor fills the counts from the payload it
 * receives. StartRecord is where the page begins, ResponseRecords is how many items came back, and
 * TotalRecords is how many exist overall.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public class QueryServiceResponse : ServiceResponse
	{
		public virtual int StartRecord { get; set; }

		public virtual int ResponseRecords { get; set; }

		public virtual int TotalRecords { get; set; }

		public virtual DataSet Data { get; set; }

		public virtual List<DiagnosisCode> ICDDiagnosisCodes { get; set; }

		public virtual string XmlData { get; set; }

		public virtual string Text { get; set; }

		public virtual XmlDocument XmlDocument
		{
			get
			{
				// XmlData is parsed again on every read, so edits to the returned document don't
				// change XmlData, and XmlData must hold well-formed XML. Setting XmlResolver to
				// null keeps external resources from being resolved during the load.
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
            document.LoadXml(XmlData);
				return document;
			}
		}

		public virtual bool XmlDataAvailable { get; set; }

		public QueryServiceResponse()
		{
			Success = true;
		}

		public QueryServiceResponse(XmlDocument xmlData)
		{
			Success = true;
			StartRecord = 0;
			// This counts the document's top-level nodes, such as a declaration and the root
			// element, not the elements inside the root.
			ResponseRecords = xmlData.ChildNodes.Count;
			TotalRecords = ResponseRecords;
			XmlData = xmlData.OuterXml;
			XmlDataAvailable = true;
		}

		public QueryServiceResponse(DataSet data)
		{
			Success = true;
			StartRecord = 0;
			ResponseRecords = (data.Tables.Count > 0) ? data.Tables[0].Rows.Count : 0;
			TotalRecords = ResponseRecords;
			Data = data;
		}

		public QueryServiceResponse(SearchCriteria criteria, DataSet data, int totalRecords)
		{
			Success = true;
			StartRecord = criteria.StartRecord;
			// Only the first table's rows are counted. For example, a 20-row page of a 350-row
			// result gives ResponseRecords 20 and TotalRecords 350.
			ResponseRecords = (data.Tables.Count > 0) ? data.Tables[0].Rows.Count : 0;
			TotalRecords = totalRecords;
			Data = data;
		}

		public QueryServiceResponse(ParameterizedSearchCriteria criteria, DataSet data, int totalRecords)
		{
			Success = true;
			StartRecord = criteria.StartRecord;
			ResponseRecords = (data.Tables.Count > 0) ? data.Tables[0].Rows.Count : 0;
			TotalRecords = totalRecords;
			Data = data;
		}

		public QueryServiceResponse(string text, XmlDocument xmlData, bool success)
		{
			Success = success;
			Text = text;
			// A null document leaves XmlData empty. XmlDataAvailable stays false with this
			// constructor.
			XmlData = (xmlData == null) ? string.Empty : xmlData.OuterXml;
		}

		public QueryServiceResponse(List<DiagnosisCode> icdCodes, int startIndex)
		{
			Success = true;
			StartRecord = startIndex;
			ResponseRecords = icdCodes.Count;
			TotalRecords = icdCodes.Count;
			ICDDiagnosisCodes = icdCodes;
		}

		public QueryServiceResponse(string securityViolation, string businessViolation)
		{
			Success = false;
			SecurityViolation = securityViolation;
			BusinessViolation = businessViolation;
			StartRecord = 0;
			ResponseRecords = 0;
			TotalRecords = 0;
			Data = null;
		}

		public QueryServiceResponse(string businessViolation, bool warning)
		{
			Success = false;
			BusinessViolation = businessViolation;
			StartRecord = 0;
			ResponseRecords = 0;
			TotalRecords = 0;
			Data = null;
			Warning = true;
		}
	}
}
