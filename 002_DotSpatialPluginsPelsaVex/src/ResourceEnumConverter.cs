using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DotSpatial.Plugins.PelsaVex.Properties;

namespace DotSpatial.Plugins.PelsaVex
{
    /// <summary>
    /// An enum converter that gives each value the text of the resource "Enum_Member", else the member's name.
    /// </summary>
    public class ResourceEnumConverter : EnumConverter
    {
        #region Constructors

        /// <summary>Makes the converter of an enum type.</summary>
        public ResourceEnumConverter(Type type) : base(type)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>Each value of the enum with its text.</summary>
        public static List<KeyValuePair<Enum, string>> GetValues(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(v => new KeyValuePair<Enum, string>(v, ConvertToString(v) ?? v.ToString())).ToList();
        }

        /// <summary>The localized text of the value; null when its enum has no localized converter.</summary>
        public static string ConvertToString(Enum value)
        {
            var converter = value == null ? null : TypeDescriptor.GetConverter(value.GetType()) as ResourceEnumConverter;
            return (string)converter?.ConvertTo(null, CultureInfo.CurrentUICulture, value, typeof(string));
        }

        /// <summary>Gives the text of an enum value when a string is asked for.</summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                string name = Enum.GetName(EnumType, value);
                return Resources.ResourceManager.GetString(EnumType.Name + "_" + name, culture) ?? name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}
