/*
 * Serves profile-category data to script callers: one method flattens, per requested country, the
 * values of every field linked to a category into keyed entries, and the rest list, fetch, save
 * and delete categories through the profile-category service client. Each method first gets a
 * result object from GetServiceResult and returns it untouched when IsServiceResultError flags it.
 * Otherwise the work runs inside a try whose catch passes any exception to
 * ConfigureExceptionResult, so failures come back inside the result instead of escaping the web
 * method. ProfileCategoryGetDataForCategory reads the category's field links and resolves each to
 * a field. Then, for each country, it takes the first price, market, reimbursement, regulation and
 * submission-info record and maps each field ID to a value, display name and type tag, alongside a
 * lookup array giving the entry keys in field order with the country key last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using Welravia.Web.Utils;
using Welravia.Library.Utils;

public partial class ws10 : CBaseWebService
{
    #region Profile Category Operations
    /// <summary>
    /// For a non-zero CategoryID, returns a dictionary with "List" (one dictionary per entry of
    /// CountryIDs) and "Property_Lookup" (the key names in field order). Each value in an entry is
    /// an object whose fv holds the value, n the display name and t a type tag such as "number",
    /// "percentage", "date", "boolean", "string" or "identifier".
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategoryGetDataForCategory(int[] CountryIDs, int CategoryID)
    {
        CServiceResult oSR = GetServiceResult();
        if (IsServiceResultError(oSR))
        {
            return oSR;
        }

        try
        {
            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            // A CategoryID of 0 returns at once with an empty CServiceDataEnumerable as Data, a
            // different shape from the dictionary built below, so callers must handle both shapes.
            if (CategoryID == 0)
            {
                oSR.Data = oData;
                return oSR;
            }

            Project10.Business.Entities.CEProfileCategory10 oProfileCategory = new Project10.Business.Entities.CEProfileCategory10();
            oProfileCategory = Project10.Service.Client.CSCProfileCategory10.Instance().GetByPrimaryKey(CategoryID);

            if (oProfileCategory == null)
            {
                oProfileCategory = new Project10.Business.Entities.CEProfileCategory10();
            }

            // Only these links decide which fields are reported; each link costs one more
            // primary-key lookup in the loop below, and the field list keeps the order the links
            // come back in, which becomes the order of keys in the lookup array.
            Project10.Business.Entities.CEProfileCategoryField10s ProfileCategoryFields = Project10.Service.Client.CSCProfileCategoryField10.Instance().GetByForeignKey(CategoryID, 0);
            Project10.Business.Entities.CEProfileField10s ProfileFields = new Project10.Business.Entities.CEProfileField10s();
            foreach (Project10.Business.Entities.CEProfileCategoryField10 oProfileCategoryField in ProfileCategoryFields)
            {
                ProfileFields.Add(Project10.Service.Client.CSCProfileField10.Instance().GetByPrimaryKey(oProfileCategoryField.ProfileFieldID));
            }
            List<object> oList = new List<object>();
            Dictionary<string, object> oPropertyCollection;
            Project10.Business.Entities.CEProfilePrice10s oProfilePrices;
            Project10.Business.Entities.CEProfileMarket10s oProfileMarkets;
            Project10.Business.Entities.CEProfileStatus10s oProfileStatuses;
            Project10.Business.Entities.CEProfileReimbursement10s oProfileReimbursements;
            Project10.Business.Entities.CEProfileRegulation10s oProfileRegulations;
            Project10.Business.Entities.CEProfileSubmissionInfo10s oProfileSubmissionInfos;

            Project10.Business.Entities.CEProfilePrice10 oProfilePrice;
            Project10.Business.Entities.CEProfileMarket10 oProfileMarket;
            Project10.Business.Entities.CEProfileReimbursement10 oProfileReimbursement;
            Project10.Business.Entities.CEProfileRegulation10 oProfileRegulation;
            Project10.Business.Entities.CEProfileSubmissionInfo10 oProfileSubmissionInfo;

            int iPropertyCounter;
            string strLookupName, strDisplayName;
            object oValue;

            // One slot per field plus a final slot for the country key; with three linked fields
            // the array has length 4, indices 0 to 2 get the field lookup names and index 3 holds
            // the country key.
            string[] strPropertyLookupCollection = new string[((List<Project10.Business.Entities.CEProfileField10>)ProfileFields).Count + 1];
            // Calling ToString on an enum member gives its member name, so the key here is the
            // text "CountryID", used both as the dictionary key and as the country entry's n
            // value.
            string strLocalCurrencyLookupKey = Project10.Business.Entities.enColCountry10.CountryID.ToString();
            strPropertyLookupCollection[((List<Project10.Business.Entities.CEProfileField10>)ProfileFields).Count] = strLocalCurrencyLookupKey;

            // A null CountryIDs makes this foreach throw, which the catch turns into an error
            // result; an empty array gives an empty "List" and a lookup array whose field slots
            // are still null, since only the loop below fills them.
            foreach (int iCountryID in CountryIDs)
            {
                // A fresh dictionary per country keeps each "List" entry independent; repeated
                // country IDs produce repeated entries.
                oPropertyCollection = new Dictionary<string, object>();
                // Six service calls per country, each with the same trailing arguments and
                // AuthUserID, so the work grows with the length of CountryIDs.
                oProfilePrices = Project10.Service.Client.CSCProfilePrice10.Instance().GetByForeignKey(iCountryID, -1, 2, AuthUserID);
                oProfileMarkets = Project10.Service.Client.CSCProfileMarket10.Instance().GetByForeignKey(iCountryID, -1, 2, AuthUserID);
                oProfileStatuses = Project10.Service.Client.CSCProfileStatus10.Instance().GetByForeignKey(iCountryID, -1, 2, AuthUserID);
                oProfileReimbursements = Project10.Service.Client.CSCProfileReimbursement10.Instance().GetByForeignKey(iCountryID, -1, 2, AuthUserID);
                oProfileRegulations = Project10.Service.Client.CSCProfileRegulation10.Instance().GetByForeignKey(iCountryID, -1, 2, AuthUserID);
                oProfileSubmissionInfos = Project10.Service.Client.CSCProfileSubmissionInfo10.Instance().GetByForeignKey(iCountryID, -1, 2, AuthUserID);

                // Only the first record of each list is read; an empty list falls back to a new
                // blank entity so the property reads in the switch get default values instead of
                // failing on a null.
                oProfilePrice = oProfilePrices.Count > 0 ? oProfilePrices[0] : new Project10.Business.Entities.CEProfilePrice10();
                oProfileMarket = oProfileMarkets.Count > 0 ? oProfileMarkets[0] : new Project10.Business.Entities.CEProfileMarket10();
                Project10.Business.Entities.CEProfileStatus10 oProfileStatus = oProfileStatuses.Count > 0 ? oProfileStatuses[0] : new Project10.Business.Entities.CEProfileStatus10();
                oProfileReimbursement = oProfileReimbursements.Count > 0 ? oProfileReimbursements[0] : new Project10.Business.Entities.CEProfileReimbursement10();
                oProfileRegulation = oProfileRegulations.Count > 0 ? oProfileRegulations[0] : new Project10.Business.Entities.CEProfileRegulation10();
                oProfileSubmissionInfo = oProfileSubmissionInfos.Count > 0 ? oProfileSubmissionInfos[0] : new Project10.Business.Entities.CEProfileSubmissionInfo10();

                // The counter indexes strPropertyLookupCollection and restarts for every country;
                // since lookup names depend only on the field ID, each pass writes the same names
                // into the same slots.
                iPropertyCounter = 0;
                // The country entry goes in first, with fv carrying the country ID and t set to
                // "identifier".
                oPropertyCollection.Add(strLocalCurrencyLookupKey, new { fv = iCountryID, n = strLocalCurrencyLookupKey, t = "identifier" });

                foreach (Project10.Business.Entities.CEProfileField10 oProfileField in ProfileFields)
                {
                    // strLookupName stays empty when the switch has no case for the field ID; that
                    // field then adds nothing to the dictionary but still takes its slot in the
                    // lookup array, keeping later slots aligned with the field order.
                    strLookupName = "";
                    strDisplayName = oProfileField.DisplayName;
                    oValue = null;

                    // Dictionary.Add throws on an existing key, so a field linked twice to the
                    // category ends the whole call in an error result through the catch.
                    switch (oProfileField.ProfileFieldID)
                    {
                        #region Price
                        // Cases 1 to 19 and 37 read from the country's price record; case 37 sits
                        // here with the other price fields although its number is out of sequence,
                        // which a switch allows.
                        case 1:
                            strLookupName = "LocalCurrency";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.LocalCurrency, n = strDisplayName, t = "string" });
                            break;

                        case 2:
                            strLookupName = "ExRate";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.ExRate, n = strDisplayName, t = "number" });
                            break;

                        case 3:
                            strLookupName = "DailyPTW01";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.DailyPTW01, n = strDisplayName, t = "number" });
                            break;

                        case 4:
                            strLookupName = "ApprovedPrice01";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.ApprovedPrice01, n = strDisplayName, t = "number" });
                            break;

                        case 5:
                            strLookupName = "DailyPTW02";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.DailyPTW02, n = strDisplayName, t = "number" });
                            break;

                        case 6:
                            strLookupName = "RelativePrice_01";
                            // Computed only when both values exist; the first is divided by the
                            // second and then scaled by 100, so DailyPTW01 = 30 and DailyPTW02 =
                            // 15 give 30 / 15 * 100 = 200.
                            if (oProfilePrice.DailyPTW01.HasValue && oProfilePrice.DailyPTW02.HasValue)
                            {
                                oValue = oProfilePrice.DailyPTW01 / oProfilePrice.DailyPTW02 * 100;
                            }
                            // When either input is missing, fv stays null but the key is still
                            // added, so every country's entry carries the same keys.
                            oPropertyCollection.Add(strLookupName, new { fv = oValue, n = strDisplayName, t = "percentage" });
                            break;

                        case 7:
                            strLookupName = "DailyPTW03";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.DailyPTW03, n = strDisplayName, t = "number" });
                            break;

                        case 8:
                            strLookupName = "RelativePrice_02";
                            // Same ratio as case 6 with DailyPTW03 as divisor; for example 30 and
                            // 60 give 30 / 60 * 100 = 50.
                            if (oProfilePrice.DailyPTW01.HasValue && oProfilePrice.DailyPTW03.HasValue)
                            {
                                oValue = oProfilePrice.DailyPTW01 / oProfilePrice.DailyPTW03 * 100;
                            }
                            oPropertyCollection.Add(strLookupName, new { fv = oValue, n = strDisplayName, t = "percentage" });
                            break;

                        case 9:
                            strLookupName = "DailyPTW04";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.DailyPTW04, n = strDisplayName, t = "number" });
                            break;

                        case 10:
                            strLookupName = "RelativePrice_03";
                            // Same ratio with DailyPTW04 as divisor; a missing DailyPTW01 leaves
                            // all three relative prices null.
                            if (oProfilePrice.DailyPTW01.HasValue && oProfilePrice.DailyPTW04.HasValue)
                            {
                                oValue = oProfilePrice.DailyPTW01 / oProfilePrice.DailyPTW04 * 100;
                            }
                            oPropertyCollection.Add(strLookupName, new { fv = oValue, n = strDisplayName, t = "percentage" });
                            break;

                        case 11:
                            strLookupName = "GovernmentDiscount";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.GovernmentDiscount, n = strDisplayName, t = "percentage" });
                            break;

                        case 12:
                            strLookupName = "NetPrice";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.NetPrice, n = strDisplayName, t = "number" });
                            break;

                        case 13:
                            strLookupName = "ApprovedPrice02";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.ApprovedPrice02, n = strDisplayName, t = "number" });
                            break;

                        case 14:
                            strLookupName = "ApprovedPrice03";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.ApprovedPrice03, n = strDisplayName, t = "number" });
                            break;

                        case 15:
                            strLookupName = "ApprovedPrice04";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.ApprovedPrice04, n = strDisplayName, t = "number" });
                            break;

                        case 16:
                            strLookupName = "PackSize";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.PackSize, n = strDisplayName, t = "number" });
                            break;

                        case 17:
                            strLookupName = "PricePerPack";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.PricePerPack, n = strDisplayName, t = "number" });
                            break;

                        case 18:
                            strLookupName = "Reimbursed";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.Reimbursed, n = strDisplayName, t = "boolean"});
                            break;

                        case 19:
                            strLookupName = "PatientCoPay";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.PatientCoPay, n = strDisplayName, t = "percentage" });
                            break;

                        case 37:
                            strLookupName = "OtherComparatorName";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfilePrice.OtherComparatorName, n = strDisplayName, t = "string"});
                            break;
                        #endregion

                        #region Regulation
                        // The regulation record supplies only field 20.
                        case 20:
                            strLookupName = "RegulatoryIndication";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileRegulation.RegulatoryIndication, n = strDisplayName, t = "string" });
                            break;
                        #endregion

                        #region Market
                        // Cases 21 to 28 read the market record; the three date fields are passed
                        // through as they are, tagged "date".
                        case 21:
                            strLookupName = "MarketAuthorization";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.MarketAuthorization, n = strDisplayName, t = "boolean"});
                            break;

                        case 22:
                            strLookupName = "SubmissionDate";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.SubmissionDate, n = strDisplayName, t = "date" });
                            break;
                        case 23:
                            strLookupName = "LaunchDate";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.LaunchDate, n = strDisplayName, t = "date" });
                            break;

                        case 24:
                            strLookupName = "ReimbursementDate";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.ReimbursementDate, n = strDisplayName, t = "date" });
                            break;

                        case 25:
                            strLookupName = "MABoardMeetings";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.MABoardMeetings, n = strDisplayName, t = "string" });
                            break;

                        case 26:
                            strLookupName = "Launch1";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.Launch1, n = strDisplayName, t = "boolean"});
                            break;

                        case 27:
                            strLookupName = "Launch2";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.Launch2, n = strDisplayName, t = "boolean"});
                            break;

                        case 28:
                            strLookupName = "FlaginSlideDeck";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileMarket.FlaginSlideDeck, n = strDisplayName, t = "string" });
                            break;
                        #endregion

                        #region Submission Info
                        // Cases 29 to 33 read the submission-info record; field 31 is tagged as a
                        // date while the others are strings.
                        case 29:
                            strLookupName = "Status";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileSubmissionInfo.Status, n = strDisplayName, t = "string" });
                            break;
                        case 30:
                            strLookupName = "AuthorityResponse";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileSubmissionInfo.AuthorityResponse, n = strDisplayName, t = "string" });
                            break;
                        case 31:
                            strLookupName = "AdditionalSubmission";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileSubmissionInfo.AdditionalSubmission, n = strDisplayName, t = "date" });
                            break;
                        case 32:
                            strLookupName = "CommentChanges";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileSubmissionInfo.CommentChanges, n = strDisplayName, t = "string" });
                            break;
                        case 33:
                            strLookupName = "Findings";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileSubmissionInfo.Findings, n = strDisplayName, t = "string" });
                            break;
                        #endregion

                        #region Reimbursement
                        // Cases 34 to 36 read the reimbursement record, one string and two
                        // booleans.
                        case 34:
                            strLookupName = "Reimbursement";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileReimbursement.Reimbursement, n = strDisplayName, t = "string" });
                            break;
                        case 35:
                            strLookupName = "IsFormularyListed";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileReimbursement.IsFormularyListed, n = strDisplayName, t = "boolean"});
                            break;
                        case 36:
                            strLookupName = "HasCoverage";
                            oPropertyCollection.Add(strLookupName, new { fv = oProfileReimbursement.HasCoverage, n = strDisplayName, t = "boolean" });
                            break;
                        #endregion
                    }

                    // Written after the switch so every field, handled or not, fills exactly one
                    // slot; slot i names the key of the i-th field.
                    strPropertyLookupCollection[iPropertyCounter] = strLookupName;
                    iPropertyCounter++;
                }
                // Entries follow the order of CountryIDs.
                oList.Add(oPropertyCollection);
            }
            {
                // Data is set only after every country is processed, so a failure part way through
                // leaves no partial list from this method in the result.
                Dictionary<string, object> oReturnCollection = new Dictionary<string, object>();
                oReturnCollection.Add("List", oList);
                oReturnCollection.Add("Property_Lookup", strPropertyLookupCollection);
                oSR.Data = oReturnCollection;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oSR, false, false);
        }

        return oSR;
    }

    /// <summary>
    /// When sorting by DisplayOrder, the service is called with page size and number both 0 and the
    /// sort and paging are then done here by CUtils.SetSortedEntityList on the DisplayOrder
    /// property; any other column is sorted and paged by the service call itself.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategoryGetByForeignKey(string Name, Project10.Business.Entities.enColProfileCategory10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult oSR = GetServiceResult();
        if (IsServiceResultError(oSR))
        {
            return oSR;
        }

        try
        {
            CServiceDataEnumerable oData = new CServiceDataEnumerable();
            Project10.Business.Entities.CEProfileCategory10s oProfileCategorys = new Project10.Business.Entities.CEProfileCategory10s();

            bool bSortingByDisplayOrderNotSupportedYet = (SortColumn == Project10.Business.Entities.enColProfileCategory10.DisplayOrder);
            if (bSortingByDisplayOrderNotSupportedYet)
            {
                Project10.Business.Entities.CEProfileCategory10s unsortedList = Project10.Service.Client.CSCProfileCategory10.Instance()
                    .GetByForeignKey(Name, -1, -1, 0, Project10.Business.Entities.enColProfileCategory10.DisplayOrder, true, 0, 0);
                // SetSortedEntityList takes the fetched list, the direction and the paging values,
                // and writes its output through oEntityList, which starts as a reference to the
                // oProfileCategorys collection returned below.
                WebApplication.IEntityList oEntityList = oProfileCategorys;
                CUtils.SetSortedEntityList<Project10.Business.Entities.CEProfileCategory10>(
                    CUtils.GetProperty<Project10.Business.Entities.CEProfileCategory10>(o => o.DisplayOrder),
                    unsortedList, SortAscending, PageNum, PageSize, ref oEntityList);
            }
            else
            {
                oProfileCategorys = Project10.Service.Client.CSCProfileCategory10.Instance().GetByForeignKey(Name, -1, -1, 0, SortColumn, SortAscending, PageSize, PageNum);
            }

            // A null from the service becomes an empty collection so the enumerable wrapper
            // receives a list on every path.
            if (oProfileCategorys == null)
            {
                oProfileCategorys = new Project10.Business.Entities.CEProfileCategory10s();
            }

            oData.SetValue(oProfileCategorys);
            oSR.Data = oData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oSR, false, false);
        }

        return oSR;
    }

    /// <summary>
    /// A missing category comes back as a blank new entity rather than null, so callers test its
    /// fields, not for null; DeepLoad is passed straight to the service.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategoryGetByPrimaryKey(int ProfileCategoryID, bool DeepLoad)
    {
        CServiceResult oSR = GetServiceResult();
        if (IsServiceResultError(oSR))
        {
            return oSR;
        }

        try
        {
            Project10.Business.Entities.CEProfileCategory10 oProfileCategory = Project10.Service.Client.CSCProfileCategory10.Instance().GetByPrimaryKey(ProfileCategoryID, DeepLoad);
            if (oProfileCategory == null)
            {
                oProfileCategory = new Project10.Business.Entities.CEProfileCategory10();
            }

            oSR.Data = oProfileCategory;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oSR, false, false);
        }

        return oSR;
    }

    /// <summary>
    /// Rejects a name already held by a different category: saving "Pricing" with ID 5 fails if the
    /// lookup returns ID 3 named "PRICING", but passes if the only match is ID 5 itself. The
    /// case-insensitive comparison only sees categories that the name lookup returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategorySave(Project10.Business.Entities.CEProfileCategory10_JSON ProfileCategory, bool DeepSave)
    {
        CServiceResult oSR = GetServiceResult();
        if (IsServiceResultError(oSR))
        {
            return oSR;
        }


        try
        {
            //Ensure that name is case insensitively unique
            var existingCategoriesBasedOnName = Project10.Service.Client.CSCProfileCategory10.Instance().GetByForeignKey(ProfileCategory.Name, -1, -1, 0);
            // No match, null or empty, skips the check and goes straight to the save.
            if (existingCategoriesBasedOnName != null && existingCategoriesBasedOnName.Any())
            {
                // ForceString is applied to both sides so the two names are compared after the
                // same conversion.
                String candidate = CLibraryUtils.ForceString(ProfileCategory.Name);
                foreach (var cat in existingCategoriesBasedOnName)
                {
                    if (cat.ProfileCategoryID != ProfileCategory.ProfileCategoryID 
                        && candidate.Equals(CLibraryUtils.ForceString(cat.Name), System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        //category name is already used and it's not the category we are currently saving
                        throw new CRequestValidationEx("The specified name already exists. The category name must be unique.");
                    }
                }
            }

            // The JSON form is cast to the entity type before saving, and whatever Save returns
            // becomes Data.
            oSR.Data = Project10.Service.Client.CSCProfileCategory10.Instance().Save(CAppManager.AppSettings, (Project10.Business.Entities.CEProfileCategory10)ProfileCategory, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oSR, false, false);
        }

        return oSR;
    }


    /// <summary>
    /// Deletes the categories with the given IDs in one Delete call; IDs with no matching category
    /// are skipped without error, and a null list ends in a Delete call with an empty collection.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProfileCategoryDelete(List<int> ProfileCategoryIDs)
    {
        CServiceResult oSR = GetServiceResult();
        if (IsServiceResultError(oSR))
        {
            return oSR;
        }

        try
        {
            // All categories are loaded once and matched in memory, so the cost grows with the
            // total number of categories times the number of requested IDs.
            Project10.Business.Entities.CEProfileCategory10s oAllProfileCategory = Project10.Service.Client.CSCProfileCategory10.Instance().GetAll();
            Project10.Business.Entities.CEProfileCategory10s oProfileCategory = new Project10.Business.Entities.CEProfileCategory10s();

            if (ProfileCategoryIDs == null)
            {
                ProfileCategoryIDs = new List<int>();
            }
            // Duplicates are dropped so no category enters the delete collection twice; [4, 4, 9]
            // becomes [4, 9].
            ProfileCategoryIDs = ProfileCategoryIDs.Distinct().ToList();

            foreach (int id in ProfileCategoryIDs)
            {
                // The inner break stops at the first category with the ID, so the delete
                // collection follows the order of the requested IDs.
                foreach (Project10.Business.Entities.CEProfileCategory10 oItem in oAllProfileCategory)
                {
                    if (oItem.ProfileCategoryID == id)
                    {
                        oProfileCategory.Add(oItem);
                        break;
                    }
                }
            }

            try
            {
                Project10.Service.Client.CSCProfileCategory10.Instance().Delete(CAppManager.AppSettings, oProfileCategory);
            }
            catch (InvalidOperationException ioex)
            {
                // An InvalidOperationException from the delete is re-raised as a request
                // validation error with the same message and the original as inner exception,
                // before the outer catch builds the result.
                throw new CRequestValidationEx(ioex.Message, ioex);
            }
            catch (Exception)
            {
                // Any other exception is rethrown unchanged, keeping its stack trace, for the
                // outer catch.
                throw;
            }

            // Data becomes true only when Delete returned without throwing.
            oSR.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, oSR, false, false);
        }

        return oSR;
    }
    #endregion Profile Category Operations
}
