using System;
using System.Runtime.Serialization;

namespace Project874.Business.Entities
{
    /// <summary>
    /// Project of project 874; ws947 names it in a using alias only, so it has no members yet.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProject874
    {
    }
}
