using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml;

using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
	/// <summary>
	/// This class uses a business rule engine whose main purpose is to help the user post a more
	/// proper payment when the options that are available to them are not based upon a static set of
	/// rules.
	/// </summary>
	internal class EOBBusinessRuleHelper
	{
		#region Private Member Variables

		// data tables used to extract data that will be inserted into the databags of the rule engine.
		private DataTable _claimDetails,
						  _claimTransactions,
						  _payers,
						  _paymentClaimDetails,
						  _paymentDetails,
						  _serviceLines;

		// a struct to store all the values in the current EOB control
		private PaymentEOBSelectedValues _selectedValues;

		// used to filter the claim transactions that pertain to this encounter.
		private DataView _claimTransactionsViewByEncounterID;

		// this EOB contains the data from the previous version of the claimdetailpayment for the selected payment 
		//   and selected encounter/claim.  null if a version doesn't exist.
		private EOBInfo _previousEOB;

		// selected encounterid and claimid
		private int _claimID,
					_encounterID;

		// stores the paymentid that we are currently editing
		private int _paymentID;

		// stores the XML of the current EOB that we are working with in the EOB control
		private EOBInfo _proposedEOB;

		// stores the policy id for the next insurance
		private int _nextInsurancePolicyID;

		// stores how much is going to be applied when finished
		private decimal _currentApplied;

		// used to indicate to the code whether this occurring while using the draft payment process or the standard payment process.
		private bool _draftMode;

		// indicates whether an ERA is being processed
		private bool _processingERA;

		// stores claim details payment rows.  just caches data for the GetClaimDetailPaymentRows() function.
		private DataRow[] _claimDetailPaymentRows;

		#endregion//Private Member Variables

		/// <summary>
		/// this method retrieves a zipped log of the Business Rules that were encountered.
		/// </summary>
		public Byte[] CompressedBinaryLog
		{
			get
			{
				return RuleLog.GetCompressedBinaryLog();
			}
		}

		public EOBBusinessRuleHelper( DataTable paymentDetails, 
									  DataTable claimDetailsComplete, 
									  DataTable claimTransactionsComplete, 
									  DataTable payersComplete, 
									  DataTable paymentClaimDetailsComplete,
									  DataTable serviceLines,
									  PaymentEOBSelectedValues selectedValues )
		{
			_paymentDetails = paymentDetails;
			_claimDetails = claimDetailsComplete;
			_claimTransactions = claimTransactionsComplete;
			_payers = payersComplete;
			_paymentClaimDetails = paymentClaimDetailsComplete;
			_serviceLines = serviceLines;
			_selectedValues = selectedValues;
			// Both ignore settings start on, and an empty code list means every reason code may be
			// ignored.
			IgnoreSecondaryAdjustment_when_EqualToPrimaryPayment = IgnoreSecondaryAdjustment_when_EqualToSumOfPrimaryPaymentAndAdjustment = true;
			IgnoreSecondaryAdjustmentCodeList = new List<string>();

			// build the view for the encounter ID.
			_claimTransactionsViewByEncounterID = new DataView( claimTransactionsComplete );
			// Sorting by EncounterID lets the view be searched by encounter.
			_claimTransactionsViewByEncounterID.Sort = "EncounterID";
		}

		/// <summary>
		/// this is the master rule set that will evaluate the status of our databags.
		/// </summary>
		private RuleCompilationResults _ruleSet;
		/// <summary>
		/// this is the master rule set that will evaluate the status of our databags.
		/// </summary>
		public RuleCompilationResults RuleSet
		{
			get
			{
				return _ruleSet;
			}

			set
			{
				_ruleSet = value;
			}
		}

		/// <summary>
		/// this is the row filter used to access all of the rows that belong to this claim in almost any claim-related DataTable.
		/// </summary>
		private string ClaimRowFilter
		{
			get
			{
				return "ClaimID = " + _claimID.ToString();
			}
		}

		/// <summary>
		/// this is the row filter used to access all of the rows that belong to this claim and are currently applied in almost any claim-related DataTable.
		/// </summary>
		private string ClaimCurrentlyPostedRowFilter
		{
			get
			{
				return ClaimRowFilter + " AND IsPosted = 'True'";
			}
		}

		/// <summary>
		/// this is the row filter used to access all of the rows that belong to this claim, are currently applied, and are a specific transaction type
		/// in the claimtransaction DataTable.
		/// </summary>
		private string ClaimCurrentlyPostedLimitByTransactionFilter( string transactionType )
		{
			// The transaction type is placed inside a quoted filter literal, so it must not
			// contain a single quote.
			return ClaimCurrentlyPostedRowFilter + " AND ClaimTransactionTypeCode = '" + transactionType + "'";
		}

		/// <summary>
		/// this is the row filter used to access all of the rows that belong to this claim, can be reversed with the reverse transaction tab,
		/// are applied at this stage, and are a specific transaction type in the claimtransaction DataTable.
		/// </summary>
		private string ReversibleFilter( string transactionType )
		{
			// Only rows at the current stage's precedence and from other payments are reversible.
			// The payment being edited is excluded from reversal.
			return ClaimCurrentlyPostedLimitByTransactionFilter( transactionType ) + 
				   " AND Reversible = 'True' AND Precedence = " + 
				   _selectedValues.Stage + 
				   " AND PaymentID <> " + _paymentID.ToString();
		}

		/// <summary>
		/// this stores all same stage EOBs.
		/// </summary>
		private List<EOBInfo> _sameStageEOBs = new List<EOBInfo>();

		/// <summary>
		/// this stores all the past stage EOBs.
		/// </summary>
		private List<EOBInfo> _pastStageEOBs = new List<EOBInfo>();

		/// <summary>
		/// this stores all the future stage EOBs.
		/// </summary>
		private List<EOBInfo> _futureStageEOBs = new List<EOBInfo>();

		/// <summary>
		/// used to map a specific stage to a specific payment id.
		/// </summary>
		private Dictionary<int, int> _stageToPayment = new Dictionary<int, int>();

		/// <summary>
		/// this is the databag class that is needed for rules that are claim specific.
		/// </summary>
		private Dictionary<string, object> _claimBag = new Dictionary<string, object>();

		/// <summary>
		/// this is the databag class that is needed for rules that are current payment specific.
		/// </summary>
		private Dictionary<string, object> _CPBag = new Dictionary<string, object>();

		/// <summary>
		/// this is the databag class that is needed for rules that are current payment and last version specific.
		/// </summary>
		private Dictionary<string, object> _CPLVBag = new Dictionary<string, object>();

		/// <summary>
		/// this is the databag class that is needed for rules that are same payer and different payment specific.
		/// </summary>
		private Dictionary<string, object> _SPBag = new Dictionary<string, object>();

		/// <summary>
		/// this is the databag class that is needed for rules that are different payer/different payment specific.
		/// </summary>
		private Dictionary<string, object> _DPBag = new Dictionary<string, object>();

		/// <summary>
		/// this is the databag class that is needed for rules that are previous payer specific.
		/// </summary>
		private Dictionary<string, object> _PDPBag = new Dictionary<string, object>();

		/// <summary>
		/// this is the databag class that is needed for rules that are future payer specific.
		/// </summary>
		private Dictionary<string, object> _FDPBag = new Dictionary<string, object>();

		/// <summary>
		/// this is the databag class that was used for rules that are current payment specific.
		/// </summary>
		public Dictionary<string, object> CurrentPaymentBag
		{
			get
			{
				return _CPBag;
			}
		}

		/// <summary>
		/// this is the databag class that was used for rules that are current payment and last version specific.
		/// </summary>
		public Dictionary<string, object> CurrentPaymentLastVersionBag
		{
			get
			{
				return _CPLVBag;
			}
		}

		/// <summary>
		/// this is the databag class that was used for rules that are same payer and different payment specific.
		/// </summary>
		public Dictionary<string, object> SamePayerDifferentPaymentBag
		{
			get
			{
				return _SPBag;
			}
		}

		/// <summary>
		/// this is the databag that stores information about different payers and different payments.
		/// </summary>
		public Dictionary<string, object> DifferentPayerDifferentPaymentBag
		{
			get
			{
				return _DPBag;
			}
		}

		/// <summary>
		/// this is the databag class that was used for rules that are previous payer specific.
		/// </summary>
		public Dictionary<string, object> PreviousPayerBag
		{
			get
			{
				return _PDPBag;
			}
		}

		/// <summary>
		/// this is the databag class that was used for rules that are future payer specific.
		/// </summary>
		public Dictionary<string, object> FuturePayerBag
		{
			get
			{
				return _FDPBag;
			}
		}


		/// <summary>
		/// this is the databag that stores information about the claim.
		/// </summary>
		public Dictionary<string, object> ClaimBag
		{
			get
			{
				return _claimBag;
			}
		}

		/// <summary>
		/// indicate that the user wants to igore secondary contractual adjustments if its value equals to first payment
		/// </summary>
		public bool IgnoreSecondaryAdjustment_when_EqualToPrimaryPayment
		{
			set;
			get;
		}

		/// <summary>
		/// indicate that the user wants to igore secondary contractual adjustments if its value equals to first payment plus the adjustment amount
		/// </summary>
		public bool IgnoreSecondaryAdjustment_when_EqualToSumOfPrimaryPaymentAndAdjustment
		{
			set;
			get;
		}

		/// <summary>
		/// Adjustment reason codes that may be ignored. An empty list allows every code.
		/// </summary>
		public List<string> IgnoreSecondaryAdjustmentCodeList
		{
			get;
			set;
		}

		/// <summary>
		/// this method retrieves all inputs (not the bags themselves) that are required for the Business Rule Engine.
		/// </summary>
		public void GetBusinessRuleInputs( int claimID, int encounterID, int paymentID, EOBInfo proposedEOB, decimal proposedApplied, bool draftMode, bool processingERA )
		{	
			// cache our inputs
			_claimID = claimID;
			_encounterID = encounterID;
			_paymentID = paymentID;
			_proposedEOB = proposedEOB;
			_currentApplied = proposedApplied;
			_draftMode = draftMode;
			_processingERA = processingERA;

			// grab the next policy from the payers table, so we don't have to do it over and over again below
			_nextInsurancePolicyID = GetNextPayer();

			// cache the claim detail payment rows
			_claimDetailPaymentRows = null;

			// create our EOB classes that will store data about our past, current, and future claims
			InitializeEOBObjects();

			// Both branches build the bags in the same order. CP must come before PDP for the OA
			// flag, and PDP and FDP must come before DP.
			if (CustomerSettingsController.Instance.UseUpdatedSecondaryERALogic)
			{
				// bag for rule evaluation
				CreateClaimBagWithNewLogic();
				CreateCPBag();
				CreateCPLVBag();
				CreateSPBag();
				CreatePDPBagWithNewLogicAndOAAdjustment();
				CreateFDPBag();
				CreateDPBag();
			}
			else
			{
				// this creates our bag for rule evaluation
				CreateClaimBag();
				CreateCPBag();
				CreateCPLVBag();
				CreateSPBag();
				CreatePDPBag();
				CreateFDPBag();
				CreateDPBag();
			}
            
		}

		/// <summary>
		/// we use this to store information that we need to process the EOB with the new logic and OA23
		/// </summary>
		private Boolean _isCOxxOA23AdjustmentsIncluded = false;

		/// <summary>
		/// this method will run the rule set against all the databags built in GetBusinessRuleInputs.
		/// </summary>
		public RuleResults RunRuleSet()
		{
			// get a reference to the runtime
			RuleRuntime ruleRuntime = new RuleRuntime();

			// the return message class
			RuleResults returnMessage = new RuleResults();

			// add our databags
			ruleRuntime.AddDataBag( "Claim", _claimBag );
			ruleRuntime.AddDataBag( "CP", _CPBag );	
			ruleRuntime.AddDataBag( "CPLV", _CPLVBag );
			ruleRuntime.AddDataBag( "SP", _SPBag );
			ruleRuntime.AddDataBag( "PDP", _PDPBag );
			ruleRuntime.AddDataBag( "FDP", _FDPBag );
			ruleRuntime.AddDataBag( "DP", _DPBag );

			// run it
			try
			{
				// Any failure in the run is swallowed, and an uninitialised result is returned.
				// Callers cannot tell a failed run from one that raised nothing.
				ruleRuntime.Run( _ruleSet.Assembly, _ruleSet.RuleDocument );

				// initialize the message
				returnMessage.Initialize( ruleRuntime );
			}
			catch
			{
				// we didn't run it, so the rule set was not applied, but still return blank message,
				//   so we can continue to process EOB below.
			}

			return returnMessage;
		}

		/// <summary>
		/// gather all the past and future stage EOB information related to the current claim.
		/// </summary>
		private void InitializeEOBObjects()
		{	
			// reinitialize our variables
			_sameStageEOBs.Clear();
			_pastStageEOBs.Clear();
			_futureStageEOBs.Clear();
			_stageToPayment.Clear();

			DataRow[] rows;

			// this block of code is to determine if the current version of the EOB in the database is
			//   different than the EOB that we are currently working with.  if it is, then we have to tell
			//   the rule engine about this EOB, since all claim detail payments can be part of multiple patient stages.
			if ( !_draftMode )
			{
				// get the row that is associated with current claim detail payment data
				rows = GetClaimDetailPaymentRows();

				// this means that a new version of the claim detail payment data exist in the database.
				//	 we have to tell the rule engine that this is a past stage.  Not sure when this 
				//	 will occur, but it has been long discussed that multiple versions of the same data in a CDP should contain
				//	 multiple stages.
				if ( (rows.Length > 0 && 
					 System.Convert.ToBoolean( rows[0]["IsModified"] ) 
					 && !System.Convert.ToBoolean( rows[0]["IsNew"] )) ||
					 (rows.Length > 0 && rows[0].RowState == DataRowState.Unchanged &&
                           !_processingERA))
				{					
					// found our row, so let's read the data back to get the original information
					_previousEOB = EOBSimpleAdvancedHelper.DeserializeEOB( System.Convert.ToString( rows[0]["EOBXml", DataRowVersion.Original] ) );
				}
				else
				{
					// make sure the previous EOB is null, because a new payment is being done.
					_previousEOB = null;
				}
			}
			else
			{
				_previousEOB = null;
			}

			EOBInfo eob = null;
			int paymentid = 0;

			// begin storing our claim detail pmt rows that are associated with our selected claimid and encounterid
			Dictionary<int, EOBInfo> stageToEOB = new Dictionary<int, EOBInfo>();
			DataRow[] pastAndFutureClaims = GetPastAndFutureClaims();
			if ( pastAndFutureClaims.Length > 0 )
			{
				// loop through the rows and convert the XML to EOBInfo object representations and store
				foreach ( DataRow row in pastAndFutureClaims )
				{
					eob = EOBSimpleAdvancedHelper.DeserializeEOB( System.Convert.ToString( row["EOBXml"] ) );
					if ( eob != null )
					{
						// The proposed EOB must be set before this runs, because every stage
						// comparison is made against its Stage.
						if ( eob.Stage < _proposedEOB.Stage )
						{
							_pastStageEOBs.Add( eob );
						}
						else if ( eob.Stage > _proposedEOB.Stage )
						{
							_futureStageEOBs.Add( eob );
						}
						else
						{
							_sameStageEOBs.Add( eob );
						}
						
						// Only one EOB per stage is kept in the stage-to-payment map. The first
						// row seen for a stage wins, unless the stored EOB is a denial. In that
						// case the later row replaces it, so a paying EOB is preferred over a
						// denied one for the same stage.
						if ( !_stageToPayment.ContainsKey( eob.Stage ) )
						{
							int.TryParse( System.Convert.ToString( row["PaymentID"] ), out paymentid );
							_stageToPayment.Add( eob.Stage, paymentid );
							stageToEOB.Add( eob.Stage, eob );
						}
						else
						{
							EOBInfo otherEOB = stageToEOB[eob.Stage];
							if ( otherEOB.Denial )
							{
								int.TryParse( System.Convert.ToString( row["PaymentID"] ), out paymentid );
								_stageToPayment[eob.Stage] = paymentid;
								stageToEOB[eob.Stage] = eob;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// this method will get the last status on the current claim.
		/// </summary>
		private string GetLastPostedClaimTransaction()
		{
			string returnValue = "";
			DataRow[] rows = _claimTransactions.Select( ClaimCurrentlyPostedRowFilter );

			// make sure we return the last transaction type
			if ( rows.Length > 0 )
			{
				// An empty string is returned when nothing is posted, so neither voided nor
				// settled is reported.
				returnValue = System.Convert.ToString( rows[rows.Length - 1]["ClaimTransactionTypeCode"] );
			}

			return returnValue;
		}

		/// <summary>
		/// return True when claim has CO-23 adjustment
		/// </summary>
		private Boolean HasCO23Adjustment()
		{
			foreach ( EOBInfoItem item in _proposedEOB.Items )
			{
				if ( item.Category.Equals( "CO" ) && item.DescriptionReasonCode.Equals( "23" ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// return True when claim has OA-23 adjustment
		/// </summary>
		private Boolean HasOA23Adjustment()
		{
			foreach ( EOBInfoItem item in _proposedEOB.Items )
			{
				if ( item.Category.Equals( "OA" ) && item.DescriptionReasonCode.Equals( "23" ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// return True when claim has OA-23 and CO-45 adjustment.
		/// </summary>
		private Boolean HasOA23AndCO45Adjustment()
		{
			bool hasOA23Adjustment = false;
			bool hasCO45Adjustment = false;
			foreach ( EOBInfoItem item in _proposedEOB.Items )
			{
				if ( item.Category.Equals( "OA" ) && item.DescriptionReasonCode.Equals( "23" ) )
				{
					hasOA23Adjustment = true;
				}

				if ( item.Category.Equals( "CO" ) && item.DescriptionReasonCode.Equals( "45" ) )
				{
					hasCO45Adjustment = true;
				}
			}

			// True only when both an OA-23 and a CO-45 item are present in the proposed EOB.
			if ( hasOA23Adjustment )
			{
				return hasCO45Adjustment;
			}

			return false;
		}

		/// <summary>
		/// This method query the list of eobinfoitems to find whether the claim has OAXX and COXX adjustments.
		/// </summary>
		/// <param name="adjustTypeCodesCO">receives the CO reason codes found</param>
		/// <param name="adjustmentTypeCOAmount">sum of the CO adjustment amounts</param>
		/// <param name="adjustmentTypeOAAmount">sum of the OA adjustment amounts</param>
		/// <param name="adjutsTypeCodesOA">receives the OA reason codes found</param>
		/// <returns></returns>
		private Boolean HasOAxxAndCOxxAdjustments(ref List<String> adjustTypeCodesCO, out Decimal adjustmentTypeCOAmount, out Decimal adjustmentTypeOAAmount, ref List<String> adjutsTypeCodesOA)
		{
			bool hasOA = false;
			bool hasCO = false;

			adjustmentTypeOAAmount = new Decimal(0);
			adjustmentTypeCOAmount = new Decimal(0);

			foreach (EOBInfoItem item in _proposedEOB.Items)
			{
				if (item.Category.Equals("OA"))
				{
					hasOA = true;

					adjustmentTypeOAAmount += item.OriginalAmount;

					if (!adjutsTypeCodesOA.Contains(item.DescriptionReasonCode)) { adjutsTypeCodesOA.Add(item.DescriptionReasonCode); }
				}

				if (item.Category.Equals("CO"))
				{
					hasCO = true;

					adjustmentTypeCOAmount += item.OriginalAmount;

					if (!adjustTypeCodesCO.Contains(item.DescriptionReasonCode)) { adjustTypeCodesCO.Add(item.DescriptionReasonCode); }
				}
			}


			// True only when the proposed EOB has at least one OA item and at least one CO item.
			// The sums and code lists are filled even when the result is false.
			if (hasOA)
			{
				return hasCO;
			}

			return false;
		}

		/// <summary>
		/// this method queries the list of eobinfo to find whether the claim has contractual adjustments.
		/// </summary>
		/// <param name="eobList"></param>
		/// <returns></returns>
		private bool HasContractualAdjustments( List<EOBInfo> eobList )
		{
			foreach ( EOBInfo eob in eobList )
			{
				if ( eob.HasContractualAdjustments )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// this method queries the list of eobinfo to find whether the claim has pmt > 0, denial status and an incorrect precedences
		/// 3BC-5CP-8
		/// </summary>
		/// <param name="eobList"></param>
		/// <returns></returns>
		private bool HasIncorrectlyTaggedFuturePaymentsWithAdjustmentsAndDenials( List<EOBInfo> eobList )
		{
			foreach ( EOBInfo eob in eobList )
			{
				if ( eob.HasContractualAdjustments && eob.Denial )
				{
					// Only the earliest BLL transaction by RID is examined. A future EOB counts as
					// incorrectly tagged when that bill's precedence is not 1 and its policy is
					// the EOB's policy.
					DataRow[] rows = _claimTransactions.Select( string.Format( "EncounterID = {0} AND ClaimID = {1} AND ClaimTransactionTypeCode = 'BLL'", _encounterID, _claimID ), "RID ASC" );
					if ( rows.Length > 0 )
					{
						int precedence = -1;
						int policyId = -1;
						// A DataRow returns DBNull rather than null, so ?? does not apply to it.
						// DBNull converts to an empty string, TryParse fails, and that EOB is
						// skipped.
						object objPreced = rows[0]["Precedence"] ?? "";
						object objPolicyId = rows[0]["InsPolicyID"] ?? "";
						if ( int.TryParse( objPreced.ToString(), out precedence ) && int.TryParse( objPolicyId.ToString(), out policyId ) )
						{
							if ( precedence != 1 && eob.InsurancePolicyID == policyId )
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// this method gets the current rows in the claimdetailpyament data table that is associated with the current claim.
		/// </summary>
		/// <returns></returns>
		private DataRow[] GetClaimDetailPaymentRows()
		{
			// The cache is cleared in GetBusinessRuleInputs before any bag is built. Because of
			// that, one set of rows serves every builder in a single run.
			if ( _claimDetailPaymentRows != null )
			{
				return _claimDetailPaymentRows;
			}
			
			List<DataRow> rows = new List<DataRow>();

			// get all claimdetailpaymentrows associated with this claimid
			DataRow[] claimRows = _paymentClaimDetails.Select( "ClaimID = " + _claimID );

			// loop through and make sure we get all the ones that are just for this paymentid, so we can check to make sure no new versions exist
			foreach ( DataRow row in claimRows )
			{
				// The direct cast requires PaymentID to be non-null on every row for this claim.
				if ( (int)row["PaymentID"] == _paymentID )
				{
					rows.Add( row );
				}
			}

			_claimDetailPaymentRows = rows.ToArray();

			return _claimDetailPaymentRows;
		}

		/// <summary>
		/// this method gets the current rows in the claimdetailpyament data table that is associated with the current claim, but not for the current payment.
		/// </summary>
		/// <returns></returns>
		private DataRow[] GetPastAndFutureClaims()
		{
			List<DataRow> rows = new List<DataRow>();

			// get all claimdetailpaymentrows associated with this claimid
			DataRow[] claimRows = _paymentClaimDetails.Select( "ClaimID = " + _claimID );

			// loop through and grab only the data that is not associated with the current payment id
			object paymentId;
			foreach ( DataRow row in claimRows )
			{
				paymentId = row["PaymentID"];
				// Rows with no payment are always treated as past or future rows, never as the
				// current payment's rows.
				if ( paymentId == DBNull.Value || (int)paymentId != _paymentID )
				{
					rows.Add( row );
				}
			}

			return rows.ToArray();
		}

		/// <summary>
		/// this method gets the policyid for the insurance that follows the proposed EOB's policy in the payers table. if nothing is found, then zero is returned.
		/// </summary>
		private int GetNextPayer()
		{
			// Payers are sorted by Precedence, and the policy after the proposed EOB's policy is
			// taken. The result is zero when that policy is last or not listed, which the claim
			// bag reads as having no next payer.
			DataRow[] currentPayers = _payers.Select( ClaimRowFilter, "Precedence" );
			int returnValue = 0;

			for ( int at = 0; at < currentPayers.Length; ++at )
			{
				if ( System.Convert.ToInt32( currentPayers[at]["InsurancePolicyID"] ) == _proposedEOB.InsurancePolicyID )
				{
					// make sure have not reached the bottom
					if ( ( at + 1 ) >= currentPayers.Length )
					{
						break;
					}

					returnValue = System.Convert.ToInt32( currentPayers[at + 1]["InsurancePolicyID"] );
					break;
				}
			}

			return returnValue;
		}


		/// <summary>
		/// this method adds a count to the passed dictionary.
		/// </summary>
		private void AddToDictionary( Dictionary<string, decimal> dictionary, DataRow[] data, string keyColumn, string valueColumn )
		{
			string key;

			foreach ( DataRow row in data )
			{
				key = System.Convert.ToString( row[keyColumn] );

				// Duplicate keys are summed. For example, two CO-45 rows of 10 and 15 give 25.
				// Convert.ToDecimal throws on DBNull.
				if ( dictionary.ContainsKey ( key ) )
				{
					dictionary[key] += System.Convert.ToDecimal( row[valueColumn] );
				}
				else
				{
					dictionary.Add( key, System.Convert.ToDecimal( row[valueColumn] ) );
				}
			}
		}

		#region Claim Business Rule Bag

		/// <summary>
		/// this method fills the Claim databag with data, that the business rule engine will require.
		/// </summary>
		private void CreateClaimBag()
		{
			bool isVoided = false;
			bool isSettled = false;
			bool hasNextInstitutionalPayer = false;
			bool hasPayments = false;
            decimal copayNeeded = new decimal( 0 );
			Dictionary<string, decimal> nonCurrentPaymentAdjustments = new Dictionary<string, decimal>();
			Dictionary<string, decimal> externalAdjustments = new Dictionary<string, decimal>();
			int encounterID = 0;
			int claimID = 0;
			int patientID = 0;
			string patientName = "";
			string procedureCode = "";
			decimal currentCharge = 0;

			// grab the last claim status in chronological order
			string lastClaimTransaction = GetLastPostedClaimTransaction();
			// The status is taken from the last posted transaction in the order Select returns,
			// which is table order because no sort is given. "XXX" means voided and "END" means
			// settled.
			isVoided = lastClaimTransaction == "XXX";
			isSettled = lastClaimTransaction == "END";

			// this was grabbed earlier.  see the comment for the variable for more information
			hasNextInstitutionalPayer = _nextInsurancePolicyID > 0;

			// actually determines whether the payer that we are working with has any payments
			DataRow[] rows = _claimTransactions.Select( ClaimCurrentlyPostedLimitByTransactionFilter( "PAY" ) );
			hasPayments = rows.Length > 0;
	
			// get adjustments that are not this pmt or external adjustments, so we know what we can copay
			rows = _claimTransactions.Select( ClaimCurrentlyPostedLimitByTransactionFilter( "ADJ" ) + " AND PaymentID <> " + _paymentID.ToString() );
			AddToDictionary( nonCurrentPaymentAdjustments, rows, "AdjustmentCode", "Amount" );

			// now capture the external adjustments
			List<DataRow> externalAdjustmentRows = new List<DataRow>();
			rows = _claimTransactions.Select( ClaimCurrentlyPostedLimitByTransactionFilter( "ADJ" ) );
			foreach ( DataRow row in rows )
			{
				// External adjustments are those with no payment or a payment row of Type "P".
				// They are also included in the posted-ADJ set above when their payment differs
				// from the current one.
				if ( row.IsNull( "PaymentID" ) || row["Type"].ToString() == "P" )
				{
					externalAdjustmentRows.Add( row );
				}
			}
			
			AddToDictionary( externalAdjustments, externalAdjustmentRows.ToArray(), "AdjustmentCode", "Amount" );

			// get some data from the claim details
			rows = _claimDetails.Select( ClaimRowFilter );
			if ( rows.Length > 0 )
			{
				decimal.TryParse( System.Convert.ToString( rows[0]["CopayAmount"] ), out copayNeeded );
				patientName = System.Convert.ToString( rows[0]["PatientName"] );
				procedureCode = System.Convert.ToString( rows[0]["ProcedureCode"] );
			}

			// get data from claimdetailpayment data for this paymentid and encounterid.
			rows = GetClaimDetailPaymentRows();
			if ( rows.Length > 0 )
			{
				int.TryParse( System.Convert.ToString( rows[0]["EncounterID"] ), out encounterID );
				int.TryParse( System.Convert.ToString( rows[0]["ClaimID"] ), out claimID );
				int.TryParse( System.Convert.ToString( rows[0]["PatientID"] ), out patientID );
			}

			// calculate the current charge
			rows = _serviceLines.Select( ClaimRowFilter );
			if ( rows.Length > 0 )
			{
				// Remaining charge equals the original amount minus every payment and adjustment
				// column, from the first matching service line only. For example, 100 − 40 − 20 −
				// 5 − 10 − 0 = 25. A DBNull in any column throws.
				currentCharge = ( System.Convert.ToDecimal( rows[0]["OrigAmount"] ) 
								- System.Convert.ToDecimal( rows[0]["Payment"] ) 
								- System.Convert.ToDecimal( rows[0]["Adjustment"] )
								- System.Convert.ToDecimal( rows[0]["OtherAdjustment"] )
								- System.Convert.ToDecimal( rows[0]["ExternalPayment"] )
								- System.Convert.ToDecimal( rows[0]["ExternalAdjustment"] ) );
			}

			// assign all values to the bag
			_claimBag.Clear();
			_claimBag.Add( "IsVoided", isVoided );
			_claimBag.Add( "IsSettled", isSettled );
			_claimBag.Add( "HasNextInstitutionalPayer", hasNextInstitutionalPayer );
			_claimBag.Add( "HasPayments", hasPayments );
			_claimBag.Add( "CopayNeeded", copayNeeded );
			_claimBag.Add( "NonCurrentPaymentAdjustments", nonCurrentPaymentAdjustments );
			_claimBag.Add( "ExternalAdjustments", externalAdjustments );
			_claimBag.Add( "EncounterID", encounterID );
			_claimBag.Add( "ClaimID", claimID );
			_claimBag.Add( "PatientID", patientID );
			_claimBag.Add( "PatientName", patientName );
			_claimBag.Add( "ProcedureCode", procedureCode );
			_claimBag.Add( "CurrentCharge", currentCharge );
		}

		#endregion//Claim Business Rule Bag

		#region Current Payment (CP) Business Rule Bag

		/// <summary>
		/// this method fills the Current Payment (CP) databag with data, that the business rule engine will require.
		/// </summary>
		private void CreateCPBag()
		{
			decimal originalCharge = 0;

			// get the original charge either from the EOB or from the claimdetails
			if ( ( originalCharge = _proposedEOB.OriginalCharge ) == 0 )
			{				
				// fall back and do it the old way by grabbing from the claimdetails
				DataRow[] claimDetailRows = _claimDetails.Select( ClaimRowFilter );
				if ( claimDetailRows.Length > 0 )
				{
					decimal.TryParse( System.Convert.ToString( claimDetailRows[0]["TotalCharges"] ), out originalCharge );
				}				
			}

			decimal allowed = _proposedEOB.SumAllowed;
			string action = _selectedValues.Status;
			decimal unappliedAmount = 0;

			// we need the unapplied amount, but still need to address draft model.  was put in place to prevent an empty payment record from being saved.
			if ( _paymentDetails.Rows.Count > 0 )
			{
				decimal.TryParse( System.Convert.ToString( _paymentDetails.Rows[0]["TotalUnappliedAmount"] ), out unappliedAmount );
			}

			// this is how much is going to be applied at the end, so we account for it in the unappliedamount
			unappliedAmount += _currentApplied;

			// see whether the user just did something that will negatively effect the claim.
			bool hasError = false;
			DataRow[] rows = GetClaimDetailPaymentRows();
			if ( rows.Length > 0 )
			{
				bool.TryParse( System.Convert.ToString( rows[0]["HasError"] ), out hasError );
			}

			// Check to see if we need to ignore a adjustment then recalcute the total contractual adjustments 
			IgnoreAdjustmentData ignoreAdjustmentData = CheckIgnoreAdjustments();

            // Check PartOfERA property
            bool partOfERA = false;
            rows = _serviceLines.Select(ClaimRowFilter);
            if (rows.Length > 0 && _serviceLines.Columns.Contains("PartOfERA"))
            {
                bool.TryParse(System.Convert.ToString(rows[0]["PartOfERA"]), out partOfERA);
            }

            // Calculate remaining paid
            decimal claimPaidTrackingUnappliedAmount = 0;
            if (_processingERA)
            {
                // Since we are showing/editing all ERA claims in 1 interface
                // Having this value equal to EncounterPaid will cause the logic to not allow other ERA claims to be partially applied
                // We need to remove all claims with the same encounter from AppliedTransactions to reflect accurate paid/applied amounts
                if (partOfERA)
                {
                    // Get sum of all unposted payments of the other claims in the same encounter
                    Decimal appliedTransaction = 0;

                    DataRow[] claimTransactionsForSameEncounter = _claimTransactions.Select("EncounterID = " + _encounterID);

                    foreach (DataRow claimTransaction in claimTransactionsForSameEncounter)
                    {
                        // Do nothing with current claim
                        if ((Int32)claimTransaction["ClaimID"] != _claimID)
                        {
                            // The direct casts require ClaimID and IsPosted to be non-null for
                            // every transaction in the encounter.
                            if (!(Boolean)claimTransaction["IsPosted"] && claimTransaction["ClaimTransactionTypeCode"].ToString().ToUpper() == "PAY")
                            {
                                // Keep track of totals that we are removing
                                appliedTransaction += Convert.ToDecimal(claimTransaction["Amount"]);
                            }
                        }
                    }

                    // The other claims' unposted payments are removed from the encounter total.
                    // For example, an encounter paid 500 with 300 of unposted PAY on sibling
                    // claims leaves 200 for this claim.
                    claimPaidTrackingUnappliedAmount = _proposedEOB.EncounterPaidAmount - appliedTransaction;
                }
            }

			// assign all the values to the bag of data that the business rule engine will use
			_CPBag.Clear();
			_CPBag.Add( "HasReversal", _proposedEOB.Reversal );
			_CPBag.Add( "IsDenial", _proposedEOB.Denial );
			_CPBag.Add( "IsEncounterDenial", _proposedEOB.EncounterDenial );
			_CPBag.Add( "OriginalCharge", originalCharge );
			_CPBag.Add( "CurrentCharge", Convert.ToDecimal(0) );
			_CPBag.Add( "Allowed", allowed );
			_CPBag.Add( "Stage", _proposedEOB.Stage );
			_CPBag.Add( "IsUnknown", _proposedEOB.StatusUnknown );
			_CPBag.Add( "HasCrossover", _proposedEOB.Crossover );
			_CPBag.Add( "HasPayments", _proposedEOB.HasPayments );
			_CPBag.Add( "SumPayments", _proposedEOB.SumPayments );
			_CPBag.Add( "HasCopayNeededInfo", _proposedEOB.HasCopayNeededInfo );
			_CPBag.Add( "CopayNeeded", _proposedEOB.CopayNeeded );
            // HasContractualAdjustments is forced to false only when an adjustment is being
            // ignored and it was the only CO or OA item counted. Every other case passes the EOB's
            // own value through.
            _CPBag.Add("HasContractualAdjustments", !ignoreAdjustmentData.IgnoreAdjustment || ignoreAdjustmentData.TotalContractualAdjustments != 1 ? _proposedEOB.HasContractualAdjustments : false);
            // When something is ignored, the per-type sums exclude the ignored codes collected in
            // IgnoredAdjustmentCodes.
            _CPBag.Add( "ContractualAdjustments", ignoreAdjustmentData.IgnoreAdjustment ? _proposedEOB.SumContractualAdjustmentsIgnoreByType( ignoreAdjustmentData ) : _proposedEOB.SumContractualAdjustmentsByType );
			_CPBag.Add( "NextPayerAction", action );
			_CPBag.Add( "UnappliedAmount", unappliedAmount );
			_CPBag.Add( "IsError", hasError );
            _CPBag.Add("ClaimPaidTrackingEnabled", _processingERA ? partOfERA : false);            
            _CPBag.Add("ClaimPaidUnappliedAmount", claimPaidTrackingUnappliedAmount);
		}

		/// <summary>
		/// Determine whether to ignore adjustment
		/// </summary>
		/// <returns></returns>
		private IgnoreAdjustmentData CheckIgnoreAdjustments()
		{
			// Get the total number of contractual adjustments
			int totalContractualAdjustments = 0;

			// Indicate whether to ignore the adjustment.
			Boolean ignoreAdjustment = false;
			this._isCOxxOA23AdjustmentsIncluded = false;

            // Total adjustment amount
            Decimal adjustmentTypeCOAmount = 0;
            Decimal adjustmentTypeOAAmount = 0; 

            // Get prior payment and contractual adjustment information
			Decimal pastPaymentAmount, pastAdjustmentAmount;
			// The prior amounts come only from the EOB whose stage is exactly one below the
			// proposed stage. Both stay zero when no such EOB exists.
			GetPriorPaymentAdjustmentInfo( out pastPaymentAmount, out pastAdjustmentAmount );

			// Determine whether to use the logic to ignore the adjustment
			totalContractualAdjustments = 0;
			Decimal originalAmount = 0;
            Decimal totalAmount = 0;

            // used to determine ignored adjustment Codes
            Dictionary<string, List<string>> ignoredCodes = new Dictionary<string, List<string>>();
            List<string> ignoredCOList = new List<string>();
            List<string> ignoredOAList = new List<string>();

            // loop through the proposed EOB, (e.g. CP, OA includes only secondary adjs)
            foreach ( EOBInfoItem item in _proposedEOB.Items )
			{
                // CO category adjs
                if (item.Category.Equals("CO"))
                {
					// count
					++totalContractualAdjustments;

                    // Codes are upper-cased before lookup, so entries in
                    // IgnoreSecondaryAdjustmentCodeList must be upper case to match. An empty list
                    // lets every code through.
                    if (IgnoreSecondaryAdjustmentCodeList.Count == 0 || IgnoreSecondaryAdjustmentCodeList.Contains(item.DescriptionReasonCode.ToUpper()))
                    {
                        // the adjustment amount of the adj
                        originalAmount = item.OriginalAmount;

                        // Zero and negative adjustments are never candidates for ignoring.
                        if (originalAmount > 0)
                        {
                            // Use the new logic
                            if (CustomerSettingsController.Instance.UseUpdatedSecondaryERALogic)
                            {
                                // if the claim contains OAXXX and COXXX adjustment, we need to combine and compare the amount
                                List<string> foundCOList = new List<string>();
                                List<string> foundOAList = new List<string>();
                                if (HasOAxxAndCOxxAdjustments(ref foundCOList, out adjustmentTypeCOAmount, out adjustmentTypeOAAmount, ref foundOAList))
                                {
                                    // The CO and OA totals cover the whole proposed EOB, not just
                                    // this item. If their sum equals the prior payment plus prior
                                    // CO adjustments, the adjustment is ignored, the flag read
                                    // later by the PDP bag is set, and the per-item check below is
                                    // skipped. For example, CO 30 plus OA 70 equals a prior
                                    // payment of 80 plus a prior adjustment of 20.
                                    if ((adjustmentTypeCOAmount + adjustmentTypeOAAmount).Equals(pastPaymentAmount + pastAdjustmentAmount))
                                    {
                                        ignoreAdjustment = true;
                                        this._isCOxxOA23AdjustmentsIncluded = true;
                                        foreach (string code in foundCOList) { if (!ignoredCOList.Contains(code)) { ignoredCOList.Add(code); } }
                                        foreach (string code in foundOAList) { if (!ignoredOAList.Contains(code)) { ignoredOAList.Add(code); } }
                                        continue;
                                    }
                                }

                                // A single CO amount is ignored when it equals either the prior
                                // stage payment or the prior stage CO total on its own. Decimal
                                // Equals compares value, so 80.00 matches 80.
                                if (originalAmount.Equals(pastPaymentAmount) || originalAmount.Equals(pastAdjustmentAmount))
                                {
                                    ignoreAdjustment = true;

                                    if (!ignoredCOList.Contains(item.DescriptionReasonCode))
                                    {
                                        ignoredCOList.Add(item.DescriptionReasonCode);
                                    }
                                }
                            }
                            else
                            {
                                // && binds tighter than ||, so each setting guards only its own
                                // comparison. With a prior payment of 80 and a prior adjustment of
                                // 20, an amount of 80 or 100 is ignored when the matching setting
                                // is on.
                                if (this.IgnoreSecondaryAdjustment_when_EqualToPrimaryPayment && originalAmount.Equals(pastPaymentAmount) 
                                    || this.IgnoreSecondaryAdjustment_when_EqualToSumOfPrimaryPaymentAndAdjustment && originalAmount.Equals(pastPaymentAmount + pastAdjustmentAmount))
                                {
                                    ignoreAdjustment = true;

                                    if (!ignoredCOList.Contains(item.DescriptionReasonCode))
                                    {
                                        ignoredCOList.Add(item.DescriptionReasonCode);
                                    }
                                }
                            }
                        }
                    }
                }
				else if ( item.Category.Equals("OA"))
                {
					// count
					++totalContractualAdjustments;
                    
                    if (IgnoreSecondaryAdjustmentCodeList.Count == 0 || IgnoreSecondaryAdjustmentCodeList.Contains(item.DescriptionReasonCode.ToUpper()))
                    {
                        totalAmount = item.OriginalAmount;

                        // OA items are only compared against the prior stage when the updated
                        // secondary logic is on. Otherwise they are counted but never ignored.
                        if (totalAmount > 0 && CustomerSettingsController.Instance.UseUpdatedSecondaryERALogic)
                        {
                            if (totalAmount.Equals(pastPaymentAmount) || totalAmount.Equals(pastAdjustmentAmount))
                            {
                                ignoreAdjustment = true;

                                if (!ignoredOAList.Contains(item.DescriptionReasonCode))
                                {
                                    ignoredOAList.Add(item.DescriptionReasonCode);
                                }
                            }
                        }
                    }
                }
			}

            ignoredCodes.Add("CO", ignoredCOList);
            ignoredCodes.Add("OA", ignoredOAList);

            // Return the value
            return new IgnoreAdjustmentData()
            {
                IgnoreAdjustment = ignoreAdjustment,
                IgnoredAdjustmentCodes = ignoredCodes,
                TotalContractualAdjustments = totalContractualAdjustments
            };
		}
		#endregion//Current Payment (CP) Business Rule Bag

		#region Current Payment Last Version (CPLV) Business Rule Bag

		/// <summary>
		/// this method builds the data to enter into the current payment last version databag.
		/// </summary>
		private void CreateCPLVBag()
		{
			bool isAvailable = false;
			bool isDenial = false;
			bool isEncounterDenial = false;
			bool hasCrossover = false;
			bool hasPayments = false;
			decimal sumPayments = 0;
			bool hasContractualAdjustments = false;
			Dictionary<string, decimal> contractualAdjustments = new Dictionary<string, decimal>();
			bool isError = false;
			
			// we don't have to do any checks as to whether we should query the _previousEOB, because it either contains an object or it doesn't.
			isAvailable = _previousEOB != null;

			// get all data for the current lastversion eob
			if ( isAvailable )
			{
				isDenial = _previousEOB.Denial;
				isEncounterDenial = _previousEOB.EncounterDenial;
				hasCrossover = _previousEOB.Crossover;
				hasPayments = _previousEOB.HasPayments;
				sumPayments = _previousEOB.SumPayments;
				hasContractualAdjustments = _previousEOB.HasContractualAdjustments;
				contractualAdjustments = _previousEOB.SumContractualAdjustmentsByType;
			}

			// get data for the current version of this data for this payment/encounter/claim
			DataRow[] rows = GetClaimDetailPaymentRows();
			// HasError is read from the Original version, the value before the current edit.
			if ( rows.Length > 0 && System.Convert.ToBoolean( rows[0]["IsModified"] ) )
			{
				// we have to get the original version of the data, because the original 
				//    glycon document was not rolled back when the exception was thrown.
				bool.TryParse( System.Convert.ToString( rows[0]["HasError", DataRowVersion.Original] ), out isError );
			}

			// store all values
			_CPLVBag.Clear();
			_CPLVBag.Add( "IsAvailable", isAvailable );
			_CPLVBag.Add( "IsDenial", isDenial );
			_CPLVBag.Add( "IsEncounterDenial", isEncounterDenial );
			_CPLVBag.Add( "HasCrossover", hasCrossover );
			_CPLVBag.Add( "HasPayments", hasPayments );
			_CPLVBag.Add( "SumPayments", sumPayments );
			_CPLVBag.Add( "HasContractualAdjustments", hasContractualAdjustments );
			_CPLVBag.Add( "ContractualAdjustments", contractualAdjustments );
			_CPLVBag.Add( "IsError", isError );
		}

        #endregion//Current Payment Last Version (CPLV) Business Rule Bag

        #region Same Payer Different Payment (SP) Business Rule Bag

        /// <summary>
        /// this method creates the data to enter into the same payer different payment business rule databag.
        /// </summary>
        private void CreateSPBag()
        {
            bool isAvailable = false;
            decimal reversiblePayment = 0;
            Dictionary<string, decimal> reversibleAdjustments = new Dictionary<string, decimal>();
            decimal reversiblePRC = 0;

            // determine whether any data exist where we can reverse an applied payment
            isAvailable = _sameStageEOBs.Count > 0;

            // get all payments that can be reversed
            DataRow[] rows = _claimTransactions.Select( ReversibleFilter( "PAY" ) );
            foreach ( DataRow row in rows )
            {
                reversiblePayment += System.Convert.ToDecimal( row["Amount"] );
            }

            // capture all adjustments that can be reversed
            rows = _claimTransactions.Select( ReversibleFilter( "ADJ" ) );
            // The key column is the transaction type, so every reversible adjustment sums under
            // the single key "ADJ", not per adjustment code.
            AddToDictionary( reversibleAdjustments, rows, "ClaimTransactionTypeCode", "Amount" );

            // get all prc adjustments that can be reversed
            rows = _claimTransactions.Select( ReversibleFilter( "PRC" ) );
            foreach ( DataRow row in rows )
            {
                reversiblePRC += System.Convert.ToDecimal( row["Amount"] );
            }

            // store values in the bag
            _SPBag.Clear();
            _SPBag.Add( "IsAvailable", isAvailable );
            _SPBag.Add( "ReversiblePayment", reversiblePayment );
            _SPBag.Add( "ReversibleAdjustments", reversibleAdjustments );
            _SPBag.Add( "ReversiblePRC", reversiblePRC );
        }

        #endregion//Same Payer Different Payment (SP) Business Rule Bag

        #region Different Payer and Different Payment (DP) Business Rule Bag

        /// <summary>
        /// this method required past (PDP) and future databags (FDP) to be created already.
        /// </summary>
        private void CreateDPBag()
        {
            bool hasContractualAdjustments = false;

            // This reads keys that only the PDP and FDP builders add. Both bags must be built
            // first, or the indexer throws KeyNotFoundException.
            hasContractualAdjustments = (System.Convert.ToBoolean( _PDPBag["HasContractualAdjustments"] ) ||
                                         System.Convert.ToBoolean( _FDPBag["HasContractualAdjustments"] ));

            _DPBag.Clear();
            _DPBag.Add( "HasContractualAdjustments", hasContractualAdjustments );
        }

        #endregion//Different Payer and Different Payment (DP) Business Rule Bag

        #region Previous Payer and Different Payment (PDP) Business Rule Bag

        /// <summary>
		/// this method creates the data to enter into the previous payer different payment business rule databag.
		/// </summary>
		private void CreatePDPBag()
		{
			bool hasContractualAdjustments = false;
			Dictionary<string, decimal> contractualAdjustments = new Dictionary<string, decimal>();
		
			// set up initial value queried from all past EOBs
			hasContractualAdjustments = HasContractualAdjustments( _pastStageEOBs );

			// we want to try to always present the last PAY adjustments that were applied, 
			//   because we don't want any errors that might occur when we eventually try
			//   to apply contractual adjustments to the current payment.  This way, there
			//   has to be a previous stage and the user can navigate back to the previous screen
			//   and attempt to rerun the ERA and see if those values change.
			// for instance, we might change the order of the service lines in a ERA, which will 
			//   cause the prc logic to adjust different service lines than the original time.
			if ( _stageToPayment.ContainsKey( _proposedEOB.Stage - 1 ) )
			{
				DataRow[] rows = _claimTransactions.Select( ClaimRowFilter + " AND PaymentID = " + 
												  _stageToPayment[_proposedEOB.Stage - 1].ToString()
												  + " AND ClaimTransactionTypeCode = 'ADJ'" );
				// A mapped payment with no ADJ rows leaves the dictionary empty. It does not fall
				// back to the EOB sums.
				if ( rows.Length > 0 )
				{
					AddToDictionary( contractualAdjustments, rows, "AdjustmentCode", "Amount" );
					hasContractualAdjustments = true;
				}	
			}
			else
			{
				// another attempt to grab the previous stage's EOB contractual adjustments, we should always get them here
				//   if we get to this point.
				foreach( EOBInfo eob in _pastStageEOBs )
				{
					// If several past EOBs share the previous stage, the last one in the list
					// wins.
					if ( eob.Stage == _proposedEOB.Stage - 1 )
					{
						contractualAdjustments = eob.SumContractualAdjustmentsByType;
					}
				}
			}

			// store data in the bag
			_PDPBag.Clear();
			_PDPBag.Add( "HasContractualAdjustments", hasContractualAdjustments );
			_PDPBag.Add( "ContractualAdjustments", contractualAdjustments );
		}

		#endregion//Previous Payer and Different Payment (PDP) Business Rule Bag

		#region Future Payer and Different Payment (FDP) Business Rule Bag

		/// <summary>
		/// this method creates the data to enter into the future payer different payment business rule databag.
		/// </summary>
		private void CreateFDPBag()
		{
			bool hasContractualAdjustments = false;
			bool hasIncorrectTagging = false;

			// for this, we only need to determine whether the future EOBs have adjustments
			hasContractualAdjustments = HasContractualAdjustments( _futureStageEOBs );

			// we need to account for future stage EOBs applying payments and denials.  this has to be accounted for after 3BC-5CP-8 applies the
			//   adjust to the wrong payment AND precedence.  fortunately, we can determine whether the future stage is OK.

			// 3BC-5CP-8 must apply before OA23 logic
			// determine whether a incorrectly tagger adjustment exist
			// determine if the future EOB has payment > 0 AND denial AND an incorrect tagging
			hasIncorrectTagging = HasIncorrectlyTaggedFuturePaymentsWithAdjustmentsAndDenials( _futureStageEOBs );
			// Incorrectly tagged future EOBs cancel the future adjustment signal entirely, even if
			// other future EOBs have adjustments.
			if ( hasIncorrectTagging )
			{
				hasContractualAdjustments = false;
			}

			// store data in the bag
			_FDPBag.Clear();
			_FDPBag.Add( "HasContractualAdjustments", hasContractualAdjustments );
		}

		#endregion//Future Payer and Different Payment (FDP) Business Rule Bag

		#region NEW stuff from 2013-01-04

		/// <summary>
		/// get past stage EOB data for applicable claim
		/// </summary>
		private void GetPriorPaymentAdjustmentInfo(out Decimal pastPaymentAmount, out Decimal pastAdjustmentAmount)
		{
			pastPaymentAmount = new Decimal( 0 );
			pastAdjustmentAmount = new Decimal( 0 );

			foreach ( EOBInfo eob in _pastStageEOBs )
			{
				// Get adjustment amount from the previous stage
				if ( eob.Stage == _proposedEOB.Stage - 1 )
				{
					foreach ( EOBInfoItem eobItem in eob.Items )
					{
						// The payment keeps the last Paid item found, while CO reason amounts are
						// added together. The payment uses OriginalAmount but the adjustments use
						// Amount.
						if ( eobItem.Type.Equals( "Paid" ) )
						{
							pastPaymentAmount = eobItem.OriginalAmount;
						}
						else if ( eobItem.Type.Equals( "reason", StringComparison.OrdinalIgnoreCase ) && eobItem.Category.Equals( "co", StringComparison.OrdinalIgnoreCase ) )
						{
							// The category match ignores case here, unlike the exact "CO" match
							// used for the proposed EOB.
							pastAdjustmentAmount += eobItem.Amount;
						}
					}
				}
			}
		}

		/// <summary>
		/// this method fills the Claim databag with data, that the business rule engine will require. It builds
		/// the data from calculating adjustments of other payment setups
		/// </summary>
		private void CreateClaimBagWithNewLogic()
		{
			bool isVoided = false,
				 isSettled = false,
				 hasNextInstitutionalPayer = false,
				 hasPayments = false;

			decimal copayNeeded = new decimal( 0 );

			Dictionary<string, decimal> nonCurrentPaymentAdjustments = new Dictionary<string, decimal>();
			Dictionary<string, decimal> externalAdjustments = new Dictionary<string, decimal>();
			int encounterID = 0;
			int claimID = 0;
			int patientID = 0;
			string patientName = "";
			string procedureCode = "";
			decimal currentCharge = 0;

			// grab the last claim status in chronological order
			string lastClaimTransaction = GetLastPostedClaimTransaction();
			isVoided = lastClaimTransaction == "XXX";
			isSettled = lastClaimTransaction == "END";

			// this was grabbed earlier.  see the comment for the variable for more information
			hasNextInstitutionalPayer = _nextInsurancePolicyID > 0;

			// actually determines whether the payer that we are working with has any payments
			DataRow[] rows = _claimTransactions.Select( ClaimCurrentlyPostedLimitByTransactionFilter( "PAY" ) );
			hasPayments = rows.Length > 0;

			// Under the new logic, adjustments from other payments are gathered only when the
			// proposed EOB has a CO-23 item. Otherwise the dictionary goes into the bag empty.
			if ( HasCO23Adjustment() )
			{
				// get adjustments that are not this pmt or external adjustments, so we know what we can copay
				rows = _claimTransactions.Select( ClaimCurrentlyPostedLimitByTransactionFilter( "ADJ" ) + " AND PaymentID <> " + _paymentID.ToString() );
				AddToDictionary( nonCurrentPaymentAdjustments, rows, "AdjustmentCode", "Amount" );
			}

			// now capture the external adjustments
			List<DataRow> externalAdjustmentRows = new List<DataRow>();
			rows = _claimTransactions.Select( ClaimCurrentlyPostedLimitByTransactionFilter( "ADJ" ) );
			foreach ( DataRow row in rows )
			{
				if ( row.IsNull( "PaymentID" ) || row["Type"].ToString() == "P" )
				{
					externalAdjustmentRows.Add( row );
				}
			}
			AddToDictionary( externalAdjustments, externalAdjustmentRows.ToArray(), "AdjustmentCode", "Amount" );

			// get some data from the claim details
			rows = _claimDetails.Select( ClaimRowFilter );
			if ( rows.Length > 0 )
			{
				decimal.TryParse( System.Convert.ToString( rows[0]["CopayAmount"] ), out copayNeeded );
				patientName = System.Convert.ToString( rows[0]["PatientName"] );
				procedureCode = System.Convert.ToString( rows[0]["ProcedureCode"] );
			}

			// get data from claimdetailpayment data for this paymentid and encounterid.
			rows = GetClaimDetailPaymentRows();
			if ( rows.Length > 0 )
			{
				int.TryParse( System.Convert.ToString( rows[0]["EncounterID"] ), out encounterID );
				int.TryParse( System.Convert.ToString( rows[0]["ClaimID"] ), out claimID );
				int.TryParse( System.Convert.ToString( rows[0]["PatientID"] ), out patientID );
			}

			// calculate the current charge
			rows = _serviceLines.Select( ClaimRowFilter );
			if ( rows.Length > 0 )
			{
				currentCharge = ( System.Convert.ToDecimal( rows[0]["OrigAmount"] )
								- System.Convert.ToDecimal( rows[0]["Payment"] )
								- System.Convert.ToDecimal( rows[0]["Adjustment"] )
								- System.Convert.ToDecimal( rows[0]["OtherAdjustment"] )
								- System.Convert.ToDecimal( rows[0]["ExternalPayment"] )
								- System.Convert.ToDecimal( rows[0]["ExternalAdjustment"] ) );
			}

			// assign all values to the bag
			_claimBag.Clear();
			_claimBag.Add( "IsVoided", isVoided );
			_claimBag.Add( "IsSettled", isSettled );
			_claimBag.Add( "HasNextInstitutionalPayer", hasNextInstitutionalPayer );
			_claimBag.Add( "HasPayments", hasPayments );
			_claimBag.Add( "CopayNeeded", copayNeeded );
			_claimBag.Add( "NonCurrentPaymentAdjustments", nonCurrentPaymentAdjustments );
			_claimBag.Add( "ExternalAdjustments", externalAdjustments );
			_claimBag.Add( "EncounterID", encounterID );
			_claimBag.Add( "ClaimID", claimID );
			_claimBag.Add( "PatientID", patientID );
			_claimBag.Add( "PatientName", patientName );
			_claimBag.Add( "ProcedureCode", procedureCode );
			_claimBag.Add( "CurrentCharge", currentCharge );
		}

		/// <summary>
		/// this method builds the data to enter into the previous payer different payment business rule databag. Uses
		/// new logic when setting OA-23 adjusted claims
		/// </summary>
		private void CreatePDPBagWithNewLogic()
		{
			bool hasContractualAdjustments = false;
			Dictionary<string, decimal> contractualAdjustments = new Dictionary<string, decimal>();

			Decimal pastPaymentAmount, pastAdjustmentAmount;
			GetPriorPaymentAdjustmentInfo( out pastPaymentAmount, out pastAdjustmentAmount );

			// Without a CO-23 item, the PDP bag reports no contractual adjustments and an empty
			// dictionary, whatever past stages hold.
			if ( HasCO23Adjustment() )
			{
				// set up initial value queried from all past EOBs
				hasContractualAdjustments = HasContractualAdjustments( _pastStageEOBs );

				// we want to try to always present the last PAY adjustments that were applied, 
				//   because we don't want any errors that might occur when we eventually try
				//   to apply contractual adjustments to the current payment.  This way, there
				//   has to be a previous stage and the user can navigate back to the previous screen
				//   and attempt to rerun the ERA and see if those values change.
				// for instance, we might change the order of the service lines in a ERA, which will 
				//   cause the prc logic to adjust different service lines than the original time.
				if ( _stageToPayment.ContainsKey( _proposedEOB.Stage - 1 ) )
				{
					DataRow[] rows = _claimTransactions.Select( ClaimRowFilter + " AND PaymentID = " +
														  _stageToPayment[_proposedEOB.Stage - 1].ToString()
														  + " AND ClaimTransactionTypeCode = 'ADJ'" );
					if ( rows.Length > 0 )
					{
						AddToDictionary( contractualAdjustments, rows, "AdjustmentCode", "Amount" );
						hasContractualAdjustments = true;
					}
				}
				else
				{
					// another attempt to grab the previous stage's EOB contractual adjustments, we should always get them here
					//   if we get to this point.
					foreach ( EOBInfo eob in _pastStageEOBs )
					{
						if ( eob.Stage == _proposedEOB.Stage - 1 )
						{
							contractualAdjustments = eob.SumContractualAdjustmentsByType;
						}
					}
				}
			}

			// store data in the bag
			_PDPBag.Clear();
			_PDPBag.Add( "HasContractualAdjustments", hasContractualAdjustments );
			_PDPBag.Add( "ContractualAdjustments", contractualAdjustments );
		}

		/// <summary>
		/// this method builds the data to enter into the previous payer different payment business rule databag. Uses
		/// new logic when setting OA-23 adjusted claims. Uses special case when both COXX(PR, CO rule) and OA-23 adjustment 
		/// lines are included.
		/// </summary>
		private void CreatePDPBagWithNewLogicAndOAAdjustment()
		{
			bool hasContractualAdjustments = false;
			Dictionary<string, decimal> contractualAdjustments = new Dictionary<string, decimal>();

			Decimal pastPaymentAmount, pastAdjustmentAmount;
			GetPriorPaymentAdjustmentInfo( out pastPaymentAmount, out pastAdjustmentAmount );

			// The flag is set by CheckIgnoreAdjustments, which runs inside CreateCPBag.
			// GetBusinessRuleInputs calls CreateCPBag before this method, so the flag already
			// reflects the proposed EOB by the time it is read here. Moving this bag ahead of the
			// CP bag would make it read the value left over from an earlier call.
			if ( HasCO23Adjustment() || this._isCOxxOA23AdjustmentsIncluded )
			{
				// set up initial value queried from all past EOBs
				hasContractualAdjustments = HasContractualAdjustments( _pastStageEOBs );

				// we want to try to always present the last PAY adjustments that were applied, 
				//   because we don't want any errors that might occur when we eventually try
				//   to apply contractual adjustments to the current payment.  This way, there
				//   has to be a previous stage and the user can navigate back to the previous screen
				//   and attempt to rerun the ERA and see if those values change.
				// for instance, we might change the order of the service lines in a ERA, which will 
				//   cause the prc logic to adjust different service lines than the original time.
				if ( _stageToPayment.ContainsKey( _proposedEOB.Stage - 1 ) )
				{
					DataRow[] rows = _claimTransactions.Select( ClaimRowFilter + " AND PaymentID = " +
														  _stageToPayment[_proposedEOB.Stage - 1].ToString()
														  + " AND ClaimTransactionTypeCode = 'ADJ'" );
					if ( rows.Length > 0 )
					{
						AddToDictionary( contractualAdjustments, rows, "AdjustmentCode", "Amount" );
						hasContractualAdjustments = true;
					}
				}
				else
				{
					// another attempt to grab the previous stage's EOB contractual adjustments, we should always get them here
					//   if we get to this point.
					foreach ( EOBInfo eob in _pastStageEOBs )
					{
						if ( eob.Stage == _proposedEOB.Stage - 1 )
						{
							contractualAdjustments = eob.SumContractualAdjustmentsByType;
						}
					}
				}
			}

			// store data in the bag
			_PDPBag.Clear();
			_PDPBag.Add( "HasContractualAdjustments", hasContractualAdjustments );
			_PDPBag.Add( "ContractualAdjustments", contractualAdjustments );

			// only added when the claim has both COXX and OAXX adjustments matching the prior payment
			if ( this._isCOxxOA23AdjustmentsIncluded )
			{
				_PDPBag.Add( "PastPaymentAmount", pastPaymentAmount );
			}
		}

        #endregion
	}
}
