/*
 * Turns a CSV of change-of-address records into an HTML report and into an updated copy of the
 * patient table. GetReport parses the rows, drops the header row and matches each row's ID against
 * PatientDetails. For each matched patient it writes a block showing the old, current and new
 * addresses, with task links for the patient detail, the move description and an address update.
 * GetUpdatedPatientDetails depends on the rows from that run and throws if GetReport has not been
 * called first. Move code descriptions come from an XML document that is loaded once for the type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections.Specialized;
using System.Web;
using System.Xml;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Data.Records;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
	class PscMoveReport : BasePscReport
	{
		#region Private Members
		IList<MoveUpdateRow> _moveRows;
		#endregion

		#region Internal Classes
		/// <summary>
		/// Typed view over one parsed CSV row. Column 0 is the patient ID, column 1 the move code,
		/// columns 3 to 7 the old address and columns 8 to 12 the new address, and column 2 is not
		/// read. CurrentAddress and FullName are filled from the patient table.
		/// </summary>
		private class MoveUpdateRow : AbstractPscRow
		{
			#region Private Members
			private AutoAddress _CurrentAddress;
			private FullName _FullName;
			#endregion

			#region Public Properties

			/// <summary>
			/// Returns -1 when column 0 is not an integer, for example "12A" or an empty field.
			/// </summary>
			public override int ID
			{
				get
				{
					int ID;
					if(Int32.TryParse(Row[0], out ID))
					{
						
						return ID;
					}
					return -1;
				}
			}

			public string MoveCode
			{
				get
				{
					return Row[1];
				}
			}

			public AutoAddress OldAddress
			{
				get
				{
					// A new AutoAddress is built on each access, so changes made to a returned
					// object are not kept.
					return new AutoAddress
					{
						AddressLine1 = Row[3],
						AddressLine2 = Row[4],
						City = Row[5],
						State = Row[6],
						ZipCode = Row[7]
					};
				}
			}

			public AutoAddress NewAddress
			{
				get
				{
					return new AutoAddress
					{
						AddressLine1 = Row[8],
						AddressLine2 = Row[9],
						City = Row[10],
						State = Row[11],
						ZipCode = Row[12]
					};
				}
			}

			public AutoAddress CurrentAddress
			{
				get
				{
					return _CurrentAddress;
				}
				set
				{
					_CurrentAddress = value;
				}
			}

			public FullName FullName
			{
				get
				{
					return _FullName;
				}
				set
				{
					_FullName = value;
				}
			}
			#endregion
		}
		#endregion


		#region Constructors

		/// <summary>
		/// Loads the move code XML once for the type, and both description lookups query it.
		/// </summary>
		static PscMoveReport()
		{
			Codes = ResourceLoader.LoadDocumentFromResource(typeof(ClaimsArea), "MoveCodes.xml");
		}

		public PscMoveReport(string csv, DateTime reportDate, string practiceName) : base(csv, reportDate, practiceName)
		{

		} 
		#endregion

		#region Public Methods
		
		public DataTable GetUpdatedPatientDetails()
		{
		   
			// _moveRows is assigned only in GetReport, so calling this method before the report is
			// built throws.
			if(PatientDetails == null || _moveRows == null)
			{
				throw new InvalidOperationException("Must build the report before getting updated patient details.");
			}

			// Works on a copy, so PatientDetails keeps the addresses that the report showed as
			// current.
			DataTable output = PatientDetails.Copy();

			foreach(MoveUpdateRow row in _moveRows)
			{
				
				DataRow[] results = output.Select("PatientID = " + row.ID);
				// Rows with no matching patient are skipped, and when several rows match, only the
				// first is updated.
				if(results.Length != 0)
				{
					DataRow dataRow = results[0];
					dataRow["AddressLine1"] = row.NewAddress.AddressLine1;
					dataRow["AddressLine2"] = row.NewAddress.AddressLine2;
					dataRow["City"] = row.NewAddress.City;
					dataRow["State"] = row.NewAddress.State;
					// Dashes are stripped, so "12345-6789" is stored as "123456789", the same form
					// used for the current address and in the update links.
					dataRow["ZipCode"] = row.NewAddress.ZipCode.Replace("-", "");
					// When the new address has no Country, the cast to object lets ?? keep the
					// row's existing Country value.
					dataRow["Country"] = (object)row.NewAddress.Country ?? dataRow["Country"];
				}
			}

			return output;
		} 
		#endregion

		#region Private Methods
		/// <summary>
		/// Stores the matching patient's current address and name on the move row for rendering. It
		/// returns false when no patient has that ID, and the caller then leaves the row out of the
		/// report.
		/// </summary>
		private bool AddPatientDetailToMoveRow(MoveUpdateRow moveRow)
		{
			DataRow[] results = PatientDetails.Select("PatientID = " + moveRow.ID);
			if(results.Length == 0)
			{
				return false;
			}

			DataRow patientRow = results[0];
			AutoAddress patientCurrentAddress = new AutoAddress
			{
				AddressLine1 = patientRow["AddressLine1"].ToString(),
				AddressLine2 = patientRow["AddressLine2"].ToString(),
				City = patientRow["City"].ToString(),
				State = patientRow["State"].ToString(),
				ZipCode = patientRow["ZipCode"].ToString().Replace("-", ""),
				Country = patientRow["Country"].ToString()
			};

			moveRow.CurrentAddress = patientCurrentAddress;
			moveRow.FullName = new FullName(patientRow["FirstName"].ToString(), patientRow["MiddleName"].ToString(), patientRow["LastName"].ToString());

			return true;
		}

		/// <summary>
		/// Rebuilds _moveRows on every call, and the first parsed row is taken as the CSV header
		/// and discarded.
		/// </summary>
		public override string GetReport()
		{
			// parse out the rows.
			_moveRows = ParseCsv<MoveUpdateRow>();

			// remove the header
			_moveRows.RemoveAt(0);

			// get patient details
			GetPatientDetails<MoveUpdateRow>(_moveRows);

			Buffer.AppendLine("<html>");
			AddHtmlHead();
			Buffer.AppendLine("<body>");

			AddReportHeader("Patient Change of Address Report", "<p><a href=\"task:Update All\" class=\"update_all\">Update All Records</a></p>");

			// Counts rows with no matching patient, and those rows get no block in the report.
			int missingPatientRows = 0;
			foreach(MoveUpdateRow row in _moveRows)
			{
				bool detailAdded = AddPatientDetailToMoveRow(row);
				if(detailAdded)
				{
					AddRowToResults(row);
				}
				else
				{
					missingPatientRows++;
				}
			}

			AddScripts();
			Buffer.AppendLine("</body>");
			Buffer.AppendLine("</html>");

			return Buffer.ToString();
		}

		/// <summary>
		/// Clicking a record's update link removes that link. Clicking Update All removes itself
		/// and every per-record link, so each action is offered only once on the page.
		/// </summary>
		private void AddScripts()
		{
			Buffer.Append(@"<script>
	$(document).ready(function() {
			$('.update_record').click(function() {
				$(this).remove();
			});
			$('.update_all').click(function() {
				$(this).remove();
				$('.update_record').remove();
			});
	});
</script>");
		}
		/// <summary>
		/// Writes one preformatted block per matched patient, and every CSV or patient value is
		/// HTML-encoded before it enters the markup.
		/// </summary>
		private void AddRowToResults(MoveUpdateRow row)
		{
			string shortMoveDescription = GetShortMoveDescription(row.MoveCode);
			string longMoveDescription = GetLongMoveDescription(row.MoveCode);

			// ParseQueryString on an empty string gives a collection whose ToString yields a
			// URL-encoded query such as id=7&addr1=12+Main+St. The patient detail link and the
			// update link share that query.
			NameValueCollection nvc = HttpUtility.ParseQueryString(string.Empty);
			nvc["id"] = row.ID.ToString();
			nvc["addr1"] = row.NewAddress.AddressLine1;
			nvc["addr2"] = row.NewAddress.AddressLine2;
			nvc["city"] = row.NewAddress.City;
			nvc["state"] = row.NewAddress.State;
			nvc["zip"] = row.NewAddress.ZipCode.Replace("-", "");
			string queryString = nvc.ToString();

			// The query string is URL-encoded first and then attribute-encoded, so "&" becomes
			// "&amp;" in the markup and the browser hands back the original string.
			string patientDetailLink = String.Format("<a href=\"task:Patient Detail?{0}\">{1} ({2})</a>", HttpUtility.HtmlAttributeEncode(queryString), HttpUtility.HtmlEncode(row.FullName.Value), row.ID);
			
			string moveDescriptionLink = String.Format("<a href=\"task:Move Desc?code={0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(row.MoveCode), HttpUtility.HtmlEncode(shortMoveDescription));

			string updateRecordLink = String.Format("<a href=\"task:Update Address?{0}\" class=\"update_record\">Update Record</a>", HttpUtility.HtmlAttributeEncode(queryString));
			Buffer.AppendFormat(@"<pre><hr>
{0}

<strong>Old Address:</strong>
{1}

<strong>Current Address:</strong>
{2}

<strong>Updated Address:</strong>
{3}

<strong>Move Description:</strong> {4}

{5}</pre>",
							patientDetailLink,
							HttpUtility.HtmlEncode(Convert.ToString(row.OldAddress)),
							HttpUtility.HtmlEncode(Convert.ToString(row.CurrentAddress)),
							HttpUtility.HtmlEncode(Convert.ToString(row.NewAddress)),
							moveDescriptionLink,
							updateRecordLink);
		} 

		/// <summary>
		/// Looks up the short description for the trimmed code. When no node matches,
		/// SelectSingleNode returns null, InnerText throws, and the catch returns the fallback text
		/// with the untrimmed code.
		/// </summary>
		public static string GetShortMoveDescription(string moveCode)
		{
			try
			{
				XmlNode node = Codes.SelectSingleNode("/ncoa/movecode[@id='" + moveCode.Trim() + "']/description/short");
				return node.InnerText;
			}
			catch
			{
			}
			return "Code note found: " + moveCode;
		}

		/// <summary>
		/// Same lookup as GetShortMoveDescription, but it reads the long description element.
		/// </summary>
		public static string GetLongMoveDescription(string moveCode)
		{
			try
			{
				XmlNode node = Codes.SelectSingleNode("/ncoa/movecode[@id='" + moveCode.Trim() + "']/description/long");
				return node.InnerText;
			}
			catch
			{
			}
			return "Code note found: " + moveCode;
		}
		#endregion
	}
}
