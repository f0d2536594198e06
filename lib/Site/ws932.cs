using System;
using System.Web.Services;
using Project932.Business.Entities;
using Project932.Service.Client;

/// <summary>
/// Web service of project 932: the hospitals the presentation builder reads.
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
}
