using System;
using System.Collections.Generic;
using System.Linq;
using Welravia.Web.Utils;

/// <summary>
/// Allows the specification of the include resource and the version number and folder of the resource.
/// Includes are placed in: ~/controllers/__included_items
/// </summary>
[Serializable]
public class CResourceIncludeFileBase
{
    /// <summary>
    /// Only derived classes set the type, normally in their constructor.
    /// </summary>
    public virtual enCResourceIncludeType ResourceType { get; protected set; }
    public virtual string FolderName { get; set; }
    public virtual string VersionNo { get; set; }

    /// <summary>
    /// The controller override to handle a file from this resource type
    /// </summary>
    public string ControllerName { get; set; }

    /// <summary>
    /// Whether the project can allow / permit to re-distribute this external resource publicly along with the project 
    /// (e.g. on a hosting CDN like the JQuery Content Distribution Network); provides the Presentation as a whole one-stop browser interface.
    /// </summary>
    public bool CanEmbedExternally { get; set; }

    /// <summary>
    /// A special mode to exclude incredibly large files which would not be prudent to include externally.
    /// </summary>
    public bool ExcludeExternalIncludes { get; set; }

    /// <summary>
    /// Choose the includes generating behaviour (e.g. default or combine if possible into a single file)
    /// </summary>
    public enCResourceRenderType RenderType { get; set; }

    /// <summary>
    /// Returns the file name suffixes from the root resource package folder. E.g.
    /// jVectorMap/jquery-jvectormap-1.2.2.min.js
    /// </summary>
    /// <returns></returns>
    public virtual List<string> GetListScriptSuffixNames()
    {
        // Returns a new empty list on every call; overrides append to it, so each caller gets its
        // own list to modify.
        return new List<string>();
    }

    /// <summary>
    /// Returns the file name suffixes from the root resource package folder. E.g.
    /// jVectorMap/jquery-jvectormap-1.2.2.css
    /// </summary>
    /// <returns></returns>
    public virtual List<string> GetListStylesheetSuffixNames()
    {
        return new List<string>();
    }

    /// <summary>
    /// Prefixes the file with VersionNo and any subfolders. E.g. VersionNo "1.1", fileName "x.js",
    /// subdirectories {"a","b"} gives "1.1/a/b/x.js"; null or empty subdirectories give "1.1/x.js".
    /// </summary>
    protected string GetVersionFileSuffix(string fileName, string[] subdirectories = null)
    {
        string subs = "";
        if (subdirectories != null && subdirectories.Any())
            subs = string.Join("/", subdirectories) + "/";
        return string.Format("{0}/{1}", VersionNo, subs + fileName);
    }

    /// <summary>
    /// Allocates a new one
    /// </summary>
    /// <param name="resourceType"></param>
    /// <returns></returns>
    public static CResourceIncludeFileBase NewInstance(enCResourceIncludeType resourceType)
    {
        CResourceIncludeFileBase res = null;

        // jVectorMap is built directly. Any other value must carry a CAttributeEnumInstance
        // attribute whose InstanceType derives from this class and has a public parameterless
        // constructor.
        switch (resourceType)
        {
            case enCResourceIncludeType.jVectorMap:
                res = new CResourceJVectorMap();
                break;
            default:
                CAttributeEnumInstance attr = CUtils.GetAttributeForType(resourceType.GetType(), resourceType.ToString(), typeof(CAttributeEnumInstance)) as CAttributeEnumInstance;
                if (attr == null || attr.InstanceType == null)
                {
                    // Reached for values without the attribute, None included unless it is given
                    // one.
                    throw new InvalidOperationException("NewInstance :: not defined for resource type - " + resourceType);
                }
                res = (CResourceIncludeFileBase) attr.InstanceType.GetConstructor(Type.EmptyTypes).Invoke(null);
                break;
        }
        return res;
    }

    /// <summary>
    /// A null ControllerName means no controller override.
    /// </summary>
    public CResourceIncludeFileBase()
    {
        ResourceType = enCResourceIncludeType.None;
        FolderName = "";
        VersionNo = "";
        ControllerName = null;
        CanEmbedExternally = false;
        ExcludeExternalIncludes = false;
        RenderType = enCResourceRenderType.Default;
    }

    /// <summary>
    /// Whether there is a special controller override for a file in package folder
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public virtual bool HasFileControllerSupport(string fileName)
    {
        return false;
    }

}

[Serializable]
public class CResourcePageIncludeFileBase : CResourceIncludeFileBase
{
    /// <summary>
    /// Variabe name to be set for JS - e.g. VAR_JS_
    /// </summary>
    public string SuffixVariableNameJS { get; set; }

    public CResourcePageIncludeFileBase()
    {
        SuffixVariableNameJS = null;
    }

    /// <summary>
    /// Throws unless overridden; only ask derived types that supply a page path.
    /// </summary>
    public virtual string DefaultPageRelativePath()
    {
        throw new NotSupportedException();
    }
}

#region Derived implementations for specific resources

[Serializable]
public class CResourceJVectorMap : CResourceIncludeFileBase
{
    public CResourceJVectorMap()
    {
        ResourceType = enCResourceIncludeType.jVectorMap;
        FolderName = "jVectorMap";
        VersionNo = "1.1";
    }

    /// <summary>
    /// Only VersionNo "2.0.2" selects the versioned file name; any other value, including the
    /// default "1.1", gives "1.1/jquery-jvectormap.min.js".
    /// </summary>
    public override List<string> GetListScriptSuffixNames()
    {
        List<string> sfx = base.GetListScriptSuffixNames();
        
        switch (VersionNo)
        {
            case "2.0.2":
                sfx.Add(GetVersionFileSuffix("jquery-jvectormap-2.0.2.min.js"));
                break;
            default:
                sfx.Add(GetVersionFileSuffix("jquery-jvectormap.min.js"));
                break;
        }
        // Not passed through GetVersionFileSuffix, so this resolves from the package folder root
        // whatever VersionNo is.
        sfx.Add("jquery-jvectormap-world-mill-en.js");
        return sfx;
    }

    public override List<string> GetListStylesheetSuffixNames()
    {
        List<string> sfx = base.GetListStylesheetSuffixNames();

        // Same version rule as the script list: only "2.0.2" picks the versioned stylesheet.
        switch (VersionNo)
        {
            case "2.0.2":
                sfx.Add(GetVersionFileSuffix("jquery-jvectormap-2.0.2.css"));
                break;
            default:
                sfx.Add(GetVersionFileSuffix("jquery-jvectormap.css"));
                break;
        }
        
        return sfx;
    }

}

[Serializable]
public class CResourceFullCalendar : CResourceIncludeFileBase
{
    public CResourceFullCalendar()
    {
        ResourceType = enCResourceIncludeType.FullCalendar;
        FolderName = "Calendar/fullCalendar";
        VersionNo = "2.4.0";
    }

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> sfx = base.GetListScriptSuffixNames();

        switch (VersionNo)
        {
            default:
                sfx.Add(GetVersionFileSuffix("fullcalendar.min.js"));
                break;
        }
        return sfx;
    }

    public override List<string> GetListStylesheetSuffixNames()
    {
        List<string> sfx = base.GetListStylesheetSuffixNames();

        switch (VersionNo)
        {
            default:
                sfx.Add(GetVersionFileSuffix("fullcalendar.css"));
                break;
        }
        return sfx;
    }

}

/// <summary>
/// Different from Full calendar, which contains the main library files combined into one FC-only codebase to be load separately
/// </summary>
[Serializable]
public class CResourceCustomCalendar : CResourceIncludeFileBase
{
    public CResourceCustomCalendar()
    {
        // Shares the FullCalendar resource type with CResourceFullCalendar, so code that must tell
        // the two apart cannot rely on ResourceType.
        ResourceType = enCResourceIncludeType.FullCalendar;
        FolderName = "Calendar";
        VersionNo = "0.1.0";
    }

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> sfx = base.GetListScriptSuffixNames();

        // These paths are fixed to 2.4.0 under the Calendar folder; neither this VersionNo nor
        // CResourceFullCalendar's VersionNo changes them.
        sfx.Add("fullCalendar/2.4.0/fullcalendar.min.js");
        sfx.Add("customcalendar.js");
        return sfx;
    }

    public override List<string> GetListStylesheetSuffixNames()
    {
        List<string> sfx = base.GetListStylesheetSuffixNames();

        sfx.Add("fullCalendar/2.4.0/fullcalendar.css");
        sfx.Add("customcalendar.css");
        return sfx;
    }

}

[Serializable]
public class CResourceViewerJS : CResourcePageIncludeFileBase
{
    /// <summary>
    /// No stylesheet override, so the stylesheet list stays empty.
    /// </summary>
    public CResourceViewerJS()
    {
        ResourceType = enCResourceIncludeType.ViewerJS;
        FolderName = "ViewerJS";
        VersionNo = "0.5.8";
        SuffixVariableNameJS = "VIEWER_JS_INDEX";
    }

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> sfx = base.GetListScriptSuffixNames();

        // Not version-prefixed; resolves from the ViewerJS folder root.
        sfx.Add("script.js");
        return sfx;
    }

    public override string DefaultPageRelativePath()
    {
        // Includes a query string, so callers appending to this path must account for the existing
        // "?".
        return "index_cynodex.html?zoom=page-width";
    }
}

[Serializable]
public class CResourceDragula : CResourceIncludeFileBase
{
    public CResourceDragula()
    {
        ResourceType = enCResourceIncludeType.Dragula;
        FolderName = "Dragula";
        VersionNo = "3.6.8";
    }

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> sfx = base.GetListScriptSuffixNames();

        switch (VersionNo)
        {
            default:
                sfx.Add(GetVersionFileSuffix("dragula.min.js"));
                break;
        }
        return sfx;
    }

    public override List<string> GetListStylesheetSuffixNames()
    {
        List<string> sfx = base.GetListStylesheetSuffixNames();

        switch (VersionNo)
        {
            default:
                sfx.Add(GetVersionFileSuffix("dragula.min.css"));
                break;
        }
        return sfx;
    }

}

[Serializable]
public class CResourceHighcharts : CResourceIncludeFileBase
{
    /// <summary>
    /// The version number to use for the HighCharts "More" extended library if any override desired. This value takes precendence over
    /// the earlier version value which referred to the HighCharts itself.
    /// </summary>
    public string ExtHighchartVersionNo { get; set; }

    public CResourceHighcharts()
    {
        ResourceType = enCResourceIncludeType.Highcharts;
        FolderName = "Highcharts";
        VersionNo = "3.0.1";
        // Null falls through to the default switch branch, which adds the unversioned
        // highcharts-more.js.
        ExtHighchartVersionNo = null; // by default no extra external JS changes required
    }

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> sfx = base.GetListScriptSuffixNames();

        switch (VersionNo)
        {
            default:
                sfx.Add(GetVersionFileSuffix("highcharts.js"));
                break;
        }

        // The exporting and "more" files are not version-prefixed and resolve from the package
        // root, independent of VersionNo.
        sfx.Add("exporting.js");
        
        // Only "6.1.0" and "6.2.0" pick a versioned file; null or any other value uses
        // highcharts-more.js.
        switch(ExtHighchartVersionNo)
        {
            case "6.1.0":
                sfx.Add("highcharts-more_v6.1.0.js");
                break;
            case "6.2.0":
                sfx.Add("highcharts-more_v6.2.0.js");
                break;
            default:
                sfx.Add("highcharts-more.js");
                break;
        }
        
        return sfx;
    }
}

#endregion
