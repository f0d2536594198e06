using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// How EditorSituationGetByForeignKey deep-loads: a project may supply the method that loads the situation
    /// rationales (null = the standard query).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEditorSituationLoadOption
    {
        [XmlIgnore]
        public CMethodAction<CEEditorSituationRationales> MethodEditorSituationRationaleList { get; set; }
    }
}
