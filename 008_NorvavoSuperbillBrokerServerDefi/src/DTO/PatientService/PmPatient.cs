namespace Norvavo.Superbill.BrokerServer.Definition.DTO.PatientService
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    ///     PmPatient Sync DTO.
    /// </summary>
    public class PmPatient
    {
        /// <summary>
        ///     Gets or Sets CustomerId
        /// </summary>
        [JsonProperty("customerId")]
        public long? CustomerId { get; set; }

        /// <summary>
        ///     Gets or Sets PatientId
        /// </summary>
        [JsonProperty("patientId")]
        public long? PatientId { get; set; }

        /// <summary>
        ///     Gets or Sets PracticeId
        /// </summary>
        [JsonProperty("practiceId")]
        public long? PracticeId { get; set; }

        /// <summary>
        ///     Gets or Sets Guid
        /// </summary>
        [JsonProperty("guid")]
        public Guid? Guid { get; set; }

        /// <summary>
        ///     Gets or Sets FirstName
        /// </summary>
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        /// <summary>
        ///     Gets or Sets LastName
        /// </summary>
        [JsonProperty("lastName")]
        public string LastName { get; set; }

        /// <summary>
        ///     Gets or Sets MiddleName
        /// </summary>
        [JsonProperty("middleName")]
        public string MiddleName { get; set; }

        /// <summary>
        ///     Gets or Sets Prefix
        /// </summary>
        [JsonProperty("prefix")]
        public string Prefix { get; set; }

        /// <summary>
        ///     Gets or Sets Suffix
        /// </summary>
        [JsonProperty("suffix")]
        public string Suffix { get; set; }

        /// <summary>
        ///     Gets or Sets HomePhone
        /// </summary>
        [JsonProperty("homePhone")]
        public string HomePhone { get; set; }

        /// <summary>
        ///     Gets or Sets WorkPhone
        /// </summary>
        [JsonProperty("workPhone")]
        public string WorkPhone { get; set; }

        /// <summary>
        ///     Gets or Sets MobilePhone
        /// </summary>
        [JsonProperty("mobilePhone")]
        public string MobilePhone { get; set; }

        /// <summary>
        ///     Gets or Sets Active
        /// </summary>
        [JsonProperty("active")]
        public bool Active { get; set; }

        /// <summary>
        ///     Gets or Sets Gender
        /// </summary>
        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        ///     Gets or Sets MaritalStatus
        /// </summary>
        [JsonProperty("maritalStatus")]
        public string MaritalStatus { get; set; }

        /// <summary>
        ///     Gets or Sets home phone Ext
        /// </summary>
        [JsonProperty("homePhoneExt")]
        public string HomePhoneExt { get; set; }

        /// <summary>
        ///     Gets or Sets work phone Ext
        /// </summary>
        [JsonProperty("workPhoneExt")]
        public string WorkPhoneExt { get; set; }

        /// <summary>
        ///     Gets or Sets Mobile phone Ext
        /// </summary>
        [JsonProperty("mobilePhoneExt")]
        public string MobilePhoneExt { get; set; }

        /// <summary>
        ///     Gets or Sets Flag to send email correspondence
        /// </summary>
        [JsonProperty("sendEmailCorrespondence")]
        public bool SendEmailCorrespondence { get; set; }

        /// <summary>
        ///     Gets or Sets EmploymentStatus
        /// </summary>
        [JsonProperty("employmentStatus")]
        public string EmploymentStatus { get; set; }

        /// <summary>
        ///     Gets or Sets Referring Physician Id
        /// </summary>
        [JsonProperty("referringPhysicianId")]
        public long? ReferringPhysicianId { get; set; }

        /// <summary>
        ///     Gets or Sets Primary Provider Id
        /// </summary>
        [JsonProperty("primaryProviderId")]
        public long? PrimaryProviderId { get; set; }

        /// <summary>
        ///     Gets or Sets referral source id
        /// </summary>
        [JsonProperty("patientReferralSourceId")]
        public long? PatientReferralSourceId { get; set; }

        /// <summary>
        ///     Gets or Sets Default Service Location Id
        /// </summary>
        [JsonProperty("defaultServiceLocationId")]
        public long? DefaultServiceLocationId { get; set; }

        /// <summary>
        ///     Gets or Sets Employer Id
        /// </summary>
        [JsonProperty("employerId")]
        public long? EmployerId { get; set; }

        /// <summary>
        ///     Gets or Sets Primary care physician Id
        /// </summary>
        [JsonProperty("primaryCarePhysicianId")]
        public long? PrimaryCarePhysicianId { get; set; }

        /// <summary>
        ///     Gets or Sets CollectionCategoryId
        /// </summary>
        [JsonProperty("collectionCategoryId")]
        public long? CollectionCategoryId { get; set; }

        /// <summary>
        ///     Gets or Sets whether to enable phone call reminders or not
        /// </summary>
        [JsonProperty("phoneCallRemindersEnabled")]
        public bool PhoneCallRemindersEnabled { get; set; }

        /// <summary>
        ///     Gets or Sets VendorId
        /// </summary>
        [JsonProperty("vendorId")]
        public string VendorId { get; set; }

        /// <summary>
        ///     Gets or Sets VendorImportId
        /// </summary>
        [JsonProperty("vendorImportId")]
        public long? VendorImportId { get; set; }

        /// <summary>
        ///     Gets or Sets MedicalRecordNumber
        /// </summary>
        [JsonProperty("medicalRecordNumber")]
        public string MedicalRecordNumber { get; set; }

        /// <summary>
        ///     Gets or Sets SSN
        /// </summary>
        [JsonProperty("ssn")]
        public string Ssn { get; set; }

        /// <summary>
        ///     Gets or Sets DOB
        /// </summary>
        [JsonProperty("dob")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime? Dob { get; set; }

        /// <summary>
        ///     Gets or Sets EmailAddress
        /// </summary>
        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        /// <summary>
        ///     Gets or Sets CreatedUserId
        /// </summary>
        [JsonProperty("createdUserId")]
        public long? CreatedUserId { get; set; }

        /// <summary>
        ///     Gets or Sets ModifiedUserId
        /// </summary>
        [JsonProperty("modifiedUserId")]
        public long? ModifiedUserId { get; set; }

        /// <summary>
        ///     Gets or Sets CreatedDate
        /// </summary>
        [JsonProperty("createdDate")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        ///     Gets or Sets ModifiedDate
        /// </summary>
        [JsonProperty("modifiedDate")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        ///     Gets or Sets Ethnicity
        /// </summary>
        [JsonProperty("ethnicity")]
        public string Ethnicity { get; set; }

        /// <summary>
        ///     Gets or Sets Race
        /// </summary>
        [JsonProperty("race")]
        public string Race { get; set; }

        /// <summary>
        ///     Gets or Sets Language1
        /// </summary>
        [JsonProperty("language1")]
        public string Language1 { get; set; }

        /// <summary>
        ///     Gets or Sets Language2
        /// </summary>
        [JsonProperty("language2")]
        public string Language2 { get; set; }

        /// <summary>
        ///     Gets or Sets EmergencyName
        /// </summary>
        [JsonProperty("emergencyName")]
        public string EmergencyName { get; set; }

        /// <summary>
        ///     Gets or Sets EmergencyPhone
        /// </summary>
        [JsonProperty("emergencyPhone")]
        public string EmergencyPhone { get; set; }

        /// <summary>
        ///     Gets or Sets EmergencyPhoneExt
        /// </summary>
        [JsonProperty("emergencyPhoneExt")]
        public string EmergencyPhoneExt { get; set; }

        /// <summary>
        ///     Gets or Sets pmGuarantor
        /// </summary>
        [JsonProperty("pmGuarantor")]
        public PmGuarantor PmGuarantor { get; set; }

        /// <summary>
        ///     Gets or Sets AddressLine1
        /// </summary>
        [JsonProperty("addressLine1")]
        public string AddressLine1 { get; set; }

        /// <summary>
        ///     Gets or Sets AddressLine2
        /// </summary>
        [JsonProperty("addressLine2")]
        public string AddressLine2 { get; set; }

        /// <summary>
        ///     Gets or Sets City
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        ///     Gets or Sets state
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        ///     Gets or Sets Country
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        ///     Gets or Sets ZipCode
        /// </summary>
        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }
    }
}
