namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Parameter object to specify report category id .</summary>
	/// <remarks>
	/// This object is used as a paramter for report list that need to select a specific reporty catagory.
	/// </remarks>
	/// <seealso cref="ParametersObject"/>
	public class ReportListParameters : Norvavo.Windows.Tasks.ParametersObject
    {
       	private int _reportCategoryID = 0;
        private string _title = ""; 
        
		/// <summary>The report category ID of the target.</summary>
		/// <value>This is the ID of the report category assigned at construction.</value>
		public int ReportCategoryID
		{
			get	{ return _reportCategoryID; }
		}

        /// <summary>The title of report list page.</summary>
        /// <value>This is the title of report list page target assigned at construction.</value>
        public string Title
        {
            get { return _title; }
        }  

		/// <summary>build object parameters.</summary>
		/// <param name="reportCategoryID">GetReportList.</param>
        /// <param name="title">GetReportList page title.</param>
        public ReportListParameters(int reportCategoryID, string title)
		{ 
			_reportCategoryID = reportCategoryID;
            _title = title;

            // Id and title both take part in the hash, e.g. 2 and "Billing" give "2|Billing".
            this.__Data = reportCategoryID.ToString()+"|"+title;
		}
	}
}
