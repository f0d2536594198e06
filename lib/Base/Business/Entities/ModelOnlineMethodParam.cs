using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Parameters the online model passes to its methods.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelOnlineMethodParam
    {
        [DataMember]
        public int EditUserID { get; set; }
    }
}
