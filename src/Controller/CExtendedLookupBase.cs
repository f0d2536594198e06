/*
 * Reads typed values from a string-keyed dictionary of objects. Each reader returns the caller's
 * default when the key is empty or absent. The boolean and integer readers also return that
 * default when the value cannot be parsed, and they read it as text through GetValue<string>.
 * GetValueList converts only values held as a Newtonsoft JArray.
 */
using Welravia.Library.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Web;

namespace Controller
{
    public class CExtendedLookupBase : Dictionary<string, object>
    {
        public CExtendedLookupBase()
        {

        }

        public T GetValue<T>(string key, T defValue = default(T))
        {
            var returnVal = defValue;
            if (CLibraryUtils.ForceString(key) != "")
            {
                if (this.ContainsKey(key))
                {
                    var type = typeof(T);
                    var underlyingType = Nullable.GetUnderlyingType(type);
                    // A nullable target is converted through its underlying type, so a stored 5
                    // read as int? goes through ChangeType(5, int). Exceptions from ChangeType are
                    // not caught.
                    if (underlyingType != null && this[key] != null)
                    {
                        type = underlyingType;
                    }
                    returnVal = (T)Convert.ChangeType(this[key], type);
                }
            }
            return returnVal;
        }

        public bool? GetValueBoolean(string key, bool? defValue = default(bool?))
        {
            bool? returnVal = defValue;
            // A stored bool true becomes "True", which TryParse accepts, and unparseable text
            // keeps defValue.
            string strVal = GetValue<string>(key);
            bool outVal = false;
            if (CLibraryUtils.ForceString(strVal) != "")
            {
                if (bool.TryParse(strVal, out outVal))
                {
                    returnVal = outVal;
                }
            }
            return returnVal;
        }

        public int? GetValueInt(string key, int? defValue = default(int?))
        {
            int? returnVal = defValue;
            string strVal = GetValue<string>(key);
            int outVal = 0;
            if (CLibraryUtils.ForceString(strVal) != "")
            {
                // A stored 42 reads as "42" and returns 42, while "4.5" fails to parse and returns
                // defValue.
                if (int.TryParse(strVal, out outVal))
                {
                    returnVal = outVal;
                }
            }
            return returnVal;
        }

        public List<T> GetValueList<T>(string key, List<T> defValue = default(List<T>))
        {
            var returnVal = defValue;
            if (CLibraryUtils.ForceString(key) != "")
            {
                if (this.ContainsKey(key))
                {
                    // Any other value, even an actual List<T>, yields defValue.
                    if (this[key] is JArray)
                    {
                        returnVal = ((JArray)this[key]).ToObject<List<T>>();
                    }
                }
            }
            return returnVal;
        }
    }
}
