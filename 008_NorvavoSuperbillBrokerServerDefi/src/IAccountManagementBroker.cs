namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// IAccountManagementBroker defines the service methods for Account Management screens.
    /// </summary>
    public interface IAccountManagementBroker
    {
        #region Delete or Activate Practice
        /// <summary>
        /// Deactivates a doctor.
        /// </summary>
        /// <param name="response">
        /// An indication of whether the deactivation is permanent, and the reason for the deactivation.
        /// </param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse DeactivateDoctor(DeactivationResponse response);
        /// <summary>
        /// Deactivates a practice.
        /// </summary>
        /// <param name="response">
        /// An indication of whether the deactivation is permanent, and the reason for the deactivation.
        /// </param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse DeactivatePractice(DeactivationResponse response);
        /// <summary>
        /// Cancels a customer.
        /// </summary>
        /// <param name="response">
        /// An indication of whether the cancelation is permanent, and the reason for the cancelation.
        /// </param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse CancelCustomer(DeactivationResponse response);

        /// <summary>
        /// Activates a practice.
        /// </summary>
        /// <param name="practiceID">
        /// The id of the practice to be activated.
        /// </param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse ActivatePractice(int practiceID);

        #endregion

        #region Referencable - Delete Practice / Provider

        /// <summary>
        /// Reactivates a doctor.
        /// </summary>
        /// <param name="practiceID">If a doctor is being added to a deactivated practice this value is the id of the practice to be activated. 
        /// 0 if not required.</param>
        /// <param name="doctorID">The id of the doctor to be reactivated.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        /// <remarks>If a practice is also activated status and history records are created for the practice.</remarks>
        UpdateServiceResponse ReactivateDoctor(int practiceID, int doctorID);

        /// <summary>
        /// Reactivates a practice.
        /// </summary>
        /// <param name="practiceID">
        /// The id of the practice to be reactivated.
        /// </param>
        /// <param name="doctorID">A doctor id whose status and history record will be ignored. 0 if not required.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse ReactivatePractice(int practiceID, int doctorID);
        #endregion

        #region Referencable - ReactivatePractice / Provider
        /// <summary>
        /// Activates a doctor.
        /// </summary>
        /// <param name="practiceID">If a doctor is being added to a deactivated practice this value is the id of the practice to be activated. 
        /// 0 if not required.</param>
        /// <param name="doctorID">The id of the doctor to be activated.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        /// <remarks>If a practice is also activated status and history records are created for the practice.</remarks>
        UpdateServiceResponse ActivateDoctor(int practiceID, int doctorID);
        #endregion

        
        /// <summary>
        /// Gets the number of active doctors for a practice.
        /// </summary>
        /// <param name="practiceID">The id of the practice.</param>
        /// <returns>The number of active doctors.</returns>
        GenericResponse<int> GetActiveDoctorsForPractice(int practiceID);

        /// <summary>
        /// Gets the number of inactive doctors for a practice.
        /// </summary>
        /// <param name="practiceID">The id of the practice.</param>
        /// <returns>The number of inactive doctors.</returns>
        GenericResponse<int> GetInactiveDoctorsForPractice(int practiceID);

        /// <summary>
        /// Gets the number of active practices for a customer.
        /// </summary>
        /// <returns>The number of active practices.</returns>
        GenericResponse<int> GetActivePracticesForCustomer();

        /// <summary>
        /// Used to see if the individual doctor is allowed to be re-activated.
        /// </summary>
        /// <param name="doctorID">The ID of the doctor whose eligibility for reactivation is being checked.</param>
        /// <returns>A response value indicating whether or not the doctor may be reactivated.</returns>
        GenericResponse IsDoctorReactivationAllowed(int doctorID);

        /// <summary>
        /// Used to see if the practice is allowed to be re-activated.
        /// </summary>
        /// <param name="practiceID">The ID of the practice whose eligibility for reactivation is being checked.</param>
        /// <returns>A response value indicating whether or not the practice may be reactivated.</returns>
        GenericResponse IsPracticeReactivationAllowed(int practiceID);

        /// <summary>
        /// Used to see if we should queue the lead that was just created (if any)
        /// </summary>
        /// <param name="responseID">the ID of the response</param>
        /// <returns>a boolean to know whether or not to queue the lead</returns>
        GenericResponse IsPotentialBillingLead(int responseID);

        /// <summary>
        /// Used to update billing lead object that was created in the response
        /// </summary>
        /// <param name="responseID">the ID of the response</param>
        UpdateServiceResponse UpdateBillingLead(int responseID);

        /// <summary>
        /// Takes an NPI and returns the lookup result wrapped in a generic response.
        /// </summary>
        GenericResponse<NpiLookupResponse> VerifyMidlevelDiscount(string NPI);

        /// <summary>
        /// Updates the doctor with the given id; the result reports success or the error that
        /// occurred.
        /// </summary>
        UpdateServiceResponse UpdateMidlevelDoctor(int doctorID);
    }
}
