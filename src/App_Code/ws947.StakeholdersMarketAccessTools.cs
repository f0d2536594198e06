/*
 * Web service methods for stakeholders, their engagement plans and maps, stakeholder types and
 * market access tools, each returning a CServiceResult. Every public method first takes the result
 * from GetServiceResult and returns it at once if IsServiceResultError reports an error. Otherwise
 * it works inside a try block, and ConfigureExceptionResult writes any exception into the result
 * instead of throwing it. The two stakeholder save paths resolve a typed-in type name to a type
 * id, then look up a stakeholder with the same country, type and classification. That lookup
 * decides whether to save the incoming record, merge into the existing one, or report a
 * SaveConflict. Market access tool saves store the record first, because its new id names the
 * files moved out of the user's upload folder, and then save again with the new relative paths.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;

using Project947.Business;
using Project947.Business.Entities;
using Project947.Service.Client;
using Newtonsoft.Json.Linq;
using Project947.Service.Client.Generated;
using WebApplication;
using Project1047.Business.Entities;
using System.Reflection;
using System.Linq.Expressions;
using Welravia.Web.Utils;

public partial class ws947 : CBaseWebService
{
    /// <summary>
    /// Works in place on the passed stakeholder and only when StakeholderTypeID is -1, meaning the
    /// type was given by name in StakeholderTypeIDName. Types are matched by exact, case-sensitive
    /// Name, and the first match wins. With no match a new type is saved and its id is used. For
    /// example, if the name "Regional Fund" is not found, a new type is saved, say with id 12, and
    /// the stakeholder gets 12. Callers must run this before the country/type/classification
    /// lookup, which needs a real type id.
    /// </summary>
    private void addStakeholderTypeIdToStakeholder(CEStakeholder947 Stakeholder) {
        
        int typeId = Stakeholder.StakeholderTypeID;
        if (typeId == -1)
        {
            // Loads every type and scans them linearly, so this costs one full read of the type
            // table per resolution.
            var types = CSCStakeholderType947.Instance().GetAll();
            bool exist = false;
            int newtypeid = 0;
            foreach (CEStakeholderType947 type in types)
            {
                if (type.Name == Stakeholder.StakeholderTypeIDName)
                {
                    exist = true;
                    newtypeid = type.StakeholderTypeID;
                    break;
                }
            }
            if (!exist)
            {
                CEStakeholderType947 sType = new CEStakeholderType947();
                sType.Name = Stakeholder.StakeholderTypeIDName;
                // The id is read from the object Save returns, so the reassignment to sType is
                // what makes newtypeid valid.
                sType = CSCStakeholderType947.Instance().Save(CAppManager.AppSettings, sType, "save");
                newtypeid = sType.StakeholderTypeID;
            }
            Stakeholder.StakeholderTypeID = newtypeid;
        }
        
    }

    /// <summary>
    /// Saves a stakeholder with its engagement plan, using the first stakeholder that shares
    /// country, type and classification to decide what to store. If that match has the same id, the
    /// incoming record is saved as is. If the incoming record has a plan and the match has none,
    /// the plan fields are copied onto the match and the match is saved. Every other match gives a
    /// SaveConflict. With no match, the incoming record is saved.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult EngagementPlanSave(CEStakeholder947_JSON Stakeholder)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            // Must come first, because GetByForeignKey below keys on the resolved type id and a -1
            // would find nothing.
            addStakeholderTypeIdToStakeholder(Stakeholder);
            bool validSave = true;
            string message = "";

            var stakeholder = CSCStakeholder947.Instance().GetByForeignKey(Stakeholder.CountryID, Stakeholder.StakeholderTypeID, Stakeholder.ClassificationID);
            CEStakeholder947 saveStakeholder = null;

            if (stakeholder != null && stakeholder.Count() > 0)
            {
                var existingStakeholder = stakeholder.First();
                if (Stakeholder.StakeholderID == existingStakeholder.StakeholderID)
                {
                    validSave = true;
                    saveStakeholder = Stakeholder;
                }
                else if(Stakeholder.HasEngagementPlan && !existingStakeholder.HasEngagementPlan)
                {
                    validSave = true;

                    // The match is reloaded by primary key with the second argument true before
                    // fields are overwritten. The record deep-saved below is therefore the stored
                    // one, changed only by the copied plan fields.
                    existingStakeholder = CSCStakeholder947.Instance().GetByPrimaryKey(existingStakeholder.StakeholderID, true);

                    // Only these plan fields move across; the incoming record's id and other data
                    // are dropped, so the incoming stakeholder itself is not saved in this branch.
                    existingStakeholder.HasEngagementPlan = true;
                    existingStakeholder.Role = Stakeholder.Role;
                    existingStakeholder.Engaging = Stakeholder.Engaging;
                    existingStakeholder.Ready = Stakeholder.Ready;
                    existingStakeholder.Tools = Stakeholder.Tools;

                    existingStakeholder.StakeholderInterest = Stakeholder.StakeholderInterest;
                    existingStakeholder.ValueProposition = Stakeholder.ValueProposition;
                    existingStakeholder.StakeholderValueMessages = Stakeholder.StakeholderValueMessages;
                    existingStakeholder.StakeholderMarketAccessTools = Stakeholder.StakeholderMarketAccessTools;

                    saveStakeholder = existingStakeholder;
                }
                else
                {
                    // For example, if stakeholder 5 already has a plan for this country and type
                    // and a new record with id 0 arrives with a plan, the result is this conflict.
                    validSave = false;
                    message = "There is an Engagement Plan with the same Country and Payer/Channel Type.";
                }
                
            }
            else
            {
                validSave = true;
                saveStakeholder = Stakeholder;
            }

            if (validSave)
            {
                // The save is deep (last argument true) and is followed by a deep reload by id, so
                // the client receives the record as stored, including children.
                var savedStakeholder = CSCStakeholder947.Instance().Save(CAppManager.AppSettings, saveStakeholder, "save", true);
                var returnStakeholder = CSCStakeholder947.Instance().GetByPrimaryKey(savedStakeholder.StakeholderID, true);
                serviceResult.Data = returnStakeholder;

            }
            else
            {
                serviceResult.ErrorType = enCEServiceErrorType.SaveConflict;
                serviceResult.ErrorMessage = message;
                // The rejected input is echoed back in Data so the client can keep the user's
                // edits alongside the error.
                serviceResult.Data = Stakeholder;
            }

        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    /// <summary>
    /// Removes a stakeholder type only if it is not IsPredefined and the lookup, with country and
    /// classification passed as 0, returns no stakeholder of that type. Callers run it after
    /// deleting their stakeholder, so that record is no longer counted.
    /// </summary>
    private void DeleteStakeholderTypeIfNotNeeded(int StakeholderTypeID)
    {

        CEStakeholderType947 type = CSCStakeholderType947.Instance().GetByPrimaryKey(StakeholderTypeID);
        if (!type.IsPredefined)
        {
            var stakeholders = CSCStakeholder947.Instance().GetByForeignKey(0, StakeholderTypeID, 0);
            if (stakeholders == null || !stakeholders.Any())
            {
                CSCStakeholderType947.Instance().Delete(CAppManager.AppSettings, type);
            }
        }
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult EngagementPlanDelete(int StakeholderID)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }

        try
        {
            // Loaded with the second argument true so StakeholderMaps is filled for the check
            // below.
            CEStakeholder947 stakeholder = CSCStakeholder947.Instance().GetByPrimaryKey(StakeholderID, true);

            // A stakeholder that still has maps keeps its record, and only its engagement plan is
            // removed before it is saved again. A stakeholder without maps is deleted entirely.
            if (stakeholder.StakeholderMaps.Count() > 0)
            {
                DeleteEngagementPlanFromStakeholder(stakeholder);
                CSCStakeholder947.Instance().Save(CAppManager.AppSettings, stakeholder, "Stakeholder - Delete Engagement Plan");
            }
            else
            {
                CSCStakeholder947.Instance().Delete(CAppManager.AppSettings, stakeholder);
                
                // Runs after the delete so the removed stakeholder no longer counts as a user of
                // its type.
                DeleteStakeholderTypeIfNotNeeded(stakeholder.StakeholderTypeID);
            }

            
            
            // Data is true on both paths; failures surface only through ConfigureExceptionResult.
            serviceResult.Data = true;

        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false
                );
        }

        return serviceResult;
    }

    /// <summary>
    /// Counterpart of EngagementPlanSave for stakeholder maps, with the same
    /// country/type/classification duplicate rule. A match can take over the incoming maps only
    /// when it has none of its own. It also deletes a stakeholder that ends up with neither maps
    /// nor an engagement plan.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult StakeholderMappingSave(CEStakeholder947_JSON Stakeholder)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            // The save path runs when the incoming record has maps or is new (id 0). Otherwise
            // this is an existing stakeholder whose maps were all removed, handled in the else
            // branch.
            if (Stakeholder.StakeholderMaps.Any() || Stakeholder.StakeholderID == 0)
            {
                addStakeholderTypeIdToStakeholder(Stakeholder);
                bool validSave = true;
                string message = "";

                var stakeholder = CSCStakeholder947.Instance().GetByForeignKey(Stakeholder.CountryID, Stakeholder.StakeholderTypeID, Stakeholder.ClassificationID);
                CEStakeholder947 saveStakeholder = null;

                if (stakeholder != null && stakeholder.Count() > 0)
                {
                    var existingStakeholder = stakeholder.First();
                    // Unlike EngagementPlanSave, the match is reloaded here before the id
                    // comparison, so the map check below sees the stored maps.
                    existingStakeholder = CSCStakeholder947.Instance().GetByPrimaryKey(existingStakeholder.StakeholderID, true);
                    if (Stakeholder.StakeholderID == existingStakeholder.StakeholderID)
                    {
                        validSave = true;
                        saveStakeholder = Stakeholder;
                    }
                    else if (existingStakeholder.StakeholderMaps.Count() == 0)
                    {
                        validSave = true;

                        // The whole map collection is replaced by the incoming one; nothing else
                        // from the incoming record is carried over.
                        existingStakeholder.StakeholderMaps = Stakeholder.StakeholderMaps;

                        saveStakeholder = existingStakeholder;
                    }
                    else
                    {
                        validSave = false;
                        message = "There is a stakeholder with the same Country and Payer/Channel Type. Please edit the existing stakeholder.";
                    }
                }
                else
                {
                    validSave = true;
                    saveStakeholder = Stakeholder;
                }

                if (validSave)
                {
                    // Each map of the record about to be saved, merged ones included, gets its
                    // FilePath rewritten by GetStakeholderMapRelativeFilePath before the deep
                    // save.
                    foreach (CEStakeholderMap947 map in saveStakeholder.StakeholderMaps)
                    {
                        string relativeFilePath = GetStakeholderMapRelativeFilePath(map);
                        map.FilePath = relativeFilePath;
                    }
                    var savedStakeholder = CSCStakeholder947.Instance().Save(CAppManager.AppSettings, saveStakeholder, "save", true);
                    var returnStakeholder = CSCStakeholder947.Instance().GetByPrimaryKey(savedStakeholder.StakeholderID, true);

                    serviceResult.Data = returnStakeholder;


                }
                else
                {
                    serviceResult.ErrorType = enCEServiceErrorType.SaveConflict;
                    serviceResult.ErrorMessage = message;
                    serviceResult.Data = Stakeholder;
                }
            }
            else
            {
                // For example, stakeholder 9 with no maps and no plan is deleted and its type
                // checked for cleanup. Stakeholder 9 with no maps but a plan is left untouched. In
                // both cases Data is null.
                if (!Stakeholder.HasEngagementPlan)
                {
                    //Delete given stakeholder that is not needed anymore
                    CSCStakeholder947.Instance().Delete(CAppManager.AppSettings, Stakeholder);
                    DeleteStakeholderTypeIfNotNeeded(Stakeholder.StakeholderTypeID);
                }
                serviceResult.Data = null;
            }
            
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    /// <summary>
    /// Saves CEStakholder947 object and returns CEStakeholder947 object
    /// </summary>
    /// <param name="Stakeholder"></param>
    /// <param name="DeepSave"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
	public CServiceResult StakeholderSave( 
		CEStakeholder947_JSON Stakeholder
		, bool DeepSave
	)
	{ 
		CServiceResult serviceResult = GetServiceResult();

		if (IsServiceResultError(serviceResult))
		{
			return serviceResult;
		}


		try
		{
			// Unlike the two save methods above, there is no type-name resolution and no duplicate
			// check here. A StakeholderTypeID of -1 is passed on unchanged, and DeepSave only
			// controls the save, while the reload is always deep.
			var savedStakeholder = CSCStakeholder947.Instance().Save(CAppManager.AppSettings, Stakeholder, "save", DeepSave);
            var returnStakeholder = CSCStakeholder947.Instance().GetByPrimaryKey(savedStakeholder.StakeholderID, true);

			serviceResult.Data = returnStakeholder;


		}
		catch (Exception exception)
		{
			ConfigureExceptionResult(
				exception,
				serviceResult,
				false);
		}

		return serviceResult;
	}

    /// <summary>
    /// Deletes CEStakholder947 object
    /// </summary>
    /// <param name="StakeholderID"></param>
    /// <returns></returns>
	[WebMethod(EnableSession = true)]
	public CServiceResult StakeholderDelete(
		int StakeholderID
	)
	{
		CServiceResult serviceResult = GetServiceResult();

		if (IsServiceResultError(serviceResult))
		{
			return serviceResult;
		}

		try
		{

			// get entity using the primary key
			var entity = CSCStakeholder947.Instance().GetByPrimaryKey(StakeholderID);

			// delete entity
			CSCStakeholder947.Instance().Delete( CAppManager.AppSettings, entity );

            // Same type cleanup as DeleteStakeholderTypeIfNotNeeded, inlined. It reads the type id
            // from the entity loaded before the delete.
            var stakeholderType = CSCStakeholderType947.Instance().GetByPrimaryKey(entity.StakeholderTypeID);
            if (!stakeholderType.IsPredefined){
                var stakeholders = CSCStakeholder947.Instance().GetByForeignKey(0, entity.StakeholderTypeID, 0);
                if (stakeholders == null || !stakeholders.Any())
                {
                    CSCStakeholderType947.Instance().Delete(CAppManager.AppSettings, stakeholderType);
                }
            }
			

			// Data is true once the delete and the optional type cleanup have both run without an
			// exception.
			serviceResult.Data = true;

		}
		catch (Exception exception)
		{
			ConfigureExceptionResult(
				exception,
				serviceResult,
				false);
		}

		return serviceResult;
	}
    /*
     * Begin Stakeholder Type
     */

    /// <summary>
    /// Returns a list of CEStakeholderType947 objects by given filters
    /// </summary>
    /// <param name="IsFilterHasStakeholderMap"></param>
    /// <param name="IsFilterHasEngagementPlan"></param>
    /// <param name="FilterStakeholderCountry"></param>
    /// <param name="IncludePredefinedOptions"></param>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult StakeholderTypeGetByForeignKey(
        int IsFilterHasStakeholderMap,
        int IsFilterHasEngagementPlan,
        int FilterStakeholderCountry,
        int IncludePredefinedOptions,
        enColStakeholderType947 SortColumn,
        bool SortAscending,
        int PageSize,
        int PageNum,
        bool DeepLoad)
    {
        // The four int filters are passed straight to CSCStakeholderType947.GetByForeignKey in
        // both branches below.
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            CServiceDataEnumerable enumerator = new CServiceDataEnumerable();

            CEStakeholderType947s StakeholderTypeList = null;

            // If the sort column is StakeholderTypeDisplayOrdinal
            bool SortByDisplayOrdinal = SortColumn == enColStakeholderType947.StakeholderTypeDisplayOrdinal;

            // In this branch the service is called without sort or paging arguments. The whole
            // filtered list is fetched, and CUtils.SetSortedEntityList sorts and pages it in
            // memory using SortAscending, PageNum and PageSize.
            if (SortByDisplayOrdinal)
            {
                CEStakeholderType947s StakeholderTypeListWrk = CSCStakeholderType947.Instance().GetByForeignKey(
                    IsFilterHasStakeholderMap,
                    IsFilterHasEngagementPlan,
                    FilterStakeholderCountry,
                    IncludePredefinedOptions,
                    null);

                IEntityList iEntityList = StakeholderTypeListWrk;
                CUtils.SetSortedEntityList<CEStakeholderType947>(CUtils.GetProperty<CEStakeholderType947>(o => o.StakeholderTypeID), StakeholderTypeListWrk, SortAscending, PageNum, PageSize, ref iEntityList);
                StakeholderTypeList = StakeholderTypeListWrk;
            }
            else
            {

                // No special Sort needed
                StakeholderTypeList = CSCStakeholderType947.Instance().GetByForeignKey(
                    IsFilterHasStakeholderMap,
                    IsFilterHasEngagementPlan,
                    FilterStakeholderCountry,
                    IncludePredefinedOptions,
                    null,
                    SortColumn,
                    SortAscending,
                    PageSize,
                    PageNum);

            }

            // A null list becomes an empty one, so on success the client gets an enumerable rather
            // than null.
            if (StakeholderTypeList == null)
            {
                StakeholderTypeList = new CEStakeholderType947s();
            }

            enumerator.SetValue(StakeholderTypeList);

            serviceResult.Data = enumerator;


        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    /// <summary>
    /// Saves CEStakholderMap947 object and returns CEStakeholderMap947 object
    /// </summary>
    /// <param name="StakeholderMap"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult StakeholderMapSave(
        CEStakeholderMap947 StakeholderMap
    )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            // No reload follows, so the client receives exactly what Save returned.
            var savedStakeholder = CSCStakeholderMap947.Instance().Save(CAppManager.AppSettings, StakeholderMap, "save");

            serviceResult.Data = savedStakeholder;


        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    /// <summary>
    /// Deletes a CEStakholderMap947 object
    /// </summary>
    /// <param name="StakeholderID"></param>
    /// <param name="DisplayOrder"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult StakeholderMapDelete(
        int StakeholderID
        , int DisplayOrder
    )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }

        try
        {
            // Maps are identified by the pair StakeholderID and DisplayOrder. All maps are loaded
            // and scanned, and the first pair that matches is used. For example, with maps (3,1),
            // (3,2) and (4,1), a request for (3,2) deletes the second one.
            CEStakeholderMap947s allStakeholderMaps = CSCStakeholderMap947.Instance().GetAll();
            CEStakeholderMap947 entity = null;

            foreach (CEStakeholderMap947 map in allStakeholderMaps)
            {
                if (map.StakeholderID == StakeholderID && map.DisplayOrder == DisplayOrder)
                {
                    entity = map;
                    break;
                }
            }

            try
            {
                // With no matching map nothing is deleted, yet Data is still set to true below.
                if (entity != null)
                    CSCStakeholderMap947.Instance().Delete(CAppManager.AppSettings, entity);
            }
            catch (System.InvalidOperationException invalidOpEx)
            {
                // Usually this is because a FK constraint is preventing the delete, give a better error message
                throw new CRequestValidationEx(invalidOpEx.Message, invalidOpEx);
            }
            catch (Exception)
            {
                // Rethrow, was no issue, or it was an issue that's already handled above
                throw;
            }


            // Reached only when the delete succeeded or was skipped because no map matched.
            serviceResult.Data = true;

        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    /*
    * End Stakeholder Type
    */

    /*
     * Market Access Tool
     */
    /// <summary>
    /// Returns a CEMarketAccessTool947 object by its primary key
    /// </summary>
    /// <param name="MarketAccessToolID"></param>
    /// <param name="DeepLoad"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult MarketAccessToolGetByPrimaryKey(
        int MarketAccessToolID,
        bool DeepLoad
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            // DeepLoad is passed through to the service call.
            CEMarketAccessTool947 MarketAccessToolEntity = CSCMarketAccessTool947.Instance().GetByPrimaryKey(MarketAccessToolID, DeepLoad);

            //Return empty entity if no record
            if (MarketAccessToolEntity == null)
            {
                MarketAccessToolEntity = new CEMarketAccessTool947();
            }

            serviceResult.Data = MarketAccessToolEntity;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult MarketAccessToolGetByForeignKey(
        int MarketAccessToolTypeID,
        enColMarketAccessTool947 SortColumn,
        bool SortAscending,
        int PageSize,
        int PageNum,
        bool DeepLoad
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            CServiceDataEnumerable enumerator = new CServiceDataEnumerable();
            // Sorting and paging are done by the service; DeepLoad is not passed here and is
            // handled below instead.
            CEMarketAccessTool947s MarketAccessToolList = CSCMarketAccessTool947.Instance().GetByForeignKey(
                MarketAccessToolTypeID,
                SortColumn,
                SortAscending,
                PageSize,
                PageNum);

            if (MarketAccessToolList == null)
            {
                MarketAccessToolList = new CEMarketAccessTool947s();
            }

            //Fill in Country entities if DeepLoad is true
            if (DeepLoad)
            {
                // Every tool-country link is loaded once and then filtered per tool, costing tools
                // × links comparisons. For example, with tools 1 and 2 and links (1,A), (2,B) and
                // (1,C), tool 1 gets [A, C] and tool 2 gets [B].
                CEMarketAccessToolCountry947s MarketAccessToolCountryList = CSCMarketAccessToolCountry947.Instance().GetAll();
                foreach (CEMarketAccessTool947 item in MarketAccessToolList)
                {
                    List<CEMarketAccessToolCountry947> MarketAccessToolCountries = new List<CEMarketAccessToolCountry947>();
                    foreach (CEMarketAccessToolCountry947 itemCountry in MarketAccessToolCountryList)
                    {
                        if (itemCountry.MarketAccessToolID == item.MarketAccessToolID)
                        {
                            MarketAccessToolCountries.Add(itemCountry);
                        }
                    }
                    // Each listed tool gets an array, empty when it has no links, and this
                    // replaces whatever the service call had set.
                    item.MarketAccessToolCountries = MarketAccessToolCountries.ToArray();
                }
            }

            enumerator.SetValue(MarketAccessToolList);

            serviceResult.Data = enumerator;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    /// <summary>
    /// The file name is the tool id plus the extension of AttachmentFilePath. For example, id 42
    /// and "upload/report.pdf" give "MarketAccessTool/42.pdf". The result depends on a saved id,
    /// and no extension is added when the path has none.
    /// </summary>
    protected string GetMarketAccessToolRelativeFilePath(CEMarketAccessTool947 MarketAccessTool)
    {
        string ext = Path.GetExtension(MarketAccessTool.AttachmentFilePath);

        string relativeFilePath = string.Format("MarketAccessTool/{0}{1}",
                MarketAccessTool.MarketAccessToolID,
                ext);

        return relativeFilePath;
    }

    /// <summary>
    /// Returns null for a null tool or id 0 (not yet saved). Otherwise it appends the relative path
    /// directly to ProjectFilePathBase, so the base must end with a separator.
    /// </summary>
    protected string GetMarketAccessToolFileFullPath(CEMarketAccessTool947 MarketAccessTool)
    {
        string fullFilePath = null;
        if (MarketAccessTool != null && MarketAccessTool.MarketAccessToolID != 0)
        {
            string ext = Path.GetExtension(MarketAccessTool.AttachmentFilePath);

            fullFilePath = string.Format("{0}{1}",
                CAppManager.ProjectFilePathBase,
                GetMarketAccessToolRelativeFilePath(MarketAccessTool));
        }

        return fullFilePath;
    }

    /// <summary>
    /// Same scheme for the thumbnail, with a "thumbnail_" prefix and the extension taken from
    /// ThumbnailFilePath. For example, id 42 and "t.png" give "MarketAccessTool/thumbnail_42.png".
    /// </summary>
    protected string GetMarketAccessToolRelativeThumbnailFilePath(CEMarketAccessTool947 MarketAccessTool)
    {
        string ext = Path.GetExtension(MarketAccessTool.ThumbnailFilePath);

        string relativeFilePath = string.Format("MarketAccessTool/thumbnail_{0}{1}",
                MarketAccessTool.MarketAccessToolID,
                ext);

        return relativeFilePath;
    }

    /// <summary>
    /// Same null rule and base-path concatenation as GetMarketAccessToolFileFullPath.
    /// </summary>
    protected string GetMarketAccessToolThumbnailFileFullPath(CEMarketAccessTool947 MarketAccessTool)
    {
        string fullFilePath = null;
        if (MarketAccessTool != null && MarketAccessTool.MarketAccessToolID != 0)
        {
            string ext = Path.GetExtension(MarketAccessTool.ThumbnailFilePath);

            fullFilePath = string.Format("{0}{1}",
                CAppManager.ProjectFilePathBase,
                GetMarketAccessToolRelativeThumbnailFilePath(MarketAccessTool));
        }

        return fullFilePath;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult MarketAccessToolSave(
        CEMarketAccessTool947 MarketAccessTool
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            // This first save is needed before any file work, because the stored file names come
            // from the id it assigns.
            CEMarketAccessTool947 saveMarketAccessTool = CSCMarketAccessTool947.Instance().Save(CAppManager.AppSettings, MarketAccessTool, "save");

            // The upload location is ProjectFileUploadsPathBase + AuthUserID + "/" + the file name
            // alone, so any folder in the client's AttachmentFilePath is ignored. For example,
            // user 7 and "x/a.pdf" give "<base>7/a.pdf".
            string uploadedFileFullWebPath = string.Format("{0}{1}/{2}",
                 CAppManager.ProjectFileUploadsPathBase,
                 AuthUserID,
                 Path.GetFileName(MarketAccessTool.AttachmentFilePath));

            string savedFileFullPath = GetMarketAccessToolFileFullPath(saveMarketAccessTool);

            //Thumbnail
            string uploadedFileThumbnailFullWebPath = string.Format("{0}{1}/{2}",
                 CAppManager.ProjectFileUploadsPathBase,
                 AuthUserID,
                Path.GetFileName(MarketAccessTool.ThumbnailFilePath));

            string savedFileThumbnailFullPath = GetMarketAccessToolThumbnailFileFullPath(saveMarketAccessTool);

            bool filesMoved = false;
            // A file is moved only while it is still in the user's upload folder. A tool saved
            // again without a new upload finds nothing there, and its stored file and path stay as
            // they are.
            if (System.IO.File.Exists(uploadedFileFullWebPath) && uploadedFileFullWebPath != savedFileFullPath)
            {
                if (!System.IO.Directory.Exists(savedFileFullPath))
                {
                    // Creates the parent folder of the target file so that File.Copy has a folder
                    // to write into.
                    CUtils.CreateDirectory(Path.GetDirectoryName(savedFileFullPath));
                }

                // Copying with overwrite and then deleting the upload acts as a move that replaces
                // an earlier file stored under the same id and extension.
                System.IO.File.Copy(uploadedFileFullWebPath, savedFileFullPath, true);
                CUtils.DeleteFile(uploadedFileFullWebPath);

                // The rewritten relative path is set on the request object, not on the saved one,
                // and that object is what the second save sends.
                MarketAccessTool.AttachmentFilePath = GetMarketAccessToolRelativeFilePath(saveMarketAccessTool);
                filesMoved = true;
            }

            //Thumbnail
            if (System.IO.File.Exists(uploadedFileThumbnailFullWebPath) && uploadedFileThumbnailFullWebPath != savedFileThumbnailFullPath)
            {
                if (!System.IO.Directory.Exists(savedFileThumbnailFullPath))
                {
                    CUtils.CreateDirectory(Path.GetDirectoryName(savedFileThumbnailFullPath));
                }

                System.IO.File.Copy(uploadedFileThumbnailFullWebPath, savedFileThumbnailFullPath, true);
                CUtils.DeleteFile(uploadedFileThumbnailFullWebPath);

                MarketAccessTool.ThumbnailFilePath = GetMarketAccessToolRelativeThumbnailFilePath(saveMarketAccessTool);
                filesMoved = true;
            }

            // The second save runs only when at least one file was moved, so a plain metadata edit
            // costs one save.
            if (filesMoved)
            {
                saveMarketAccessTool = CSCMarketAccessTool947.Instance().Save(CAppManager.AppSettings, MarketAccessTool, "save");
            }

            serviceResult.Data = saveMarketAccessTool;

        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }

    /// <summary>
    /// Returns a list of CEMarketAccessToolType947 objects by given filters
    /// </summary>
    /// <param name="SortColumn"></param>
    /// <param name="SortAscending"></param>
    /// <param name="PageSize"></param>
    /// <param name="PageNum"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult MarketAccessToolTypeGetByForeignKey(
        enColMarketAccessToolType947 SortColumn,
        bool SortAscending,
        int PageSize,
        int PageNum
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
        {
            return serviceResult;
        }


        try
        {
            CServiceDataEnumerable enumerator = new CServiceDataEnumerable();
            // Sorting and paging are handed to the service; a null result is replaced by an empty
            // list below, as in the other list methods.
            CEMarketAccessToolType947s MarketAccessToolTypeList = CSCMarketAccessToolType947.Instance().GetByForeignKey(
                                        SortColumn,
                                        SortAscending,
                                        PageSize,
                                        PageNum);

            if (MarketAccessToolTypeList == null)
            {
                MarketAccessToolTypeList = new CEMarketAccessToolType947s();
            }

            enumerator.SetValue(MarketAccessToolTypeList);

            serviceResult.Data = enumerator;


        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(
                exception,
                serviceResult,
                false);
        }

        return serviceResult;
    }
    /*
     * End Market Access Tool
     */
}
