using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Project865.Business.Entities;
using Project865.Service.Client;


/// <summary>
/// Summary description for ws865
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ScriptService]
public class ws865 : CBaseWebService
{
	/// <summary>
	/// The cast assumes the application-wide handler is a CProjectHandler865. Any other handler
	/// type throws InvalidCastException on first use.
	/// </summary>
	public CProjectHandler865 ProjectHandler
	{
		get { return (CProjectHandler865)CAppManager.ProjectHandler; }
	}

	public ws865()
	{
	}

	[WebMethod (EnableSession=true)]
	public CServiceResult RoleStateGetByForeignKey(int RoleID, bool IsAllStateFallback)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		// Every web method in this class returns early when GetServiceResult reports an error, so
		// no service call runs in that case.
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- initialize response object (wrapper for all responses)
			CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

			//----- call service
			CERoleState865s RoleStates = CSCRoleState865.Instance().GetByForeignKey(RoleID, 0);
			// A null result from the service becomes an empty list, so the Any() check and the Add
			// calls below never see null.
			if (RoleStates == null) { RoleStates = new CERoleState865s(); }

			// The fallback runs only when the caller asks for it, the role has no stored state
			// rows, and RoleID is not 0. Stored rows always take precedence over the all-state
			// expansion.
			if (IsAllStateFallback && !RoleStates.Any() && RoleID != 0)
			{
				// A role detail whose RoleID is 0 is treated the same as no detail at all.
				CERoleDetail865 roleDetail = CSCRoleDetail865.Instance().GetByPrimaryKey(RoleID);
				// if all-state-access role, then return all states to the current role
				if (roleDetail != null && roleDetail.RoleID != 0 && roleDetail.IsAllStateAccess)
				{
					//----- call service
					CProjectHandler865 handler = ProjectHandler;
					// The expanded rows are built in memory and never saved. Three states yield
					// three RoleID/StateID pairs in the response.
					CEState865s states = handler.GetStates();
					// If GetStates returns null, the role keeps an empty list even though it has
					// all-state access.
					if (states != null)
					{
						foreach (CEState865 item in states)
						{
							CERoleState865 newRoleState = new CERoleState865();
							newRoleState.RoleID = RoleID;
							newRoleState.StateID = item.StateID;
							RoleStates.Add(newRoleState);
						}
					}
				}
			}

			//------ set service response data
			ResultResponseData.SetValue(RoleStates);
			Result.Data = ResultResponseData;
			
		}
		catch (Exception ex)
		{
			// On an exception Result.Data is left unset and ConfigureExceptionResult fills in the
			// error instead.
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}

	[WebMethod (EnableSession=true)]
	public CServiceResult RoleStateSave(int RoleID, int[] StateIDs, bool IsToggleAllStateAccess ,bool DeepSave)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			// A null StateIDs is treated as an empty selection, so Any() and Length below do not
			// throw.
			if (StateIDs == null) { StateIDs = new int[0]; }

			// With RoleID 0 nothing is deleted or saved, and the result goes back without data.
			if (RoleID != 0)
			{
				// Existing rows are deleted before the new ones are saved, so the call replaces
				// the role's states instead of appending. This order must stay.
				CERoleState865s delList = CSCRoleState865.Instance().GetByForeignKey(RoleID, 0);
				if (delList != null && delList.Any())
				{
					CSCRoleState865.Instance().Delete(CAppManager.AppSettings, delList);
				}

				// When all-state access is on, no per-state rows are stored. The access comes only
				// from IsAllStateAccess, which RoleStateGetByForeignKey expands on read.
				if (!IsToggleAllStateAccess && StateIDs.Any())
				{
					// Each array element is saved on its own, so a StateID that appears twice is
					// saved twice.
					for (int i = 0; i < StateIDs.Length; i++)
					{
						CERoleState865 roleState = new CERoleState865();
						roleState.RoleID = RoleID;
						roleState.StateID = StateIDs[i];
						CSCRoleState865.Instance().Save(CAppManager.AppSettings, roleState, "save", DeepSave);
					}
				}

				CERoleDetail865 roleDetail = CSCRoleDetail865.Instance().GetByPrimaryKey(RoleID);
				// A missing detail, or one with RoleID 0, is replaced by a new entity, so the
				// access flag is always written whatever the earlier state.
				if (roleDetail == null || roleDetail.RoleID == 0) { roleDetail = new CERoleDetail865(); }
				roleDetail.RoleID = RoleID;
				roleDetail.IsAllStateAccess = IsToggleAllStateAccess;
				roleDetail = CSCRoleDetail865.Instance().Save(CAppManager.AppSettings, roleDetail, "save");

			}

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}
	#region CState Service Handlers

	/// <summary>
	/// Description:  GetByForeignKey of CState
	///     Method Type: SELECT COLLECTION
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult StateGetByForeignKey(enColState865 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- initialize response object (wrapper for all responses)
			CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

			////--- declare return object
			CEState865s Response = new CEState865s();

			////--- call service method
			Response = CSCState865.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);


			////--- initialize null response with new value
			if (Response == null) { Response = new CEState865s(); }
			

			////--- set service response data			
			ResultResponseData.SetValue(Response);
			Result.Data = (object)ResultResponseData;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}


	/// <summary>
	/// Description:  GetByPrimaryKey of CState
	///     Method Type: PKSELECT ROW
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult StateGetByPrimaryKey(int FormatTypeID, bool DeepLoad)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- declare return object
			CEState865 Response = new CEState865();

			////--- call service method
			Response = CSCState865.Instance().GetByPrimaryKey(FormatTypeID, DeepLoad);


			////--- initialize null response with new value
			if (Response == null) { Response = new CEState865(); }


			////--- set service response data			
			Result.Data = (object)Response;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}

	#endregion

	#region CFacility Service Handlers

	/// <summary>
	/// Description:  GetByForeignKey of CFacility
	///     Method Type: SELECT COLLECTION
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult FacilityGetByForeignKey(int CityID, int StateID, enCETriState IsFilterBlankCustomerID, string SearchCustomerID, enColFacility865 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- initialize response object (wrapper for all responses)
			CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

			////--- declare return object
			CEFacility865s Response = new CEFacility865s();

			////--- call service method
			Response = CSCFacility865.Instance().GetByForeignKey(CityID, StateID, (int)IsFilterBlankCustomerID, SearchCustomerID, 0, SortColumn, SortAscending, PageSize, PageNum);


			////--- initialize null response with new value
			if (Response == null) { Response = new CEFacility865s(); }
			

			////--- set service response data			
			ResultResponseData.SetValue(Response);
			// The enum filter reaches the service as an int, and the user filter slot is passed as
			// 0.
			Result.Data = (object)ResultResponseData;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}


    /// <summary>
    /// This calls the same facility query with CityID 0, tri-state filter -1 and no search text,
    /// and filters by UserID instead.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult FacilityGetByForeignKeyUserFilter(int UserID, int StateID, enColFacility865 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        
        ////--- initialize return object
        CServiceResult Result = GetServiceResult();
        if (IsServiceResultError(Result)) { return Result; }

        ////--- call service
        try
        {
            ////--- initialize response object (wrapper for all responses)
            CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

            ////--- declare return object
            CEFacility865s Response = new CEFacility865s();
                        
            ////--- call service method
            Response = CSCFacility865.Instance().GetByForeignKey(0, StateID, -1, null, UserID, SortColumn, SortAscending, PageSize, PageNum);

            ////--- initialize null response with new value
            if (Response == null) { Response = new CEFacility865s(); }


            ////--- set service response data			
            ResultResponseData.SetValue(Response);
            Result.Data = (object)ResultResponseData;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Result, false);
        }
        return Result;
    }

    /// <summary>
    /// Description:  GetByPrimaryKey of CFacility
    ///     Method Type: PKSELECT ROW
    /// </summary>
    [WebMethod(EnableSession = true)]
	public CServiceResult FacilityGetByPrimaryKey(int FacilityID, bool DeepLoad)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- declare return object
			CEFacility865 Response = new CEFacility865();

			////--- call service method
			Response = CSCFacility865.Instance().GetByPrimaryKey(FacilityID, DeepLoad);


			////--- initialize null response with new value
			if (Response == null) { Response = new CEFacility865(); }


			////--- set service response data			
			Result.Data = (object)Response;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}

	#endregion

	#region CDRG_Type_GroupEstimate Service Handlers

	/// <summary>
	/// Description:  GetByForeignKey of CDRG_Type_GroupEstimate
	///     Method Type: SELECT COLLECTION
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult DRG_Type_GroupEstimateGetByForeignKey(int DRG_TypeID, int FacilityID, enColDRGTypeGroupEstimate865 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- initialize response object (wrapper for all responses)
			CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

			////--- declare return object
			CEDRGTypeGroupEstimate865s Response = new CEDRGTypeGroupEstimate865s();


			////--- call service method
			Response = CSCDRGTypeGroupEstimate865.Instance().GetByForeignKey(DRG_TypeID, FacilityID, SortColumn, SortAscending, PageSize, PageNum);


			////--- initialize null response with new value
			if (Response == null) { Response = new CEDRGTypeGroupEstimate865s(); }
			

			////--- set service response data			
			ResultResponseData.SetValue(Response);
			Result.Data = (object)ResultResponseData;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}


	/// <summary>
	/// Description:  GetByPrimaryKey of CDRG_Type_GroupEstimate
	///     Method Type: PKSELECT ROW
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult DRG_Type_GroupEstimateGetByPrimaryKey(int DRG_TypeID, string MedicareProviderID, bool DeepLoad)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- declare return object
			CEDRGTypeGroupEstimate865 Response = new CEDRGTypeGroupEstimate865();

			////--- call service method
			Response = CSCDRGTypeGroupEstimate865.Instance().GetByPrimaryKey(DRG_TypeID, MedicareProviderID, DeepLoad);


			////--- initialize null response with new value
			if (Response == null) { Response = new CEDRGTypeGroupEstimate865(); }


			////--- set service response data			
			Result.Data = (object)Response;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}

	#endregion

	#region CUserFacility Service Handlers

	/// <summary>
	/// Description:  GetByForeignKey of CUserFacility
	///     Method Type: SELECT COLLECTION
	/// </summary>
    [WebMethod(EnableSession = true)]
	public CServiceResult UserFacilityGetByForeignKey(int UserID, int FacilityID, int StateID, enColUserFacility865 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		
		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- initialize response object (wrapper for all responses)
			CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

			////--- declare return object
			CEUserFacility865s Response = new CEUserFacility865s();

			// With UserID 0 the service is not called, and an empty list is returned.
			if (UserID != 0)
			{
				Response = CSCUserFacility865.Instance().GetByForeignKey(UserID, FacilityID, StateID, SortColumn, SortAscending, PageSize, PageNum);
			}


			////--- initialize null response with new value
			if (Response == null) { Response = new CEUserFacility865s(); }
			

			////--- set service response data			
			ResultResponseData.SetValue(Response);
			Result.Data = (object)ResultResponseData;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}

    [WebMethod(EnableSession = true)]
    public CServiceResult UserFacilitySaveSelection(CEUserFacility865JSON[] UserFacilityList, bool DeepSave)
    {
        
        ////--- initialize return object
        CServiceResult Result = GetServiceResult();
        if (IsServiceResultError(Result)) { return Result; }

        ////--- call service
        try
        {
            ////--- initialize response object (wrapper for all responses)
            CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

            ////--- declare return object
            CEUserFacility865s Response = new CEUserFacility865s();

            ////--- call service method

            ////--- if UserFacilityList != null
                ////--- save list of UserFacilityi
            if (UserFacilityList != null)
            {
                for (int i = 0; i < UserFacilityList.Length; i++)
                {
                    CEUserFacility865JSON userfacility = UserFacilityList[i];
                    // Each item is saved under the authenticated user, whatever UserID the client
                    // sent.
                    userfacility.UserID = AuthUserID;
                    // The response collects the entities returned by Save, not the incoming JSON
                    // items.
                    Response.Add(CSCUserFacility865.Instance().Save(CAppManager.AppSettings, userfacility, "save", DeepSave));
                }
            }

			////--- set service response data			
			ResultResponseData.SetValue(Response);
			Result.Data = (object)ResultResponseData;

            CProjectHandler865 ph = (CProjectHandler865)CAppManager.ProjectHandler;
            // This runs even when UserFacilityList is null. It is skipped only when a save throws,
            // because control then jumps to the catch.
            ph.SetFacilityCacheVersion(null);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Result, false);
        }
        return Result;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult UserFacilitySaveAll(int StateID, CEUserFacility865JSON[] UserFacilityList, bool DeepSave)
    {
        ////--- initialize return object
        CServiceResult Result = GetServiceResult();
        if (IsServiceResultError(Result)) { return Result; }

        ////--- call service
        try
        {
            ////--- initialize response object (wrapper for all responses)
            CServiceDataEnumerable ResultResponseData = new CServiceDataEnumerable();

            ////--- declare return object
            CEUserFacility865s Response = new CEUserFacility865s();

            ////--- call service method

            ////--- if UserFacilityList != null
                ////--- save list of UserFacilityi
            if (UserFacilityList != null)
            {
                // The authenticated user's rows for StateID are deleted first (FacilityID 0 in
                // this call), so the list replaces that state's selection. An empty array clears
                // it, and a null list leaves it untouched.
                CEUserFacility865s delList = CSCUserFacility865.Instance().GetByForeignKey(AuthUserID, 0, StateID);
                if (delList != null && delList.Any())
                {
                    CSCUserFacility865.Instance().Delete(CAppManager.AppSettings, delList);
                }

                for (int i = 0; i < UserFacilityList.Length; i++)
                {
                    CEUserFacility865JSON userfacility = UserFacilityList[i];
                    userfacility.UserID = AuthUserID;
                    Response.Add(CSCUserFacility865.Instance().Save(CAppManager.AppSettings, userfacility, "save", DeepSave));
                }
            }

            ////--- set service response data			
            ResultResponseData.SetValue(Response);
            Result.Data = (object)ResultResponseData;

            CProjectHandler865 ph = (CProjectHandler865)CAppManager.ProjectHandler;
            // As in UserFacilitySaveSelection, the facility cache version is reset after the
            // saves, including when the list is null.
            ph.SetFacilityCacheVersion(null);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Result, false);
        }
        return Result;

    }

	#endregion

	#region CRoleDetail Service Handlers

	/// <summary>
	/// Description:  GetByPrimaryKey of CRoleDetail
	///     Method Type: PKSELECT ROW
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult RoleDetailGetByPrimaryKey(int RoleID, bool DeepLoad)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			////--- declare return object
			CERoleDetail865 Response = new CERoleDetail865();

			////--- call service method
			Response = CSCRoleDetail865.Instance().GetByPrimaryKey(RoleID, DeepLoad);


			////--- initialize null response with new value
			if (Response == null) { Response = new CERoleDetail865(); }


			////--- set service response data			
			Result.Data = (object)Response;

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}

	#endregion


	[WebMethod(EnableSession = true)]
	public string GetUserCacheVersion()
	{
		// Callers with AuthUserID 0 always receive an empty string.
		string cacheVersionKey = "";

		if (AuthUserID != 0)
		{
			cacheVersionKey = CLibraryUtils.ForceString(ProjectHandler.GetFacilityCacheVersion());
			// If no version exists yet, one is set and read back, so an authenticated caller does
			// not get an empty key just because the cache was never initialized.
			if (cacheVersionKey == "")
			{
				ProjectHandler.SetFacilityCacheVersion(null);
				cacheVersionKey = CLibraryUtils.ForceString(ProjectHandler.GetFacilityCacheVersion());
			}
		}

		return cacheVersionKey;
	}
}
