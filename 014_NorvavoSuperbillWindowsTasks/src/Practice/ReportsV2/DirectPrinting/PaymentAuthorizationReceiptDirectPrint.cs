/*
 * Prints the payment receipt report for one authorization. It copies the base class's report
 * parameters into a hashtable, adds the client time and authorization ID, and hands them to the
 * base class's Print.
 */
using System;
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting
{
	internal class PaymentAuthorizationReceiptDirectPrint : BaseReportDirectPrint
	{
		#region Private Constants
		/// <summary>
		/// The payment authorization report identifier
		/// </summary>
		private const int PAYMENT_AUTHORIZATION_REPORT_ID = 77;

		private const string _ReportName = "rptPaymentAuthorizationReceipt";
		private const string _ReportParameterPaymentAuthorizationID = "PaymentAuthorizationID";
		#endregion

		#region Private Members
		private int _paymentAuthorizationID;
		#endregion

		#region Constructors
		public PaymentAuthorizationReceiptDirectPrint(int practiceID, int paymentAuthorizationID)
			: base(practiceID, _ReportName, PAYMENT_AUTHORIZATION_REPORT_ID)
		{
			_paymentAuthorizationID = paymentAuthorizationID;
			// The base constructor has already set ReportPath from the report lookup, so this
			// assignment replaces that value.
			ReportPath = "/BusinessManagerReports/rptPaymentAuthorizationReceipt";
			ShowFooter = true;
		}
		#endregion

		#region Public Methods
		public override void Print()
		{
			Hashtable parameters = new Hashtable();
			foreach (string key in ReportParameters.Keys)
			{
				parameters.Add(key, ReportParameters[key]);
			}
			AddAdditionalReportOnlyParameters(parameters);

			// Calls the protected overload, which counts the report as printing only when
			// PrintAllPages returns true.
			this.Print(ReportConfigID, ReportPartitionID, ReportPath, parameters);
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Adds parameters thats need to be use in the report whose params are not initially 
		/// provided.
		/// </summary>
		protected override void AddAdditionalReportOnlyParameters(Hashtable parameters)
		{
			// This override does not call the base method, so only these two keys are added;
			// Hashtable.Add throws if ReportParameters already held either key.
			parameters.Add("ClientTime", DateTime.Now.ToString());
			parameters.Add(_ReportParameterPaymentAuthorizationID, _paymentAuthorizationID);
		}
		#endregion
	}
}
