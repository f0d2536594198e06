/*
 * Describes the Linkify include resource at its default version and lists its two scripts after
 * the base class's scripts.
 */
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// Summary description for CResourceLinkify
/// </summary>
[Serializable]
public class CResourceLinkify : CResourceIncludeFileBase
{
    #region "Constructors"
    public CResourceLinkify()
    {
        this.ResourceType = enCResourceIncludeType.Linkify;
        this.FolderName = "Linkify";
        this.VersionNo = "2.1.4";
    }
    #endregion //"Constructors"

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> list = base.GetListScriptSuffixNames();
        string versionNo = this.VersionNo;

        // Only linkify.min.js passes through GetVersionFileSuffix; linkify-string.min.js is added
        // by its plain name without that call.
        list.Add(GetVersionFileSuffix("linkify.min.js"));
        list.Add("linkify-string.min.js");

        return list;
    }

    #endregion
}
