// Stand-in for the common library's enum extensions: the text of an enum value, flags set and cleared.
using System;
using System.ComponentModel;
using System.Reflection;

namespace MTCommon.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The value's [Description] text, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
            return attribute != null ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// The value with the flag set.
        /// </summary>
        public static T Add<T>(this T value, T flag) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) | Convert.ToInt64(flag));
        }

        /// <summary>
        /// The value with the flag cleared.
        /// </summary>
        public static T Remove<T>(this T value, T flag) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) & ~Convert.ToInt64(flag));
        }
    }
}
