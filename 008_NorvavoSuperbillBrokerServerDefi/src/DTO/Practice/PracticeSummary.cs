/*
 * Holds a summary row for one practice. Every property carries a DataColumnMapper attribute that
 * gives a column name and a type, and each column name here matches its property name.
 */
using Norvavo.Superbill.BrokerServer.Definition.Anotations;
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Practice
{
    [Serializable]
    public class PracticeSummary
    {
        /// <summary>
        /// The attribute's string gives the column name separately from the property name, so
        /// renaming the property leaves the column name as it is.
        /// </summary>
        [DataColumnMapper("PracticeID", typeof(int))]
        public int PracticeID { get; set; }

        [DataColumnMapper("Name", typeof(string))]
        public string Name { get; set; }

        [DataColumnMapper("AddressLine1", typeof(string))]
        public string AddressLine1 { get; set; }

        [DataColumnMapper("AddressLine2", typeof(string))]
        public string AddressLine2 { get; set; }

        [DataColumnMapper("City", typeof(string))]
        public string City { get; set; }

        [DataColumnMapper("State", typeof(string))]
        public string State { get; set; }

        [DataColumnMapper("ZipCode", typeof(string))]
        public string ZipCode { get; set; }

        [DataColumnMapper("Phone", typeof(string))]
        public string Phone { get; set; }

        [DataColumnMapper("PhoneExt", typeof(string))]
        public string PhoneExt { get; set; }

        [DataColumnMapper("NPI", typeof(string))]
        public string NPI { get; set; }

        /// <summary>
        /// Active and Deletable are tagged as bool columns and are non-nullable, so they read false
        /// when unset.
        /// </summary>
        [DataColumnMapper("Active", typeof(bool))]
        public bool Active { get; set; }

        [DataColumnMapper("Deletable", typeof(bool))]
        public bool Deletable { get; set; }

        /// <summary>
        /// EditionTypeID and EditionTypeName give the edition both as a number and as a label.
        /// </summary>
        [DataColumnMapper("EditionTypeID", typeof(int))]
        public int EditionTypeID { get; set; }

        [DataColumnMapper("EditionTypeName", typeof(string))]
        public string EditionTypeName { get; set; }
    }
}
