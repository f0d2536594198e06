using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Project993.Business.Entities;

namespace Project993
{
    /// <summary>
    /// The entity of a delete request as posted back by the front end (a plain JSON object under Mono's ASMX).
    /// </summary>
    public static class CEntityDeleteRequest993
    {
        /// <summary>The posted data as the entity of the request type ("hospital", "department", "vendor", "product"); typed data is returned as is.</summary>
        public static object ToEntity(string requestType, object data)
        {
            IDictionary<string, object> values = data as IDictionary<string, object>;
            if (values == null)
            {
                return data;
            }

            Type type;
            switch (requestType)
            {
                case "hospital":
                    type = typeof(CEHospital993);
                    break;
                case "department":
                    type = typeof(CEDepartment993);
                    break;
                case "vendor":
                    type = typeof(CEVendor993);
                    break;
                case "product":
                    type = typeof(CEProduct993);
                    break;
                default:
                    throw new InvalidOperationException();
            }
            return new JavaScriptSerializer().ConvertToType(values, type);
        }
    }
}
