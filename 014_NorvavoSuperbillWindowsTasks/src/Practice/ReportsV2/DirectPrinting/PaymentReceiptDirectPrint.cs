using System;
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting
{
	/// <summary>
	/// Handles printing of payment receipt report.
	/// </summary>
	public class PaymentReceiptDirectPrint : BaseReportDirectPrint
	{
		#region Private Constants
		/// <summary>
		/// The payment identifier parameter
		/// </summary>
		private const string PAYMENT_ID_PARAM = "PaymentID";
		/// <summary>
		/// The practice identifier parameter
		/// </summary>
		private const string PRACTICE_ID_PARAM = "PracticeID";
		#endregion

		#region Private Members
		/// <summary>
		/// The payment identifier
		/// </summary>
		private int _paymentID;
		/// <summary>
		/// Name of the report.
		/// </summary>
		private string _reportName;
		#endregion

		#region Constructors
		/// <summary>
		/// Create instance of <see cref="PaymentReceiptDirectPrint" />.
		/// </summary>
		/// <param name="practiceID">The practice ID associated with the payment.</param>
		/// <param name="paymentID">ID of the payment to print details.</param>
		/// <param name="reportName">Name of the report.</param>
		/// <param name="reportId">ID of the report.</param>
		public PaymentReceiptDirectPrint(int practiceID, int paymentID,
			string reportName, int reportId)
			: base(practiceID, reportName, reportId)
		{
			_paymentID = paymentID;
			_reportName = reportName;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Initiates report rendering and printing.
		/// </summary>
		public override void Print()
		{
			try
			{
				Hashtable parameters = new Hashtable();
				foreach (string key in ReportParameters.Keys)
				{
					parameters.Add(key, ReportParameters[key]);
				}
				AddAdditionalReportOnlyParameters(parameters);

				// Exceptions from copying parameters or starting the print are passed to the
				// exception handler instead of to the caller.
				Print(ReportConfigID, ReportPartitionID, ReportPath, parameters);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Adds parameters thats need to be use in the report whose params are not initially provided.
		/// </summary>
		/// <param name="parameters">Parameter hash table.</param>
		protected override void AddAdditionalReportOnlyParameters(Hashtable parameters)
		{
			parameters.Add(PAYMENT_ID_PARAM, _paymentID);
			parameters.Add(PRACTICE_ID_PARAM, this.PracticeID);
			base.AddAdditionalReportOnlyParameters(parameters);
		}
		#endregion
	}
}
