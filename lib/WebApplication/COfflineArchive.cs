using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// An item archived by the offline front end; the server declares only its script prototype.
    /// </summary>
    [Serializable]
    [DataContract]
    public class COfflineArchive
    {
    }
}
