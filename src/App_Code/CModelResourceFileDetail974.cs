/*
 * Data-contract record describing one downloadable resource file: its name, download and external
 * links, a preformatted size string and optional creation and change times. The constructor sets
 * the strings to empty and the dates to null, so unfilled fields serialize as blanks.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class CModelResourceFileDetail974 {
    public CModelResourceFileDetail974() {
        FileName = "";
        DownloadURL = "";
        SizeStr = "";
        CreatedOn = null;
        LastModified = null;
        ExternalURL = "";
    }



    [DataMember]
    public string FileName { get; set; }

    [DataMember]
    public string DownloadURL { get; set; }

    [DataMember]
    public string SizeStr { get; set; }

    [DataMember]
    public Nullable<DateTime> CreatedOn { get; set; }

    [DataMember]
    public Nullable<DateTime> LastModified { get; set; }

    [DataMember]
    public string ExternalURL { get; set; }
}
