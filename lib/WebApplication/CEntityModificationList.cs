using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// A list handed out with the modification key of its data, so that a client that already holds the current key
    /// gets no list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEntityModificationList
    {
        /// <summary>Key of the data as it is now.</summary>
        [DataMember]
        public string ModificationKey { get; set; }

        /// <summary>The list; null when the client's copy is current.</summary>
        [DataMember]
        public object List { get; set; }

        /// <summary>True when the client's key differs from the current key (or the client has none).</summary>
        public bool IsModified(string clientModificationKey)
        {
            return string.IsNullOrEmpty(clientModificationKey)
                || !string.Equals(clientModificationKey, this.ModificationKey, StringComparison.Ordinal);
        }

        /// <summary>The list as the given list type (null when it is not one).</summary>
        public T GetList<T>()
            where T : class
        {
            return this.List as T;
        }
    }
}
