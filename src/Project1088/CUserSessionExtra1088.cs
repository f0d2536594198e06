using System;
using System.Web;
using System.Runtime.Serialization;

namespace Project1088  
{
    /// <summary>
    /// Has no members yet, so nothing is sent to the client.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserSessionExtra1088
    {
        /* NOTE: Any public viewable properties will automatically be "prettified" before sending in JSON to client-side */
        public CUserSessionExtra1088()
        {
        }
    }
}
