/*
 * Extends the base project handler by adding a column-enum script for the resource file detail
 * type to the entity renderer, supplying CReportHandler968 for reports, and adding cache file
 * names for two modules. GetModelDocumentDetail builds its result from the path given by
 * GetModelDocumentFilePath, reading name, times and size from the file on disk and building a
 * download URL under the site URL. GetManfiestRenderer appends a line built from that detail, so a
 * change in the file's modified time or size changes the manifest text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Base.Business.Entities.v2;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;


public class CProjectHandler968 : CProjectHandlerBase
{
    public const string ModelExternalDocumentURL = "http://docs.example/files/uspi_lumacaftor_ivacaftor.pdf";

    public CProjectHandler968()
        : base()
    {
        BrowserConfiguration.IsOnlineStateValidationCallback = true;
    }

    public override string GetEntitiesRenderer()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(base.GetEntitiesRenderer());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCModelResourceFileDetail968>());
        return sb.ToString();
    }


    public override CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandler968();
    }



    #region Session Methods

    public override object GetUserSessionExtra()
    {
        return null;
    }

    #endregion


    public override string GetManfiestRenderer()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(
            CLibraryUtils.ForceString(base.GetManfiestRenderer())
        );

        //Append Model Document detail ...
        CModelResourceFileDetail968 detail = this.GetModelDocumentDetail();
        // GetModelDocumentDetail returns an object even when the file is missing; the line then
        // reads "Name: , Modified: , Size: ".
        if (detail != null)
        {
            // Newlines are stripped so the entry stays on one manifest line, and the modified time
            // is written as its raw tick count.
            sb.AppendLine(string.Format(
                    "#External Resource | Name: {0}, Modified: {1}, Size: {2}",
                CLibraryUtils.ForceString(detail.FileName).Replace(Environment.NewLine, ""),
                (detail.LastModified.HasValue && detail.LastModified.HasValue) ? detail.LastModified.Value.Ticks.ToString() : "",
                CLibraryUtils.ForceString(detail.SizeStr).Replace(Environment.NewLine, "")
                )
            );
        }

        return sb.ToString();
    }

    #region Document Resources
    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        // An empty CPropertyDetails is returned for every module and parameter string.
        CPropertyDetails result = new CPropertyDetails();
        strParams = CLibraryUtils.ForceString(strParams);
        return result;
    }

    public override List<string> GetModuleSettingCustomCacheFileNames(enCEModule moduleID)
    {
        List<string> list = base.GetModuleSettingCustomCacheFileNames(moduleID);
        // A null base list is replaced so callers always receive a list.
        if (list == null) list = new List<string>();
        // Only Profile and ExternalResource add a file name; other modules get the base list
        // unchanged.
        switch(moduleID)
        {
            case enCEModule.Profile: list.Add("ctlProfile.html"); break;
			case enCEModule.ExternalResource: list.Add("ctlExternalModelResource.html"); break;
        }
        return list;
    }


    public string GetModelDocumentFilePath()
    {
        
        // Backslashes are swapped for the platform separator, so the same template works on
        // Windows and on systems that use '/'.
        string filepath = string.Format("{0}www\\model\\{1}\\media\\files\\ORKAMBI_Prescribing_Information.pdf",
                                          CUtils.ConstructExternalModuleFilePath(enCEModule.ModelLive),
                                          CModuleManager.OnlineModelSettings.GetModelID()).Replace('\\', System.IO.Path.DirectorySeparatorChar);
        return filepath;
    }

    public CModelResourceFileDetail968 GetModelDocumentDetail()
    {

        CModelResourceFileDetail968 detail = new CModelResourceFileDetail968();

        string filepath = GetModelDocumentFilePath();

        // When the file is missing, every field keeps its constructor default.
        if (File.Exists(filepath))
        {
            FileInfo file = new FileInfo(filepath);
            // Size in KB, rounded to two decimals; 1,572,864 bytes gives 1536 KB, which is at
            // least 1024, so the MB branch yields 1572864 / 1048576 = "1.5 MB", while 51,200 bytes
            // stays at 50 KB.
            decimal kbsize = Math.Round(file.Length / 1024m, 2);

            detail.FileName = file.Name;
            detail.CreatedOn = file.CreationTime;
            detail.LastModified = file.LastWriteTime;
            if (kbsize >= 1024)
            {
                detail.SizeStr = Math.Round(file.Length / 1048576m, 2) + " MB";
            }
            else
            {
                detail.SizeStr = kbsize + " KB";
            }

            // Build resource retrieval URL ...
            detail.DownloadURL = string.Format("{0}online_model/www/model/{1}/media/files/ORKAMBI_Prescribing_Information.pdf?IsInline={2}",
                CAppManager.SiteURL, CModuleManager.OnlineModelSettings.GetModelID(), (int)enCEBoolean.True);

            detail.ExternalURL = ModelExternalDocumentURL;
        }
        return detail;
    }



    #endregion

}
