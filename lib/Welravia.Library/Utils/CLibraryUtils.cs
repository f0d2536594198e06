using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Web;
using Newtonsoft.Json;

namespace Welravia.Library.Utils
{
    /// <summary>
    /// General purpose conversion and formatting helpers of the platform library.
    /// The Force* conversions never throw: a value that cannot be converted gives the default value.
    /// </summary>
    public static class CLibraryUtils
    {
        #region Conversions

        /// <summary>
        /// Returns the value as a string; null or DBNull gives the default value.
        /// </summary>
        public static string ForceString(this object value, string defaultValue = "")
        {
            string retVal = defaultValue;

            if (value != null && !(value is DBNull))
            {
                retVal = Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the value as an int; a value that is not a number gives the default value.
        /// </summary>
        public static int ForceInt(this object value, int defaultValue = 0)
        {
            return ForceIntN(value) ?? defaultValue;
        }

        /// <summary>
        /// Returns the value as an int, or null when it is not a number.
        /// </summary>
        public static int? ForceIntN(object value)
        {
            int? retVal = null;
            double? number = ToDouble(value);

            if (number.HasValue && number.Value >= int.MinValue && number.Value <= int.MaxValue)
            {
                retVal = (int)number.Value;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the value as a short; a value that is not a number in range gives the default value.
        /// </summary>
        public static short ForceShort(object value, short defaultValue)
        {
            short retVal = defaultValue;
            double? number = ToDouble(value);

            if (number.HasValue && number.Value >= short.MinValue && number.Value <= short.MaxValue)
            {
                retVal = (short)number.Value;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the value as a double; a value that is not a number gives the default value.
        /// </summary>
        public static double ForceDouble(this object value, double defaultValue = 0)
        {
            return ToDouble(value) ?? defaultValue;
        }

        /// <summary>
        /// Returns the value as a bool: true/false, yes/no, on/off or a number (non-zero is true);
        /// anything else gives the default value.
        /// </summary>
        public static bool ForceBool(this object value, bool defaultValue = false)
        {
            bool retVal = defaultValue;

            if (value is bool)
            {
                retVal = (bool)value;
            }
            else if (value != null && !(value is DBNull))
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim().ToLowerInvariant();
                double? number = ToDouble(value);

                if (text == "true" || text == "yes" || text == "on")
                {
                    retVal = true;
                }
                else if (text == "false" || text == "no" || text == "off")
                {
                    retVal = false;
                }
                else if (number.HasValue)
                {
                    retVal = number.Value != 0;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the value as a DateTime; a value that is not a date gives the default value (DateTime.MinValue when none is given).
        /// </summary>
        public static DateTime ForceDate(this object value, DateTime defaultValue = default(DateTime))
        {
            DateTime retVal = defaultValue;
            DateTime parsed;

            if (value is DateTime)
            {
                retVal = (DateTime)value;
            }
            else if (value is DateTimeOffset)
            {
                retVal = ((DateTimeOffset)value).LocalDateTime;
            }
            else if (value != null && !(value is DBNull)
                && DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out parsed))
            {
                retVal = parsed;
            }

            return retVal;
        }

        /// <summary>
        /// Returns true when the array is null.
        /// </summary>
        public static bool IsNull(this string[] value)
        {
            return value == null;
        }

        private static double? ToDouble(object value)
        {
            double? retVal = null;
            double parsed;

            if (value == null || value is DBNull)
            {
                retVal = null;
            }
            else if (value is Enum)
            {
                retVal = Convert.ToDouble(Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            else if (value is bool)
            {
                retVal = (bool)value ? 1 : 0;
            }
            else if (value is IConvertible && !(value is string) && !(value is char) && !(value is DateTime))
            {
                retVal = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            else if (double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                retVal = parsed;
            }

            return retVal;
        }

        #endregion

        #region Text

        /// <summary>
        /// Decodes HTML entities of a string.
        /// </summary>
        public static string HtmlDecode(string value)
        {
            return HttpUtility.HtmlDecode(value);
        }

        /// <summary>
        /// Replaces the characters that a file name may not contain with '_'.
        /// </summary>
        public static string SanitizeFileName(string fileName)
        {
            string retVal = ForceString(fileName);

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                retVal = retVal.Replace(c, '_');
            }

            return retVal;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serializes an object to JSON that keeps the type names, so that Deserialize gives back an instance of the same type.
        /// </summary>
        public static string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value, typeof(T), TypedSettings);
        }

        /// <summary>
        /// Reads an object written by Serialize; an empty string gives the default of T.
        /// </summary>
        public static T Deserialize<T>(string value)
        {
            T retVal = default(T);

            if (ForceString(value) != "")
            {
                retVal = JsonConvert.DeserializeObject<T>(value, TypedSettings);
            }

            return retVal;
        }

        private static JsonSerializerSettings TypedSettings
        {
            get
            {
                return new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };
            }
        }

        /// <summary>
        /// Serializes an object to JSON.
        /// </summary>
        public static string SerializeJSON(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Reads JSON into an object of type T; an empty string gives null.
        /// </summary>
        public static T DeserializeJSON<T>(this string value, JsonSerializerSettings settings = null)
            where T : class
        {
            T retVal = null;

            if (ForceString(value) != "")
            {
                if (settings == null)
                {
                    settings = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat, DateTimeZoneHandling = DateTimeZoneHandling.Local };
                }
                retVal = JsonConvert.DeserializeObject<T>(value, settings);
            }

            return retVal;
        }

        #endregion

        #region Reflection

        /// <summary>
        /// Returns the dotted property path of a member expression, e.g. o => o.Detail.CountryID gives "Detail.CountryID".
        /// </summary>
        public static string GetPropertyPath<T>(Expression<Func<T, object>> expression)
        {
            List<string> segments = new List<string>();
            Expression current = expression.Body;

            while (current is UnaryExpression)
            {
                current = ((UnaryExpression)current).Operand;
            }
            while (current is MemberExpression)
            {
                MemberExpression member = (MemberExpression)current;
                segments.Insert(0, member.Member.Name);
                current = member.Expression;
                while (current is UnaryExpression)
                {
                    current = ((UnaryExpression)current).Operand;
                }
            }

            return string.Join(".", segments);
        }

        #endregion
    }
}
