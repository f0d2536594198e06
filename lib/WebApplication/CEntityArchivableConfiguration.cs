using System;
using System.Runtime.Serialization;

namespace WebApplication
{
    /// <summary>
    /// The archive settings of an archivable entity type, as the front end receives them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEntityArchivableConfiguration
    {
        /// <summary>Whether and how the entity is archived.</summary>
        [DataMember]
        public enCOfflineArchiveMode ArchiveMode { get; set; }

        /// <summary>Name(s) of the key property.</summary>
        [DataMember]
        public object PropertyPrimaryKey { get; set; }

        /// <summary>Name of the property that names an item.</summary>
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>Names of the properties kept in partial mode.</summary>
        [DataMember]
        public object PartialModePropertyList { get; set; }

        /// <summary>
        /// Takes the archive mode from the entity: none without a key, partial with a partial property list, else full.
        /// </summary>
        public CEntityArchivableConfiguration(IEntityArchivable entity)
        {
            if (entity == null || entity.EntityPropertyPrimaryKey == null)
            {
                this.ArchiveMode = enCOfflineArchiveMode.None;
            }
            else if (entity.EntityPartialModePropertyList != null)
            {
                this.ArchiveMode = enCOfflineArchiveMode.Partial;
            }
            else
            {
                this.ArchiveMode = enCOfflineArchiveMode.Full;
            }
        }
    }
}
