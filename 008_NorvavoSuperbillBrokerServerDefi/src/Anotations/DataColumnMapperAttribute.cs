/*
 * Marks a property with a column name and a Type, both fixed by the constructor and read-only
 * afterwards.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.Anotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DataColumnMapperAttribute : Attribute
    {
        public string ColumnName { get; }
        public Type Type { get; }

        public DataColumnMapperAttribute(string columnName, Type type)
        {
            ColumnName = columnName;
            Type = type;
        }
    }
}
