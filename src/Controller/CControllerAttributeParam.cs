/*
 * Bundles the controller instance, the invoked method and its JSON arguments, with helpers that
 * read one argument by exact property name. GetArgumentValue converts the token directly, while
 * GetDeserializedValueJSON expects the argument to be a string of JSON and deserializes that text
 * into the requested type. Both return the supplied default when Arguments is null or the property
 * is absent.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Controller
{
    public class CControllerAttributeParam
    {
        public CControllerBase ControllerInstance { get; set; }
        public MethodBase Method { get; set; }
        public JObject Arguments { get; set; }

        public CControllerAttributeParam()
        {
            ControllerInstance = null;
            Method = null;
            Arguments = null;
        }

        public T GetArgumentValue<T>(string property, T defaultValue = default(T))
        {
            T result = defaultValue;
            JToken val = null;
            if (Arguments != null && Arguments.TryGetValue(property, out val))
            {
                result = val.Value<T>();
            }
            return result;
        }

        public object GetDeserializedValueJSON(System.Type type, string property, object defaultValue = null)
        {
            object result = defaultValue;
            JToken val = null;
            if (Arguments != null && Arguments.TryGetValue(property, out val))
            {
                // The argument holds JSON as text, for example the string "{\"Id\":1}", which is
                // deserialized into the requested type.
                string val2 = val.ToObject<string>();
                // ISO date strings are parsed and converted to local time.
                Newtonsoft.Json.JsonSerializerSettings jsonSerializerSettings = new Newtonsoft.Json.JsonSerializerSettings
                {
                    DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat,
                    DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local
                };
                result = Newtonsoft.Json.JsonConvert.DeserializeObject(val2, type, jsonSerializerSettings);
            }
            return result;
        }
    }
}
