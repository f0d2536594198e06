using System;
using System.Runtime.Serialization;

namespace Welravia.Library.Entities
{
    /// <summary>
    /// Base of the stored entities: the renderer tells entity types from other types by this base.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class CEntityBase
    {
    }
}
