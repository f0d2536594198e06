/*
 * Describes the Tooltipster include resource: one bundled script, one bundled stylesheet and three
 * side-tip theme stylesheets, all listed after the base class's entries.
 */
using Welravia.Library.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

/// <summary>
/// Summary description for CResourceTooltipster
/// </summary>
[Serializable]
public class CResourceTooltipster : CResourceIncludeFileBase
{
    #region "Constructors"
    public CResourceTooltipster()
    {
        this.ResourceType = enCResourceIncludeType.Tooltipster;
        this.FolderName = "Tooltipster";
        this.VersionNo = "4.2.5";
    }
    #endregion //"Constructors"
    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> list = base.GetListScriptSuffixNames();
        string versionNo = this.VersionNo;

        list.Add(GetVersionFileSuffix("tooltipster.bundle.min.js"));

        return list;
    }

    public override List<string> GetListStylesheetSuffixNames()
    {
        List<string> list = base.GetListStylesheetSuffixNames();
        string versionNo = this.VersionNo;

        list.Add(GetVersionFileSuffix("tooltipster.bundle.min.css"));

        // Each theme name goes through the GetVersionFileSuffix overload that also takes the extra
        // argument { "themes" }, while the bundle stylesheet above uses the one-argument form.
        list.AddRange(new string[] {
            "tooltipster-sideTip-borderless.min.css",
            "tooltipster-sideTip-light.min.css",
            "tooltipster-sideTip-shadow.min.css"
        }.Select(n => GetVersionFileSuffix(n, new string[] { "themes" })));

        return list;
    }

    #endregion
}
