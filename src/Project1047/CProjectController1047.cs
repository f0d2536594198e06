/*
 * Serves web methods for user records and product resources in this project. User reads convert
 * the stored user into a CUserItem1047 through a JSON round trip and attach the project user
 * detail. UserSave decides which password checks apply before it validates, encrypts and saves.
 * Product resources can be listed in pages or synced: ProductResourceSync downloads the file at
 * the resource's URL into a per-resource folder built by ConstructProductResourceFile, records the
 * file's name and size, and saves the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Base.Business.Entities;
using Base.Service.Client;
using Controller;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project1047.Business.Entities;
using Project1047.Service.Client;

namespace Project1047
{
    /// <summary>
    /// Controller for CProject1047
    /// </summary>
    public class CProjectController1047 : CControllerBase
    {
        #region construextors

        public CProjectController1047()
        {
        }

        #endregion construextors

        #region methods

        [System.Web.Services.WebMethod(EnableSession = true)]
        public CUserItem1047 UserGetByPrimaryKey(int UserID, bool DeepLoad = false)
        {
            CUserItem1047 item = null;
            CEUser user = ProjectHandler.UserManager.UserByID(UserID, DeepLoad);

            if(user == null) user = new CEUser();
            // Serialising the CEUser and reading the JSON back as CUserItem1047 carries the user's
            // values into the project item type; a user that is not found yields an empty item.
            item = DeserializeParam<CUserItem1047>(SerializeJSON(user));

            if(DeepLoad)
            {
                // A user ID of 0 skips the detail lookup, so the empty detail assigned below is
                // used.
                if(UserID != 0)
                    item.UserDetail = CSCUserDetail1047.Instance().GetByPrimaryKey(UserID);

                //this loads subscriptions and first 10 roles
                item.Populate();
            }

            //if user doesn't exist, passing enc set false means they can un-check and check IsLocked
            if(item.UserDetail == null) item.UserDetail = new CEUserDetail1047();
            if(UserID == 0) item.IsLocked = false;

            return item;
        }

        [System.Web.Services.WebMethod(EnableSession = true)]
        [CAttributeControllerWebMethod(IsEmailExceptions = true)]
        public CUserItem1047 UserSave(string Item, CUserValidationSetting ValidationSetting = null, bool DeepSave = false, bool IsProfileSave = false)
        {
            CUserItem1047 itemForSaving = DeserializeParam<CUserItem1047>(Item);
            if(ValidationSetting == null) ValidationSetting = new CUserValidationSetting();

            // Password rules apply to new users and to any request that supplies a password or its
            // confirmation, and a profile save also demands the current password.
            if(itemForSaving.UserID == 0 || CLibraryUtils.ForceString(ValidationSetting.Password) != "" || CLibraryUtils.ForceString(ValidationSetting.ConfirmPassword) != "")
                ValidationSetting.IsValidatePassword = true;
            if(IsProfileSave)
            {
                ValidationSetting.IsValidatePassword = true;
                ValidationSetting.IsCheckCurrentPassword = true;
                ValidationSetting.IsCurrentPasswordSpecified = true;
            }

            if(ValidationSetting.IsValidatePassword && itemForSaving.UserID != 0)
            {
                CEUser ceUser = CSCUser.Instance().GetByPrimaryKey(itemForSaving.UserID);
                // For an existing user, a current password that was not specified is filled from
                // the stored one so its validation passes. A specified one must match the stored
                // value when IsCheckCurrentPassword is set.
                if(ceUser != null && ceUser.UserID != 0)
                {
                    if(!ValidationSetting.IsCurrentPasswordSpecified)
                        ValidationSetting.CurrentPassword = CUtils.Decrypt(ceUser.PasswordEncrypted);
                    else if(ValidationSetting.IsCheckCurrentPassword && ValidationSetting.IsCurrentPasswordSpecified && !CUtils.Decrypt(ceUser.PasswordEncrypted).Equals(ValidationSetting.CurrentPassword))
                    {
                        throw new CRequestValidationEx("The current password specified is invalid.");
                    }
                }
            }

            List<string> validationResults = null;

            // This runs after the current-password check, so a profile save with blank new
            // passwords still needs the correct current password but skips new-password
            // validation.
            if(IsProfileSave && CLibraryUtils.ForceString(ValidationSetting.Password) == "" && CLibraryUtils.ForceString(ValidationSetting.ConfirmPassword) == "")
                ValidationSetting.IsValidatePassword = false;
            validationResults = UserHandler.Validate(itemForSaving, ValidationSetting);
            if(validationResults != null && validationResults.Any())
            {
                // All validation messages are returned together, one per line, in a single
                // exception.
                throw new CRequestValidationEx(String.Join(Environment.NewLine, validationResults.ToArray()));
            }

            //apply new password
            string plainTextPassword = CLibraryUtils.ForceString(ValidationSetting.Password);
            // With no new password, the PasswordEncrypted value from the submitted item is saved
            // unchanged.
            if(plainTextPassword != "")
            {
                itemForSaving.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);
            }

            // The handler's returned object is cast back to CUserItem1047, the type it was given.
            itemForSaving = (CUserItem1047)UserHandler.Save(itemForSaving
                                        , "save"
                                        , DeepSave
                                       );
            return itemForSaving;
        }

        [System.Web.Services.WebMethod(EnableSession = true)]
        public CEProductResource1047s ProductResourceGetByForeignKey(enColProductResource1047 SortColumn = enColProductResource1047.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEProductResource1047s pages = CSCProductResource1047.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

            // A null service result becomes an empty collection, so callers always receive a list.
            if(pages == null) pages = new CEProductResource1047s();
            return pages;
        }

        /// <summary>
        /// Attempts to sync file data from URL - throws exceptions
        /// </summary>
        /// <param name="ProductResourceID"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(EnableSession = true)]
        [CAttributeControllerWebMethod(IsEmailExceptions = true)]
        public CEProductResource1047 ProductResourceSync(int ProductResourceID)
        {
            CEProductResource1047 item = CSCProductResource1047.Instance().GetByPrimaryKey(ProductResourceID);

            // Only an existing, enabled resource with a URL is synced; anything else throws
            // InvalidOperationException.
            if(item != null && item.ProductResourceID != 0 && item.IsEnabled && CLibraryUtils.ForceString(item.URL) != "")
            {
                // file starts as the resource's folder and becomes the full target path once the
                // file name is known.
                var file = ConstructProductResourceFile(item, true);
                if(!System.IO.Directory.Exists(file))
                    Welravia.Web.Utils.CUtils.CreateDirectory(file);

                using(var webClient = new System.Net.WebClient())
                {
                    // The Uri constructor throws UriFormatException for a URL it cannot parse,
                    // such as a relative one.
                    var uri = new Uri(item.URL);
                    string fileName = null;
                    // File URIs keep their own name. Other URLs use the sanitised last path
                    // segment: a path "/docs/" gives no name and becomes PI.pdf, as does a name
                    // starting with a dot, while "/a/b.pdf" gives b.pdf because the query string
                    // is not part of AbsolutePath.
                    if(uri.IsFile)
                    {
                        fileName = System.IO.Path.GetFileName(uri.LocalPath);
                    }
                    else
                    {
                        try
                        {
                            fileName = System.IO.Path.GetFileName(uri.AbsolutePath);
                        }
                        catch(Exception)
                        {
                            fileName = null;
                        }
                        fileName = CLibraryUtils.SanitizeFileName(CLibraryUtils.ForceString(fileName));
                        if(fileName == "" || fileName.StartsWith("."))
                        {
                            fileName = "PI.pdf";
                        }

                    }

                    file = System.IO.Path.Combine(file, fileName);

                    // An earlier download under the same name is removed before the new download.
                    CUtils.DeleteFile(file);

                    // When the stored name differs from the new one, ignoring case, the file under
                    // the old name is deleted too, so the old copy does not stay next to the new
                    // one.
                    if(CLibraryUtils.ForceString(item.DisplayName) != ""
                        && !CLibraryUtils.ForceString(item.DisplayName).Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        CUtils.DeleteFile(ConstructProductResourceFile(item));
                    }

                    // A failed download throws, which leaves the item unsaved and passes the
                    // exception to the caller.
                    webClient.DownloadFile(item.URL, file);
                }

                // Name and size are taken from the file actually on disk; if there is no file,
                // both are cleared before saving.
                if(System.IO.File.Exists(file))
                {
                    System.IO.FileInfo info = new System.IO.FileInfo(file);

                    item.DisplayName = System.IO.Path.GetFileName(file);
                    item.FileSize = info.Length;
                }
                else
                {
                    item.FileSize = null;
                    item.DisplayName = null;
                }

                CSCProductResource1047.Instance().Save(CAppManager.AppSettings, item, "sync");
                // Reloading returns the item as it was stored by the save.
                item = CSCProductResource1047.Instance().GetByPrimaryKey(item.ProductResourceID);

            }
            else
            {
                throw new InvalidOperationException();
            }

            return item;
        }

        /// <summary>
        /// Constructs file based on name, but doesn't touch file system
        /// </summary>
        /// <param name="defaultFileName">The file name to use if item.DisplayName is empty</param>
        /// <returns></returns>
        public static string ConstructProductResourceFile(CEProductResource1047 item, bool isBasePath = false, string defaultFileName = "PI.pdf")
        {
            // Gives {ProjectFilePathBase}/ProductResource/{ID}. For example, ID 42 with an empty
            // DisplayName resolves to .../ProductResource/42/PI.pdf, and with isBasePath it gives
            // only the .../42 folder.
            var ret = System.IO.Path.Combine(CAppManager.ProjectFilePathBase, "ProductResource", item.ProductResourceID.ToString());

            if(!isBasePath)
            {
                if(CLibraryUtils.ForceString(item.DisplayName) != "")
                {
                    ret = System.IO.Path.Combine(ret, item.DisplayName);
                }
                else
                {
                    ret = System.IO.Path.Combine(ret, defaultFileName);
                }
            }

            return ret;
        }
    #endregion methods
    }
}
