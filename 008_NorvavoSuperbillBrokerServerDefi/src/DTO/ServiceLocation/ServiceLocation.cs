/*
 * Describes one service location for a practice. It holds a name and address, audit dates and user
 * ids, a place-of-service code, a billing name, phone and fax numbers, billing identifiers, vendor
 * ids, a facility type, and a separate pay-to name, address and contact set with an EIN and a bill
 * type.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.ServiceLocation
{
    public class ServiceLocation
    {
        /// <summary>
        /// ServiceLocationID is a non-nullable int, so an unset id reads 0;
        /// AddServiceLocationResponse also returns the id as an int.
        /// </summary>
        public int ServiceLocationID { get; set; }
        public int PracticeID { get; set; }
        public string Name { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedUserID { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int ModifiedUserID { get; set; }
        public string PlaceOfServiceCode { get; set; }
        public string BillingName { get; set; }
        public string Phone { get; set; }
        public string PhoneExt { get; set; }
        public string FaxPhone { get; set; }
        public string FaxPhoneExt { get; set; }
        public string CLIANumber { get; set; }
        /// <summary>
        /// TimeZoneID, ServiceLocationGuid, VendorImportID, VendorID and BillTypeID are nullable
        /// and may be absent, while FacilityTypeID is non-nullable and reads 0 when unset.
        /// </summary>
        public int? TimeZoneID { get; set; }
        public Guid? ServiceLocationGuid { get; set; }
        public string HCFABox32FacilityID { get; set; }
        public string RevenueCode { get; set; }
        public int? VendorImportID { get; set; }
        public int? VendorID { get; set; }
        public string NPI { get; set; }
        public int FacilityTypeID { get; set; }
        /// <summary>
        /// The pay-to fields mirror the location's address and phone fields but are stored
        /// separately.
        /// </summary>
        public string PayToName { get; set; }
        public string PayToAddressLine1 { get; set; }
        public string PayToAddressLine2 { get; set; }
        public string PayToCity { get; set; }
        public string PayToState { get; set; }
        public string PayToCountry { get; set; }
        public string PayToZipCode { get; set; }

        public string PayToPhone { get; set; }
        public string PayToPhoneExt { get; set; }
        public string PayToFax { get; set; }
        public string PayToFaxExt { get; set; }
        public string EIN { get; set; }
        public int? BillTypeID { get; set; }




    }
}
