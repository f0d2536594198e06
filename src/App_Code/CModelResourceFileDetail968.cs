/*
 * Carries a model document's name, links, formatted size and timestamps as a data contract, with
 * strings starting empty and dates null until filled.
 */
using System;
using System.Runtime.Serialization;



/// <summary>
/// Used for transport
/// </summary>

[Serializable]
[DataContract]
public class CModelResourceFileDetail968
{
    [DataMember]
    public string FileName { get; set; }
    [DataMember]
    public string DownloadURL { get; set; }
    /// <summary>
    /// Already includes its unit, for example "1.5 MB".
    /// </summary>
    [DataMember]
    public string SizeStr { get; set; }
    [DataMember]
    public DateTime? CreatedOn { get; set; }
    [DataMember]
    public DateTime? LastModified { get; set; }
    [DataMember]
    public string ExternalURL { get; set; }


    public CModelResourceFileDetail968()
    {
        this.FileName = "";
        this.DownloadURL = "";
        this.SizeStr = "";
        this.CreatedOn = null;
        this.LastModified = null;
        this.ExternalURL = "";
    }
}
