using System;
using Norvavo.Superbill.AuditLog.Data.Entity;

namespace Norvavo.Superbill.AuditLog.Core
{
    /// <summary>
    /// Marks a class whose changes are written to the audit log, under the given audit type and entity name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AuditClassAttribute : Attribute
    {
        public AuditType AuditType { get; set; }
        public string EntityName { get; set; }
    }

    /// <summary>
    /// Marks an audited property, recorded either as a known attribute type or under its own name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AuditPropertyAttribute : Attribute
    {
        public AuditAttributeType AuditAttributeType { get; set; }
        public string AuditAttributeName { get; set; }
    }
}
