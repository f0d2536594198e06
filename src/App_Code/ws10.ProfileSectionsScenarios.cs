using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using Project10.Business.Entities;
using Welravia.Web.Base;
using Project10.Service.Client;
using System.Web.Script.Serialization;
using System.Web.Configuration;

public partial class ws10 : CBaseWebService
{
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategorySetDisplayOrder(CEProfileCategory10_JSON ProfileCategory, bool IsMoveUp)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            if (ProfileCategory != null && ProfileCategory.ProfileCategoryID != 0)
            {
                CEProfileCategory10s entsProfileCategories = CSCProfileCategory10.Instance().GetByForeignKey(null,
                    (int)enegridboolean.True,
                    IsMoveUp ? (int)enegridboolean.True : (int)enegridboolean.False,
                    ProfileCategory.DisplayOrder);

                if (entsProfileCategories != null)
                {
                    var entsSorted = entsProfileCategories.OrderBy(o => o.DisplayOrder);
                    var entsSwitchable = entsSorted.Where(o2 => o2.ProfileCategoryID != ProfileCategory.ProfileCategoryID && o2.DisplayOrder != ProfileCategory.DisplayOrder);
                    CEProfileCategory10 entSwitchWithProfileCategory = null;
                    if (entsSwitchable.Any())
                    {
                        entSwitchWithProfileCategory =
                            IsMoveUp ? entsSwitchable.Last() : entsSwitchable.First();
                    }

                    if (entSwitchWithProfileCategory != null)
                    {
                        int tempDisplayOrder = ProfileCategory.DisplayOrder;
                        ProfileCategory.DisplayOrder = entSwitchWithProfileCategory.DisplayOrder;
                        entSwitchWithProfileCategory.DisplayOrder = tempDisplayOrder;

                        servResult.Data = CSCProfileCategory10.Instance().Save(CAppManager.AppSettings, ProfileCategory, "save - reorder profile category");
                        entSwitchWithProfileCategory = CSCProfileCategory10.Instance().Save(CAppManager.AppSettings, entSwitchWithProfileCategory, "save - reorder profile category");
                    }

                }

            }

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }


    #region ProfileField

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldGetByForeignKey(enColProfileField10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileField10s ents = new CEProfileField10s();
            ents = CSCProfileField10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileField10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldGetByPrimaryKey(int ProfileFieldID, bool DeepLoad)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileField10 entProfileField = CSCProfileField10.Instance().GetByPrimaryKey(ProfileFieldID, DeepLoad);
            if (entProfileField == null)
                entProfileField = new CEProfileField10();

            servResult.Data = entProfileField;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfileCategoryField

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategoryFieldGetByForeignKey(int ProfileCategoryID, int ProfileFieldID, enColProfileCategoryField10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileCategoryField10s ents = new CEProfileCategoryField10s();
            ents = CSCProfileCategoryField10.Instance().GetByForeignKey(ProfileCategoryID, ProfileFieldID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileCategoryField10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategoryFieldGetByPrimaryKey(int ProfileCategoryID, int ProfileFieldID, bool DeepLoad)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileCategoryField10 entProfileCategoryField = CSCProfileCategoryField10.Instance().GetByPrimaryKey(ProfileCategoryID, ProfileFieldID, DeepLoad);
            if (entProfileCategoryField == null)
                entProfileCategoryField = new CEProfileCategoryField10();

            servResult.Data = entProfileCategoryField;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfilePrice

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfilePriceGetByForeignKey(int CountryID, int IsFilterUserPermission, int PermissionID, int FilterUserID, enColProfilePrice10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfilePrice10s ents = new CEProfilePrice10s();
            ents = CSCProfilePrice10.Instance().GetByForeignKey(CountryID, IsFilterUserPermission, PermissionID, FilterUserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfilePrice10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfilePriceGetByPrimaryKey(int CountryID, bool DeepLoad)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfilePrice10 entProfilePrice = CSCProfilePrice10.Instance().GetByPrimaryKey(CountryID, DeepLoad);
            if (entProfilePrice == null)
                entProfilePrice = new CEProfilePrice10();

            servResult.Data = entProfilePrice;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfilePriceSave(CEProfilePrice10 ProfilePrice, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            servResult.Data = CSCProfilePrice10.Instance().Save(CAppManager.AppSettings, ProfilePrice, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }
    #endregion

    #region ProfileRegulation

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileRegulationGetByForeignKey(int CountryID, int IsFilterUserPermission, int PermissionID, int FilterUserID, enColProfileRegulation10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileRegulation10s ents = new CEProfileRegulation10s();
            ents = CSCProfileRegulation10.Instance().GetByForeignKey(CountryID, IsFilterUserPermission, PermissionID, FilterUserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileRegulation10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileRegulationSave(CEProfileRegulation10 ProfileRegulation, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            servResult.Data = CSCProfileRegulation10.Instance().Save(CAppManager.AppSettings, ProfileRegulation, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfileScenario

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioGetByForeignKey(int UserID, int IsDefault, int IsCurrent, enColProfileScenario10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileScenario10s ents = new CEProfileScenario10s();
            ents = CSCProfileScenario10.Instance().GetByForeignKey(UserID, IsDefault, IsCurrent, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileScenario10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileScenario10 entProfileScenario = CSCProfileScenario10.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);
            if (entProfileScenario == null)
                entProfileScenario = new CEProfileScenario10();

            servResult.Data = entProfileScenario;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfileScenario_Save

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioSave(CEProfileScenario10_JSON ProfileScenario, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            servResult.Data = CSCProfileScenario10.Instance().Save(CAppManager.AppSettings, ProfileScenario, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;
    }

    #endregion

    #region ProfileScenario_Delete

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileScenarioDelete(int UserID, int ScenarioID)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileScenario10s ents = CSCProfileScenario10.Instance().GetAll();
            var entsCountryID = new CEProfileScenario10s();

            foreach (CEProfileScenario10 ent in ents)
            {
                if (ent.UserID == UserID && ent.ScenarioID == ScenarioID)
                {
                    try
                    {
                        CSCProfileScenario10.Instance().Delete(CAppManager.AppSettings, ent);
                    }
                    catch (InvalidOperationException ex)
                    {
                        throw new CRequestValidationEx(ex.Message, ex);
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    servResult.Data = true;
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfileUserCountry

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileUserCountryGetByForeignKey(int CountryID, int UserID, enColProfileUserCountry10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileUserCountry10s ents = new CEProfileUserCountry10s();
            ents = CSCProfileUserCountry10.Instance().GetByForeignKey(CountryID, UserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileUserCountry10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileUserCountrySave(CEProfileUserCountry10_JSON ProfileUserCountry, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {

            CEProfileUserCountry10 entProfileUserCountry = new CEProfileUserCountry10();
            entProfileUserCountry.CountryID = ProfileUserCountry.CountryID;
            entProfileUserCountry.UserID = ProfileUserCountry.UserID;

            servResult.Data = CSCProfileUserCountry10.Instance().Save(CAppManager.AppSettings, entProfileUserCountry, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }
    #endregion

    #region ProfileUserCountry - Delete
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileUserCountryDelete(int UserID, int CountryID)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileUserCountry10s ents = CSCProfileUserCountry10.Instance().GetAll();
            var entsCountryID = new CEProfileUserCountry10s();

            foreach (CEProfileUserCountry10 ent in ents)
            {
                if (ent.UserID == UserID && ent.CountryID == CountryID)
                {
                    try
                    {
                        CSCProfileUserCountry10.Instance().Delete(CAppManager.AppSettings, ent);
                    }
                    catch (InvalidOperationException ex)
                    {
                        throw new CRequestValidationEx(ex.Message, ex);
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    servResult.Data = true;
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfileMarket

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileMarketGetByForeignKey(int CountryID, int IsFilterUserPermission, int PermissionID, int FilterUserID, enColProfileMarket10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileMarket10s ents = new CEProfileMarket10s();
            ents = CSCProfileMarket10.Instance().GetByForeignKey(CountryID, IsFilterUserPermission, PermissionID, FilterUserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileMarket10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileMarketSave(CEProfileMarket10 ProfileMarket, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            servResult.Data = CSCProfileMarket10.Instance().Save(CAppManager.AppSettings, ProfileMarket, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfileReimbursement

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileReimbursementGetByForeignKey(int CountryID, int IsFilterUserPermission, int PermissionID, int FilterUserID, enColProfileReimbursement10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileReimbursement10s ents = new CEProfileReimbursement10s();
            ents = CSCProfileReimbursement10.Instance().GetByForeignKey(CountryID, IsFilterUserPermission, PermissionID, FilterUserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileReimbursement10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileReimbursementGetByPrimaryKey(int CountryID, bool DeepLoad)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileReimbursement10 entProfileReimbursement = CSCProfileReimbursement10.Instance().GetByPrimaryKey(CountryID, DeepLoad);
            if (entProfileReimbursement == null)
                entProfileReimbursement = new CEProfileReimbursement10();

            servResult.Data = entProfileReimbursement;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileReimbursementSave(CEProfileReimbursement10 ProfileReimbursement, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            servResult.Data = CSCProfileReimbursement10.Instance().Save(CAppManager.AppSettings, ProfileReimbursement, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }
    #endregion

    #region ProfileSubmissionInfo

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileSubmissionInfoGetByForeignKey(int CountryID, int IsFilterUserPermission, int PermissionID, int FilterUserID, enColProfileSubmissionInfo10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileSubmissionInfo10s ents = new CEProfileSubmissionInfo10s();
            ents = CSCProfileSubmissionInfo10.Instance().GetByForeignKey(CountryID, IsFilterUserPermission, PermissionID, FilterUserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileSubmissionInfo10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileSubmissionInfoGetByPrimaryKey(int CountryID, bool DeepLoad)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileSubmissionInfo10 entProfileSubmissionInfo = CSCProfileSubmissionInfo10.Instance().GetByPrimaryKey(CountryID, DeepLoad);
            if (entProfileSubmissionInfo == null)
                entProfileSubmissionInfo = new CEProfileSubmissionInfo10();

            servResult.Data = entProfileSubmissionInfo;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileSubmissionInfoSave(CEProfileSubmissionInfo10 ProfileSubmissionInfo, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            servResult.Data = CSCProfileSubmissionInfo10.Instance().Save(CAppManager.AppSettings, ProfileSubmissionInfo, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }
    #endregion

    #region ProfileStatus

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileStatusGetByForeignKey(int CountryID, int IsFilterUserPermission, int PermissionID, int FilterUserID, enColProfileStatus10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileStatus10s ents = new CEProfileStatus10s();
            ents = CSCProfileStatus10.Instance().GetByForeignKey(CountryID, IsFilterUserPermission, PermissionID, FilterUserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileStatus10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileStatusGetByPrimaryKey(int CountryID, bool DeepLoad)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CEProfileStatus10 entProfileStatus = CSCProfileStatus10.Instance().GetByPrimaryKey(CountryID, DeepLoad);
            if (entProfileStatus == null)
                entProfileStatus = new CEProfileStatus10();

            servResult.Data = entProfileStatus;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileStatusSave(CEProfileStatus10 ProfileStatus, bool DeepSave)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            servResult.Data = CSCProfileStatus10.Instance().Save(CAppManager.AppSettings, ProfileStatus, "save", DeepSave);
        }
        catch (Exception ex)
        {
            profileConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }

    #endregion

    #region ProfileUserScenario

    //AUTO-GENERATED CODE. DO NOT EDIT!!

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileUserScenarioGetByForeignKey(int UserID, int IsDefault, int IsCurrent, enColProfileUserScenario10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult servResult = GetServiceResult();
        if (IsServiceResultError(servResult))
            return servResult;

        try
        {
            CServiceDataEnumerable serviceDataParent = new CServiceDataEnumerable();
            CEProfileUserScenario10s ents = new CEProfileUserScenario10s();
            ents = CSCProfileUserScenario10.Instance().GetByForeignKey(UserID, SortColumn, SortAscending, PageSize, PageNum);
            if (ents == null)
                ents = new CEProfileUserScenario10s();

            serviceDataParent.SetValue(ents);
            servResult.Data = serviceDataParent;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, servResult);
        }

        return servResult;

    }


    #endregion

}
