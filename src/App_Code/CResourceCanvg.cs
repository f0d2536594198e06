/*
 * Describes the canvg include resource, which has no version number, and lists canvg.js and
 * rgbcolor.js after the base class's scripts.
 */
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// Summary description for CResourceCanvg
/// </summary>
[Serializable]
public class CResourceCanvg : CResourceIncludeFileBase
{
    #region "Constructors"
    public CResourceCanvg()
    {
        this.ResourceType = enCResourceIncludeType.Canvg;
        this.FolderName = "canvg";
        this.VersionNo = null;
    }
    #endregion //"Constructors"

    #region "Properties"
    #endregion //"Properties"

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> list = base.GetListScriptSuffixNames();

        // Neither name goes through GetVersionFileSuffix, unlike the versioned resources.
        list.Add("canvg.js");
        list.Add("rgbcolor.js");

        return list;
    }
    
    #endregion
}
