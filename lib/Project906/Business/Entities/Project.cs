using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project906.Business.Entities;

namespace Project906.Business.Entities
{
    /// <summary>
    /// Project of project 906; ws947 names it in a using alias only, so it has no members yet.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProject906
    {
    }

    /// <summary>
    /// List of CEProject906.
    /// </summary>
    [Serializable]
    public class CEProject906s : CEntityListBase<CEProject906>
    {
    }

    /// <summary>
    /// Columns of CEProject906 (none used so far).
    /// </summary>
    public enum enCol906
    {
        None
    }
}

namespace Project906.Service.Client
{
    /// <summary>
    /// Client of the "Project906" table (no calls so far).
    /// </summary>
    public class CSCProject906 : CSCBase<CSCProject906, CEProject906, CEProject906s, enCol906>
    {
    }
}
