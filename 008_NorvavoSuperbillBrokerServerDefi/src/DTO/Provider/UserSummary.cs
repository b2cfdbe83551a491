/*
 * Summarizes one user account: identity and name fields, contact numbers, lock and audit details,
 * admin and role flags, and an email-verification state. Properties tagged with DataColumnMapper
 * give a column name and its type; untagged ones, such as Guid, AccountHidden, the audit fields
 * and the flags, carry no column mapping. A region of older address, phone and password-expiry
 * properties is marked Obsolete, so the compiler warns wherever they are used.
 */
using Norvavo.Superbill.BrokerServer.Definition.Anotations;
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    public class UserSummary
    {
        /// <summary>
        /// Several column names differ from the property names: UserID is mapped to Id,
        /// EmailAddress to Email, and WorkPhone and WorkPhoneExt to Phone and PhoneExt.
        /// </summary>
        [DataColumnMapper("UserID", typeof(int))]
        public int Id { get; set; }

        public Guid Guid { get; set; }

        [DataColumnMapper("EmailAddress", typeof(string))]
        public string Email { get; set; }

        [DataColumnMapper("FirstName", typeof(string))]
        public string FirstName { get; set; }

        [DataColumnMapper("LastName", typeof(string))]
        public string LastName { get; set; }

        [DataColumnMapper("MiddleName", typeof(string))]
        public string MiddleName { get; set; }

        [DataColumnMapper("Suffix", typeof(string))]
        public string Suffix { get; set; }

        [DataColumnMapper("Prefix", typeof(string))]
        public string Prefix { get; set; }

        [DataColumnMapper("WorkPhone", typeof(string))]
        public string Phone { get; set; }

        [DataColumnMapper("WorkPhoneExt", typeof(string))]
        public string PhoneExt { get; set; }

        public bool AccountHidden { get; set; }

        /// <summary>
        /// AccountLocked is tagged, but AccountLockCounter next to it is not.
        /// </summary>
        [DataColumnMapper("AccountLocked", typeof(bool))]
        public bool AccountLocked { get; set; }

        public int AccountLockCounter { get; set; }

        public DateTime CreatedDate { get; set; }

        public int CreatedUserId { get; set; }

        public DateTime ModifiedDate { get; set; }

        public int ModifiedUserId { get; set; }

        /// <summary>
        /// Each admin and role flag below is a plain bool, so an unset flag reads false.
        /// </summary>
        public bool IsNorvavoAdmin { get; set; }

        public bool IsCustomerAdmin { get; set; }

        public bool IsCare360Admin { get; set; }

        public bool IsCare360CustomerAdmin { get; set; }

        /// <summary>
        /// EmailVerified takes a UserEmailVerifiedType value rather than a bool.
        /// </summary>
        public UserEmailVerifiedType EmailVerified { get; set; }

        public bool IsRcmEmployee { get; set; }

        public bool IsRcmClient { get; set; }

        public bool IsKMBAdvisor { get; set; }

        #region Obsolete fields

        [DataColumnMapper("AddressLine1", typeof(string))]
        [Obsolete]
        public string AddressLine1 { get; set; }

        [DataColumnMapper("AddressLine2", typeof(string))]
        [Obsolete]
        public string AddressLine2 { get; set; }

        [DataColumnMapper("City", typeof(string))]
        [Obsolete]
        public string City { get; set; }

        [DataColumnMapper("State", typeof(string))]
        [Obsolete]
        public string State { get; set; }

        [DataColumnMapper("Country", typeof(string))]
        [Obsolete]
        public string Country { get; set; }

        [DataColumnMapper("ZipCode", typeof(string))]
        [Obsolete]
        public string ZipCode { get; set; }

        [DataColumnMapper("AlternativePhone", typeof(string))]
        [Obsolete]
        public string AlternativePhone { get; set; }

        [DataColumnMapper("AlternativePhoneExt", typeof(string))]
        [Obsolete]
        public string AlternativePhoneExt { get; set; }

        /// <summary>
        /// The column PasswordExpired is mapped to the property Expired.
        /// </summary>
        [DataColumnMapper("PasswordExpired", typeof(bool))]
        [Obsolete]
        public bool Expired { get; set; }
        #endregion
    }
}
