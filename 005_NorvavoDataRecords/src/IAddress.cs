/*
 * Declares settable string properties for two address lines, city, state, zip code and country.
 */
namespace Norvavo.Data.Records
{
	public interface IAddress
	{
		#region Properties
		string AddressLine1 { get; set; }
		string AddressLine2 { get; set; }
		string City { get; set; }
		string State { get; set; }
		string ZipCode { get; set; }
		string Country { get; set; }
		#endregion
	}
}
