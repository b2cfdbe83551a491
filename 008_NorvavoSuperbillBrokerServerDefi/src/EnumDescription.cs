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

    public static class EnumDescriptionHelper
    {
        /// <summary>
        /// The EnumDescription text of the value, else its name: the title a browser tab shows for it.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            return EnumDescription.GetDescription(value) ?? value.ToString();
        }
    }

    public static class EnumAttributeExtensions
    {
        /// <summary>
        /// The attribute of type T on the enum member, or null when the member has none.
        /// </summary>
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
        }
    }
}
