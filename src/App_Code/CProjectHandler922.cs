///<summary>
///Project Handler file for project 922
///</summary>

using System.Web.UI;
using System.Text;
using Welravia.Library.Web;
using Welravia.Library.CoreV2.Business.Entities;
using Welravia.Library.Utils;
using Welravia.Library.Utils.Cryptography;
using Welravia.Web.UI.Controls;
using Welravia.Web.Utils.UI;
using Welravia.Web.Firewall;
using Welravia.Web.Utils;
using Project922.Business.Entities;
using Project865.Business.Entities;

/// <summary>
/// Sets up the project's own user and model handlers on top of the base project handler.
/// </summary>
public class CProjectHandler922 : CProjectHandlerBase
{
	public CProjectHandler922()
        : base()
    {
        UserManager = new CUserHandler922();
        ModelManager = new CModelHandler922();
    }

    /// <summary>
    /// Adds client-side script for this project's column and value enums, one block per line, after
    /// whatever the base class renders.
    /// </summary>
    public override string GetEntitiesRenderer()
    {
        StringBuilder mBuilder = new StringBuilder();
        mBuilder.AppendLine(base.GetEntitiesRenderer());

        mBuilder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSection922>());
        mBuilder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCESection922>());
        mBuilder.AppendLine(CUtils.SerializeEnumToJSON<enCEModelPopulationChangeMode922>());
        mBuilder.AppendLine(CUtils.SerializeEnumToJSON<enCEModelSourceCountry922>());
        mBuilder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCExportChartItem922>());
        mBuilder.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCExportChartResult922>());
        
        return mBuilder.ToString();
    }
    
    /// <summary>
    /// Returns a new, empty CPropertyDetails whatever the module or parameters.
    /// </summary>
    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
            CPropertyDetails metaData = new CPropertyDetails();
            strParams = CLibraryUtils.ForceString(strParams);
            return metaData;
    }
    
    /// <summary>
    /// Creates a new CReportHandler922 on every call, so no handler state is shared between
    /// callers.
    /// </summary>
    public override CReportHandlerBase GetReportHandlerInstance()
    {
        CReportHandlerBase reportHandler = null;
        reportHandler = new CReportHandler922();
        return reportHandler;
    }
    
    /// <summary>
    /// Uses the base class lookup unchanged, so download types behave the same as in the base
    /// handler.
    /// </summary>
    public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
    {
        CFileDownloadDetail mFile = null;
        mFile = base.GetDownloadFileDetail(downloadTypeID);

		return mFile;
    }
}
