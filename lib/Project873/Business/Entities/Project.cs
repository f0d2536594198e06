using System;
using System.Runtime.Serialization;

namespace Project873.Business.Entities
{
    /// <summary>
    /// Project of project 873; ws947 names it in a using alias only, so it has no members yet.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEProject873
    {
    }
}
