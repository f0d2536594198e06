using System;
using System.Runtime.Serialization;

namespace Project927.Business.Entities
{
    /// <summary>
    /// Project of project 927; ws947 names it in a using alias only, so it has no members yet.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProject927
    {
    }
}

namespace Project927.Service.Client
{
    /// <summary>
    /// Client of the project 927 projects (no calls so far).
    /// </summary>
    public class CSCProject927
    {
    }
}
