using Model.Base;
using Newtonsoft.Json;
using Project10.Business.Entities;
using Project10.Service.Client;
using SpreadsheetGear;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using Welravia.Library.Exceptions;
using Welravia.Library.Utils;

public partial class ws10 : CBaseWebService
{
    #region Profile User Scenario

    /// <summary>
    /// Loads one scenario by its key; DeepLoad is passed unchanged to the service client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileUserScenarioGetByPrimaryKey(int ScenarioID, bool DeepLoad)
    {
        // If IsServiceResultError already flags this result, the method returns it untouched and
        // the service client is never called.
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CEProfileUserScenario10 profileUserScenario = CSCProfileUserScenario10.Instance().GetByPrimaryKey(ScenarioID, DeepLoad);

            // A missing scenario yields a new empty CEProfileUserScenario10 rather than null, so a
            // successful call always puts an object in Data.
            if (profileUserScenario == null)
                profileUserScenario = new CEProfileUserScenario10();

            serviceResult.Data = profileUserScenario;
        }
        catch (Exception exception)
        {
            // The exception is recorded in the result instead of propagating, so callers must
            // inspect the returned result to detect failure.
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileUserScenarioSave(CEProfileUserScenario10_JSON ProfileUserScenario, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // Saves the JSON form of the scenario with the fixed action text "save" and passes
            // DeepSave through; whatever Save returns becomes Data.
            serviceResult.Data = CSCProfileUserScenario10.Instance().Save(CAppManager.AppSettings, ProfileUserScenario, "save", DeepSave);
        }
        catch (Exception exception)
        {
            // Failures in this method are reported through profileConfigureExceptionResult, not
            // through ConfigureExceptionResult as most other methods here do.
            profileConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    /// <summary>
    /// Removes the scenario matching the pair UserID and ScenarioID by scanning every scenario
    /// returned by GetAll, not by a keyed lookup.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileUserScenarioDelete(int UserID, int ScenarioID)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            List<CEProfileUserScenario10> profileUserScenarios = CSCProfileUserScenario10.Instance().GetAll();

            foreach (CEProfileUserScenario10 profileUserScenario in profileUserScenarios)
            {
                // Both IDs must match. The first matching row is deleted and the loop stops, so at
                // most one row is removed per call; if nothing matches, Delete is never called and
                // Data is not set to true.
                if (profileUserScenario.UserID == UserID && profileUserScenario.ScenarioID == ScenarioID)
                {
                    try
                    {
                        CSCProfileUserScenario10.Instance().Delete(CAppManager.AppSettings, profileUserScenario);
                    }
                    catch (InvalidOperationException exception)
                    {
                        // An InvalidOperationException from Delete is rewrapped as
                        // CRequestValidationEx with the same message, so ConfigureExceptionResult
                        // sees a validation error; any other exception is rethrown unchanged by
                        // the bare throw, keeping its stack trace.
                        throw new CRequestValidationEx(exception.Message, exception);
                    }
                    catch
                    {
                        throw;
                    }

                    serviceResult.Data = true;

                    break;
                }
            }
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    #endregion

    #region Profile Field Item

    /// <summary>
    /// Lists profile field items. Each int filter uses -1 to mean not set, and a null or empty Name
    /// also means not set.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldItemGetByForeignKey
        (
            int ProfileFieldTypeID, string Name, int IsActive, int IsNumericBase, int IsCalculated,
            enColProfileFieldItem10 SortColumn, bool SortAscending, int PageSize, int PageNum
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CServiceDataEnumerable profileFieldItems = new CServiceDataEnumerable();
            CEProfileFieldItem10s profileFieldItemResults = new CEProfileFieldItem10s();
            const int NotSet = -1;

            // The unfiltered path is taken only when all four int filters are -1 and Name is
            // empty. A value of 0 counts as a filter, so ProfileFieldTypeID = 0 with everything
            // else unset still goes to GetByForeignKey.
            if (ProfileFieldTypeID == NotSet && IsActive == NotSet && IsNumericBase == NotSet && IsCalculated == NotSet && string.IsNullOrEmpty(Name))
            {
                // This path loads every item and sorts it in memory by SortColumn; PageSize and
                // PageNum are not used, so the whole list is returned.
                profileFieldItemResults = CSCProfileFieldItem10.Instance().GetAll();
                profileFieldItemResults.Sort(SortColumn);

                // Descending order comes from calling Reverse on the ascending-sorted collection,
                // not from a second sort.
                if (!SortAscending)
                    profileFieldItemResults.Reverse();
            }
            else
            {
                // When any filter is set, filtering, sorting and paging are all handed to the
                // service client.
                profileFieldItemResults =
                    CSCProfileFieldItem10.Instance().GetByForeignKey
                    (
                        ProfileFieldTypeID, Name, IsActive, IsNumericBase, IsCalculated, SortColumn, SortAscending, 
                        PageSize, PageNum
                    );
            }

            if (profileFieldItemResults == null)
                profileFieldItemResults = new CEProfileFieldItem10s();

            profileFieldItems.SetValue(profileFieldItemResults);
            // NumItems is the count of the collection placed in this response, so on the filtered
            // path it reflects whatever paging the service client applied.
            profileFieldItems.NumItems = profileFieldItemResults.Count;

            serviceResult.Data = profileFieldItems;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }
        
        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldItemGetByPrimaryKey(int ProfileFieldID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CEProfileFieldItem10 profileFieldItem = CSCProfileFieldItem10.Instance().GetByPrimaryKey(ProfileFieldID, DeepLoad);
            
            // A missing item becomes a new empty CEProfileFieldItem10, so Data is not null after a
            // successful call.
            if (profileFieldItem == null)
                profileFieldItem = new CEProfileFieldItem10();

            serviceResult.Data = profileFieldItem;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldItemSave(CEProfileFieldItem10_JSON ProfileFieldItem, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // Check whether the new name exists in the database
            CEProfileFieldItem10s profileFieldItemsByUniqueness = CSCProfileFieldItem10.Instance().GetByForeignKey(0, ProfileFieldItem.Name, -1, -1, -1);
            // The query by Name, with type 0 and the three flags at -1, only supplies candidates;
            // uniqueness is decided by the exact comparison in the loop below.
            bool foundNameMatch = false;

            if (profileFieldItemsByUniqueness != null && profileFieldItemsByUniqueness.Any())
            {
                // Both the incoming name and each candidate's name pass through
                // CLibraryUtils.ForceString before an InvariantCultureIgnoreCase comparison.
                string newProfileFieldName = CLibraryUtils.ForceString(ProfileFieldItem.Name);

                foreach (CEProfileFieldItem10 profileFieldItem in profileFieldItemsByUniqueness)
                {
                    // Check whether current profile field has a matching name
                    if (profileFieldItem.ProfileFieldID != ProfileFieldItem.ProfileFieldID && newProfileFieldName.Equals(CLibraryUtils.ForceString(profileFieldItem.Name), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A candidate with the same ProfileFieldID is the item being saved and is
                        // skipped, so an item may keep its own name or change only its case.
                        // Example: if item 5 is named Height, saving item 7 as height sets this
                        // flag, while saving item 5 as HEIGHT does not.
                        foundNameMatch = true;

                        break;
                    }
                }
            }

            // The validation exception is thrown inside the try, so Save is skipped and the catch
            // below records the message in the result.
            if (foundNameMatch)
                throw new CRequestValidationEx("The specified name already exists. The profile field name must be unique.");

            // Save receives the JSON form with action text "save" and DeepSave; its return value
            // is sent back as Data.
            serviceResult.Data = CSCProfileFieldItem10.Instance().Save(CAppManager.AppSettings, ProfileFieldItem, "save", DeepSave);
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldItemDelete(List<int> ProfileFieldIDs)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // All items are loaded once so that each requested ID can be resolved to a full entity
            // before Delete is called.
            CEProfileFieldItem10s allProfileFieldItems = CSCProfileFieldItem10.Instance().GetAll();

            // Reconstruct a new CEProfileFieldItem10s based on ProfileFieldIDs from allProfileFieldItems
            CEProfileFieldItem10s profileFieldItems = new CEProfileFieldItem10s();

            // Ensure there is no duplicated profile field item ID in ProfileFieldIDs
            if (ProfileFieldIDs == null)
                ProfileFieldIDs = new List<int>();

            // A null list is replaced by an empty one first, because Distinct throws on a null
            // source.
            ProfileFieldIDs = ProfileFieldIDs.Distinct().ToList();

            // Reconstruct entity
            foreach (int profileFieldItemID in ProfileFieldIDs)
            {
                // Find current profile field item in allProfileFieldItems
                foreach (CEProfileFieldItem10 allProfileFieldItem in allProfileFieldItems)
                {
                    // IDs with no matching item are skipped silently, and the delete set follows
                    // the order of the requested IDs. Example: [4, 4, 9] with no item 9 becomes
                    // [4, 9] after Distinct and yields a set holding only item 4.
                    if (allProfileFieldItem.ProfileFieldID == profileFieldItemID)
                    {
                        profileFieldItems.Add(allProfileFieldItem);
                        break;
                    }
                }
            }

            try
            {
                // Delete is called even when the set is empty, for example when no requested ID
                // matched.
                CSCProfileFieldItem10.Instance().Delete(CAppManager.AppSettings, profileFieldItems);
            }
            catch (InvalidOperationException exception)
            {
                // An InvalidOperationException from Delete reaches the client as a
                // CRequestValidationEx carrying its message; other exceptions are rethrown
                // unchanged.
                throw new CRequestValidationEx(exception.Message, exception);
            }
            catch
            {
                throw;
            }

            // Data becomes true once Delete returns, regardless of how many of the requested IDs
            // were actually matched.
            serviceResult.Data = true;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    #endregion

    #region Profile Field Item Dependency
    /// <summary>
    /// Lists dependency rows for a field and two linked fields, passing every filter, the sort and
    /// the paging values straight to the service client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldItemDependencyGetByForeignKey
        (
            int ProfileFieldID, int LinkProfileFieldID_01, int LinkProfileFieldID_02, 
            enColProfileFieldItemDependency10 SortColumn, bool SortAscending, int PageSize, int PageNum
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CServiceDataEnumerable dependencies = new CServiceDataEnumerable();
            CEProfileFieldItemDependency10s dependencyResults = new CEProfileFieldItemDependency10s();

            dependencyResults = CSCProfileFieldItemDependency10.Instance().GetByForeignKey
                    (
                        ProfileFieldID, LinkProfileFieldID_01, LinkProfileFieldID_02, SortColumn, SortAscending, 
                        PageSize, PageNum
                    );

            // A null result becomes an empty collection, so the wrapper always holds a list.
            if (dependencyResults == null)
                dependencyResults = new CEProfileFieldItemDependency10s();

            dependencies.SetValue(dependencyResults);

            serviceResult.Data = dependencies;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }
    #endregion

    #region Profile Field Type

    /// <summary>
    /// Lists profile field types with no filters; only the sort column, direction and paging values
    /// are forwarded.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldTypeGetByForeignKey
        (
            enColProfileFieldType10 SortColumn, bool SortAscending, int PageSize, int PageNum
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CServiceDataEnumerable profileFieldTypes = new CServiceDataEnumerable();
            CEProfileFieldType10s profileFieldTypeResults = new CEProfileFieldType10s();

            profileFieldTypeResults =
                CSCProfileFieldType10.Instance().GetByForeignKey
                (
                    SortColumn, SortAscending,
                    PageSize, PageNum
                );

            if (profileFieldTypeResults == null)
                profileFieldTypeResults = new CEProfileFieldType10s();

            profileFieldTypes.SetValue(profileFieldTypeResults);

            serviceResult.Data = profileFieldTypes;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    #endregion

    #region Profile Group

    /// <summary>
    /// Lists profile groups filtered by product, name and product permission; the -1, -1 and 0
    /// passed after Name are fixed in every call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileGroupGetByForeignKey
        (
            int ProductID, string Name, int FilterProductPermissionID,
            enColProfileGroup10 SortColumn, bool SortAscending, int PageSize, int PageNum
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CServiceDataEnumerable profileGroups = new CServiceDataEnumerable();
            CEProfileGroup10s profileGroupResults = new CEProfileGroup10s();

            // SortColumn is compared as an int with CEProfileGroup10.SORT_BY_DISPLAY_ORDER, so a
            // display-order sort is requested through the enum parameter but carried out below
            // rather than by the query.
            bool sortByDisplayOrder = (int)SortColumn == CEProfileGroup10.SORT_BY_DISPLAY_ORDER;

            if (sortByDisplayOrder)
            {
                // On this path the query runs sorted by ProfileGroupID ascending with PageSize and
                // PageNum of 0, and its result goes to SetSortedEntityList together with the
                // caller's direction, PageNum, PageSize and a DisplayOrder key selector.
                CEProfileGroup10s unsortedProfileGroupResults
                    = CSCProfileGroup10.Instance().GetByForeignKey(ProductID, Name, -1, -1, 0, FilterProductPermissionID,
                        enColProfileGroup10.ProfileGroupID, true, 0, 0);

                profileGroupResults.SetSortedEntityList(unsortedProfileGroupResults, SortAscending, PageNum, PageSize, o => o.DisplayOrder);
            }
            else
            {
                // Any other sort column is handled by the service client, which receives the
                // caller's sort and paging values.
                profileGroupResults = CSCProfileGroup10.Instance().GetByForeignKey
                    (
                        ProductID, Name, -1, -1, 0, FilterProductPermissionID,
                        SortColumn, SortAscending, PageSize, PageNum
                    );
            }

            if (profileGroupResults == null)
                profileGroupResults = new CEProfileGroup10s();

            profileGroups.SetValue(profileGroupResults);
            serviceResult.Data = profileGroups;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileGroupGetByPrimaryKey(int ProfileGroupID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CEProfileGroup10 profileGroup = CSCProfileGroup10.Instance().GetByPrimaryKey(ProfileGroupID, DeepLoad);

            // A missing group becomes a new empty CEProfileGroup10.
            if (profileGroup == null)
                profileGroup = new CEProfileGroup10();

            serviceResult.Data = profileGroup;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileGroupSave(CEProfileGroup10_JSON ProfileGroup, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // Check whether the new name exists in the database
            CEProfileGroup10s profileGroupsByUniqueness = CSCProfileGroup10.Instance().GetByForeignKey(0, ProfileGroup.Name, -1, -1, 0, 0);
            // Uniqueness works as for profile field items: the Name query supplies candidates, and
            // the loop compares ForceString names with InvariantCultureIgnoreCase, skipping the
            // group with the same ProfileGroupID.
            bool foundNameMatch = false;

            if (profileGroupsByUniqueness != null && profileGroupsByUniqueness.Any())
            {
                string newProfileGroupName = CLibraryUtils.ForceString(ProfileGroup.Name);

                foreach (CEProfileGroup10 profileGroup in profileGroupsByUniqueness)
                {
                    // Check whether current profile group has a matching name
                    if (profileGroup.ProfileGroupID != ProfileGroup.ProfileGroupID && newProfileGroupName.Equals(CLibraryUtils.ForceString(profileGroup.Name), StringComparison.InvariantCultureIgnoreCase))
                    {
                        foundNameMatch = true;

                        break;
                    }
                }
            }

            // Throwing here skips Save, and the catch records the validation message in the
            // result.
            if (foundNameMatch)
                throw new CRequestValidationEx("The specified name already exists. The group name must be unique.");

            // Ordinary saves use the action text "save"; ProfileGroupSetDisplayOrder uses a
            // different text for its two saves.
            serviceResult.Data = CSCProfileGroup10.Instance().Save(CAppManager.AppSettings, ProfileGroup, "save", DeepSave);
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileGroupDelete(List<int> ProfileGroupIDs)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // The requested IDs are resolved against all groups in the same way as in
            // ProfileFieldItemDelete.
            CEProfileGroup10s allProfileGroups = CSCProfileGroup10.Instance().GetAll();

            // Reconstruct a new CEProfileGroup10s based on ProfileGroupIDs from allProfileGroups
            CEProfileGroup10s profileGroups = new CEProfileGroup10s();
            
            // Ensure there is no duplicated profile group ID in ProfileGroupIDs
            if (ProfileGroupIDs == null)
                ProfileGroupIDs = new List<int>();

            // The null check above keeps Distinct from throwing, and Distinct stops the same group
            // from being added twice.
            ProfileGroupIDs = ProfileGroupIDs.Distinct().ToList();

            // Reconstruct entity
            foreach (int profileGroupID in ProfileGroupIDs)
            {
                // Find current profile group in allProfileGroups
                foreach (CEProfileGroup10 allProfileGroup in allProfileGroups)
                {
                    // Unknown IDs are skipped without error; only groups found in allProfileGroups
                    // reach Delete.
                    if (allProfileGroup.ProfileGroupID == profileGroupID)
                    {
                        profileGroups.Add(allProfileGroup);
                        break;
                    }
                }
            }

            try
            {
                CSCProfileGroup10.Instance().Delete(CAppManager.AppSettings, profileGroups);
            }
            catch (InvalidOperationException exception)
            {
                // An InvalidOperationException becomes CRequestValidationEx; anything else is
                // rethrown unchanged.
                throw new CRequestValidationEx(exception.Message, exception);
            }
            catch
            {
                throw;
            }

            // True is returned whether or not any requested ID matched.
            serviceResult.Data = true;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    /// <summary>
    /// Sets the new sort order to a profile group by swapping the display order value
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileGroupSetDisplayOrder(CEProfileGroup10_JSON ProfileGroup, bool IsMoveUp)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // Nothing happens for a null group or a ProfileGroupID of 0, and Data keeps whatever
            // GetServiceResult put there.
            if (ProfileGroup != null && ProfileGroup.ProfileGroupID != 0)
            {
                // Candidate neighbours are fetched using IsMoveUp mapped to 1 or 0 and the group's
                // current DisplayOrder; the other arguments are fixed.
                CEProfileGroup10s swappingItems =
                    CSCProfileGroup10.Instance().GetByForeignKey
                        (
                            0, null, 1, IsMoveUp ? 1 : 0, ProfileGroup.DisplayOrder,
                            0
                        );

                if (swappingItems != null)
                {
                    // Candidates are ordered by DisplayOrder ascending, and the group itself and
                    // any group sharing its DisplayOrder are removed, so a tie is never chosen as
                    // the swap partner.
                    var orderedItems = swappingItems.OrderBy(o => o.DisplayOrder);

                    var filteredItems = orderedItems
                                        .Where(o2 => 
                                            o2.ProfileGroupID != ProfileGroup.ProfileGroupID 
                                                && o2.DisplayOrder != ProfileGroup.DisplayOrder
                                        );

                    CEProfileGroup10 swappedItem = null;

                    // Moving up takes the last, highest-ordered remaining candidate, and moving
                    // down takes the first, lowest-ordered one. Example: if the group is at 3 and
                    // moving up and the remaining candidates are at 1 and 2, the partner is the
                    // one at 2.
                    if (filteredItems.Any())
                        swappedItem = IsMoveUp ? filteredItems.Last() : filteredItems.First();

                    // When no partner is found, nothing is saved and Data is left as it was.
                    if (swappedItem != null)
                    {
                        // Swap order first...
                        int sourceDisplayOrder = ProfileGroup.DisplayOrder;

                        // The two values are exchanged in memory before either save, so in the
                        // example the group gets 2 and the partner gets 3. The group is saved
                        // first and that result becomes Data; the partner is then saved in a
                        // separate call, so if that call throws, the catch runs after the first
                        // save has completed.
                        ProfileGroup.DisplayOrder = swappedItem.DisplayOrder;
                        swappedItem.DisplayOrder = sourceDisplayOrder;

                        // ... Save profile group
                        serviceResult.Data =
                            CSCProfileGroup10.Instance().Save(CAppManager.AppSettings, ProfileGroup, "save - reorder profile group");

                        // ... Save swapped item
                        swappedItem =
                            CSCProfileGroup10.Instance().Save(CAppManager.AppSettings, swappedItem, "save - reorder profile group");
                    }
                }
            }
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    #endregion

    #region Profile Group Field

    /// <summary>
    /// Lists the fields of profile groups, filtered by group, field and the field's active flag.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileGroupFieldGetByForeignKey
        (
            int ProfileGroupID, int ProfileFieldID, int IsProfileFieldActive,
            enColProfileGroupField10 SortColumn, bool SortAscending, int PageSize, int PageNum
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CServiceDataEnumerable profileGroupFields = new CServiceDataEnumerable();
            CEProfileGroupField10s profileGroupFieldResults = new CEProfileGroupField10s();
            
            // The display-order sentinel is CEProfileGroup10.SORT_BY_DISPLAY_ORDER, compared as an
            // int with this enColProfileGroupField10 value.
            bool sortByDisplayOrder = (int)SortColumn == CEProfileGroup10.SORT_BY_DISPLAY_ORDER;

            if (sortByDisplayOrder)
            {
                // On this path the query takes only the three filters, and SetSortedEntityList
                // applies direction, paging and the DisplayOrder key in one call; otherwise the
                // service client does the sorting and paging.
                CEProfileGroupField10s unsortedProfileGroupFieldResults 
                    = CSCProfileGroupField10.Instance().GetByForeignKey(ProfileGroupID, ProfileFieldID, IsProfileFieldActive);

                profileGroupFieldResults.SetSortedEntityList(unsortedProfileGroupFieldResults, SortAscending, PageNum, PageSize, o => o.DisplayOrder);
            }
            else
            {
                profileGroupFieldResults =
                    CSCProfileGroupField10.Instance().GetByForeignKey
                    (
                        ProfileGroupID, ProfileFieldID, IsProfileFieldActive,
                        SortColumn, SortAscending, 
                        PageSize, PageNum
                    );
            }
            
            if (profileGroupFieldResults == null)
                profileGroupFieldResults = new CEProfileGroupField10s();

            profileGroupFields.SetValue(profileGroupFieldResults);

            serviceResult.Data = profileGroupFields;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileGroupFieldGetByPrimaryKey(int ProfileGroupID, int ProfileFieldID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // The row is identified by the pair ProfileGroupID and ProfileFieldID, and a missing
            // row becomes a new empty entity.
            CEProfileGroupField10 profileGroupField = CSCProfileGroupField10.Instance().GetByPrimaryKey(ProfileGroupID, ProfileFieldID, DeepLoad);

            if (profileGroupField == null)
                profileGroupField = new CEProfileGroupField10();

            serviceResult.Data = profileGroupField;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    #endregion

    #region Profile Field Country Result

    /// <summary>
    /// Lists per-country field results; the country, field and foreign-item filters, the
    /// user-permission filter values, the sort and the paging are forwarded unchanged to the
    /// service client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldCountryResultGetByForeignKey
        (
            int CountryID, int ProfileFieldID, int ForeignItemID,
            int IsFilterUserPermission, int PermissionID, int FilterUserID, 
            enColProfileFieldCountryResult10 SortColumn, bool SortAscending, int PageSize, int PageNum
        )
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            CServiceDataEnumerable profileFieldCountryResults = new CServiceDataEnumerable();
            CEProfileFieldCountryResult10s profileFieldCountryResultResults = new CEProfileFieldCountryResult10s();

            profileFieldCountryResultResults =
                CSCProfileFieldCountryResult10.Instance().GetByForeignKey
                    (
                        CountryID, ProfileFieldID, ForeignItemID, 
                        IsFilterUserPermission, PermissionID, FilterUserID,
                        SortColumn, SortAscending, 
                        PageSize, PageNum
                    );

            if (profileFieldCountryResultResults == null)
                profileFieldCountryResultResults = new CEProfileFieldCountryResult10s();

            profileFieldCountryResults.SetValue(profileFieldCountryResultResults);

            serviceResult.Data = profileFieldCountryResults;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldCountryResultGetByPrimaryKey(int CountryID, int ProfileFieldID, int ForeignItemID, bool DeepLoad)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // The key has three parts, CountryID, ProfileFieldID and ForeignItemID, all of which
            // must be supplied.
            CEProfileFieldCountryResult10 profileFieldCountryResult = CSCProfileFieldCountryResult10.Instance().GetByPrimaryKey(CountryID, ProfileFieldID, ForeignItemID, DeepLoad);

            if (profileFieldCountryResult == null)
                profileFieldCountryResult = new CEProfileFieldCountryResult10();

            serviceResult.Data = profileFieldCountryResult;
        }
        catch (Exception exception)
        {
            ConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileFieldCountryResultSave(CEProfileFieldCountryResult10 ProfileFieldCountryResult, bool DeepSave)
    {
        CServiceResult serviceResult = GetServiceResult();

        if (IsServiceResultError(serviceResult))
            return serviceResult;

        try
        {
            // This save takes the entity type CEProfileFieldCountryResult10 directly instead of a
            // _JSON form, and passes it on with the action text "save" and DeepSave.
            serviceResult.Data = CSCProfileFieldCountryResult10.Instance().Save(CAppManager.AppSettings, ProfileFieldCountryResult, "save", DeepSave);
        }
        catch (Exception exception)
        {
            // Failures are reported through profileConfigureExceptionResult, as in
            // ProfileUserScenarioSave.
            profileConfigureExceptionResult(exception, serviceResult);
        }

        return serviceResult;
    }

    #endregion
}
