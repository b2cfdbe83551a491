using System;
using System.Reflection;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Display text of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public string Description { get; private set; }

        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }
    }

    public static class EnumDescription
    {
        /// <summary>
        /// Returns the EnumDescription text of the value, or null when it has none.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return null;
            EnumDescriptionAttribute attribute = (EnumDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDescriptionAttribute));
            return attribute == null ? null : attribute.Description;
        }
    }
}
