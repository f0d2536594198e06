/*
 * Describes the jQuery include resource used for the model pages, with 1.9.1 as the default
 * version.
 */
using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// Summary description for CResourceModelJQuery
/// </summary>
[Serializable]
public class CResourceModelJQuery : CResourceIncludeFileBase
{
    #region "Constructors"
    public CResourceModelJQuery()
    {
        this.ResourceType = enCResourceIncludeType.Model_jQuery;
        this.FolderName = "jQuery";
        this.VersionNo = "1.9.1";
    }
    #endregion //"Constructors"

    #region "Properties"
    #endregion //"Properties"

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"

    public override List<string> GetListScriptSuffixNames()
    {
        var list = base.GetListScriptSuffixNames();
        list.Add(GetVersionFileSuffix("jquery.min.js"));
        // The migrate plugin is added only for version 1.9.1. Any other VersionNo, including null,
        // gets jquery.min.js alone, and both names go through GetVersionFileSuffix.
        switch (this.VersionNo)
        {
            case "1.9.1":
                list.Add(GetVersionFileSuffix("jquery-migrate-1.1.0.min.js"));
                break;
        }
        return list;
    }

    #endregion
}
