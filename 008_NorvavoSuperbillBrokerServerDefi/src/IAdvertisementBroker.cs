namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Defines a broker for communication with an advertisement portal.  No GUI, and unusual methods,
    /// i.e. methods that talk to other source code than the ASIS source code need to get a broker.
    /// </summary>
    /// <remarks>The broker is designed to:
    /// <list type="bullet">
    /// <item>Hide protocol from clients</item>
    /// <item>Hide client and server libraries which can then be reconfigured</item>
    /// <item>Provide a single source of all methods which are used for communication, for easy refactoring</item>
    /// </list>
    /// </remarks>
    public interface IAdvertisementBroker
    {
        /// <summary>
        /// Gets all ASP ads, regardless of which customers will see them.
        /// </summary>
        /// <returns>A list of ASPads.</returns>
        QueryServiceResponse GetAllAdvertisements();

        /// <summary>
        /// Gets an ASP ad, by ID.
        /// </summary>
        /// <param name="advertisementID">The ID of the ad.</param>
        /// <returns>The ad.</returns>
        QueryServiceResponse GetAdvertisementByID(int advertisementID);

        /// <summary>
        /// Gets an ASP ad, by name.
        /// </summary>
        /// <param name="advertisementName">The name of the ad.</param>
        /// <returns>The ad.</returns>
        QueryServiceResponse GetAdvertisementByName(string advertisementName);

        /// <summary>
        /// Creates an ASP ad opt-out record.
        /// </summary>
        /// <param name="advertisementID">The ad to "opt out," by ID.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateAdvertisementOptOut(int advertisementID, int userID);

        /// <summary>
        /// Determines whether an ad is visible to a user, based on business rules.
        /// </summary>
        /// <param name="advertisementID">The ad to "opt out," by ID.</param>
        /// <param name="customerID">The customer ID to check.</param>
        /// <param name="userID">The user ID to check.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        GenericResponse IsAdvertisementVisibleToUser(int advertisementID, int customerID, int userID);
    }
}
