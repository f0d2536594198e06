/*
 * Describes the PouchDB include resource: its folder, its default version, the OfflineDatabase
 * controller name, and the scripts and stylesheet to load. Both flags default to true.
 * IncludeOfflineManager decides whether offline.js is listed, and HasFileControllerSupport reports
 * support for that same file.
 */
using Welravia.Library.Utils;
using Newtonsoft.Json;
using Project1024.Business.Entities;
using Project1024.Business.Service;
using Project1024.Service.Client;
using Project895.Business.Entities;
using Project895.Service.Client;
using Project947.Service.Client;
using Project948.Service.Client;
using Project969.Business.Entities;
using Project969.Business.Service;
using Project969.Service.Client;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;

[Serializable]
public class CResourcePouchDB : CResourceIncludeFileBase
{
    #region "Constructors"
    public CResourcePouchDB()
    {
        this.ResourceType = enCResourceIncludeType.PouchDB;
        this.FolderName = "PouchDB";
        this.VersionNo = "6.3.4";
        this.ControllerName = "OfflineDatabase";
        this.HasUserCacheDynamicRenderer = true;
        this.IncludeOfflineManager = true;
    }
    #endregion //"Constructors"

    #region "Properties"

    public bool IncludeOfflineManager { get; set; }

    public bool HasUserCacheDynamicRenderer { get; set; }

    #endregion //"Properties"

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Methods"

    public override List<string> GetListScriptSuffixNames()
    {
        List<string> list = base.GetListScriptSuffixNames();
        string versionNo = this.VersionNo;

        // Only pouchdb.min.js is version-suffixed; the find plugin and offline.js are added by
        // their plain names.
        list.Add(GetVersionFileSuffix("pouchdb.min.js"));
        //https://pouchdb.com/guides/mango-queries.html
        list.Add("pouchdb.find.js");

        if (this.IncludeOfflineManager)
        {
            list.Add("offline.js");
        }
        return list;
    }

    /// <summary>
    /// style.css is added by its plain name, without GetVersionFileSuffix.
    /// </summary>
    public override List<string> GetListStylesheetSuffixNames()
    {
        List<string> list = base.GetListStylesheetSuffixNames();

        list.Add("style.css");
        return list;
    }


    /// <summary>
    /// Returns true for offline.js whatever the base class says, and keeps the base result for
    /// every other name. Turning IncludeOfflineManager off stops listing the file but does not
    /// change this answer.
    /// </summary>
    public override bool HasFileControllerSupport(string fileName)
    {
        bool retVal = base.HasFileControllerSupport(fileName);
        switch (fileName)
        {
            case "offline.js":
                retVal = true;
                break;
        }
        return retVal;
    }

    #endregion
}
