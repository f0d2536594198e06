/*
 * Project handler that installs the project's user handler and adds the project's column enums,
 * account-status enum and model ID to the client entities script. It also returns the project
 * report handler and lists extra cached HTML templates per module. Finally, it describes a fixed
 * PDF stored with the online model. GetModelDocumentDetail builds on GetModelDocumentFilePath and,
 * when the file is absent, returns the empty defaults of CModelResourceFileDetail974.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project974.Business.Entities;
using Project974.Service.Client;

/// <summary>
/// Summary description for CProjectHandler974
/// </summary>
public class CProjectHandler974 : CProjectHandlerBase {
	
	public const string ModelExternalDocumentURL = "http://pi.example/data_stream.asp?product_group=1915&p=pi&language=E";

    public CProjectHandler974() {
        // Login and approval for this project then go through the CUserHandler974 overrides.
        UserManager = new CUserHandler974();
        BrowserConfiguration.IsOnlineStateValidationCallback = false;
    }

    /// <summary>
    /// The project entries are written before the base output in the returned script.
    /// </summary>
    public override string GetEntitiesRenderer() {

        var builder = new System.Text.StringBuilder();
        builder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail974>());
        builder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail974Ext>());
        builder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCRegistrationProcessResult974>());
        builder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCModelResourceFileDetail974>());
        builder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccountStatus974>());
        builder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail974Search>());
        builder.AppendLine(CUtils.SerializeEnumToJSON<enCEAccountStatus974>());
        builder.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_MODEL_ID", CModuleManager.OnlineModelSettings.GetModelID()));
        builder.AppendLine(base.GetEntitiesRenderer());
        return builder.ToString();
    }

    public override CReportHandlerBase GetReportHandlerInstance() {
        return new CReportHandler974();
    }

    // Used to capture storage needs for specific project handlers
    public override object GetUserSessionExtra() {
        return null;
    }

    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams) {
        var rtn = new CPropertyDetails();

        strParams = CLibraryUtils.ForceString(strParams);

        return rtn;
    }


    /// <summary>
    /// A null base list is replaced with an empty one. Modules not listed here get the base list
    /// unchanged, and RegistrationUserAdminList gets two templates.
    /// </summary>
    public override List<String> GetModuleSettingCustomCacheFileNames(enCEModule moduleID) {
        List<String> rtn = base.GetModuleSettingCustomCacheFileNames(moduleID);
        if (rtn == null) {
            rtn = new List<string>();
        }

        switch (moduleID) {
            case enCEModule.Profile:
                rtn.Add("ctlProfile.html");
                break;
            case enCEModule.RegistrationUserAdminList:
                rtn.Add("ctlRegistrationUserAdminList.html");
                rtn.Add("ctlExternalModelResource.html");
                break;
            case enCEModule.ProcessRegistration:
                rtn.Add("ctlProcessRegistration.html");
                break;
        }

        return rtn;
    }

    /// <summary>
    /// Builds &lt;external module path&gt;www\\model\\&lt;model ID&gt;\\media\\files\\&lt;pdf&gt;
    /// and then converts backslashes to the platform separator.
    /// </summary>
    public string GetModelDocumentFilePath() {
        string strPath = String.Format("{0}www\\model\\{1}\\media\\files\\Teflaro_Prescribing_Information.pdf",
                                        CUtils.ConstructExternalModuleFilePath(enCEModule.OnlineModel),
                                        CModuleManager.OnlineModelSettings.GetModelID()).Replace('\\', System.IO.Path.DirectorySeparatorChar);
        return strPath;
    }

    public CModelResourceFileDetail974 GetModelDocumentDetail() {
        CModelResourceFileDetail974 rtn = new CModelResourceFileDetail974();

        string strPath = GetModelDocumentFilePath();
        if (System.IO.File.Exists(strPath)) {

            System.IO.FileInfo fi = new System.IO.FileInfo(strPath);

            // Example: 1536 bytes gives 1.5 KB. 2,097,152 bytes gives 2048 KB, which reaches 1024,
            // so the size is shown as 2 MB instead.
            decimal fileSizeKB = System.Math.Round(((decimal)fi.Length / 1024), 2);

            rtn.FileName = fi.Name;
            rtn.CreatedOn = fi.CreationTime;
            rtn.LastModified = fi.LastWriteTime;

            if (fileSizeKB >= 1024) {
                rtn.SizeStr = (System.Math.Round(((decimal)fi.Length / 1048576), 2)) + " MB";
            }
            else {
                rtn.SizeStr = fileSizeKB + " KB";
            }

            // Site-relative download link under online_model with IsInline=1; the link and the
            // external URL are set only when the file exists.
            rtn.DownloadURL = string.Format("{0}online_model/www/model/{1}/media/files/Teflaro_Prescribing_Information.pdf?IsInline={2}",
                                                        CAppManager.SiteURL,
                                                        CModuleManager.OnlineModelSettings.GetModelID(),
                                                        1);

			rtn.ExternalURL = ModelExternalDocumentURL;
        }

        return rtn;
    }
}
