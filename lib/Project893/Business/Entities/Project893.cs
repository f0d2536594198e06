using System;
using System.Runtime.Serialization;

namespace Project893.Business.Entities
{
    /// <summary>
    /// The project 893 entity (only named by an alias so far).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProject893
    {
    }
}

namespace Project893.Service.Client
{
    /// <summary>
    /// The project 893 client (only named by an alias so far).
    /// </summary>
    public class CSCProject893
    {
    }
}
