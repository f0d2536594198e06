using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Project979.Business.Entities;
using Project979.Service.Client;


/// <summary>
/// Summary description for ws979
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]

[ScriptService]
public class ws979 : CBaseWebService
{
	/// <summary>
	/// The cast assumes the application-wide handler is a CProjectHandler979. Any other handler
	/// type throws InvalidCastException.
	/// </summary>
	public CProjectHandler979 ProjectHandler
	{
		get { return (CProjectHandler979)CAppManager.ProjectHandler; }
	}

	public ws979()
	{
	}

	/// <summary>
	/// Description:  GetByForeignKey of CModelScenarioReference
	///     Method Type: SELECT COLLECTION
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult ModelScenarioReferenceGetByForeignKey(int ScenarioID, enColModelScenarioReference979 SortColumn, bool SortAscending, int PageSize, int PageNum)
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
			CEModelScenarioReference979s Response = new CEModelScenarioReference979s();
			// Sorting by OrderNo is done here in memory. The scenario's references are loaded with
			// the service's sort and paging arguments left at 0, then sorted and paged by CUtils
			// using SortAscending, PageNum and PageSize. All other columns are sorted and paged by
			// the service.
			bool isOrderColumn = SortColumn == enColModelScenarioReference979.OrderNo;
			if (isOrderColumn)
			{
				CEModelScenarioReference979s refs = CSCModelScenarioReference979.Instance().GetByForeignKey(ScenarioID, 0, true, 0, 0);
				WebApplication.IEntityList urefs = refs;
				CUtils.SetSortedEntityList<CEModelScenarioReference979>(CUtils.GetProperty<CEModelScenarioReference979>(o => (object)o.OrderNo), refs, SortAscending, PageNum, PageSize, ref urefs);
				Response = refs;
			}
			else
			{
				Response = CSCModelScenarioReference979.Instance().GetByForeignKey(ScenarioID, SortColumn, SortAscending, PageSize, PageNum);
			}

			////--- initialize null response with new value
			if (Response == null) { Response = new CEModelScenarioReference979s(); }
			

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
	/// Description:  ModelScenarioSaveReferences
	///     Method Type: INSERT
	/// </summary>
	[WebMethod (EnableSession=true)]
	public CServiceResult ModelScenarioSaveReferences(int ScenarioID, CEModelScenarioReference979[] ScenarioReferences)
	{
		////--- initialize return object
		CServiceResult Result = GetServiceResult();
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service
		try
		{
			// With ScenarioID 0 nothing is saved, and the incoming references are echoed back.
			if (ScenarioID != 0)
			{
				////--- initialize saveList
				CEModelScenarioReference979s _saveList = new CEModelScenarioReference979s();


				CEModelScenarioReference979s refList = CSCModelScenarioReference979.Instance().GetByForeignKey(ScenarioID);
				if (refList == null) { refList = new CEModelScenarioReference979s(); }

				////--- loop over ScenarioReferences
				foreach (CEModelScenarioReference979 _ref in ScenarioReferences)
				{
					// Incoming references are matched to stored ones by OrderNo. A match reuses
					// the stored entity with the new Content; an unmatched reference is saved as a
					// new row.
					bool _found = false;
					foreach (CEModelScenarioReference979 _entity in refList)
					{
						if (_entity.OrderNo == _ref.OrderNo)
						{
							_entity.OrderNo = _ref.OrderNo;
							_entity.Content = _ref.Content;

							_found = true;
							_saveList.Add(_entity);
							break;
						}

					}
					////--- if not found in request list, add into savelist
					if (!_found) { _saveList.Add(_ref); }
				}

				// Stored rows whose OrderNo is absent from the save list are deleted before any
				// save. Example: stored 1, 2, 3 and incoming 1, 3, 4 update 1 and 3, insert 4 and
				// delete 2.
				CEModelScenarioReference979s delList = new CEModelScenarioReference979s();
				delList.AddRange(refList.Where(x => !_saveList.Any(o => o.OrderNo == x.OrderNo)));
				if (delList.Any())
				{
					CSCModelScenarioReference979.Instance().Delete(CAppManager.AppSettings, delList);
				}

				////--- save list of references
				for (int i = 0; i < _saveList.Count; i++)
				{
					CEModelScenarioReference979 Ref = _saveList[i];

					// ScenarioID is forced on every item, so references cannot be saved under
					// another scenario.
					Ref.ScenarioID = ScenarioID;
					// Each slot is replaced by the entity Save returns, so the response carries
					// the saved state.
					_saveList[i] = CSCModelScenarioReference979.Instance().Save(CAppManager.AppSettings, Ref, "save");
				}

				//------ set service response data
				Result.Data = _saveList;
			} else {
				Result.Data = ScenarioReferences;
			}

		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, Result, false);
		}
		return Result;
	}

	/// <summary>
	/// Check if logged user's account is pending.
	/// </summary>
	[WebMethod(EnableSession = false)]
	public CServiceResult IsUserAccountActivation(string Username, string Password)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult(false);
		if (IsServiceResultError(Result)) { return Result; }

		////--- call service method
		
		Result.Data = false;

		////--- return the response
		return Result;
	}

	/// <summary>
	/// Process user's account activation.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult ProcessAccountReactivation(int UserID, string VerificationCode)
	{

		////--- initialize return object
		CServiceResult Result = GetServiceResult(false);
		if (IsServiceResultError(Result)) { return Result; }

        Result.Data = true;

        ////--- return the response
        return Result;
	}
}
