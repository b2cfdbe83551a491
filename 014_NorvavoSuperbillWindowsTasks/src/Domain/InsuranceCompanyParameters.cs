using System;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Parameter object to specify a insurance company target.</summary>
	/// <remarks>
	/// This class is used to specify a insurance company target.
	/// </remarks>
	/// <seealso cref="SimpleDetailParameters"/>
	public class InsuranceCompanyParameters : SimpleDetailParameters
    {
    	/// <summary>
	    /// Handler for OnEdit event.
	    /// </summary>
    	public EventHandler OnEdit { get; set; }

        /// <summary>Constructor that takes the for the target.</summary>
        /// <param name="id">The Id of the target object.</param>
        /// <param name="edit">True to flag edit mode, false for view.</param>
        public InsuranceCompanyParameters(int id, bool edit)
            : base(id, edit)
        { 
        }
    }
}
