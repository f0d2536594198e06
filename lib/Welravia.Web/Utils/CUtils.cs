using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welravia.Library.Utils;
using CEConfiguration = Base.Business.Entities.CEConfiguration;
using CSCConfiguration = Base.Service.Client.CSCConfiguration;
using enCEConfiguration = Base.Business.Entities.enCEConfiguration;
using enCEModule = Base.Business.Entities.enCEModule;

namespace Welravia.Web.Utils
{
    /// <summary>
    /// Web helpers of the platform: encoding, URLs, files, e-mail, logging, reflection over entities and encryption.
    /// </summary>
    public static class CUtils
    {
        /// <summary>Format of the token that stands for an enum value in SQL templates: {0} enum type name, {1} member name.</summary>
        public const string TOKEN_FORMAT_ENUM = "%%ENUM_{0}_{1}%%";

        private const string ITEM_KEY_OVERRIDE_USER_ID = "CUtils_OverrideUserID";
        private const string APP_SETTING_ENCRYPTION_KEY = "EncryptionKey";
        private const string MODULE_PAGE_URL = "~/modules/module.html";

        #region Encoding

        /// <summary>
        /// HTML-encodes a string (null gives ""); optionally line breaks become &lt;br /&gt; and (innerLineBreakToken)
        /// the spacing inside lines keeps its width (&amp;nbsp;).
        /// </summary>
        public static string HtmlEncode(this string value, bool isConvertNewLines = false, bool innerLineBreakToken = false)
        {
            // Encoding runs first so the entities and <br /> added below are not encoded
            // themselves.
            string retVal = HttpUtility.HtmlEncode(value ?? "");
            if (innerLineBreakToken)
            {
                // Four spaces become "&nbsp; &nbsp; ", keeping their width in the browser; a tab
                // becomes four &nbsp;.
                retVal = retVal.Replace("  ", "&nbsp; ").Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");
            }
            if (isConvertNewLines)
            {
                // CRLF and lone CR are made LF first, so "\r\n" gives one <br />, not two.
                retVal = retVal.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "<br />");
            }
            return retVal;
        }

        /// <summary>Encodes a string for use in an HTML attribute value.</summary>
        public static string AttributeEncode(string value)
        {
            return HttpUtility.HtmlAttributeEncode(value ?? "");
        }

        /// <summary>URL-encodes a string (null gives "").</summary>
        public static string URLEncode(this string value)
        {
            return HttpUtility.UrlEncode(value ?? "");
        }

        /// <summary>URL-decodes a string (null gives "").</summary>
        public static string URLDecode(string value)
        {
            return HttpUtility.UrlDecode(value ?? "");
        }

        /// <summary>Escapes a string for use inside a quoted JavaScript string literal.</summary>
        public static string JSEncode(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value ?? "");
        }

        /// <summary>Escapes a string for use inside a double-quoted JavaScript/JSON string literal.</summary>
        public static string JSEncodeV2(this string value)
        {
            return HttpUtility.JavaScriptStringEncode(value ?? "");
        }

        /// <summary>Replaces every key of the collection found in the text by its value.</summary>
        public static string ReplaceToks(this string text, NameValueCollection tokens)
        {
            if (text == null || tokens == null)
            {
                return text;
            }
            StringBuilder retVal = new StringBuilder(text);
            // Replacements run in key order, each on the previous result, so a value that contains
            // a later key is replaced too.
            foreach (string key in tokens.AllKeys)
            {
                // StringBuilder.Replace throws on an empty old value, so empty keys are skipped.
                if (!string.IsNullOrEmpty(key))
                {
                    // A null value removes the key from the text.
                    retVal.Replace(key, tokens[key] ?? "");
                }
            }
            return retVal.ToString();
        }

        /// <summary>Replaces the application tokens (&lt;SITE_URL&gt;, &lt;SKIN_NAME&gt;, &lt;APP_VERSION&gt;, &lt;PROJECT_CACHE_VERSION&gt;) in a text.</summary>
        public static string ReplaceApplicationTokens(string text)
        {
            NameValueCollection tokens = new NameValueCollection();
            tokens.Add("<SITE_URL>", getAppSetting("SiteURL"));
            tokens.Add("<SKIN_NAME>", getAppSetting("SkinName"));
            // The version rows are read only when the text holds one of their tokens, saving two
            // configuration reads on most calls.
            if (CLibraryUtils.ForceString(text).Contains("<APP_VERSION>") || CLibraryUtils.ForceString(text).Contains("<PROJECT_CACHE_VERSION>"))
            {
                tokens.Add("<APP_VERSION>", getConfigurationVersion(enCEConfiguration.AppVersion));
                tokens.Add("<PROJECT_CACHE_VERSION>", getConfigurationVersion(enCEConfiguration.ProjectCacheVersion));
            }
            return ReplaceToks(text, tokens);
        }

        /// <summary>The version kept in a configuration row (1.0.0.0 when the row is missing).</summary>
        private static string getConfigurationVersion(enCEConfiguration config)
        {
            CEConfiguration configuration = CSCConfiguration.Instance().GetByPrimaryKey((int)config);
            // A row with ConfigurationID 0 counts as missing.
            return new WebApplication.CVersion(configuration != null && configuration.ConfigurationID != 0 ? configuration.Version : null).ToString();
        }

        /// <summary>An appSetting of the site (the keys the site's CAppManager reads), or the default when it is not set.</summary>
        private static string getAppSetting(string key, string defaultValue = "")
        {
            return CLibraryUtils.ForceString(ConfigurationManager.AppSettings[key], defaultValue);
        }

        /// <summary>The addresses of a ";"-separated appSetting (admin@mail.example when there are none).</summary>
        private static string[] getAppSettingEmails(string key)
        {
            // Empty entries are dropped, so "a;;b;" gives two addresses.
            string[] retVal = getAppSetting(key).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            return retVal.Any() ? retVal : new string[] { "admin@mail.example" };
        }

        #endregion

        #region Conversion

        /// <summary>Converts a value to a string (null gives the default).</summary>
        public static string ForceString(object value, string defaultValue = "")
        {
            return CLibraryUtils.ForceString(value, defaultValue);
        }

        /// <summary>Converts a value to an int (invalid gives the default).</summary>
        public static int ForceInt(object value, int defaultValue = 0)
        {
            return CLibraryUtils.ForceInt(value, defaultValue);
        }

        /// <summary>Converts a value to a date (invalid gives the default).</summary>
        public static DateTime ForceDate(object value, DateTime defaultValue)
        {
            return CLibraryUtils.ForceDate(value, defaultValue);
        }

        /// <summary>Converts a value to a nullable double (empty or invalid gives the default).</summary>
        public static double? ForceDoubleN(object value, double? defaultValue)
        {
            double retVal;
            string text = CLibraryUtils.ForceString(value).Trim();
            // Invariant culture without thousands separators is tried first, so "1.5" is 1.5 in
            // every culture. "1,5" falls through to the current culture.
            if (double.TryParse(text, NumberStyles.Any & ~NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out retVal)
                || double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out retVal))
            {
                return retVal;
            }
            return defaultValue;
        }

        /// <summary>Converts a value to a tri-state (name or -1/0/1, true/false); invalid gives the default.</summary>
        public static enCETriState ForceTriState(object value, enCETriState defaultValue = enCETriState.UNKNOWN)
        {
            if (value is bool)
            {
                return ((bool)value) ? enCETriState.TRUE : enCETriState.FALSE;
            }
            return ForceValidEnumValue(value, defaultValue);
        }

        /// <summary>Converts a value (member name, case-insensitive, or number) to a defined member of the enum; otherwise the default.</summary>
        public static T ForceValidEnumValue<T>(object value, T defaultValue = default(T))
            where T : struct
        {
            Type enumType = typeof(T);
            if (value == null)
            {
                return defaultValue;
            }
            // A T holding an undefined number, such as (T)99, gives the default.
            if (value is T)
            {
                return Enum.IsDefined(enumType, value) ? (T)value : defaultValue;
            }
            string text = value.ToString().Trim();
            if (text == "")
            {
                return defaultValue;
            }
            long number;
            // Numeric text is checked before names, and "-1" is accepted. A combination of flags
            // is not a defined value, so it gives the default.
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                object numeric = Enum.ToObject(enumType, number);
                return Enum.IsDefined(enumType, numeric) ? (T)numeric : defaultValue;
            }
            // The matched name is passed to Enum.Parse exactly as declared, so the parse cannot
            // fail.
            string name = Enum.GetNames(enumType).FirstOrDefault(o => string.Equals(o, text, StringComparison.OrdinalIgnoreCase));
            return (name == null) ? defaultValue : (T)Enum.Parse(enumType, name);
        }

        /// <summary>True when the number is a defined value of the enum.</summary>
        public static bool IsEnumValueDefined<T>(int value)
            where T : struct
        {
            return Enum.IsDefined(typeof(T), Enum.ToObject(typeof(T), value));
        }

        /// <summary>The numeric values of an enum.</summary>
        public static List<int> GetEnumValues<T>()
            where T : struct
        {
            // Distinct lists two names that share a value only once.
            return Enum.GetValues(typeof(T)).Cast<object>().Select(o => Convert.ToInt32(o)).Distinct().ToList();
        }

        /// <summary>The numeric value of an enum member as a string.</summary>
        public static string GetEnumValueString(Enum value)
        {
            // ToInt64 fits every underlying enum type, so member value 2 gives "2".
            return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>A JSON object of the enum's member names and values, for use by the client scripts.</summary>
        public static string SerializeEnumToJSON<T>()
        {
            JObject retVal = new JObject();
            foreach (string name in Enum.GetNames(typeof(T)))
            {
                // Output is like {"A":0,"B":1}; two names with the same value each get a key.
                retVal[name] = Convert.ToInt64(Enum.Parse(typeof(T), name), CultureInfo.InvariantCulture);
            }
            return retVal.ToString(Formatting.None);
        }

        /// <summary>Converts a text to the given type (nullable and enum types included); empty text gives null.</summary>
        public static object ConvertType(string text, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (string.IsNullOrEmpty(text))
            {
                // Empty text gives null for nullable and reference types, and the zero value (0,
                // false) for other value types.
                return (underlying != type || !type.IsValueType) ? null : Activator.CreateInstance(type);
            }
            if (underlying.IsEnum)
            {
                // Enum names are matched case-insensitively. Numeric text is accepted too, even
                // for undefined values.
                return Enum.Parse(underlying, text, true);
            }
            if (underlying == typeof(bool))
            {
                return CLibraryUtils.ForceBool(text);
            }
            // Uses the invariant culture, so "1.5" is parsed the same on any server. Invalid text
            // throws FormatException.
            return Convert.ChangeType(text, underlying, CultureInfo.InvariantCulture);
        }

        #endregion

        #region JSON

        /// <summary>Serializes a value to JSON.</summary>
        public static string SerializeToJSON<T>(T value)
        {
            return JsonConvert.SerializeObject(value, typeof(T), null);
        }

        /// <summary>Serializes a value to JSON as the given type.</summary>
        public static string SerializeToJSON(object value, Type type)
        {
            return JsonConvert.SerializeObject(value, type, null);
        }

        /// <summary>Deserializes JSON to a value of type T.</summary>
        public static T DeserializeFromJSON<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>A deep copy of an object, made through JSON.</summary>
        public static T Clone<T>(T value)
        {
            // Null is returned as is. Only what Json.NET serializes is copied; ignored or
            // non-public state is lost.
            return (value == null) ? value : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }

        #endregion

        #region Reflection

        /// <summary>
        /// Returns the member access at the end of a property lambda. A method call, a constant or
        /// the parameter itself throws ArgumentException.
        /// </summary>
        private static MemberExpression getMemberExpression(LambdaExpression expression)
        {
            Expression body = expression.Body;
            // A lambda that returns object wraps a value-type property in a Convert node.
            // Unwrapping it lets o => o.ID (an int) still yield the member.
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
            {
                body = ((UnaryExpression)body).Operand;
            }
            MemberExpression retVal = body as MemberExpression;
            if (retVal == null)
            {
                throw new ArgumentException("The expression is not a property access: " + expression, "expression");
            }
            return retVal;
        }

        /// <summary>The name of the (last) property of an expression such as o =&gt; o.Name.</summary>
        public static string GetPropertyName<T>(Expression<Func<T, object>> expression)
        {
            return getMemberExpression(expression).Member.Name;
        }

        /// <summary>The property of an expression such as o =&gt; o.Name.</summary>
        public static PropertyInfo GetProperty<T>(Expression<Func<T, object>> expression)
        {
            return getMemberExpression(expression).Member as PropertyInfo;
        }

        /// <summary>The dotted property path of an expression such as o =&gt; o.User.Name ("User.Name").</summary>
        public static string GetPropertyPath<T>(Expression<Func<T, object>> expression)
        {
            List<string> names = new List<string>();
            Expression current = getMemberExpression(expression);
            // Walks from the last member back toward the parameter and stops at the first node
            // that is not a member access. So o => o.GetUser().Name gives only "Name".
            while (current is MemberExpression)
            {
                MemberExpression member = (MemberExpression)current;
                names.Insert(0, member.Member.Name);
                current = member.Expression;
            }
            return string.Join(".", names);
        }

        /// <summary>The type that declares the last property of a property path expression.</summary>
        public static Type GetPropertyPathParentType<T>(Expression<Func<T, object>> expression)
        {
            // For o => o.User.Name this is the declared type of User, not its runtime type.
            return getMemberExpression(expression).Expression.Type;
        }

        /// <summary>The chain of properties of a dotted property path, starting at the type; null when a segment is not found.</summary>
        public static List<PropertyInfo> GetPropertyPathSegments(Type type, string propertyPath)
        {
            List<PropertyInfo> retVal = new List<PropertyInfo>();
            Type current = type;
            // Empty segments are dropped, so "User..Name" reads as "User.Name". An empty path
            // gives an empty list, not null.
            foreach (string name in CLibraryUtils.ForceString(propertyPath).Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Lookup is case-sensitive and follows the declared PropertyType, so a property
                // that exists only on a derived runtime type is not found.
                PropertyInfo info = (current == null) ? null : current.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (info == null)
                {
                    return null;
                }
                retVal.Add(info);
                current = info.PropertyType;
            }
            return retVal;
        }

        /// <summary>Follows a chain of properties from an item; null when a step is null.</summary>
        public static object GetPropertyPathSegmentsValue(List<PropertyInfo> segments, object item)
        {
            object retVal = item;
            if (segments == null)
            {
                return null;
            }
            foreach (PropertyInfo info in segments)
            {
                if (retVal == null)
                {
                    return null;
                }
                retVal = info.GetValue(retVal, null);
            }
            return retVal;
        }

        /// <summary>The value of a public property of an item, or the default when the property is missing or the item is null.</summary>
        public static object GetPropertyValue(Type type, object item, string propertyName, object defaultValue = null)
        {
            PropertyInfo info = (type == null) ? null : type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);
            // A static property can be read with a null item. An instance property needs an item.
            if (info == null || (item == null && !info.GetGetMethod().IsStatic))
            {
                return defaultValue;
            }
            return info.GetValue(item, null);
        }

        /// <summary>The first attribute of the given type on a property, or null.</summary>
        public static Attribute GetAttributeForProperty(PropertyInfo property, Type attributeType)
        {
            return (property == null) ? null : Attribute.GetCustomAttribute(property, attributeType, true);
        }

        /// <summary>The first attribute of the given type on the enum member with the given value, or null.</summary>
        public static Attribute GetAttributeForEnumValue(Type enumType, int value, Type attributeType)
        {
            string name = Enum.GetName(enumType, Enum.ToObject(enumType, value));
            return (name == null) ? null : GetAttributeForType(enumType, name, attributeType);
        }

        /// <summary>The first attribute of the given type on the named member (field or property) of a type, or null.</summary>
        public static Attribute GetAttributeForType(Type type, string memberName, Type attributeType)
        {
            MemberInfo member = type.GetMember(memberName, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).FirstOrDefault();
            return (member == null) ? null : Attribute.GetCustomAttribute(member, attributeType, true);
        }

        /// <summary>The data format that renders a property of the given type.</summary>
        public static enCDataFormat GetDataFormatForType(Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying == typeof(string))
            {
                return enCDataFormat.String;
            }
            if (underlying == typeof(DateTime))
            {
                return enCDataFormat.DateTime;
            }
            if (underlying == typeof(bool))
            {
                return enCDataFormat.Boolean;
            }
            if (underlying == typeof(byte))
            {
                return enCDataFormat.Byte;
            }
            if (underlying.IsEnum)
            {
                return enCDataFormat.Enum;
            }
            // This check must stay after the string check, because string is IEnumerable. A byte[]
            // lands here as List, not Byte.
            if (typeof(IEnumerable).IsAssignableFrom(underlying))
            {
                return enCDataFormat.List;
            }
            return enCDataFormat.None;
        }

        /// <summary>The property details (name, data format, editable, enum type) of the public properties of a type.</summary>
        public static CPropertyDetails GetPropertyDetailListForType(Type type)
        {
            CPropertyDetails retVal = new CPropertyDetails();
            foreach (PropertyInfo info in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                Type underlying = Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType;
                CPropertyDetail detail = new CPropertyDetail(info.Name, GetDataFormatForType(info.PropertyType), info.CanWrite, underlying.IsEnum ? underlying.Name : null);
                // Only Nullable<T> counts as nullable here; reference-type properties report
                // false.
                detail.IsNullable = Nullable.GetUnderlyingType(info.PropertyType) != null;
                retVal.Add(detail);
            }
            return retVal;
        }

        /// <summary>The property details of the public properties of type T.</summary>
        public static CPropertyDetails GetPropertyDetailListForType<T>()
        {
            return GetPropertyDetailListForType(typeof(T));
        }

        /// <summary>
        /// Calls a method with arguments taken by parameter name from a JSON object; a missing argument takes the
        /// CAttributeParameter default, else the parameter's default, else the type's default.
        /// </summary>
        public static object InvokeMethod(MethodInfo method, object instance, JObject args, bool ignoreCase = false)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                JToken token = (args == null) ? null
                    : args.GetValue(parameter.Name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
                Type underlying = Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType;
                // A JSON null for a non-nullable value type (an int parameter, say) goes to the
                // default path instead of being converted from null.
                bool isNullForValueType = token != null && token.Type == JTokenType.Null
                    && parameter.ParameterType.IsValueType && underlying == parameter.ParameterType;
                if (token != null && !isNullForValueType)
                {
                    values[i] = token.ToObject(parameter.ParameterType);
                }
                else
                {
                    CAttributeParameter attr = Attribute.GetCustomAttribute(parameter, typeof(CAttributeParameter)) as CAttributeParameter;
                    object defaultValue = (attr != null) ? attr.DefaultValue
                        : (parameter.HasDefaultValue ? parameter.DefaultValue : null);
                    // A default of another type is converted: an int default 2 for an enum
                    // parameter goes through Enum.ToObject, and "5" for an int goes through
                    // ChangeType.
                    if (defaultValue != null && !underlying.IsInstanceOfType(defaultValue))
                    {
                        values[i] = underlying.IsEnum ? Enum.ToObject(underlying, defaultValue)
                            : Convert.ChangeType(defaultValue, underlying, CultureInfo.InvariantCulture);
                    }
                    else if (defaultValue != null)
                    {
                        values[i] = defaultValue;
                    }
                    else
                    {
                        // With no default at all, a value type gets its zero value and a reference
                        // type gets null.
                        values[i] = parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
                    }
                }
            }
            try
            {
                return method.Invoke(instance, values);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Rethrows the method's own exception with its original stack, so callers never
                // see the TargetInvocationException wrapper.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                // Never reached. The language still needs a throw or return here, because it does
                // not know that Throw() ends the method.
                throw;
            }
        }

        #endregion

        #region Entity lists

        /// <summary>
        /// Sorts the source items by a property, puts the requested page (pageNum from 1, pageSize 0 = all) into the
        /// target list and sets the target's total count.
        /// </summary>
        public static void SetSortedEntityList<T>(PropertyInfo sortProperty, IEnumerable<T> source, bool sortAscending, int pageNum, int pageSize, ref WebApplication.IEntityList target)
        {
            List<T> items = sortItems(sortProperty, source, sortAscending);
            // target.List must implement IList. sortItems has already copied the source, so the
            // source may be target.List itself when it is cleared.
            IList list = target.List as IList;
            list.Clear();
            foreach (T item in pageItems(items, pageNum, pageSize))
            {
                list.Add(item);
            }
            // NumItems counts all items before paging. Example: 45 items with pageSize 10 give a
            // page of 10 and NumItems 45.
            target.NumItems = items.Count;
        }

        /// <summary>Sorts a list in place by a property and keeps only the requested page (pageNum from 1, pageSize 0 = all).</summary>
        public static void SetSortedEntityList<T>(Expression<Func<T, object>> sortExpression, List<T> items, bool sortAscending, int pageNum, int pageSize)
        {
            List<T> sorted = sortItems(GetProperty(sortExpression), items, sortAscending);
            List<T> page = pageItems(sorted, pageNum, pageSize);
            // Safe because the sorted copy was taken before clearing.
            items.Clear();
            items.AddRange(page);
            // The total is written back only when the list also implements IEntityList.
            WebApplication.IEntityList entityList = items as WebApplication.IEntityList;
            if (entityList != null)
            {
                entityList.NumItems = sorted.Count;
            }
        }

        /// <summary>
        /// Returns a new list, sorted by the property when one is given, else in source order. Null
        /// items and null values get the key null, which sorts first when ascending. OrderBy is
        /// stable, so equal keys keep their order. Non-null property values must be IComparable.
        /// </summary>
        private static List<T> sortItems<T>(PropertyInfo sortProperty, IEnumerable<T> source, bool sortAscending)
        {
            List<T> items = (source == null) ? new List<T>() : source.ToList();
            if (sortProperty == null)
            {
                return items;
            }
            Func<T, object> key = o => (o == null) ? null : sortProperty.GetValue(o, null);
            return (sortAscending ? items.OrderBy(key) : items.OrderByDescending(key)).ToList();
        }

        /// <summary>
        /// pageNum 3 and pageSize 10 skip 20 and take 10. pageNum 0 or below counts as page 1. A
        /// page past the end is empty. pageSize 0 or below returns the whole list.
        /// </summary>
        private static List<T> pageItems<T>(List<T> items, int pageNum, int pageSize)
        {
            return (pageSize > 0) ? items.Skip((Math.Max(pageNum, 1) - 1) * pageSize).Take(pageSize).ToList() : items;
        }

        #endregion

        #region URLs and requests

        /// <summary>Adds (or replaces) a query string item of a URL; the value is used as given.</summary>
        public static string AppendQueryStringItem(string url, string key, string value)
        {
            string baseURL = CLibraryUtils.ForceString(url);
            string fragment = "";
            // The fragment is cut off first so the new item goes before '#', then re-appended.
            int hashIndex = baseURL.IndexOf('#');
            if (hashIndex >= 0)
            {
                fragment = baseURL.Substring(hashIndex);
                baseURL = baseURL.Substring(0, hashIndex);
            }
            int queryIndex = baseURL.IndexOf('?');
            List<string> items = new List<string>();
            if (queryIndex >= 0)
            {
                // An existing item with the same key (case-insensitive) is dropped, so the new one
                // replaces it at the end. Example: "a.html?x=1&y=2#t" with x=3 gives
                // "a.html?y=2&x=3#t".
                items.AddRange(baseURL.Substring(queryIndex + 1).Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(o => !o.Split('=')[0].Equals(key, StringComparison.OrdinalIgnoreCase)));
                baseURL = baseURL.Substring(0, queryIndex);
            }
            items.Add(key + "=" + CLibraryUtils.ForceString(value));
            return baseURL + "?" + string.Join("&", items) + fragment;
        }

        /// <summary>An absolute URL on this site (SiteURL) for a "~/", "/" or relative path; absolute URLs are returned as they are.</summary>
        public static string GetAbsoluteURL(string url)
        {
            string path = CLibraryUtils.ForceString(url);
            if (Uri.IsWellFormedUriString(path, UriKind.Absolute))
            {
                return path;
            }
            string siteURL = getAppSetting("SiteURL");
            // Without SiteURL the host and application path of the current request are used.
            // Outside a request the result is just "/" plus the path.
            if (siteURL == "" && HttpContext.Current != null)
            {
                siteURL = HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + HttpRuntime.AppDomainAppVirtualPath;
            }
            // A SiteURL ending in "/app/" and the path "~/a.html" give ".../app/a.html"; slashes
            // are trimmed so exactly one joins them.
            return siteURL.TrimEnd('/') + "/" + path.TrimStart('~').TrimStart('/');
        }

        /// <summary>Resolves an application path ("~/...") to a site URL: absolute when isAbsolute is set, else from the web root.</summary>
        public static string GetWebsiteResolvedURL(string url, bool isAbsolute)
        {
            if (isAbsolute)
            {
                return GetAbsoluteURL(url);
            }
            // Paths that do not start with "~" are returned unchanged.
            return CLibraryUtils.ForceString(url).StartsWith("~") ? VirtualPathUtility.ToAbsolute(url) : url;
        }

        /// <summary>The URL of the module page for a module, optional view type and optional redirect type (QSR).</summary>
        public static string ConstructModuleURL(enCEModule module, WebApplication.enCEModuleViewType? viewType = null, string URLType = null)
        {
            string retVal = AppendQueryStringItem(MODULE_PAGE_URL, "MID", ((int)module).ToString());
            if (viewType.HasValue)
            {
                retVal = AppendQueryStringItem(retVal, "MVT", ((int)viewType.Value).ToString());
            }
            if (CLibraryUtils.ForceString(URLType) != "")
            {
                retVal = AppendQueryStringItem(retVal, "QSR", URLEncode(URLType));
            }
            return retVal;
        }

        /// <summary>The absolute URL of a module redirect page (QSR = name) with the given query string items (values already encoded).</summary>
        public static string ConstructModuleRedirectURL(string name, NameValueCollection queryString)
        {
            string retVal = AppendQueryStringItem(GetAbsoluteURL(MODULE_PAGE_URL), "QSR", URLEncode(name));
            if (queryString != null)
            {
                foreach (string key in queryString.AllKeys)
                {
                    // Values are appended as given; callers encode them.
                    retVal = AppendQueryStringItem(retVal, key, queryString[key]);
                }
            }
            return retVal;
        }

        /// <summary>
        /// The physical folder of an external module's files ("{FilePathBase}modules/{module}/"); the online model's files
        /// (OnlineModel, ModelLive) are those of the online application (Core), which HttpFileHandler serves under online_model/.
        /// </summary>
        public static string ConstructExternalModuleFilePath(enCEModule module)
        {
            bool isOnlineModel = module == enCEModule.OnlineModel || module == enCEModule.ModelLive;
            // FilePathBase is joined without a separator, so it must end with one. The enum is
            // formatted by its member name, e.g. "modules/Core/".
            return string.Format("{0}modules/{1}/", getAppSetting("FilePathBase"), isOnlineModel ? enCEModule.Core : module);
        }

        /// <summary>True when a file exists at a site path ("~/..." or a site URL).</summary>
        public static bool IsServerFileExits(string path)
        {
            string virtualPath = CLibraryUtils.ForceString(path);
            string siteURL = getAppSetting("SiteURL");
            if (siteURL != "" && virtualPath.StartsWith(siteURL, StringComparison.OrdinalIgnoreCase))
            {
                // A URL under SiteURL is turned back into an application path so that MapPath can
                // resolve it.
                virtualPath = "~/" + virtualPath.Substring(siteURL.Length);
            }
            int queryIndex = virtualPath.IndexOf('?');
            if (queryIndex >= 0)
            {
                virtualPath = virtualPath.Substring(0, queryIndex);
            }
            // Needs a current request; HttpContext.Current is used without a null check.
            return File.Exists(HttpContext.Current.Server.MapPath(virtualPath));
        }

        /// <summary>True when the current request comes from Internet Explorer.</summary>
        public static bool IsBrowserInternetExplorer()
        {
            HttpContext context = HttpContext.Current;
            string agent = (context == null) ? "" : CLibraryUtils.ForceString(context.Request.UserAgent);
            // "Trident/" catches Internet Explorer 11, whose user agent has no "MSIE".
            return agent.Contains("MSIE") || agent.Contains("Trident/");
        }

        /// <summary>
        /// Prepares the response for sending a file: clears it, sets the content type and the disposition (inline or attachment).
        /// Returns false (and does nothing) when isCheckClient is set and the client has gone.
        /// </summary>
        public static bool PrepareResponseForExport(HttpResponse response, string fileName, string fileExtension, bool isCheckClient = true, bool isRenderInline = false)
        {
            string extension = CLibraryUtils.ForceString(fileExtension);
            if (extension == "")
            {
                extension = Path.GetExtension(CLibraryUtils.ForceString(fileName));
            }
            // Checked before Clear, so a gone client leaves the response untouched.
            if (isCheckClient && !response.IsClientConnected)
            {
                return false;
            }
            response.Clear();
            response.ClearHeaders();
            response.Buffer = true;
            // MimeMapping works from a file name, so one is built from the extension, with or
            // without its dot. Unknown extensions map to application/octet-stream.
            response.ContentType = MimeMapping.GetMimeMapping("file" + (extension.StartsWith(".") ? extension : "." + extension));
            // Quotes are removed so the name cannot close the quoted filename parameter early.
            string safeName = CLibraryUtils.ForceString(fileName).Replace("\"", "");
            response.AddHeader("Content-Disposition", string.Format("{0}; filename=\"{1}\"", isRenderInline ? "inline" : "attachment", safeName));
            return true;
        }

        /// <summary>Ends the response without the thread abort of Response.End.</summary>
        public static void CustomResponseEnd(HttpContext context)
        {
            // Flush comes first so buffered output is sent before content is suppressed.
            // CompleteRequest skips the remaining pipeline events, but code after the caller still
            // runs.
            context.Response.Flush();
            context.Response.SuppressContent = true;
            context.ApplicationInstance.CompleteRequest();
        }

        #endregion

        #region Session user

        /// <summary>A user ID that replaces the session user for the current request (0 = none).</summary>
        public static int OverrideUserID
        {
            get
            {
                HttpContext context = HttpContext.Current;
                // Stored in HttpContext.Items, so an override lasts for one request only. Outside
                // a request the getter gives 0 and the setter does nothing.
                return (context == null) ? 0 : CLibraryUtils.ForceInt(context.Items[ITEM_KEY_OVERRIDE_USER_ID], 0);
            }
            set
            {
                HttpContext context = HttpContext.Current;
                if (context != null)
                {
                    context.Items[ITEM_KEY_OVERRIDE_USER_ID] = value;
                }
            }
        }

        /// <summary>The logged-in state and user ID of the current request (the override user, else the session's AuthUserID).</summary>
        public static CSessionStatus GetUser()
        {
            CSessionStatus retVal = new CSessionStatus();
            retVal.AuthUserID = OverrideUserID;
            HttpContext context = HttpContext.Current;
            // The session is read only when no override is set.
            if (retVal.AuthUserID == 0 && context != null && context.Session != null)
            {
                retVal.AuthUserID = CLibraryUtils.ForceInt(context.Session["AuthUserID"], 0);
            }
            retVal.IsLoggedIn = retVal.AuthUserID != 0;
            return retVal;
        }

        #endregion

        #region Files and images

        /// <summary>Creates a directory (and its parents) when it does not exist.</summary>
        public static void CreateDirectory(this string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>Deletes a file when it exists.</summary>
        public static void DeleteFile(string path)
        {
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>Deletes a directory and its contents when it exists.</summary>
        public static void DeleteDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>Deletes the files and sub-directories of a directory, keeping the directory.</summary>
        public static void EmptyDirectoryContents(this string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return;
            }
            DirectoryInfo directory = new DirectoryInfo(path);
            foreach (FileInfo file in directory.GetFiles())
            {
                // Files go first, then each sub-directory with its contents.
                file.Delete();
            }
            foreach (DirectoryInfo child in directory.GetDirectories())
            {
                child.Delete(true);
            }
        }

        /// <summary>The MD5 checksum of a file as lower-case hex.</summary>
        public static string CalculateChecksumMD5(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(filePath))
            {
                // BitConverter gives "AB-CD-..."; the dashes are removed, giving 32 hex
                // characters.
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>Saves an image file as JPEG.</summary>
        public static void SaveImageJPEG(string sourcePath, string destinationPath)
        {
            using (Image image = Image.FromFile(sourcePath))
            {
                // Image.FromFile keeps the source file locked until disposed, so the destination
                // must differ from the source. The folder is created first so Save has a place to
                // write.
                CreateDirectory(Path.GetDirectoryName(destinationPath));
                image.Save(destinationPath, ImageFormat.Jpeg);
            }
        }

        /// <summary>Saves an image resized to fit within width x height (aspect kept) as PNG.</summary>
        public static void SaveResizedImage(string sourcePath, string destinationPath, int width, int height)
        {
            using (Image image = Image.FromFile(sourcePath))
            {
                // 800x600 into 200x200 gives scale min(0.25, 0.333) = 0.25, so 200x150. A smaller
                // image is scaled up: 100x50 gives 200x100. Max(1, ...) keeps at least one pixel.
                double scale = Math.Min((double)width / image.Width, (double)height / image.Height);
                int newWidth = Math.Max(1, (int)(image.Width * scale));
                int newHeight = Math.Max(1, (int)(image.Height * scale));
                using (Bitmap bitmap = new Bitmap(newWidth, newHeight))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, 0, 0, newWidth, newHeight);
                    }
                    CreateDirectory(Path.GetDirectoryName(destinationPath));
                    bitmap.Save(destinationPath, ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Saves an image cropped to its centre square, scaled to size x size and clipped to a circle, as PNG; with no
        /// destination a temporary file is used. Returns the path written.
        /// </summary>
        public static string SaveRoundedImage(string sourcePath, string destinationPath, int size)
        {
            // The temporary file gets a random name; the caller owns it and must delete it.
            string retVal = destinationPath ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (Image image = Image.FromFile(sourcePath))
            using (Bitmap bitmap = new Bitmap(size, size))
            {
                int side = Math.Min(image.Width, image.Height);
                // A 400x300 image gives side 300 and a source square starting at x 50, y 0.
                Rectangle source = new Rectangle((image.Width - side) / 2, (image.Height - side) / 2, side, side);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (GraphicsPath circle = new GraphicsPath())
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // The area outside the circle stays transparent; PNG keeps that alpha.
                    graphics.Clear(Color.Transparent);
                    circle.AddEllipse(0, 0, size, size);
                    graphics.SetClip(circle);
                    graphics.DrawImage(image, new Rectangle(0, 0, size, size), source, GraphicsUnit.Pixel);
                }
                CreateDirectory(Path.GetDirectoryName(retVal));
                bitmap.Save(retVal, ImageFormat.Png);
            }
            return retVal;
        }

        #endregion

        #region Encryption

        /// <summary>Encrypts a text with the key of the appSetting "EncryptionKey".</summary>
        public static string Encrypt(string value)
        {
            return Encrypt(getEncryptionKey(), value);
        }

        /// <summary>Decrypts a text made by Encrypt with the key of the appSetting "EncryptionKey".</summary>
        public static string Decrypt(string value)
        {
            return Decrypt(getEncryptionKey(), value);
        }

        /// <summary>Encrypts a text with AES (key derived from the given key), as base64 of salt, IV and cipher text.</summary>
        public static string Encrypt(string key, string value)
        {
            // A fresh random salt makes the same text encrypt differently each call. The layout is
            // bytes 0-15 salt, 16-31 IV (the AES block size), then the cipher text, and Decrypt
            // reads the same offsets.
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            using (Aes aes = createAes(key, salt))
            using (MemoryStream stream = new MemoryStream())
            {
                aes.GenerateIV();
                stream.Write(salt, 0, salt.Length);
                stream.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream writes the final padded block. ToArray still works
                // after the MemoryStream has been closed with it.
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    // Null encrypts the same as "".
                    byte[] data = Encoding.UTF8.GetBytes(value ?? "");
                    crypto.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>Decrypts a text made by Encrypt(key, value); empty input gives "".</summary>
        public static string Decrypt(string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            // Text that is not base64 throws FormatException. A wrong key usually fails on padding
            // with CryptographicException.
            byte[] data = Convert.FromBase64String(value);
            byte[] salt = data.Take(16).ToArray();
            using (Aes aes = createAes(key, salt))
            {
                aes.IV = data.Skip(16).Take(16).ToArray();
                using (MemoryStream stream = new MemoryStream(data, 32, data.Length - 32))
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Derives a 32-byte AES key (AES-256) with PBKDF2, 10000 iterations. The same key and salt
        /// always give the same AES key. Changing the iteration count or key length makes existing
        /// cipher texts unreadable.
        /// </summary>
        private static Aes createAes(string key, byte[] salt)
        {
            if (string.IsNullOrEmpty(key))
            {
                // A missing key throws here rather than encrypting with an empty one.
                throw new ConfigurationErrorsException("No encryption key: set the appSetting \"" + APP_SETTING_ENCRYPTION_KEY + "\".");
            }
            Aes retVal = Aes.Create();
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(key, salt, 10000))
            {
                retVal.Key = derive.GetBytes(32);
            }
            return retVal;
        }

        private static string getEncryptionKey()
        {
            return ConfigurationManager.AppSettings[APP_SETTING_ENCRYPTION_KEY];
        }

        #endregion

        #region E-mail

        /// <summary>Sends an e-mail from the application's post master address.</summary>
        public static void SendApplicationEmail(string toEmail, string subject, string body, bool isBodyHTML = true, List<Attachment> attachments = null)
        {
            SendApplicationEmail(new string[] { toEmail }, subject, body, isBodyHTML, attachments);
        }

        /// <summary>Sends an e-mail to several addresses from the application's post master address.</summary>
        public static void SendApplicationEmail(string[] toEmailList, string subject, string body, bool isBodyHTML = true, List<Attachment> attachments = null)
        {
            sendEmail(toEmailList, new MailAddress(getAppSetting("PostMasterEmail"), getAppSetting("PostMasterEmailDisplay")), null, null, null, subject, body, isBodyHTML, attachments);
        }

        /// <summary>Sends an e-mail from the application's administrator address.</summary>
        public static void SendApplicationAdminEmail(string toEmail, string subject, string body, bool isBodyHTML, List<Attachment> attachments = null)
        {
            // Only the first AdminEmail address becomes the sender.
            sendEmail(new string[] { toEmail }, new MailAddress(getAppSettingEmails("AdminEmail").First(), getAppSetting("AdminEmailDisplay")), null, null, null, subject, body, isBodyHTML, attachments);
        }

        /// <summary>Sends a plain-text e-mail to the IT addresses.</summary>
        public static void SendApplicationITEmail(string subject, string body)
        {
            SendApplicationEmail(getAppSettingEmails("ITEmail"), subject, body, false, null);
        }

        /// <summary>Sends an e-mail from the given address (empty: the post master) with optional CC, BCC and reply-to addresses.</summary>
        public static void SendCustomEmail(string toEmail, string fromEmail, string[] ccEmailList, string[] bccEmailList, string replyToEmail, string subject, string body, bool isBodyHTML, List<Attachment> attachments = null)
        {
            SendCustomEmail(new string[] { toEmail }, fromEmail, ccEmailList, bccEmailList, replyToEmail, subject, body, isBodyHTML, attachments);
        }

        /// <summary>Sends an e-mail to several addresses from the given address (empty: the post master) with optional CC, BCC and reply-to addresses.</summary>
        public static void SendCustomEmail(string[] toEmailList, string fromEmail, string[] ccEmailList, string[] bccEmailList, string replyToEmail, string subject, string body, bool isBodyHTML, List<Attachment> attachments = null)
        {
            MailAddress from = (CLibraryUtils.ForceString(fromEmail) == "")
                ? new MailAddress(getAppSetting("PostMasterEmail"), getAppSetting("PostMasterEmailDisplay"))
                : new MailAddress(fromEmail);
            sendEmail(toEmailList, from, ccEmailList, bccEmailList, replyToEmail, subject, body, isBodyHTML, attachments);
        }

        private static void sendEmail(string[] toEmailList, MailAddress from, string[] ccEmailList, string[] bccEmailList, string replyToEmail, string subject, string body, bool isBodyHTML, List<Attachment> attachments)
        {
            // Disposing the MailMessage also disposes the attachments, so the caller's Attachment
            // objects cannot be reused after sending.
            using (MailMessage message = new MailMessage())
            {
                message.From = from;
                addAddresses(message.To, toEmailList);
                addAddresses(message.CC, ccEmailList);
                addAddresses(message.Bcc, bccEmailList);
                if (CLibraryUtils.ForceString(replyToEmail) != "")
                {
                    message.ReplyToList.Add(replyToEmail);
                }
                message.Subject = CLibraryUtils.ForceString(subject);
                message.Body = CLibraryUtils.ForceString(body);
                message.IsBodyHtml = isBodyHTML;
                message.BodyEncoding = Encoding.UTF8;
                if (attachments != null)
                {
                    foreach (Attachment attachment in attachments)
                    {
                        message.Attachments.Add(attachment);
                    }
                }
                // Checked after blank addresses are dropped, so a list of blanks throws before any
                // SMTP connection.
                if (message.To.Count == 0 && message.CC.Count == 0 && message.Bcc.Count == 0)
                {
                    throw new InvalidOperationException("The e-mail \"" + message.Subject + "\" has no recipient.");
                }
                using (SmtpClient client = new SmtpClient())
                {
                    // Mono's SmtpClient does not take the delivery method from system.net/mailSettings: apply it here.
                    SmtpSection smtpSection = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
                    if (smtpSection != null && smtpSection.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                    {
                        client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                        client.PickupDirectoryLocation = smtpSection.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    }
                    // An empty SMTP setting keeps the host from mailSettings; the same goes for
                    // PortSMTP.
                    if (getAppSetting("SMTP") != "")
                    {
                        client.Host = getAppSetting("SMTP");
                    }
                    int? port = CLibraryUtils.ForceIntN(getAppSetting("PortSMTP"));
                    if (port.HasValue)
                    {
                        client.Port = port.Value;
                    }
                    // Credentials are set only when the flag is exactly 1; otherwise those of
                    // mailSettings apply.
                    if (CLibraryUtils.ForceInt(getAppSetting("ForceCredentialSMTP"), 0) == 1)
                    {
                        client.Credentials = new NetworkCredential(getAppSetting("UsernameSMTP"), getAppSetting("PasswordSMTP"));
                    }
                    client.Send(message);
                }
            }
        }

        /// <summary>
        /// Blank entries are skipped and the rest trimmed. A malformed address throws
        /// FormatException from Add.
        /// </summary>
        private static void addAddresses(MailAddressCollection collection, string[] emails)
        {
            if (emails == null)
            {
                return;
            }
            foreach (string email in emails.Where(o => CLibraryUtils.ForceString(o).Trim() != ""))
            {
                collection.Add(email.Trim());
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Writes an exception to the log file (FilePathBase logs/); it is also e-mailed to IT when isEmail is set, logOnly is not
        /// and the site e-mails errors (IsEmailErrors). isLogItem false skips the log file.
        /// </summary>
        public static void Log(Exception ex, bool isEmail = true, bool logOnly = false, bool isLogItem = true)
        {
            try
            {
                // ex.ToString() includes the stack trace and inner exceptions, so the e-mail holds
                // them too.
                string body = string.Format("{0} [{1}] {2}", DateTime.Now, enLogLevel.logERROR, ex);
                if (isLogItem)
                {
                    writeLogLine(body);
                }
                if (isEmail && !logOnly && CLibraryUtils.ForceInt(getAppSetting("IsEmailErrors"), 0) == 1)
                {
                    SendApplicationITEmail("Application Error", body);
                }
            }
            catch (Exception)
            {
                // logging must never break the caller
            }
        }

        /// <summary>Writes a message with its level to the log file.</summary>
        public static void LogMessage(string message, enLogLevel level)
        {
            try
            {
                writeLogLine(string.Format("{0} [{1}] {2}", DateTime.Now, level, message));
            }
            catch (Exception)
            {
                // logging must never break the caller
            }
        }

        /// <summary>Appends a line to today's log file under the appSetting FilePathBase ("logs/yyyy-MM-dd_log.txt").</summary>
        private static void writeLogLine(string line)
        {
            // An empty FilePathBase gives a relative "logs" folder under the process's working
            // directory.
            string folder = Path.Combine(getAppSetting("FilePathBase"), "logs");
            Directory.CreateDirectory(folder);
            // One file per local day. An IOException here, for example a file in use, is swallowed
            // by the callers' catch.
            File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + "_log.txt"), line + Environment.NewLine);
        }

        #endregion
    }
}
