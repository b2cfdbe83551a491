using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;
using Queue = System.Collections.Queue;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting
{
	/// <summary>
	/// A base abstract class for all reports with direct printing implementation.
	/// </summary>
	public abstract class BaseReportDirectPrint
	{
		/// <summary>
		/// Event to fire when report printing is starting.
		/// </summary>
		public event EventHandler ReportPrintingStart;

		/// <summary>
		/// Event to fire when report printing is finished.
		/// </summary>
		public event EventHandler ReportPrintingEnd;

		/// <summary>
		/// Report Parameters.
		/// </summary>
		private Dictionary<string, string> _reportParameters;

		/// <summary>
		/// Report Configuration ID.
		/// </summary>
		private int _reportConfigID;
		/// <summary>
		/// Report partition ID.
		/// </summary>
		private int _reportPartitionID;
		/// <summary>
		/// Report path.
		/// </summary>
		private string _reportPath;
		/// <summary>
		/// Report name.
		/// </summary>
		private string _reportName;
		/// <summary>
		/// Report ID.
		/// </summary>
		private int _reportId;
		/// <summary>
		/// Practice name.
		/// </summary>
		private string _practiceName;
		/// <summary>
		/// Parent compaby name.
		/// </summary>
		private string _companyName;
		/// <summary>
		/// Practice ID.
		/// </summary>
		private int _practiceID;
		/// <summary>
		/// Show footer.
		/// </summary>
		private bool _showFooter;
		/// <summary>
		/// Counter for printing reports.
		/// </summary>
		private int _reportsPrinting;
		/// <summary>
		/// Print job.
		/// </summary>
		private Queue _printJobQueue = new Queue();
		/// <summary>
		/// Multithread synchronization object.
		/// </summary>
		private readonly object _lock = new object();

		/// <summary>
		/// Report parameters key should be same from ReportViewerService
		/// For Example: BeginDate, EndDate, PracticeID, ProviderID,
		/// AccountTypeID,ErrorIDList, ClaimStatus
		/// </summary>
		private const string _ReportParameterSoftwareID = "rpmSoftwareApplicationID";
		private const string _ReportParameterPracticeName = "rpmPracticeName";
		private const string _ReportParameterClientTime = "ClientTime";
		private const string _ReportParameterShowFooter = "rpmShowFooterInfo";

		/// <summary>
		/// Name of the practice column this print job needs regardless of what report is being printed.
		/// </summary>
		private const string _PracticeName = "Name";
		/// <summary>
		/// Name of the company column this print job needs regardless of what report is being printed.
		/// </summary>
		private const string _CompanyName = "CompanyName";

		/// <summary>
		/// Print a report.
		/// </summary>
		public abstract void Print();

		/// <summary>
		/// Create instance of <see cref="BaseReportDirectPrint" />.
		/// </summary>
		/// <param name="practiceID">ID of the associted practice.</param>
		/// <param name="reportName">Name of the associated report.</param>
		/// <param name="reportId">ID of the associated report.</param>
		public BaseReportDirectPrint(int practiceID, string reportName, int reportId)
		{
			_reportName = reportName;
			_reportId = reportId;
			_reportParameters = new Dictionary<string, string>();
			_practiceID = practiceID;
			// Practice details and report parameters are loaded in the constructor, so these data
			// calls run before any subclass constructor body and before its fields are set.
			LoadPracticeDetails();
			GetReportParams();
		}

		/// <summary>
		/// Gets practice ID.
		/// </summary>
		public int PracticeID
		{
			get { return _practiceID; }
		}

		/// <summary>
		/// Report configuration ID.
		/// </summary>
		public int ReportConfigID
		{
			get { return _reportConfigID; }
			protected set { _reportConfigID = value; }
		}

		/// <summary>
		/// Report partition ID.
		/// </summary>
		public int ReportPartitionID
		{
			get { return _reportPartitionID; }
			protected set { _reportPartitionID = value; }
		}

		/// <summary>
		/// Report path.
		/// </summary>
		public string ReportPath
		{
			get { return _reportPath; }
			protected set { _reportPath = value; }
		}

		/// <summary>
		/// Report parameter names and values.
		/// </summary>
		public Dictionary<string, string> ReportParameters
		{
			get { return _reportParameters; }
			set { _reportParameters = value; }
		}

		/// <summary>
		/// Set to true if footer should show.
		/// </summary>
		public bool ShowFooter
		{
			get { return _showFooter; }
			protected set { _showFooter = value; }
		}

		/// <summary>
		/// Set practice's name and company name from properties.
		/// </summary>
		/// <param name="parameters">Parameter hash table.</param>
		protected virtual void AddAdditionalReportOnlyParameters(Hashtable parameters)
		{
			string applicationId = ConfigurationManager.AppSettings["SoftwareApplicationId"];
			parameters.Add(_ReportParameterSoftwareID, applicationId);
			parameters.Add(_ReportParameterPracticeName, _practiceName);
			parameters.Add(_ReportParameterClientTime, DateTime.Now.ToString());
			// The base adds four keys; Hashtable.Add throws if a key is already present, so
			// subclasses must not add the same names first.
			parameters.Add(_ReportParameterShowFooter, _showFooter);
		}

		/// <summary>
		/// Load practice and company name.
		/// </summary>
		private void LoadPracticeDetails()
		{
			DataView view = ReportDataAccess.GetPracticeDetails(_practiceID);

			// With no practice row the practice and company names stay null.
			if (view.Count > 0)
			{
				_companyName = Convert.ToString(view[0][_CompanyName]);
				_practiceName = Convert.ToString(view[0][_PracticeName]);
			}
		}

		/// <summary>
		/// Print a report.
		/// </summary>
		/// <param name="reportConfigID">Report configuration ID.</param>
		/// <param name="reportPartitionID">Report partition ID.</param>
		/// <param name="reportPath">Report path.</param>
		/// <param name="parameters">Report parameters.</param>
		protected void Print(int reportConfigID,
			int reportPartitionID,
			string reportPath,
			Hashtable parameters)
		{
			ReportingServicePrinting reportPrinter = new ReportingServicePrinting(reportConfigID,
				reportPartitionID,
				reportPath,
				parameters);

			// Handlers and the running count are attached only when printing began; ReportError
			// also calls ReportFinished so a failed render still ends the count.
			if (reportPrinter.PrintAllPages(Form.ActiveForm))
			{
				reportPrinter.ReportRendered += new EventHandler(Event_ReportRendered);
				reportPrinter.ReportError += new EventHandler(Event_ReportRendered);
				ReportStarted();
			}
		}

		/// <summary>
		/// Print multiple reports; each must be rendered separately.
		/// </summary>
		/// <param name="reportConfigID">Report configuration ID.</param>
		/// <param name="reportPartitionID">Report partition ID.</param>
		/// <param name="reportPath">Report path.</param>
		/// <param name="parameters">Report parameters.</param>
		protected void PrintMultipleReports(int reportConfigID,
			int reportPartitionID,
			string reportPath,
			ArrayList parameters)
		{
			// Rendering runs on a thread-pool thread through the delegate's BeginInvoke, and the
			// callback exists only to call EndInvoke.
			PrintMultipleReportsDelegate async = ExecutePrintMultipleReports;

			async.BeginInvoke(reportConfigID, reportPartitionID, reportPath, parameters,
				ExecutePrintMultipleReportsFinished, null);
		}

		/// <summary>
		/// Executes a series of report rendersion and prints associated reports.
		/// </summary>
		protected void ExecutePrintMultipleReports(int reportConfigID,
			int reportPartitionID,
			string reportPath,
			ArrayList parameters)
		{
			PrinterSettings settings = null;

			// Printer settings are asked for once, using the first parameter set, and reused for
			// every report in the job; an empty list or a null result enqueues nothing.
			if (parameters.Count > 0)
			{
				ReportingServicePrinting reportPrinter = new ReportingServicePrinting(reportConfigID,
					reportPartitionID,
					reportPath,
					(Hashtable)parameters[0]);

				// retrieve printer settings from the first report parameters
				settings = reportPrinter.GetPrinterSettings(Form.ActiveForm);
			}

			if (settings != null)
			{
				PrintJob job = new PrintJob(reportConfigID, reportPartitionID,
					reportPath, parameters, settings);

				// Enqueue and the dequeue in PrintNextJob are both guarded by _lock.
				lock (_lock)
				{
					_printJobQueue.Enqueue(job);
				}
				PrintNextJob();
			}
		}

		/// <summary>
		/// Print additional forms.
		/// </summary>
		/// <param name="reportParameters">Report parameters.</param>
		protected virtual void PrintAdditionalForms(Hashtable reportParameters)
		{ }

		/// <summary>
		/// The request for the multiple report printing has finished; we could potentially print everything
		/// except the final report asynchrously; we would have as many tasks as there are printing jobs
		/// in the set; but we are going to kick off the last long job
		/// and hope for the best.
		/// </summary>
		/// <param name="r">Asynchronous result.</param>
		private void ExecutePrintMultipleReportsFinished(IAsyncResult r)
		{
			// EndInvoke must be called on the same delegate instance to finish the asynchronous
			// call and surface any exception it threw.
			PrintMultipleReportsDelegate async = (PrintMultipleReportsDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)r).AsyncDelegate;

			// this is just to finish processing;
			async.EndInvoke(r);
		}

		/// <summary>
		/// Print next job in the queue.
		/// </summary>
		private void PrintNextJob()
		{
			Hashtable parameters = new Hashtable();

			try
			{
				// Counts the whole queued job as one printing report so the start and end events
				// bracket all of its renders.
				ReportStarted();
				Monitor.Enter(_lock);
				if (_printJobQueue.Count > 0)
				{
					PrintJob job = (PrintJob)_printJobQueue.Dequeue();
					ReportingServicePrinting reportPrinter;

					for (int i = 0; i < job.Parameters.Count; i++)
					{
						parameters = (Hashtable)job.Parameters[i];
						reportPrinter = new ReportingServicePrinting(job.ReportConfigID,
							job.ReportPartitionID,
							job.ReportPath,
							parameters);

						reportPrinter.PrintAllPages(job.Settings);

						// Subclasses may print extra forms after each report, with that report's
						// parameters.
						PrintAdditionalForms(parameters);
					}
				}
			}
			finally
			{
				// Exit runs even when Enter was never reached because ReportStarted threw.
				Monitor.Exit(_lock);
				ReportFinished();
			}
		}

		/// <summary>
		/// Return the report parameters.
		/// </summary>
		protected void GetReportParams()
		{
			ReportParameterValues reportParameter = ReportDataAccess.GetReportParameters(
				_reportName, _reportId, PracticeID, null);
			ReportConfigID = reportParameter.ReportConfigID;
			ReportPartitionID = reportParameter.ReportPartitionID;
			ReportPath = reportParameter.Path;
		}

		/// <summary>
		/// Report has started printing.
		/// </summary>
		private void ReportStarted()
		{
			// The start event fires only on the change from zero to one running report.
			_reportsPrinting++;
			if (1 == _reportsPrinting)
			{
				OnReportPrintingStart();
			}
		}

		/// <summary>
		/// Report has finished printing.
		/// </summary>
		private void ReportFinished()
		{
			// The count never drops below zero, so an extra finish can still raise the end event
			// again.
			if (_reportsPrinting >= 1)
			{
				_reportsPrinting--;
			}

			if (_reportsPrinting == 0)
			{
				OnReportPrintingEnd();
			}
		}

		/// <summary>
		/// Handles report rendering event.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void Event_ReportRendered(object sender, EventArgs e)
		{
			ReportFinished();
		}

		/// <summary>
		/// Fires if report opening event is present.
		/// </summary>
		protected virtual void OnReportPrintingStart()
		{
			if (ReportPrintingStart != null)
			{
				ReportPrintingStart(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires if report closing event is present.
		/// </summary>
		protected virtual void OnReportPrintingEnd()
		{
			if (ReportPrintingEnd != null)
			{
				ReportPrintingEnd(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Delegate to launch print report rendering and printing in the separate thread.
		/// </summary>
		/// <param name="reportConfigID">Report configuration ID.</param>
		/// <param name="reportPartitionID">Report partition ID.</param>
		/// <param name="reportPath">Report path.</param>
		/// <param name="parameters">Report parameters.</param>
		private delegate void PrintMultipleReportsDelegate(int reportConfigID, int reportPartitionID,
			string reportPath, ArrayList parameters);
	}
}
