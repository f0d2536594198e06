/*
 * Serializable data-contract key naming a model and a tag, plus a parameter string, all empty by
 * default; CModelManager joins ModelID and Tag to choose a workbook pooler.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

/// <summary>
/// Summary description for CModelTag
/// </summary>
[Serializable]
[DataContract]
public class CModelTag
{
    #region "Properties"
    [DataMember]
    public string ModelID { get; set; }
    [DataMember]
    public string Tag { get; set; }
    [DataMember]
    public string ModelParams { get; set; }
    #endregion //"Properties"

    #region "Constructors"
    public CModelTag()
    {
        this.ModelID = "";
        this.Tag = "";
        this.ModelParams = "";
    }
    #endregion
}
