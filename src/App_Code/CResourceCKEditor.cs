/*
 * Describes the CKEditor include resource: its type, its folder, its default version and which
 * script files to load.
 */
using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// Summary description for CResourceCKEditor
/// </summary>
[Serializable]
public class CResourceCKEditor : CResourceIncludeFileBase
{
    public const string LEGACY_VERSION_NO = "4.5.11";

    #region "Constructors"
    public CResourceCKEditor()
    {
        this.ResourceType = enCResourceIncludeType.CKEditor;
        this.FolderName = "CKEditor";
        this.VersionNo = "4.7.0";
    }
    #endregion //"Constructors"

    #region "Properties"
    #endregion //"Properties"

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"

    /// <summary>
    /// Adds the versioned ckeditor.js and then one more script chosen by version. legacy.js is
    /// added when VersionNo exactly equals LEGACY_VERSION_NO, and script.js otherwise. With the
    /// default version this picks script.js.
    /// </summary>
    public override List<string> GetListScriptSuffixNames()
    {
        List<string> list = base.GetListScriptSuffixNames();
        string versionNo = this.VersionNo;

        list.Add(GetVersionFileSuffix("ckeditor.js"));

        if (Welravia.Library.Utils.CLibraryUtils.ForceString(this.VersionNo).Equals(LEGACY_VERSION_NO))
        {
            list.Add("legacy.js");
        }
        else
        {
            list.Add("script.js");
        }
        
        return list;
    }

    #endregion
}
