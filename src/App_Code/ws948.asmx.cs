using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using Welravia.Library;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Service.Client;
using Base.Service.Client.Generated;
using Project948.Business.Entities;
using Project948.Business.Entities.Generated;
using Project948.Service.Client;
using Project948.Service.Client.Generated;
using Common.Base;
using Common.Base.Integration;
using CalculationEngine;
using Welravia.Library.Reflection;
using Welravia.Library.ExtensionMethods;
using System.Web.UI;
using WebApplication;

/// <summary>
/// Summary description for ws948
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class ws948 : CBaseWebService
{
    public CProjectHandler948 ProjectHandler { get { return (CProjectHandler948)CAppManager.ProjectHandler; } }

    public ws948() { }

    #region User Detail Methods

    #region User Methods

    /// <summary>
    /// Retrieves user (login) based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="IsDeleted"><b>{DataType(enColUser.IsDeleted)= Base.Business.Entities.enColUser}</b> - Search value for column IsDeleted.</param>
    /// <param name="Username"><b>{DataType(enColUser.Username)=WebApplication.enCEDataType.Text}</b> - Search value for column Username.</param>
    /// <param name="Email"><b>{DataType(enColUser.Email)=WebApplication.enCEDataType.Text}</b> - Search value for column Email.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColUser)= Base.Business.Entities.enColUser}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserGetByForeignKey(int IsDeleted, string Username, string Email, enColUser SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEUsers userEntity = new CEUsers();

            if (SortColumn == enColUser.LoginNum)
            {
                CEUsers tmpEntity = CSCUser.Instance().GetByForeignKey(IsDeleted, Username, Email, -1, 0);

                IEntityList listEntity = userEntity;
                CUtils.SetSortedEntityList<CEUser>(CUtils.GetProperty<CEUser>(o => (object)o.LoginNum), tmpEntity, SortAscending, PageNum, PageSize, ref listEntity);
            }
            else
            {
                userEntity = CSCUser.Instance().GetByForeignKey(IsDeleted, Username, Email, -1, SortColumn, SortAscending, PageSize, PageNum);
            }

            //Create new instance if returned null
            if (userEntity == null)
                userEntity = new CEUsers();

            data.SetValue(userEntity);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Category Methods

    /// <summary>
    /// Retrieves the Category based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="Name"><b>{DataType(enColCategory948.Name)=WebApplication.enCEDataType.Text}</b> - Search value for column Name.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColCategory948)=Project948.Business.Entities.enColCategory948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CategoryGetByForeignKey(string Name, enColCategory948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CECategory948s ent = new CECategory948s();
            ent = CSCCategory948.Instance().GetByForeignKey(Name, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CECategory948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Category by primary key.
    /// </summary>
    /// <param name="CategoryID"><b>{DataType(CECategory948.CategoryID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CategoryGetByPrimaryKey(int CategoryID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CECategory948 ent = CSCCategory948.Instance().GetByPrimaryKey((int)CategoryID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CECategory948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Category.
    /// </summary>
    /// <param name="Category">The <b>{DataType(CECategory948_JSON)=Project948.Business.Entities.CECategory948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CategorySave(Project948.Business.Entities.CECategory948_JSON Category, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CECategory948s existingItems = CSCCategory948.Instance().GetByForeignKey(Category.Name);
            if (existingItems == null) existingItems = new CECategory948s();

            if (existingItems.Count > 0 && existingItems.First().CategoryID != Category.CategoryID)
                throw new CRequestValidationEx("The specified name already exists. The category name must be unique.");

            CECategory948 retItem = CSCCategory948.Instance().Save(CAppManager.AppSettings, Category, "save", DeepSave);
            ret.Data = retItem;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Category matching the specified values.
    /// </summary>
    /// <param name="CategoryIDs"><b>{DataType(CECategory948.CategoryID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the categories to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CategoryDelete(List<int> CategoryIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CECategory948s entAll = CSCCategory948.Instance().GetAll();
            CECategory948s ent = new CECategory948s();

            //If null, set to empty list
            if (CategoryIDs == null)
                CategoryIDs = new List<int>();

            //Remove duplicate IDs
            CategoryIDs = CategoryIDs.Distinct().ToList();

            //Loops through the full list of CECategories and looks for a data match for the category id specified in the CategoryIDs list
            foreach (int id in CategoryIDs)
            {
                foreach (CECategory948 item in entAll)
                {
                    if (item.CategoryID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCCategory948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Country Methods

    /// <summary>
    /// Retrieves the Country based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="IsFilterUserPermission">Flag indicating whether to filter by user permission.</param>
    /// <param name="PermissionID">Permission to filter by.</param>
    /// <param name="FilterUserID">User to filter by.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColCountry948)=Project948.Business.Entities.enColCountry948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByForeignKey(int IsFilterUserPermission, int PermissionID, int FilterUserID, enColCountry948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CECountry948s ent = new CECountry948s();

            ent = CSCCountry948.Instance().GetByForeignKey(IsFilterUserPermission, PermissionID, FilterUserID, -1, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CECountry948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Country by primary key.
    /// </summary>
    /// <param name="CountryID"><b>{DataType(CECountry948.CountryID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByPrimaryKey(int CountryID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CECountry948 ent = CSCCountry948.Instance().GetByPrimaryKey((int)CountryID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CECountry948();

            configureCountryItem(ent);

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Country.
    /// </summary>
    /// <param name="Country">The <b>{DataType(CECountry948_JSON)=Project948.Business.Entities.CECountry948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountrySave(Project948.Business.Entities.CECountry948_JSON Country, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CECountry948 retItem = CSCCountry948.Instance().Save(CAppManager.AppSettings, Country, "save", DeepSave);

            string tmpFilePathExisting = Welravia.Library.Utils.CLibraryUtils.ForceString(retItem.LogoFilePath);
            GetCountryLogoDirectoryPath(true);
            string logoFileNameNew = GetCountryLogoFilePath(retItem);

            if (tmpFilePathExisting == "")
            {
                //Remove file if defined and remove in content db
                CUtils.DeleteFile(logoFileNameNew);
                retItem.LogoFileExtension = "";
                retItem = CSCCountry948.Instance().Save(CAppManager.AppSettings, retItem, "updated - logo");
            }
            else if (!tmpFilePathExisting.Equals(logoFileNameNew, StringComparison.InvariantCultureIgnoreCase))
            {
                //Only adjust file if it was not previously specified
                tmpFilePathExisting = string.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, Path.GetFileName(tmpFilePathExisting));
                if (File.Exists(tmpFilePathExisting))
                {
                    CUtils.DeleteFile(logoFileNameNew);
                    logoFileNameNew = GetCountryLogoFilePath(retItem, Path.GetExtension(tmpFilePathExisting));
                    File.Copy(tmpFilePathExisting, logoFileNameNew, true);
                    CUtils.DeleteFile(tmpFilePathExisting);

                    //Update record with logo file extension of the original uploaded
                    retItem.LogoFileExtension = Path.GetExtension(tmpFilePathExisting);
                    retItem = CSCCountry948.Instance().Save(CAppManager.AppSettings, retItem, "updated - logo");
                }
            }

            ret.Data = retItem;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Country matching the specified values.
    /// </summary>
    /// <param name="CountryIDs"><b>{DataType(CECountry948.CountryID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the countries to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryDelete(List<int> CountryIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CECountry948s entAll = CSCCountry948.Instance().GetAll();
            CECountry948s ent = new CECountry948s();

            //If null, set to empty list
            if (CountryIDs == null)
                CountryIDs = new List<int>();

            //Remove duplicate IDs
            CountryIDs = CountryIDs.Distinct().ToList();

            //Loops through the full list of CECountrys and looks for a data match for the country id specified in th CountryIDs list
            foreach (int id in CountryIDs)
            {
                foreach (CECountry948 item in entAll)
                {
                    if (item.CountryID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCCountry948.Instance().Delete(CAppManager.AppSettings, ent);

                string filePath;
                foreach (CECountry948 item in ent)
                {
                    filePath = GetCountryLogoFilePath(item);

                    CUtils.DeleteFile(filePath);
                }
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Retrieves only those countries corresponding to regions that have an active access plan.
    /// </summary>
    /// <param name="IsFilterUserPermission">Flag indicating whether to filter by user permission; -1 for no filtering.</param>
    /// <param name="PermissionID">Permission to filter by.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColCountry948)=Project948.Business.Entities.enColCountry948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryFilteredUserActiveAccessPlan(int IsFilterUserPermission, int PermissionID, enColCountry948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CECountry948s ent = new CECountry948s();

            if (IsFilterUserPermission == -1)
            {
                ent = CSCCountry948.Instance().GetByForeignKey(-1, 0, 0, 1, SortColumn, SortAscending, PageSize, PageNum);
            }
            else
            {
                ent = CSCCountry948.Instance().GetByForeignKey(IsFilterUserPermission, PermissionID, AuthUserID, 1, SortColumn, SortAscending, PageSize, PageNum);
            }

            //Create new instance if returned null
            if (ent == null)
                ent = new CECountry948s();

            foreach (CECountry948 item in ent)
            {
                configureCountryItem(item);
            }

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Retrieves all countries to present an ISO Code mapping grid.
    /// </summary>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetAllCodeISO()
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CECountry948s ent = CSCCountry948.Instance().GetAll();
            if (ent == null)
                ent = new CECountry948s();
            ret.Data = ent.Select(o => o.ISOCode).ToArray().Distinct();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    private void configureCountryItem(CECountry948 country)
    {
        if (country != null)
        {
            //Resolve file path
            GetCountryLogoFilePath(country);
        }
    }

    /// <summary>
    /// Returns the Country avatar directory path.
    /// </summary>
    /// <remarks>Output value does not include leading path separator ('\').</remarks>
    protected string GetCountryLogoDirectoryPath()
    {
        return GetCountryLogoDirectoryPath(false);
    }

    /// <summary>
    /// Returns the Country avatar directory path.
    /// </summary>
    /// <remarks>Output value does not include leading path separator ('\').</remarks>
    protected string GetCountryLogoDirectoryPath(bool createIfNotFound)
    {
        string path = string.Format("{0}Country/Logo/",
            CAppManager.ProjectFilePathBase);
        if (createIfNotFound && !Directory.Exists(path))
            CUtils.CreateDirectory(path);

        return path;
    }

    /// <summary>
    /// Returns the Country avatar file path.
    /// </summary>
    protected string GetCountryLogoFilePath(CECountry948 country, string fileExt = null)
    {
        string fileName = null;
        if (country != null && country.CountryID != 0)
        {
            fileExt = CLibraryUtils.ForceString(fileExt);

            if (fileExt == "")
                fileExt = CLibraryUtils.ForceString(country.LogoFileExtension);

            if (fileExt != "" && !fileExt.StartsWith("."))
                fileExt = "." + fileExt;

            fileName = string.Format("{0}{1}{2}", GetCountryLogoDirectoryPath(),
                    country.CountryID, fileExt);
        }
        return fileName;
    }
    #endregion

    #region Article Country 948 Methods

    /// <summary>
    /// Retrieves the Article Country 948 based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="ArticleID"><b>{DataType(enColArticleCountry948.ArticleID)=WebApplication.enCEDataType.Int}</b> - Search value for column ArticleID.</param>
    /// <param name="CountryID"><b>{DataType(enColArticleCountry948.CountryID)=WebApplication.enCEDataType.Int}</b> - Search value for column CountryID.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColArticleCountry948)=Project948.Business.Entities.enColArticleCountry948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleCountry948GetByForeignKey(int ArticleID, int CountryID, enColArticleCountry948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEArticleCountry948s ent = new CEArticleCountry948s();
            ent = CSCArticleCountry948.Instance().GetByForeignKey(ArticleID, CountryID, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEArticleCountry948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Article Country 948 by primary key.
    /// </summary>
    /// <param name="ArticleID"><b>{DataType(CEArticleCountry948.ArticleID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="CountryID"><b>{DataType(CEArticleCountry948.CountryID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleCountry948GetByPrimaryKey(int ArticleID, int CountryID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEArticleCountry948 ent = CSCArticleCountry948.Instance().GetByPrimaryKey((int)ArticleID, (int)CountryID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEArticleCountry948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Article Methods

    /// <summary>
    /// Retrieves Article based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="Deep_Load">Contains the value to indicate if deep loading should be conducted.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleGetAll(bool Deep_Load)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEArticle948s ent = new CEArticle948s();
            CEArticleUserComment948s commentsAll = new CEArticleUserComment948s();
            commentsAll = CSCArticleUserComment948.Instance().GetAll();
            ent = CSCArticle948.Instance().GetAll(AuthUserID, Deep_Load);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEArticle948s();

            foreach (CEArticle948 article in ent)
            {
                CEArticleUserComment948s userComments = new CEArticleUserComment948s();
                string commentersList = "";
                foreach (CEArticleUserComment948 itm in commentsAll)
                {
                    if (itm != null && article.ArticleID == itm.ArticleID && itm.IsPublic == true)
                    {
                        CEUser user = UserHandler.UserByID(itm.UserID, true);
                        if (user != null)
                        {
                            var userDepartment = CSCUserDepartment948.Instance().GetByForeignKey(0, user.UserID);
                            string commenterDetails = itm.Username = user.FirstName + " " + user.LastName;
                            if (commenterDetails == null) commenterDetails = "";
                            if (userDepartment.Any() && userDepartment[0] != null)
                                commenterDetails += " - " + userDepartment[0].DepartmentIDName;

                            userComments.Add(itm);
                            if (!commentersList.Contains(commenterDetails) && commenterDetails != "")
                                commentersList += commenterDetails + "<br>";
                        }
                    }
                }

                if (userComments != null)
                    article.ArticleComments = userComments.ToArray();

                if (commentersList == null) commentersList = "";
                article.AllCommenters = commentersList;
            }

            ent.Sort(enColArticle948.GroupTypeArticleYear);
            ent.Reverse();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Article.
    /// </summary>
    /// <param name="Article">The <b>{DataType(CEArticle948_JSON)=Project948.Business.Entities.CEArticle948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleSave(Project948.Business.Entities.CEArticle948_JSON Article, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            string articleLogoFileNameNew = GetArticleFilePath(Article, Article.Filename);

            CEArticle948 retItem = CSCArticle948.Instance().Save(CAppManager.AppSettings, Article, "save", DeepSave);
            retItem = CSCArticle948.Instance().GetByPrimaryKey(retItem.ArticleID, true);
            CUtils.CreateDirectory(GetArticleDirectoryPath());

            if (Article.Filename != "")
            {
                try
                {
                    string tmpFilePathExitingChanged = Welravia.Library.Utils.CLibraryUtils.ForceString(Article.Filename);
                    if (!tmpFilePathExitingChanged.Equals(articleLogoFileNameNew, StringComparison.InvariantCultureIgnoreCase))
                    {
                        tmpFilePathExitingChanged = string.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, Path.GetFileName(tmpFilePathExitingChanged));
                        if (File.Exists(tmpFilePathExitingChanged))
                        {
                            CUtils.DeleteFile(articleLogoFileNameNew);
                            File.Copy(tmpFilePathExitingChanged, articleLogoFileNameNew, true);
                            CUtils.DeleteFile(tmpFilePathExitingChanged);
                        }
                    }

                }
                catch (Exception)
                {

                }
            }

            if (Article.SummaryFilename != "")
            {
                articleLogoFileNameNew = GetArticleFilePath(Article, Article.SummaryFilename);

                try
                {
                    string tmpFilePathExitingChanged = Welravia.Library.Utils.CLibraryUtils.ForceString(Article.SummaryFilename);
                    if (!tmpFilePathExitingChanged.Equals(articleLogoFileNameNew, StringComparison.InvariantCultureIgnoreCase))
                    {
                        tmpFilePathExitingChanged = string.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, Path.GetFileName(tmpFilePathExitingChanged));
                        if (File.Exists(tmpFilePathExitingChanged))
                        {
                            CUtils.DeleteFile(articleLogoFileNameNew);
                            File.Copy(tmpFilePathExitingChanged, articleLogoFileNameNew, true);
                            CUtils.DeleteFile(tmpFilePathExitingChanged);
                        }
                    }

                }
                catch (Exception)
                {

                }
            }

            ret.Data = retItem;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the Article directory path.
    /// </summary>
    /// <remarks>Output value does not include leading path separator ('\').</remarks>
    protected string GetArticleDirectoryPath()
    {
        string path = string.Format("{0}Article/", CAppManager.ProjectFilePathBase);
        if (!Directory.Exists(path))
            CUtils.CreateDirectory(path);

        return path;
    }

    /// <summary>
    /// Returns the Article file path.
    /// </summary>
    protected string GetArticleFilePath(CEArticle948 article, string Filename, string fileExt = null)
    {
        string fileName = null;
        if (article != null)
        {
            fileName = string.Format("{0}{1}", GetArticleDirectoryPath(), Path.GetFileName(CLibraryUtils.ForceString(Filename)));

        }
        return fileName;

    }

    /// <summary>
    /// Returns the download URL for the specified file path.
    /// </summary>
    public string ConstructDownloadFileURL(string filePath, string exportFileName)
    {
        bool downloadWithCustomFilename = (exportFileName != null);
        string url = string.Format("~/home/file.aspx?Path={0}", CUtils.URLEncode(CLibraryUtils.ForceString(filePath)));
        if (downloadWithCustomFilename)
        {
            exportFileName = CLibraryUtils.ForceString(exportFileName).Trim();
            if (exportFileName == "")
                exportFileName = string.Format("Export_{0}_{1}_{2}{3}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Path.GetExtension(filePath));
        }
        if (downloadWithCustomFilename)
            url = CUtils.AppendQueryStringItem(url, "ExportFileName", CUtils.URLEncode(exportFileName));

        return CUtils.GetWebsiteResolvedURL(url, true);
    }

    /// <summary>
    /// Deletes the Article matching the specified values.
    /// </summary>
    /// <param name="ArticleIDs"><b>{DataType(CEArticle948.ArticleID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the articles to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleDelete(List<int> ArticleIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEArticle948s entAll = CSCArticle948.Instance().GetAll();
            CEArticle948s ent = new CEArticle948s();

            //If null, set to empty list
            if (ArticleIDs == null)
                ArticleIDs = new List<int>();

            //Remove duplicate IDs
            ArticleIDs = ArticleIDs.Distinct().ToList();

            //Loops through the full list of CEArticles and looks for a data match for the article id specified in the ArticleIDs list
            foreach (int id in ArticleIDs)
            {
                foreach (CEArticle948 item in entAll)
                {
                    if (item.ArticleID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCArticle948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Treatment Methods

    /// <summary>
    /// Retrieves the Treatment based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="SortColumn">A value of the <b>{DataType(enColTreatment948)=Project948.Business.Entities.enColTreatment948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TreatmentGetByForeignKey(enColTreatment948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CETreatment948s ent = new CETreatment948s();

            ent = CSCTreatment948.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CETreatment948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Treatment by primary key.
    /// </summary>
    /// <param name="TreatmentID"><b>{DataType(CETreatment948.TreatmentID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TreatmentGetByPrimaryKey(int TreatmentID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CETreatment948 ent = CSCTreatment948.Instance().GetByPrimaryKey((int)TreatmentID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CETreatment948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Treatment.
    /// </summary>
    /// <param name="Treatment">The <b>{DataType(CETreatment948_JSON)=Project948.Business.Entities.CETreatment948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TreatmentSave(Project948.Business.Entities.CETreatment948_JSON Treatment, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            ret.Data = CSCTreatment948.Instance().Save(CAppManager.AppSettings, Treatment, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Treatment matching the specified values.
    /// </summary>
    /// <param name="TreatmentIDs"><b>{DataType(CETreatment948.TreatmentID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the treatments to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TreatmentDelete(List<int> TreatmentIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CETreatment948s entAll = CSCTreatment948.Instance().GetAll();
            CETreatment948s ent = new CETreatment948s();

            //If null, set to empty list
            if (TreatmentIDs == null)
                TreatmentIDs = new List<int>();

            //Remove duplicate IDs
            TreatmentIDs = TreatmentIDs.Distinct().ToList();

            //Loops through the full list of CETreatments and looks for a data match for the treatment id specified in th TreatmentIDs list
            foreach (int id in TreatmentIDs)
            {
                foreach (CETreatment948 item in entAll)
                {
                    if (item.TreatmentID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCTreatment948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Study Type Methods

    /// <summary>
    /// Retrieves the Study Type based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="SortColumn">A value of the <b>{DataType(enColStudyType948)=Project948.Business.Entities.enColStudyType948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeGetByForeignKey(enColStudyType948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEStudyType948s ent = new CEStudyType948s();

            ent = CSCStudyType948.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEStudyType948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Study Type by primary key.
    /// </summary>
    /// <param name="StudyTypeID"><b>{DataType(CEStudyType948.StudyTypeID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeGetByPrimaryKey(int StudyTypeID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEStudyType948 ent = CSCStudyType948.Instance().GetByPrimaryKey((int)StudyTypeID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEStudyType948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Study Type.
    /// </summary>
    /// <param name="StudyType">The <b>{DataType(CEStudyType948_JSON)=Project948.Business.Entities.CEStudyType948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeSave(Project948.Business.Entities.CEStudyType948_JSON StudyType, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            ret.Data = CSCStudyType948.Instance().Save(CAppManager.AppSettings, StudyType, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Study Type matching the specified values.
    /// </summary>
    /// <param name="StudyTypeIDs"><b>{DataType(CEStudyType948.StudyTypeID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the study types to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeDelete(List<int> StudyTypeIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEStudyType948s entAll = CSCStudyType948.Instance().GetAll();
            CEStudyType948s ent = new CEStudyType948s();

            //If null, set to empty list
            if (StudyTypeIDs == null)
                StudyTypeIDs = new List<int>();

            //Remove duplicate IDs
            StudyTypeIDs = StudyTypeIDs.Distinct().ToList();

            //Loops through the full list of CEStudyTypes and looks for a data match for the study type id specified in th StudyTypeIDs list
            foreach (int id in StudyTypeIDs)
            {
                foreach (CEStudyType948 item in entAll)
                {
                    if (item.StudyTypeID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCStudyType948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Patient Population Methods

    /// <summary>
    /// Retrieves the Patient Population based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="SortColumn">A value of the <b>{DataType(enColPatientPopulation948)=Project948.Business.Entities.enColPatientPopulation948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult PatientPopulationGetByForeignKey(enColPatientPopulation948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEPatientPopulation948s ent = new CEPatientPopulation948s();

            ent = CSCPatientPopulation948.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEPatientPopulation948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Patient Population by primary key.
    /// </summary>
    /// <param name="PatientPopulationID"><b>{DataType(CEPatientPopulation948.PatientPopulationID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult PatientPopulationGetByPrimaryKey(int PatientPopulationID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEPatientPopulation948 ent = CSCPatientPopulation948.Instance().GetByPrimaryKey((int)PatientPopulationID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEPatientPopulation948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Patient Population.
    /// </summary>
    /// <param name="PatientPopulation">The <b>{DataType(CEPatientPopulation948_JSON)=Project948.Business.Entities.CEPatientPopulation948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult PatientPopulationSave(Project948.Business.Entities.CEPatientPopulation948_JSON PatientPopulation, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            ret.Data = CSCPatientPopulation948.Instance().Save(CAppManager.AppSettings, PatientPopulation, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Patient Population matching the specified values.
    /// </summary>
    /// <param name="PatientPopulationIDs"><b>{DataType(CEPatientPopulation948.PatientPopulationID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the patient populations to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult PatientPopulationDelete(List<int> PatientPopulationIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEPatientPopulation948s entAll = CSCPatientPopulation948.Instance().GetAll();
            CEPatientPopulation948s ent = new CEPatientPopulation948s();

            //If null, set to empty list
            if (PatientPopulationIDs == null)
                PatientPopulationIDs = new List<int>();

            //Remove duplicate IDs
            PatientPopulationIDs = PatientPopulationIDs.Distinct().ToList();

            //Loops through the full list of CEPatientPopulations and looks for a data match for the patient population id specified in th PatientPopulationIDs list
            foreach (int id in PatientPopulationIDs)
            {
                foreach (CEPatientPopulation948 item in entAll)
                {
                    if (item.PatientPopulationID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCPatientPopulation948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Topic Methods

    /// <summary>
    /// Retrieves the Topic based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="SortColumn">A value of the <b>{DataType(enColTopic948)=Project948.Business.Entities.enColTopic948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TopicGetByForeignKey(enColTopic948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CETopic948s ent = new CETopic948s();

            ent = CSCTopic948.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CETopic948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Topic by primary key.
    /// </summary>
    /// <param name="TopicID"><b>{DataType(CETopic948.TopicID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TopicGetByPrimaryKey(int TopicID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CETopic948 ent = CSCTopic948.Instance().GetByPrimaryKey((int)TopicID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CETopic948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Topic.
    /// </summary>
    /// <param name="Topic">The <b>{DataType(CETopic948_JSON)=Project948.Business.Entities.CETopic948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TopicSave(Project948.Business.Entities.CETopic948_JSON Topic, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            ret.Data = CSCTopic948.Instance().Save(CAppManager.AppSettings, Topic, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Topic matching the specified values.
    /// </summary>
    /// <param name="TopicIDs"><b>{DataType(CETopic948.TopicID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the topics to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult TopicDelete(List<int> TopicIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CETopic948s entAll = CSCTopic948.Instance().GetAll();
            CETopic948s ent = new CETopic948s();

            //If null, set to empty list
            if (TopicIDs == null)
                TopicIDs = new List<int>();

            //Remove duplicate IDs
            TopicIDs = TopicIDs.Distinct().ToList();

            //Loops through the full list of CETopics and looks for a data match for the topic id specified in th TopicIDs list
            foreach (int id in TopicIDs)
            {
                foreach (CETopic948 item in entAll)
                {
                    if (item.TopicID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCTopic948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Article User Favorite Methods

    /// <summary>
    /// Returns the User's favorite articles
    /// </summary>
    /// <param name="User_ID"><b>{DataType(CEArticleUserFavorite948.UserID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserFavoriteGetByForeignKey(int Article_ID, int User_ID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEArticleUserFavorite948s ent = new CEArticleUserFavorite948s();
            ent = CSCArticleUserFavorite948.Instance().GetByForeignKey(Article_ID, User_ID, enColArticleUserFavorite948.DateAdded, true, -1, -1);

            if (ent == null)
                ent = new CEArticleUserFavorite948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Save the User's favorite articles
    /// </summary>
    /// <param name="Article_ID">Article's ID to add as a favorite article to a User</param>
    /// <param name="User_ID">User's ID chosen to receive a favorite article</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserFavoriteSave(int Article_ID, int User_ID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEArticleUserFavorite948 ent = new CEArticleUserFavorite948();
            ent.ArticleID = Article_ID;
            ent.UserID = User_ID;

            ret.Data = CSCArticleUserFavorite948.Instance().Save(CAppManager.AppSettings, ent, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Delete the User's favorite article
    /// </summary>
    /// <param name="Article_ID">Article's ID to delete as a favorite article to a User</param>
    /// <param name="User_ID">User's ID chosen to delete a favorite article</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserFavoriteDelete(int Article_ID, int User_ID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEArticleUserFavorite948s ent = CSCArticleUserFavorite948.Instance().GetByForeignKey(Article_ID, User_ID);

            try
            {
                CSCArticleUserFavorite948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Article User Rating

    /// <summary>
    /// Returns the User's average rating
    /// </summary>
    /// <param name="Article_ID"><b>{DataType(CEArticleUserRating948.UserID)=WebApplication.enCEDataType.IntPK}</b>Param for GetbyForeignKey()</param>
    /// <param name="User_ID"><b>{DataType(CEArticleUserRating948.UserID)=WebApplication.enCEDataType.IntPK}</b>Param for GetbyForeignKey()</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserRatingGetByForeignKey(int Article_ID, int User_ID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEArticleUserRating948s ent = new CEArticleUserRating948s();

            ent = CSCArticleUserRating948.Instance().GetByForeignKey(Article_ID, User_ID, enColArticleUserRating948.Rating, true, -1, -1);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEArticleUserRating948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Save the User's articles rating
    /// </summary>
    /// <param name="Article_ID">Article's ID to rate an Article</param>
    /// <param name="User_ID">User's ID chosen to rate an Article</param>
    /// <param name="Rating">The amount of ratings you want to set the article</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserRatingSave(int Article_ID, int User_ID, double Rating)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEArticleUserRating948 ent = new CEArticleUserRating948();
            CEArticleUserRating948s tmpEnt = new CEArticleUserRating948s();
            tmpEnt = CSCArticleUserRating948.Instance().GetByForeignKey(Article_ID, User_ID, enColArticleUserRating948.Rating, true, -1, -1);

            if (tmpEnt.Any())
            {
                ent = tmpEnt[0];
                ent.Rating = Rating;
            }
            else
            {
                ent.ArticleID = Article_ID;
                ent.UserID = User_ID;
                ent.Rating = Rating;
            }

            ret.Data = CSCArticleUserRating948.Instance().Save(CAppManager.AppSettings, ent, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Delete the User's rating
    /// </summary>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserRatingDelete(int Article_ID, int User_ID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEArticleUserRating948s ent = CSCArticleUserRating948.Instance().GetByForeignKey(Article_ID, User_ID);

            try
            {
                CSCArticleUserRating948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Customize View Methods

    /// <summary>
    /// Retrieves the Customize View based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CustomizeViewGetByForeignKey(int UserID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CECustomizeView948s ent = new CECustomizeView948s();
            ent = CSCCustomizeView948.Instance().GetByForeignKey(UserID);

            //Create new instance if returned null
            if (ent == null)
                ent = new CECustomizeView948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Customize View.
    /// </summary>
    /// <param name="CustomizeView">The <b>{DataType(CECustomizeView948_JSON)=Project948.Business.Entities.CECustomizeView948}</b> object to save.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CustomizeViewSave(Project948.Business.Entities.CECustomizeView948_JSON CustomizeView)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            ret.Data = CSCCustomizeView948.Instance().Save(CAppManager.AppSettings, CustomizeView, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Article User Comment Methods

    /// <summary>
    /// Retrieves the User Comment based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="Article_ID"><b>{DataType(CEArticleUserComment.ArticleID)=WebApplication.enCEDataType.IntPK}</b>Param for GetbyForeignKey()</param>
    /// <param name="User_ID"><b>{DataType(CEArticleUserComment.UserID)=WebApplication.enCEDataType.IntPK}</b>Param for GetbyForeignKey()</param>
    /// <param name="Deep_Load">Contains the value to indicate if deep loading should be conducted.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserCommentGetByForeignKey(int Article_ID, int User_ID, bool Deep_Load)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEArticleUserComment948s ent = new CEArticleUserComment948s();

            ent = CSCArticleUserComment948.Instance().GetByForeignKey(Article_ID, User_ID, enColArticleUserComment948.Date, true, 0, 0, true);

            foreach (var item in ent)
            {
                CEUser user = CSCUser.Instance().GetByPrimaryKey(item.UserID);
                item.Username = user.FirstName + " " + user.LastName;
            }

            //Create new instance if returned null
            if (ent == null)
                ent = new CEArticleUserComment948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update User Comment.
    /// </summary>
    /// <param name="ArticleUserComment">The <b>{DataType(CEArticleUserComment948_JSON)=Project948.Business.Entities.CEArticleUserComment948}</b> object to save.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserCommentSave(Project948.Business.Entities.CEArticleUserComment948_JSON ArticleUserComment)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            ArticleUserComment.Date = DateTime.Now;
            ret.Data = CSCArticleUserComment948.Instance().Save(CAppManager.AppSettings, ArticleUserComment, "save");
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the User Comment.
    /// </summary>
    /// <param name="Comment">The <b>{DataType(CEArticleUserComment948_JSON)=Project948.Business.Entities.CEArticleUserComment948}</b> object to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ArticleUserCommentDelete(Project948.Business.Entities.CEArticleUserComment948_JSON Comment)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CSCArticleUserComment948.Instance().Delete(CAppManager.AppSettings, Comment);
            ret.Data = Comment;
        }
        catch (InvalidOperationException validationEx)
        {
            //Constraint or update/delete validation failed
            throw new CRequestValidationEx(validationEx.Message, validationEx);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    /// <summary>
    /// Save user detail as a single object, It means User details will be accessible for all countries, regions etc
    /// </summary>
    /// <param name="userDetail"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailSave(CEUserDetail948_JSON userDetail)
    {

        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEUserDetail948 userDetailResult = null;

            userDetailResult = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "save - userDetail");

            ret.Data = userDetailResult;

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Get User Detail by FK
    /// </summary>
    /// <param name="UserID">User ID</param>
    /// <returns>Fetch User Detail with FK</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailGetByPrimaryKey(int UserID)
    {

        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;
        CEUserDetail948 userDetailResult = null;

        try
        {
            userDetailResult = CSCUserDetail948.Instance().GetByPrimaryKey(UserID);

            ret.Data = userDetailResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Fetch registration user detail
    /// </summary>
    /// <param name="IsApprovedIncluded"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserRegistrationDetailGetAll(bool IsApprovedIncluded)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        CServiceDataEnumerable retDataEnum = new CServiceDataEnumerable();
        CEUserDetail948s allUserDetails = CSCUserDetail948.Instance().GetAll();
        CEUserDetail948s regUserDetails = new CEUserDetail948s();
        CEUsers users = CSCUser.Instance().GetAll();
        foreach (CEUser user in users)
        {
            foreach (CEUserDetail948 userDetail in allUserDetails)
            {
                if (!IsApprovedIncluded)
                {
                    if (user.UserID == userDetail.UserID && (!userDetail.IsApproved))
                    {
                        userDetail.FirstName = user.FirstName;
                        userDetail.LastName = user.LastName;
                        userDetail.Email = user.Email;
                        regUserDetails.Add(userDetail);
                    }
                }
                else
                {
                    if (user.UserID == userDetail.UserID)
                    {
                        userDetail.FirstName = user.FirstName;
                        userDetail.LastName = user.LastName;
                        userDetail.Email = user.Email;
                        regUserDetails.Add(userDetail);
                    }
                }
            }
        }

        retDataEnum.SetValue(regUserDetails);
        retDataEnum.NumItems = regUserDetails.Count;

        ret.Data = retDataEnum;

        return ret;
    }

    /// <summary>
    /// Handles a registration request for the specified e-mail address.
    /// If the address belongs to a pre-approved user, the password is updated and
    /// an e-mail containing an account activation link is sent to the user.
    /// If the address is in use by any other user, a validation error is returned.
    /// </summary>
    /// <param name="Email">Contains the e-mail address being registered</param>
    /// <param name="Password">Contains the desired password</param>
    /// <param name="ConfirmPassword">Contains the password confirmation</param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegistrationRequest(string Email, string Password, string ConfirmPassword)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            List<string> errors = CSecurity.ValidatePassword(Password, ConfirmPassword, null, false);
            if (errors != null && errors.Any())
            {
                throw new CRequestValidationEx(string.Join(System.Environment.NewLine, errors.ToArray()));
            }

            enCRegistrationResult948 registrationResult = enCRegistrationResult948.None;

            CEUser user = ProjectHandler.UserManager.UserByEmail(Email);
            bool exists = (user != null && user.UserID != 0);

            if (exists)
            {
                CEUserDetail948s userDetails = CSCUserDetail948.Instance().GetByForeignKey(user.UserID, -1);
                registrationResult = enCRegistrationResult948.DuplicateEmail;

                if (userDetails != null && userDetails.Count == 1)
                {
                    CEUserDetail948 userDetailItem = userDetails.First();

                    if (userDetailItem.IsApproved)
                    {
                        registrationResult = enCRegistrationResult948.PreApproved;

                        //Update as required
                        user.PasswordEncrypted = CUtils.Encrypt(Password);
                        user = ProjectHandler.UserManager.Save(user, "save - registration approved user", false);

                        userDetailItem.RegistrationCode = Guid.NewGuid().ToString();
                        userDetailItem.VerificationCode = Guid.NewGuid().ToString();
                        userDetailItem = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetailItem, "save - registration reset code");

                        //Instantiate builders
                        StringBuilder sb = new StringBuilder();
                        NameValueCollection nvc = new NameValueCollection();

                        //Construct tokens collection
                        //NOTE: All tokens should be encoded already
                        nvc.Add("%%FIRST_NAME%%", user.FirstName);
                        nvc.Add("%%LAST_NAME%%", user.LastName);
                        nvc.Add("%%APP_NAME%%", CAppManager.AppName);
                        nvc.Add("%%ACTIVATE_ACCOUNT_URL%%", constructRegistrationProcessURL(user.UserID, userDetailItem.VerificationCode, "", enCETriState.Yes, enCETriState.Yes));
                        nvc.Add("%%USERNAME%%", user.Username);


                        sb.AppendLine("Dear %%FIRST_NAME%% %%LAST_NAME%%,");
                        sb.AppendLine("");
                        sb.AppendLine("You have requested access to the %%APP_NAME%%.");
                        sb.AppendLine("");
                        sb.AppendLine("Please click, or copy and paste, the following link to activate your account:");
                        sb.AppendLine("{b}URL{/b}: %%ACTIVATE_ACCOUNT_URL%%");
                        sb.AppendLine("{b}Username{/b}: %%USERNAME%%");
                        sb.AppendLine("");
                        sb.AppendLine("If you did not initiate this request, then please disregard this e-mail and no further action is required.");

                        string messageBody = CUtils.ReplaceToks(sb.ToString(), nvc);

                        nvc.Clear();
                        nvc.Add(Environment.NewLine, "<br />");
                        nvc.Add("{b}", "<b>");
                        nvc.Add("{/b}", "</b>");

                        //convert to HTML and strip any tokens and restore whitespace and allow markdown for bold
                        messageBody = CUtils.ReplaceToks(CUtils.HtmlEncode(messageBody), nvc) + getEmailSignoffText(true, "");

                        CUtils.SendApplicationEmail(user.Email, "Registration Request - Account Activation", messageBody);
                    }
                }

                if (registrationResult == enCRegistrationResult948.DuplicateEmail)
                    throw new CRequestValidationEx(String.Format("The {0} specified is currently in use. A unique {0} is required.", "e-mail address"));
            }
            else
            {
                registrationResult = enCRegistrationResult948.NewUser;
            }

            ret.Data = registrationResult;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }




    [WebMethod(EnableSession = true)]
    public CServiceResult RegisterNewUser(CEUser User, CUserValidationSetting ValidationSetting)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            var roleAssignment = new CEUserRoles { new CEUserRole { RoleID = (int)enCESystemRoleID.User } };

            User.UserRoles = roleAssignment.ToArray();
            CEUserDetail948 userDetail = new CEUserDetail948();

            //1. validate
            List<string> errors = ProjectHandler.UserManager.Validate(User, ValidationSetting);
            if (errors != null && errors.Any())
            {
                throw new CRequestValidationEx(errors.First());
            }

            if (User.UserID != 0)
                throw new System.InvalidOperationException("Cannot register an existing user.");

            User.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);
            User.IsLocked = true;

            CEUser savedUser = ProjectHandler.UserManager.Save(User, "registration", true);

            userDetail.UserID = savedUser.UserID;
            userDetail.IsApproved = false;
            userDetail.RegistrationCode = null;
            userDetail.VerificationCode = Guid.NewGuid().ToString();

            userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "registration");

            //Notify administrators of new request for access
            var emailList = ProjectHandler.UserManager.GetRequestAccessEmails();
            foreach (var email in emailList)
            {
                CEmailDetail message = new CEmailDetail();
                //construct e-mail message
                StringBuilder sb = new StringBuilder();

                string acceptURL = constructRegistrationProcessURL(savedUser.UserID, userDetail.VerificationCode, email, enCETriState.Yes, enCETriState.Yes);
                string declineURL = constructRegistrationProcessURL(savedUser.UserID, userDetail.VerificationCode, email, enCETriState.No, enCETriState.Yes);

                //Construct e-mail body
                sb.AppendLine(CUtils.HtmlEncode("Dear Administrator,"));
                sb.AppendLine("");

                sb.Append(CUtils.HtmlEncode(string.Format("The following user has registered and is requesting access to the {0}:", CAppManager.AppName)));

                sb.Append("<table border=\"0\" cellpadding=\"3\" cellspacing=\"0\" style='margin-left: 10px; margin-top: 5px;'>");
                sb.Append("<tr style=\"display: hidden;\">" +
                          "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>" +
                          "    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>" +
                          "</tr>");

                Dictionary<string, string> details = new Dictionary<string, string>();
                details.Add("First Name", User.FirstName);
                details.Add("Last Name", User.LastName);
                details.Add("E-mail", User.Email);
                details.Add("Role", CSCRole.Instance().GetByPrimaryKey(User.UserRoles.First().RoleID).Name);

                bool isAltRowColor = false;
                foreach (string key in details.Keys)
                {
                    sb.Append(string.Format("<tr style=\"background-color: {0};\">", isAltRowColor ? "#FFFFFF" : "#FAF5EE"));
                    sb.Append(string.Format("<td style=\"border: %border_style%; border-right-style: none; border-top-style: none;\">{0}</td><td style=\"border: %border_style%; border-top-style: none;\">{1}</td>", CUtils.HtmlEncode(key), CUtils.HtmlEncode(details[key])));
                    sb.Append("</tr>");

                    isAltRowColor = !isAltRowColor;
                }

                sb.Append("</tbody>");
                sb.AppendLine("</table>");

                sb.AppendLine(CUtils.HtmlEncode("Click, or copy and paste, the following link if you want to {b}grant{/b} access to this user and send a follow up e-mail:").Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                sb.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"{0}\">{1}</a>", acceptURL, acceptURL));
                sb.AppendLine("");
                sb.AppendLine(CUtils.HtmlEncode("Click, or copy and paste, the following link if you want to {b}deny{/b} access to this user and send a follow up e-mail:").Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                sb.AppendLine(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"{0}\">{1}</a>", declineURL, declineURL));

                string messageBody = sb.ToString().Replace(Environment.NewLine, "<br />").Replace("%border_style%", "1px solid #999999") + getEmailSignoffText(true, "");

                message.ToEmailList = new string[] { email };
                message.Subject = "Registration Request";
                message.Body = messageBody;
                message.IsBodyHTML = true;

                message.SendApplicationEmail();
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    private string constructRegistrationProcessURL(int userID, string verificationCode, string adminEmail, enCETriState isGrantAccess, enCETriState isUserActivation)
    {
        //create url and include query string items
        string url = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.Base_948, null, "ProcessRegistration"));
        url = CUtils.AppendQueryStringItem(url, "RUID", userID.ToString());
        url = CUtils.AppendQueryStringItem(url, "VC", verificationCode);
        url = CUtils.AppendQueryStringItem(url, "IGA", ((int)isGrantAccess).ToString());
        url = CUtils.AppendQueryStringItem(url, "IUA", ((int)isUserActivation).ToString());
        url = CUtils.AppendQueryStringItem(url, "AE", Server.UrlEncode(adminEmail));
        return url;
    }

    /// <summary>
    /// Returns the sign-off text appended to outgoing e-mails.
    /// </summary>
    /// <param name="isHTML">True if the text is used in an HTML e-mail.</param>
    /// <param name="email">Contact e-mail; if empty, the request access e-mails are used.</param>
    private string getEmailSignoffText(bool isHTML, string email)
    {
        StringBuilder sb = new StringBuilder();
        if (email == "")
            email = string.Join(" / ", ProjectHandler.UserManager.GetRequestAccessEmails().ToArray());

        sb.AppendLine("");
        sb.AppendLine("From,");
        sb.AppendLine(string.Format("{0} Team", CAppManager.AppName));
        sb.AppendLine("");
        sb.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string signoffText = sb.ToString();
        if (isHTML)
            signoffText = CUtils.HtmlEncode(signoffText, true, false);

        signoffText = signoffText.Replace("TOKEN_CONTACT_US_EMAIL", isHTML ? email : string.Format("<a href='mailto: {0}'>{0}</a>", email));
        return signoffText;
    }

    /// <summary>
    /// Processes a registration request, granting or denying access to the specified user and notifying the user by e-mail.
    /// </summary>
    /// <param name="UserID">Contains the user ID of the registration being processed</param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessRegistrationRequest(int UserID, string VerificationCode, string adminEmail, enCETriState IsGrantAccess, enCETriState IsUserActivation)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CRegistrationProcessResult948 retData = new CRegistrationProcessResult948();
            CEUser user = null;
            CEUserDetail948 userDetail = CSCUserDetail948.Instance().GetByPrimaryKey(UserID);

            retData.Success = false;

            if (UserID != 0)
            {
                user = ProjectHandler.UserManager.UserByID(UserID, true);
            }

            if (userDetail == null)
                userDetail = new CEUserDetail948();

            VerificationCode = CLibraryUtils.ForceString(VerificationCode);
            var AccessAction = (IsGrantAccess == enCETriState.Yes ? "granted" : "denied");

            if (user != null && user.UserID != 0 && userDetail.UserID != 0
                && VerificationCode.Equals(userDetail.VerificationCode, StringComparison.InvariantCulture))
            {

                if (IsGrantAccess == enCETriState.Yes)
                {
                    user.IsLocked = false;
                    userDetail.IsApproved = true;
                    user = ProjectHandler.UserManager.Save(user, "Process Registration - " + AccessAction, false);
                }
                else
                {
                    user.IsLocked = true;
                    ProjectHandler.UserManager.Delete(user, false, "process registration - denied");
                }

                userDetail.RegistrationCode = null;
                userDetail.VerificationCode = null;
                userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "Process Registration");

                retData.Success = true;
                retData.Email = user.Email;
                retData.Message = "";

                try
                {
                    //Construct e-mail
                    StringBuilder sb = new StringBuilder();


                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("%%FIRST_NAME%%", user.FirstName);
                    nvc.Add("%%LAST_NAME%%", user.LastName);
                    nvc.Add("%%APP_NAME%%", CAppManager.AppName);
                    nvc.Add("%%URL%%", CAppManager.SiteURL);
                    nvc.Add("%%USERNAME%%", user.Username);

                    sb.AppendLine("Dear %%FIRST_NAME%% %%LAST_NAME%%,");
                    sb.AppendLine("");

                    if (IsGrantAccess == enCETriState.Yes)
                    {
                        sb.AppendLine("You have been successfully granted access to the %%APP_NAME%%.");
                        sb.AppendLine("");
                        sb.AppendLine("To access the application, please use the following information:");
                        sb.AppendLine("{b}URL{/b}: %%URL%%");
                        sb.AppendLine("{b}Username{/b}: %%USERNAME%%");
                        sb.AppendLine("");
                        sb.AppendLine("The login password is the same as what you had specified during your initial registration process. If you have forgotten or wish to reset your password, please use the above link to access the Forgot Password feature.");
                    }
                    else
                    {

                        sb.AppendLine("The Administrator has reviewed your registration request and unfortunately at this time has decided to deny you access to the %%APP_NAME%%.");
                        sb.AppendLine("");
                        sb.AppendLine("Please contact the Administrator personally if this is a mistake and you wish to discuss this further. Otherwise, no further action is required from you at this time.");

                    }

                    string messageBody = CUtils.ReplaceToks(sb.ToString(), nvc);

                    nvc.Clear();
                    nvc.Add(Environment.NewLine, "<br />");
                    nvc.Add("{b}", "<b>");
                    nvc.Add("{/b}", "</b>");

                    //convert to HTML and strip any tokens and restore whitespace and allow markdown for bold
                    messageBody = CUtils.ReplaceToks(CUtils.HtmlEncode(messageBody), nvc) + getEmailSignoffText(true, adminEmail);

                    CUtils.SendApplicationEmail(user.Email, string.Format("Registration Request - {0}", (IsGrantAccess == enCETriState.Yes ? "Granted" : "Denied")), messageBody);
                    retData.Message = (IsGrantAccess == enCETriState.Yes ?
                        "The user account has been successfully activated."
                        : "The user account has been deactivated and denied access.");
                }
                catch (Exception subEx)
                {
                    retData.Message = String.Format("The user ({0}) has been {1} access, however unable to send a confirmation e-mail to the user due to an unexpected error.", user.Email, AccessAction);
                }
            }
            else
            {
                if (IsGrantAccess == enCETriState.Yes && userDetail.UserID != 0
                    && VerificationCode.Equals(userDetail.VerificationCode, StringComparison.InvariantCulture))
                {
                    userDetail.RegistrationCode = null;
                    userDetail.VerificationCode = null;
                    userDetail.IsApproved = true;
                    userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "Process Registration");
                }
                else if (IsGrantAccess == enCETriState.No)
                {
                    userDetail.RegistrationCode = null;
                    userDetail.VerificationCode = null;
                    userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "Process Registration");
                }
                else
                {
                    throw new CRequestValidationEx("The link specified is either invalid or the user registration was previously processed.");
                }
            }

            ret.Data = retData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }
    /// <summary>
    /// Upload Preapproved Registered Users via Excel file
    /// </summary>
    /// <param name="UploadFileName">Upload File Name</param>
    /// <param name="IsTestRun">Validate or test run flag</param>
    /// <returns>Result of TestRun, Error Message</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UploadRegistrationApprovedUsers(string UploadFileName, bool IsTestRun)
    {
        CServiceResult ret = GetServiceResult(true);

        if (IsServiceResultError(ret))
            return ret;

        try
        {
            List<CRegistrationUserDetail948> users = new List<CRegistrationUserDetail948>();

            //resolve and construct absolute path
            string path = string.Format("{0}{1}/{2}", CAppManager.ProjectFileUploadsPathBase, AuthUserID, Path.GetFileName(UploadFileName));
            if (File.Exists(path))
            {
                //Read excel file
                CExcel excel = new CExcel(path);
                SpreadsheetGear.IWorksheet worksheet = excel.GetWorksheetByIndex(0);

                NameValueCollection tokens = new NameValueCollection();
                string[] badTokens = new string[] { };
                foreach (string tok in badTokens) { tokens.Add(tok, ""); }   //Prevent duplicate key exception if one or more keys are duplicate

                int row = 0;
                string fullname = "";

                fullname = CLibraryUtils.ForceString(worksheet.Cells[row, 0].Text).Trim();

                //Regex for validating the name (must be LastName, FirstName - separator on comma)
                Regex rex = new Regex(@"^([^,]+?)(,)([^,]+)$", RegexOptions.Compiled);


                Regex extra = new Regex(@"\s((PH[/].+?)|(R[&]D.+?)|(GZ[/].+?)|(\(SAF\))|(\(QC\))|(\(EBM\)))$", RegexOptions.Compiled);
                CRegistrationUserDetail948 tmpReg;
                bool validRow;
                MatchCollection extraMatches;
                Match m;

                while (fullname != "")
                {
                    tmpReg = new CRegistrationUserDetail948();
                    tmpReg.FullName = fullname;
                    tmpReg.Email = CLibraryUtils.ForceString(worksheet.Cells[row, 1].Text);

                    validRow = true;

                    //Apply string tokens to get rid of unnecessary characters
                    tmpReg.FullName = CUtils.ReplaceToks(tmpReg.FullName, tokens);

                    //Find any matches that should be removed (note the loop, because some of the strings might be concatenated at the end such as GZ/IBO/Derm, all must be removed)
                    extraMatches = extra.Matches(tmpReg.FullName);
                    while (extraMatches != null && extraMatches.Count > 0)
                    {
                        tmpReg.FullName = extra.Replace(tmpReg.FullName, "").Trim();
                        extraMatches = extra.Matches(tmpReg.FullName);
                    }

                    tmpReg.FullName = tmpReg.FullName.Trim();

                    //Attempt to match the name
                    m = rex.Match(tmpReg.FullName);

                    //Validate, then ignore invalid rows and continue
                    if (validRow)
                    {
                        if (m == null || !m.Success)
                        {
                            validRow = false;   //If name does not conform, invalid row
                        }
                        else
                        {
                            tmpReg.FirstName = m.Groups[3].Value.Trim();
                            tmpReg.LastName = m.Groups[1].Value.Trim();
                        }
                    }

                    //Validate first and last name
                    try
                    {
                        CSecurity.ValidateName(tmpReg.FirstName, "First Name");
                        CSecurity.ValidateName(tmpReg.LastName, "Last Name");
                    }
                    catch (Exception ex)
                    {
                        validRow = false;
                    }

                    //Validate e-mail address
                    try
                    {
                        if (validRow)
                            CSecurity.ValidateEmail(tmpReg.Email, "E-mail");
                    }
                    catch (Exception ex)
                    {
                        validRow = false;
                    }

                    //Add to list if valid or end loop if not valid on test run
                    if (validRow)
                    {
                        users.Add(tmpReg);
                    }
                    else if (IsTestRun)
                    {
                        break;
                    }

                    row += 1;
                    fullname = CLibraryUtils.ForceString(worksheet.Cells[row, 0].Text).Trim();
                }

                if (users.Select(o => o.Email.ToLower()).Distinct().Count() != users.Count)
                    throw new CRequestValidationEx("One or more e-mail address is duplicated; require unique e-mail addresses for the user list.");

                //Exclude existing users
                CEUsers existingUsers = ProjectHandler.UserManager.UserByForeignKey(0);
                List<CRegistrationUserDetail948> reviewedUsers = new List<CRegistrationUserDetail948>();
                bool exists;
                if (existingUsers == null) { existingUsers = new CEUsers(); }
                foreach (CRegistrationUserDetail948 user in users)
                {
                    exists = false;
                    foreach (CEUser existingUser in existingUsers)
                    {
                        if (user.Email.Equals(existingUser.Email, StringComparison.InvariantCultureIgnoreCase))
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)    //Add to reviewed users
                        reviewedUsers.Add(user);
                }
                users = reviewedUsers;

                //Add preapproved users
                if (!IsTestRun)
                {
                    foreach (CRegistrationUserDetail948 user in users)
                    {
                        //if the user doesn't exit in database, then Create  new user with a default role
                        CEUser netUser = new CEUser();
                        netUser.FirstName = user.FirstName;
                        netUser.LastName = user.LastName;
                        netUser.Email = user.Email;
                        netUser.Username = netUser.Email;
                        netUser.PasswordEncrypted = CUtils.Encrypt(Guid.NewGuid().ToString());
                        netUser.IsDeleted = false;
                        netUser.IsLocked = true;

                        var roleAssignment = new CEUserRoles { new CEUserRole { RoleID = (int)enCESystemRoleID.User } };
                        netUser.UserRoles = roleAssignment.ToArray();
                        netUser = ProjectHandler.UserManager.Save(netUser, "preapproved user", true);

                        CEUserDetail948 userDetail = new CEUserDetail948();
                        userDetail.UserID = netUser.UserID;
                        userDetail.IsApproved = true;
                        userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "preapproved user detail");
                    }
                }

                //Close excel file
                excel.CloseWorkbook();
            }

            ret.Data = users.ToArray();
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }



    #region Library Utils Methods

    [WebMethod(EnableSession = true)]
    public CServiceResult GetUserAdminRequestReceivers()
    {
        CServiceResult ret = GetServiceResult();

        if (IsServiceResultError(ret))
            return ret;

        try
        {

            CEUserDetail948s dt = CSCUserDetail948.Instance().GetByForeignKey(0, 1);

            CServiceDataEnumerable retData = new CServiceDataEnumerable();

            retData.SetValue(dt);

            ret.Data = retData;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }



    /// <summary>
    /// Updates user detail observer - flag indicating if admin prefers to receive new registration requests
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult SetUserAdminRequestReceiver(int UserID)
    {
        CServiceResult ret = GetServiceResult();

        if (IsServiceResultError(ret))
            return ret;

        try
        {
            //Validate if admin
            CEUserRoles roles = CSCUserRole.Instance().GetByForeignKey(UserID, 0, 0);
            bool isAdmin = false;
            if (roles.Any())
                isAdmin = roles.First().RoleID < (int)enCESystemRoleID.User;

            if (isAdmin)
            {
                CEUserDetail948 userDetail = CSCUserDetail948.Instance().GetByPrimaryKey(UserID);

                if (userDetail == null || userDetail.UserID == 0)
                    throw new Exception("Unhandled User Exception");

                userDetail.IsRecieveRequests = true;
                userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "save - request email");


                ret.Data = userDetail;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }
    #endregion
    /// <summary>
    /// Verifies if the account has just been activated
    /// </summary>
    /// <param name="Username">User's username to check</param>
    /// <param name="Password">User's password</param>
    /// <returns>True if user has just been created or false if user already have both account and user detail</returns>
    [WebMethod(EnableSession = false)]
    public CServiceResult IsUserAccountActivation(string Username, string Password)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEUser u = ProjectHandler.UserManager.UserByLoginCredentials(Username, Password);

            if (u != null && u.UserID != 0 && ProjectHandler.UserManager.IsActive(u)
                    && ((CUserHandler948)ProjectHandler.UserManager).IsUserAccountActivation(u.UserID))
            {
                CEUserDetail948 userDetail = CSCUserDetail948.Instance().GetByPrimaryKey(u.UserID);

                if (userDetail == null || userDetail.UserID == 0)
                {
                    userDetail = new CEUserDetail948();
                    userDetail.IsEmailRequest = false;
                    userDetail.UserID = u.UserID;

                }

                userDetail.VerificationCode = Guid.NewGuid().ToString();
                userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "account activation request");

                //construct e-mail message
                CEmailDetail message = new CEmailDetail();
                StringBuilder sb = new StringBuilder();

                NameValueCollection nvc = new NameValueCollection();
                string url = "";

                sb.AppendLine(CUtils.HtmlEncode("Dear %%FIRST_NAME%% %%LAST_NAME%%,"));
                sb.AppendLine("");
                sb.AppendLine(CUtils.HtmlEncode(string.Format("It is time to reactivate your account on the {0}. Please click on the link below to reactivate your account now.", CAppManager.AppName)));
                sb.AppendLine("&nbsp;&nbsp;&nbsp;&nbsp;" + CUtils.HtmlEncode("%%ACCOUNT_ACTIVATION_URL%%"));
                sb.AppendLine("");
                sb.AppendLine(CUtils.HtmlEncode(string.Format("Your account must remain activated for you to access the {0}. If you are unable to click the link above, please copy and paste the entire link into your web browser.", CAppManager.AppName)));

                url = CAppManager.SiteURL + "global/login.aspx";
                url = CUtils.AppendQueryStringItem(url, "UID", userDetail.UserID.ToString());
                url = CUtils.AppendQueryStringItem(url, "VC", userDetail.VerificationCode);

                nvc.Add("%%FIRST_NAME%%", CUtils.HtmlEncode(u.FirstName));
                nvc.Add("%%LAST_NAME%%", CUtils.HtmlEncode(u.LastName));
                nvc.Add("%%ACCOUNT_ACTIVATION_URL%%", url);

                string messageBody = CUtils.ReplaceToks(sb.ToString(), nvc).Replace(Environment.NewLine, "<br />") + getEmailSignoffText(true, "");


                message.ToEmail = u.Email;
                message.Subject = "Account Reactivation";
                message.Body = messageBody;
                message.IsBodyHTML = true;

                message.SendApplicationEmail();

                ret.Data = true;


            }
            else
            {
                ret.Data = false;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }


    /// <summary>
    /// This method is used in the following scenario:
    /// Whenever the user is deactivated and is not supposed to work with the system anymore, an
    /// email will be sent to user with verification code by using IsUserAccountActivation() method
    /// and then the user will be provided with a link to reactive their account. After clicking the
    /// link user will be passed by a page and the verification code will be processed within this method
    /// </summary>
    /// <param name="UserID">Contains the desired user ID that is being reset</param>
    /// <param name="VerificationCode">Contains the verification code sent with an email to the user</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessAccountReactivation(int UserID, string VerificationCode)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEUser user = null;
            CEUserDetail948 userDetail = CSCUserDetail948.Instance().GetByPrimaryKey(UserID);

            if (UserID != 0)
            {
                user = ProjectHandler.UserManager.UserByID(UserID, true);
            }

            //Create a user detail instance
            if (userDetail == null)
                userDetail = new CEUserDetail948();

            VerificationCode = CLibraryUtils.ForceString(VerificationCode);

            //Enable user account activation if user and verification code are valid
            if (user != null && user.UserID != 0 && userDetail.UserID != 0
                && VerificationCode.Equals(userDetail.VerificationCode, StringComparison.InvariantCulture))
            {
                userDetail.VerificationCode = null;
                userDetail.LastActivated = DateTime.Now;
                userDetail.IsApproved = true;
                userDetail = CSCUserDetail948.Instance().Save(CAppManager.AppSettings, userDetail, "Account Reactivated");

                ret.Data = true;
            }
            else
            {
                //Specified a wrong code or already processed the request, do not let the user attempt again
                throw new CRequestValidationEx("The link specified is either invalid or the account reactivation was previously processed.");
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region User Department Methods

    /// <summary>
    /// Retrieves the User Department based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="DepartmentID"><b>{DataType(enColUserDepartment948.DepartmentID)=WebApplication.enCEDataType.Int}</b> - Search value for column DepartmentID.</param>
    /// <param name="UserID"><b>{DataType(enColUserDepartment948.UserID)=WebApplication.enCEDataType.Int}</b> - Search value for column UserID.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColUserDepartment948)=Project948.Business.Entities.enColUserDepartment948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDepartmentGetByForeignKey(int DepartmentID, int UserID, enColUserDepartment948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEUserDepartment948s ent = new CEUserDepartment948s();
            ent = CSCUserDepartment948.Instance().GetByForeignKey(DepartmentID, UserID, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEUserDepartment948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update User Department.
    /// </summary>
    /// <param name="UserDepartment">The <b>{DataType(CEUserDepartment948_JSON)=Project948.Business.Entities.CEUserDepartment948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDepartmentSave(CEUserDepartment948_JSON UserDepartment, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            var existingItems = CSCUserDepartment948.Instance().GetByForeignKey(0, UserDepartment.UserID, 0, true);

            CEUserDepartment948 existingItem = null;
            if (existingItems != null && existingItems.Any())
            {
                existingItem = existingItems.First();
                existingItem.DepartmentID = UserDepartment.DepartmentID;

                ret.Data = CSCUserDepartment948.Instance().Save(CAppManager.AppSettings, existingItem, "save", DeepSave);
            }
            else
            {
                ret.Data = CSCUserDepartment948.Instance().Save(CAppManager.AppSettings, UserDepartment, "save", DeepSave);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region User Permission Methods

    /// <summary>
    /// Retrieves the User Permission based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="UserID"><b>{DataType(enColUserPermission948.UserID)=WebApplication.enCEDataType.Int}</b> - Search value for column UserID.</param>
    /// <param name="PermissionID"><b>{DataType(enColUserPermission948.PermissionID)=WebApplication.enCEDataType.Int}</b> - Search value for column PermissionID.</param>
    /// <param name="IsActive"><b>{DataType(enColUserPermission948.IsActive)=WebApplication.enCEDataType.Int}</b> - Search value for column IsActive.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColUserPermission948)=Project948.Business.Entities.enColUserPermission948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionGetByForeignKey(int UserID, int PermissionID, int IsActive, enColUserPermission948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEUserPermission948s ent = new CEUserPermission948s();
            ent = CSCUserPermission948.Instance().GetByForeignKey(UserID, PermissionID, IsActive, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEUserPermission948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }



    /// <summary>
    /// Add or update User Permission Related By User
    /// </summary>
    /// <param name="UserPermission">The <b>{DataType(CEUserPermission948_JSON)=Project948.Business.Entities.CEUserPermission948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionSaveAllByUser(int UserID, CEUserPermission948_JSON[] UserPermissions, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEUserPermission948s ents = new CEUserPermission948s();

            if (UserPermissions != null)
            {
                //Copies the array to a list
                foreach (var permission in UserPermissions)
                {
                    ents.Add(permission);
                }
            }

            ret.Data = CSCUserPermission948.Instance().SaveAllByUser(CAppManager.AppSettings, UserID, ents, "save - all", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Retrieves the User Permission Role based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="UserPermissionID"><b>{DataType(enColUserPermissionRole948.UserPermissionID)=WebApplication.enCEDataType.Int}</b> - Search value for column UserPermissionID.</param>
    /// <param name="RoleID"><b>{DataType(enColUserPermissionRole948.RoleID)=WebApplication.enCEDataType.Int}</b> - Search value for column RoleID.</param>
    /// <param name="UserID"><b>{DataType(enColUserPermissionRole948.UserID)=WebApplication.enCEDataType.Int}</b> - Search value for column UserID.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColUserPermissionRole948)=Project948.Business.Entities.enColUserPermissionRole948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionRoleGetByForeignKey(int UserPermissionID, int RoleID, int UserID, enColUserPermissionRole948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEUserPermissionRole948s ent = new CEUserPermissionRole948s();
            ent = CSCUserPermissionRole948.Instance().GetByForeignKey(UserPermissionID, RoleID, UserID, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEUserPermissionRole948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Retrieves the User Permission Country based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="UserPermissionID"><b>{DataType(enColUserPermissionCountry948.UserPermissionID)=WebApplication.enCEDataType.Int}</b> - Search value for column UserPermissionID.</param>
    /// <param name="CountryID"><b>{DataType(enColUserPermissionCountry948.CountryID)=WebApplication.enCEDataType.Int}</b> - Search value for column CountryID.</param>
    /// <param name="UserID"><b>{DataType(enColUserPermissionCountry948.UserID)=WebApplication.enCEDataType.Int}</b> - Search value for column UserID.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColUserPermissionCountry948)=Project948.Business.Entities.enColUserPermissionCountry948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPermissionCountryGetByForeignKey(int UserPermissionID, int CountryID, int UserID, enColUserPermissionCountry948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEUserPermissionCountry948s ent = new CEUserPermissionCountry948s();
            ent = CSCUserPermissionCountry948.Instance().GetByForeignKey(UserPermissionID, CountryID, UserID, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEUserPermissionCountry948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Region Methods

    /// <summary>
    /// Retrieves the Region based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="Name"><b>{DataType(enColRegion948.Name)=WebApplication.enCEDataType.Text}</b> - Search value for column Name.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColRegion948)=Project948.Business.Entities.enColRegion948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionGetByForeignKey(string Name, enColRegion948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CERegion948s ent = new CERegion948s();

            //Check if sorting on DisplayOrder - this is a special case where sorting could occur
            //after the IBO restricts the results to currently accessible regions via the access plan
            //to treat the case where DisplayOrder is not sequential order
            bool loadAllAndSort = (PageSize != 0 && SortColumn == enColRegion948.DisplayOrder);

            if (loadAllAndSort)
            {
                //Load ALL and sort manually
                CERegion948s allData = CSCRegion948.Instance().GetByForeignKey(Name, 0, -1, -1, -1, 0, enColRegion948.None);

                IEntityList listEntity = ent;
                CUtils.SetSortedEntityList<CERegion948>(CUtils.GetProperty<CERegion948>(o => (object)o.DisplayOrder), allData, SortAscending, PageNum, PageSize, ref listEntity);
            }
            else
            {
                //Simply specify the desired sorting params; database is more efficient than in-memory
                ent = CSCRegion948.Instance().GetByForeignKey(Name, 0, -1, -1, -1, 0, SortColumn, SortAscending, PageSize, PageNum);
            }

            //Create new instance if returned null
            if (ent == null)
                ent = new CERegion948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Region by primary key.
    /// </summary>
    /// <param name="RegionID"><b>{DataType(CERegion948.RegionID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionGetByPrimaryKey(int RegionID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CERegion948 ent = CSCRegion948.Instance().GetByPrimaryKey((int)RegionID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CERegion948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Region.
    /// </summary>
    /// <param name="Region">The <b>{DataType(CERegion948_JSON)=Project948.Business.Entities.CERegion948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionSave(Project948.Business.Entities.CERegion948_JSON Region, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CERegion948s existingItems = CSCRegion948.Instance().GetByForeignKey(Region.Name);
            if (existingItems != null && existingItems.Any())
            {
                string tmpNameUpper = CLibraryUtils.ForceString(Region.Name);

                foreach (CERegion948 existingItem in existingItems)
                {
                    if (existingItem.RegionID != Region.RegionID
                        && tmpNameUpper.Equals(CLibraryUtils.ForceString(existingItem.Name), StringComparison.InvariantCultureIgnoreCase))
                        throw new CRequestValidationEx("The specified name already exists. The region name must be unique.");
                }
            }

            ret.Data = CSCRegion948.Instance().Save(CAppManager.AppSettings, Region, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Region matching the specified values.
    /// </summary>
    /// <param name="RegionIDs"><b>{DataType(CERegion948.RegionID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the regions to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionDelete(List<int> RegionIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CERegion948s entAll = CSCRegion948.Instance().GetAll();
            CERegion948s ent = new CERegion948s();

            //If null, set to empty list
            if (RegionIDs == null)
                RegionIDs = new List<int>();

            //Remove duplicate IDs
            RegionIDs = RegionIDs.Distinct().ToList();

            //Loops through the full list of CERegions and looks for a data match for the region id specified in th RegionIDs list
            foreach (int id in RegionIDs)
            {
                foreach (CERegion948 item in entAll)
                {
                    if (item.RegionID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCRegion948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Revalues the DisplayOrder and reorders the results accordingly, enabling the record to be moved up or down in the resulting display order.
    /// Call when using the "move up/down" in the region access grid.
    /// </summary>
    /// <param name="Region"><b>{DataType(CERegion948_JSON)=Project948.Business.Entities.CERegion948}</b> - Region to modify the display order.</param>
    /// <param name="IsMoveUp">True, to move up; otherwise, false.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionSetDisplayOrder(CERegion948_JSON Region, bool IsMoveUp)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            if (Region != null && Region.RegionID != 0)
            {
                CERegion948s ents = CSCRegion948.Instance().GetByForeignKey(null, 0, -1, 1, (IsMoveUp ? enCASearchDisplayOrder948.LT : enCASearchDisplayOrder948.GT), Region.DisplayOrder);
                if (ents != null)
                {
                    var entFound = ents.OrderBy(o => o.DisplayOrder)
                        .AsEnumerable<CERegion948>()
                        .Where(o2 => o2.RegionID != Region.RegionID
                            && !(o2.DisplayOrder == Region.DisplayOrder));

                    CERegion948 updateRecord = null;
                    if (entFound.Any())
                    {
                        updateRecord = (IsMoveUp ? entFound.Last() : entFound.First());
                    }

                    if (updateRecord != null)
                    {
                        int tmpIndex = Region.DisplayOrder;
                        Region.DisplayOrder = updateRecord.DisplayOrder;
                        updateRecord.DisplayOrder = tmpIndex;

                        //Save both records
                        ret.Data = CSCRegion948.Instance().Save(CAppManager.AppSettings, Region, "save - reorder region");
                        updateRecord = CSCRegion948.Instance().Save(CAppManager.AppSettings, updateRecord, "save - reorder region");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }
    #endregion

    #region Region Permission Role Methods

    /// <summary>
    /// Retrieves the Region Permission Role based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="SortColumn">A value of the <b>{DataType(enColRegionPermissionRole948)=Project948.Business.Entities.enColRegionPermissionRole948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionPermissionRoleGetByForeignKey(int UserID, enColRegionPermissionRole948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult(); //get role of a user
        CEUserRole tmpRole = CSCUserRole.Instance().GetByForeignKey(UserID, 0, 0)[0];
        int role = (tmpRole != null ? tmpRole.RoleID : 0);

        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CERegionPermissionRole948s ent = new CERegionPermissionRole948s();
            ent = CSCRegionPermissionRole948.Instance().GetByForeignKey(0, role, 0);
            CERegionPermission948s ents = new CERegionPermission948s();

            foreach (CERegionPermissionRole948 item in ent)
            {
                ents.Add(CSCRegionPermission948.Instance().GetByPrimaryKey(item.RegionPermissionID));
                data.NumItems++;
            }

            //Create new instance if returned null
            if (ent == null)
                ent = new CERegionPermissionRole948s();
            CERegionCountry948s countryRegionList = CSCRegionCountry948.Instance().GetAll();
            CERegionCountry948s countryList = new CERegionCountry948s();
            int countryOwnerID = (role < (int)enCESystemRoleID.User ? -1 : 1);

            CECountry948s countries = CSCCountry948.Instance().GetByForeignKey(countryOwnerID, 1, AuthUserID, 1);

            foreach (CERegionCountry948 crc in countryRegionList)
            {
                foreach (CECountry948 country in countries)
                {
                    if (country.CountryID == crc.CountryID)
                    {
                        foreach (CERegionPermission948 permission in ents)
                        {
                            if (permission.IsActive)
                            {
                                if (permission.RegionID == crc.RegionID && !countryList.Contains(crc))
                                {
                                    countryList.Add(crc);
                                }
                            }
                        }
                    }
                }
            }

            var wrapped = new Dictionary<string, object>();
            wrapped.Add("RegionPermissions", ents);
            wrapped.Add("CountryRegionList", countryList);

            data.SetValue(wrapped);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }
    #endregion

    #region Region Country 948 Methods

    /// <summary>
    /// Retrieves the Region Country 948 based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="RegionID"><b>{DataType(enColRegionCountry948.RegionID)=WebApplication.enCEDataType.Int}</b> - Search value for column RegionID.</param>
    /// <param name="CountryID"><b>{DataType(enColRegionCountry948.CountryID)=WebApplication.enCEDataType.Int}</b> - Search value for column CountryID.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColRegionCountry948)=Project948.Business.Entities.enColRegionCountry948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegionCountryGetByForeignKey(int RegionID, int CountryID, int IsFilterUserPermission, int PermissionID, int FilterUserID, enColRegionCountry948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CERegionCountry948s ent = new CERegionCountry948s();
            ent = CSCRegionCountry948.Instance().GetByForeignKey(RegionID, CountryID, IsFilterUserPermission, PermissionID, FilterUserID, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CERegionCountry948s();

            if (PageSize == 0 && SortColumn == enColRegionCountry948.DisplayOrder)
            {
                IEntityList listEntity = ent;
                CUtils.SetSortedEntityList<CERegionCountry948>(CUtils.GetProperty<CERegionCountry948>(o => (object)o.DisplayOrder), ent, SortAscending, PageNum, PageSize, ref listEntity);
            }

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion
    #region Section Methods

    /// <summary>
    /// Retrieves all Sections ordered by DisplayOrder (ASC).
    /// </summary>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult SectionGetAllOrdered()
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            data.SetValue(CSCSection948.Instance().GetByForeignKey(enColSection948.DisplayOrder));

            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Retrieves all Sections ordered by DisplayOrder (ASC).
    /// </summary>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult SectionGetAllOrderedTemplate(int? planTemplateID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            data.SetValue(CSCSection948.Instance().GetByForeignKey(enColSection948.DisplayOrder));

            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Section by primary key.
    /// </summary>
    /// <param name="SectionID"><b>{DataType(CESection948.SectionID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult SectionGetByPrimaryKey(int SectionID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CESection948 ent = CSCSection948.Instance().GetByPrimaryKey((int)SectionID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CESection948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion
    #region Product Methods

    /// <summary>
    /// Retrieves the Product based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="Name"><b>{DataType(enColProduct948.Name)=WebApplication.enCEDataType.Text}</b> - Search value for column Name.</param>
    /// <param name="PermissionID"><b>{DataType(enColProduct948.Name)=WebApplication.enCEDataType.Text}</b> - Search value for column PermissionID.</param>
    /// <param name="IsActive"><b>{DataType(enColProduct948.IsActive)=WebApplication.enCEDataType.Text}</b> - Search value for column IsActive.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColProduct948)=Project948.Business.Entities.enColProduct948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductGetByForeignKey(string Name, int PermissionID, int IsActive, enColProduct948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEProduct948s ent = new CEProduct948s();

            //Check if sorting on DisplayOrder - this is a special case where sorting could occur
            //after the IBO restricts the results to currently accessible regions via the access plan
            //to treat the case where DisplayOrder is not sequential order
            bool loadAllAndSort = (PageSize != 0 && SortColumn == enColProduct948.DisplayOrder);

            if (loadAllAndSort)
            {
                //Load ALL and sort manually
                CEProduct948s allData = CSCProduct948.Instance().GetByForeignKey(Name, PermissionID, IsActive, -1, -1, 0, enColProduct948.None);
                if (allData == null)
                    allData = new CEProduct948s();

                IEntityList listEntity = ent;
                CUtils.SetSortedEntityList<CEProduct948>(CUtils.GetProperty<CEProduct948>(o => (object)o.DisplayOrder), allData, SortAscending, PageNum, PageSize, ref listEntity);
            }
            else
            {
                //Simply specify the desired sorting params; database is more efficient than in-memory
                ent = CSCProduct948.Instance().GetByForeignKey(Name, PermissionID, IsActive, -1, -1, 0, SortColumn, SortAscending, PageSize, PageNum);
            }

            //Create new instance if returned null
            if (ent == null)
                ent = new CEProduct948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Product by primary key.
    /// </summary>
    /// <param name="ProductID"><b>{DataType(CEProduct948.ProductID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductGetByPrimaryKey(int ProductID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEProduct948 ent = CSCProduct948.Instance().GetByPrimaryKey((int)ProductID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEProduct948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Product.
    /// </summary>
    /// <param name="Product">The <b>{DataType(CEProduct948_JSON)=Project948.Business.Entities.CEProduct948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductSave(CEProduct948_JSON Product, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEProduct948s existingItems = CSCProduct948.Instance().GetByForeignKey(Product.Name);
            if (existingItems != null && existingItems.Any())
            {
                string tmpNameUpper = CLibraryUtils.ForceString(Product.Name);

                foreach (CEProduct948 existingItem in existingItems)
                {
                    if (existingItem.ProductID != Product.ProductID
                        && tmpNameUpper.Equals(CLibraryUtils.ForceString(existingItem.Name), StringComparison.InvariantCultureIgnoreCase))
                        throw new CRequestValidationEx("The specified name already exists. The product name must be unique.");
                }
            }

            if (DeepSave && Product.ProductID != 0)
            {
                //Special handling of child collection - need to consider existing data and merge changes accordingly or delete existing if not in collection
                CEProductPermission948s existingRoles = CSCProductPermission948.Instance().GetByForeignKey(Product.ProductID, 0);
                CEProductPermission948s tmpRoles = new CEProductPermission948s();
                if (Product.ProductPermissions != null)
                {
                    CEProductPermission948 existingStoredPC;
                    foreach (CEProductPermission948 item in Product.ProductPermissions)
                    {
                        //Find matching PermissionID
                        existingStoredPC = null;
                        foreach (CEProductPermission948 match in existingRoles)
                        {
                            if (match.PermissionID == item.PermissionID)
                            {
                                existingStoredPC = match;
                                break;
                            }
                        }
                        if (existingStoredPC == null)
                        {
                            //Does not exist, add new record
                            existingStoredPC = item;
                        }
                        else
                        {
                            //Update existing record
                            existingStoredPC.PermissionID = item.PermissionID;
                            existingStoredPC.ProductID = item.ProductID;
                            existingStoredPC.IsActive = item.IsActive;
                        }

                        tmpRoles.Add(existingStoredPC);
                    }
                }
                Product.ProductPermissions = tmpRoles.ToArray();
            }

            ret.Data = CSCProduct948.Instance().Save(CAppManager.AppSettings, Product, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Product matching the specified values.
    /// </summary>
    /// <param name="ProductIDs"><b>{DataType(CEProduct948.ProductID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the products to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductDelete(List<int> ProductIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEProduct948s entAll = CSCProduct948.Instance().GetAll();
            CEProduct948s ent = new CEProduct948s();

            //If null, set to empty list
            if (ProductIDs == null)
                ProductIDs = new List<int>();

            //Remove duplicate IDs
            ProductIDs = ProductIDs.Distinct().ToList();

            //Loops through the full list of CEProducts and looks for a data match for the product id specified in th ProductIDs list
            foreach (int id in ProductIDs)
            {
                foreach (CEProduct948 item in entAll)
                {
                    if (item.ProductID == id)
                    {
                        ent.Add(item);
                        break;
                    }
                }
            }

            try
            {
                CSCProduct948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Revalues the DisplayOrder and reorders the results accordingly, enabling the record to be moved up or down in the resulting display order.
    /// Call when using the "move up/down" in the product access grid.
    /// </summary>
    /// <param name="Product"><b>{DataType(CEProduct948_JSON)=Project948.Business.Entities.CEProduct948}</b> - Product to modify the display order.</param>
    /// <param name="IsMoveUp">True, to move up; otherwise, false.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductSetDisplayOrder(CEProduct948_JSON Product, bool IsMoveUp)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            if (Product != null && Product.ProductID != 0)
            {
                CEProduct948s ents = CSCProduct948.Instance().GetByForeignKey(null, 0, -1, 1, (IsMoveUp ? enCASearchDisplayOrder948.LT : enCASearchDisplayOrder948.GT), Product.DisplayOrder);
                if (ents != null)
                {
                    var entFound = ents.OrderBy(o => o.DisplayOrder)
                        .AsEnumerable<CEProduct948>()
                        .Where(o2 => o2.ProductID != Product.ProductID
                            && !(o2.DisplayOrder == Product.DisplayOrder));

                    CEProduct948 updateRecord = null;
                    if (entFound.Any())
                    {
                        updateRecord = (IsMoveUp ? entFound.Last() : entFound.First());
                    }

                    if (updateRecord != null)
                    {
                        int tmpIndex = Product.DisplayOrder;
                        Product.DisplayOrder = updateRecord.DisplayOrder;
                        updateRecord.DisplayOrder = tmpIndex;

                        //Save both records
                        ret.Data = CSCProduct948.Instance().Save(CAppManager.AppSettings, Product, "save - reorder product");
                        updateRecord = CSCProduct948.Instance().Save(CAppManager.AppSettings, updateRecord, "save - reorder product");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Product Permission Methods

    /// <summary>
    /// Retrieves the product Permission based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="ProductID"><b>{DataType(enColProductPermission948.ProductID)=WebApplication.enCEDataType.Int}</b> - Search value for column ProductID.</param>
    /// <param name="PermissionID"><b>{DataType(enColProductPermission948.PermissionID)=WebApplication.enCEDataType.Int}</b> - Search value for column PermissionID.</param>
    /// <param name="SortColumn">A value of the <b>{DataType(enColProductPermission948)=Project948.Business.Entities.enColProductPermission948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductPermissionGetByForeignKey(int ProductID, int PermissionID, enColProductPermission948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEProductPermission948s ent = new CEProductPermission948s();
            ent = CSCProductPermission948.Instance().GetByForeignKey(ProductID, PermissionID, SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEProductPermission948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Product Permission.
    /// </summary>
    /// <param name="ProductPermission">The <b>{DataType(CEProductPermission948_JSON)=Project948.Business.Entities.CEProductPermission948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProductPermissionSave(CEProductPermission948_JSON ProductPermission, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEProductPermission948 retItem = CSCProductPermission948.Instance().Save(CAppManager.AppSettings, ProductPermission, "save", DeepSave);
            ret.Data = retItem;
        }
        catch (Exception)
        {
            ConfigureDataItemConflictSaveResult(ret);
        }

        return ret;
    }

    #endregion

    #region Department Methods

    /// <summary>
    /// Retrieves the Department based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="SortColumn">A value of the <b>{DataType(enColDepartment948)=Project948.Business.Entities.enColDepartment948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentGetByForeignKey(enColDepartment948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CEDepartment948s ent = new CEDepartment948s();

            //Check if sorting on DisplayOrder - this is a special case where sorting could occur
            //after the IBO restricts the results to currently accessible regions via the access plan
            //to treat the case where DisplayOrder is not sequential order
            bool loadAllAndSort = (PageSize != 0 && SortColumn == enColDepartment948.DisplayOrder);

            if (loadAllAndSort)
            {
                //Load ALL and sort manually
                CEDepartment948s allData = CSCDepartment948.Instance().GetByForeignKey(SortColumn, SortAscending, 0, 0);
                if (allData == null)
                    allData = new CEDepartment948s();

                IEntityList listEntity = ent;
                CUtils.SetSortedEntityList<CEDepartment948>(CUtils.GetProperty<CEDepartment948>(o => (object)o.DisplayOrder), allData, SortAscending, PageNum, PageSize, ref listEntity);
            }
            else
            {
                //Simply specify the desired sorting params; database is more efficient than in-memory
                ent = CSCDepartment948.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            }

            //Create new instance if returned null
            if (ent == null)
                ent = new CEDepartment948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Returns the matching Department by primary key.
    /// </summary>
    /// <param name="DepartmentID"><b>{DataType(CEDepartment948.DepartmentID)=WebApplication.enCEDataType.IntPK}</b></param>
    /// <param name="DeepLoad">True to populate the child entities/collection references.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentGetByPrimaryKey(int DepartmentID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEDepartment948 ent = CSCDepartment948.Instance().GetByPrimaryKey((int)DepartmentID, DeepLoad);

            //Create new instance if returned null
            if (ent == null)
                ent = new CEDepartment948();

            ret.Data = ent;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Add or update Department.
    /// </summary>
    /// <param name="Department">The <b>{DataType(CEDepartment948_JSON)=Project948.Business.Entities.CEDepartment948}</b> object to save.</param>
    /// <param name="DeepSave">True to perform a save of all child entities/collections.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentSave(CEDepartment948_JSON Department, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEDepartment948s existingItems = CSCDepartment948.Instance().GetByForeignKey(enColDepartment948.None, true, 0, 0);
            if (existingItems != null && existingItems.Any())
            {
                string tmpNameUpper = CLibraryUtils.ForceString(Department.Name);

                foreach (CEDepartment948 existingItem in existingItems)
                {
                    if (existingItem.DepartmentID != Department.DepartmentID
                        && tmpNameUpper.Equals(CLibraryUtils.ForceString(existingItem.Name), StringComparison.InvariantCultureIgnoreCase))
                        throw new CRequestValidationEx("The specified name already exists. The product name must be unique.");
                }
            }

            ret.Data = CSCDepartment948.Instance().Save(CAppManager.AppSettings, Department, "save", DeepSave);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Deletes the Department matching the specified values.
    /// </summary>
    /// <param name="DepartmentIDs"><b>{DataType(CEDepartment948.DepartmentID)=WebApplication.enCEDataType.IntPK}</b> - IDs of the departments to delete.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentDelete(List<int> DepartmentIDs)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CEDepartment948s entAll = CSCDepartment948.Instance().GetAll();
            CEDepartment948s ent = new CEDepartment948s();

            //If null, set to empty list
            if (DepartmentIDs == null)
                DepartmentIDs = new List<int>();

            //Remove duplicate IDs
            DepartmentIDs = DepartmentIDs.Distinct().ToList();

            //Loops through the full list of CEDepartments and looks for a data match for the department id specified in th DepartmentIDs list
            foreach (int id in DepartmentIDs)
            {
                foreach (CEDepartment948 item in entAll)
                {
                    if (id == item.DepartmentID)
                    { ent.Add(item); }
                }
            }

            try
            {
                CSCDepartment948.Instance().Delete(CAppManager.AppSettings, ent);
            }
            catch (InvalidOperationException validationEx)
            {
                //Constraint or update/delete validation failed
                throw new CRequestValidationEx(validationEx.Message, validationEx);
            }
            catch (Exception)
            {
                throw;
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    /// <summary>
    /// Revalues the DisplayOrder and reorders the results accordingly, enabling the record to be moved up or down in the resulting display order.
    /// Call when using the "move up/down" in the department access grid.
    /// </summary>
    /// <param name="Department"><b>{DataType(CEDepartment948_JSON)=Project948.Business.Entities.CEDepartment948}</b> - Department to modify the display order.</param>
    /// <param name="IsMoveUp">True, to move up; otherwise, false.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult DepartmentSetDisplayOrder(CEDepartment948_JSON Department, bool IsMoveUp)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            if (Department != null && Department.DepartmentID != 0)
            {
                CEDepartment948s ents = CSCDepartment948.Instance().GetByForeignKey(enColDepartment948.None, true, 0, 0);
                if (ents != null)
                {
                    var entFound = ents.OrderBy(o => o.DisplayOrder)
                        .AsEnumerable<CEDepartment948>()
                        .Where(o2 => o2.DepartmentID != Department.DepartmentID
                            && (IsMoveUp ? o2.DisplayOrder < Department.DisplayOrder : o2.DisplayOrder > Department.DisplayOrder));

                    CEDepartment948 updateRecord = null;
                    if (entFound.Any())
                    {
                        updateRecord = (IsMoveUp ? entFound.Last() : entFound.First());
                    }

                    if (updateRecord != null)
                    {
                        int tmpIndex = Department.DisplayOrder;
                        Department.DisplayOrder = updateRecord.DisplayOrder;
                        updateRecord.DisplayOrder = tmpIndex;

                        //Save both records
                        ret.Data = CSCDepartment948.Instance().Save(CAppManager.AppSettings, Department, "save - reorder product");
                        updateRecord = CSCDepartment948.Instance().Save(CAppManager.AppSettings, updateRecord, "save - reorder product");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region Currency Methods

    /// <summary>
    /// Retrieves the Currency based on provided specified search criteria and configured sorting and paging settings.
    /// </summary>
    /// <param name="SortColumn">A value of the <b>{DataType(enColCurrency948)=Project948.Business.Entities.enColCurrency948}</b> enumeration to indicate how the data should be sorted.</param>
    /// <param name="SortAscending"><b>True</b> to sort ascending; otherwise, <b>False</b>.</param>
    /// <param name="PageSize">Number of items per page. A value of zero will return all rows.</param>
    /// <param name="PageNum">Page number, zero-based.</param>
    /// <returns>Service result containing the response data, or an error message if a critical error occurred.</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult CurrencyGetByForeignKey(enColCurrency948 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            CECurrency948s ent = new CECurrency948s();
            ent = CSCCurrency948.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            //Create new instance if returned null
            if (ent == null)
                ent = new CECurrency948s();

            data.SetValue(ent);
            ret.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret, false, false);
        }

        return ret;
    }

    #endregion

    #region User Export Methods

    #region Library Utils

    /// <summary>
    /// Returns the Export directory path.
    /// </summary>
    public string UserExportPathSuffix
    {
        get { return string.Format("Temp/User/{0}/Export/", AuthUserID); }
    }

    /// <summary>
    /// Returns the Export directory path.
    /// </summary>
    public string UserExportPathBase
    {
        get { return string.Format("{0}{1}", CAppManager.ProjectFilePathBase, UserExportPathSuffix); }
    }

    #endregion
    #endregion

    /// <summary>
    /// Saves a base 64 encoded image to the user's export directory.
    /// </summary>
    /// <param name="img">The <b>{DataType(string)=string}</b> base 64 encoded string representing the image to save.</param>
    /// <param name="name">The <b>{DataType(string)=string}</b> representing the name to save the file under.</param>
    /// <param name="extension">The <b>{DataType(string)=string}</b> representing the file extension for the image to save.</param>
    [WebMethod(EnableSession = true)]
    public CServiceResult SaveImage(string img, string name, string extension)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
            return ret;

        ret.Data = true;

        string path = UserExportPathBase + Path.GetFileName(name + "." + extension);

        byte[] bytes = null;

        try
        {
            bytes = Convert.FromBase64String(img.Replace("data:image/png;base64,", ""));
        }
        catch (ArgumentNullException)
        {
            Console.WriteLine("Base 64 string is null.");
            ret.Data = false;
        }
        catch (FormatException)
        {
            Console.WriteLine("Base 64 string length is not 4 or is not an even multiple of 4.");
            ret.Data = false;
        }

        FileStream stream = null;

        try
        {
            //IF (for Role mapping static file) directories does not exist then create accordingly
            string DirectoryPath = System.IO.Path.GetDirectoryName(path);
            if (!System.IO.Directory.Exists(DirectoryPath))
            {
                CUtils.CreateDirectory(DirectoryPath);
            }

            stream = new FileStream(path, FileMode.Create, FileAccess.Write);
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
        }
        catch (Exception e)
        {
            if (stream != null)
                stream.Close();
            Console.WriteLine("{0}", e.Message);
            ret.Data = false;
        }

        return ret;
    }
}
