using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using Project932;
using Project932.Business.Entities;
using Project932.Service.Client;

/// <summary>
/// Web service of project 932: the hospitals the presentation builder reads and the hospital data import.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class ws932 : CBaseWebService
{
    /// <summary>
    /// Returns the matching hospital by primary key (a new one when not found); its yearly lists when DeepLoad, its
    /// state, city and hospital type names when IsLoadLookupNames.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HospitalGetByPrimaryKey(int HospitalID, bool DeepLoad, bool IsLoadLookupNames)
    {
        CServiceResult retVal = GetServiceResult();
        if (IsServiceResultError(retVal))
            return retVal;

        try
        {
            retVal.Data = CSCHospital932.Instance().GetByPrimaryKey(HospitalID, DeepLoad, IsLoadLookupNames) ?? new CEHospital932();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, retVal);
        }

        return retVal;
    }

    /// <summary>
    /// Runs the data import of ImportType on a file of the user's upload folder. IsValidate only validates it (the
    /// error report goes to the summary); an import after a validation skips the rows found invalid.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult DataImport(enCEDataImportType932 ImportType, string UploadFileName, bool IsValidate)
    {
        CServiceResult retVal = GetServiceResult();
        if (IsServiceResultError(retVal))
            return retVal;

        try
        {
            CImporterSummary932 summary = (IsValidate ? null : Session["DataImportSummary932"] as CImporterSummary932) ?? new CImporterSummary932();
            summary.IsImportValidation = IsValidate || !summary.LookupInvalidRow.Any();
            CImportParam932 param = new CImportParam932()
            {
                ImportToken = Guid.NewGuid().ToString(),
                Context = HttpContext.Current,
                AuthUserID = AuthUserID,
                FileName = Path.GetFileName(UploadFileName),
                OriginalFileName = UploadFileName,
                ImportType = ImportType,
                IsValidateDataFile = IsValidate,
                Summary = summary
            };
            CDataImporter932 importer = new CDataImporter932(param);
            importer.ImportFilePath = Path.Combine(CAppManager.ProjectFileUploadsPathBase + AuthUserID, param.FileName);
            importer.Init(HttpContext.Current);
            CImportResult932 result = importer.Process();
            importer.Cleanup();
            Session["DataImportSummary932"] = IsValidate ? importer.Summary : null;
            result.ImportDetail = CSCImportDetail932.Instance().GetByForeignKey(param.ImportToken).First();
            retVal.Data = result;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, retVal);
        }

        return retVal;
    }
}
