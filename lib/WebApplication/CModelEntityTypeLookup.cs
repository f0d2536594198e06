using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace WebApplication
{
    /// <summary>
    /// One entry of the script lookup of model entity types (enCEModelEntityTypeLookup), keyed by the type's name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CModelEntityTypeLookup
    {
        [DataMember]
        public int ModelEntityTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        public CModelEntityTypeLookup(CEModelEntityType item)
        {
            this.ModelEntityTypeID = item.ModelEntityTypeID;
            this.Name = item.Name;
        }
    }
}
