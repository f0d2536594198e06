using System;
using System.Runtime.Serialization;

namespace Project918.Business.Entities
{
    /// <summary>
    /// Base structure of project 918; ws947 names it in a using alias only, so it has no members yet.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEBaseStructure918
    {
    }

    /// <summary>
    /// Object types of a base structure (none used so far).
    /// </summary>
    public enum EnBaseStructureObjectType
    {

    }
}

namespace Project918.Service.Client
{
    /// <summary>
    /// Client of the project 918 base structures (no calls so far).
    /// </summary>
    public class CSCBaseStructure918
    {
    }
}
