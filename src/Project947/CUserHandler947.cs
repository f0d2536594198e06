/*
 * Extends the base user handling with project rules for login, registration state, integrated
 * sign-in data and role checks. Login first runs an activation check that can stamp or age the
 * user's detail record and can refuse the login before the base login runs; a successful login
 * then writes an access-history row. For SAML sign-ins, the job title, country and department
 * claims are resolved against stored countries and departments, missing ones are created, and the
 * result is passed on as JSON in the login action. Role checks read roles through a per-user cache
 * that always yields a non-null collection.
 */
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Utils;
using Kentor.AuthServices.Configuration;
using Kentor.AuthServices.WebSso;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Project947.Business.Entities;
using System.DirectoryServices.AccountManagement;
using Project947.Service.Client;
using Welravia.Web.Utils;
using static Project947.Business.Entities.CConstants947;

namespace Project947
{
    public class CUserHandler947 : CUserHandler
    {
        public CUserHandler947()
        {

        }


        /// <summary>
        /// Returns the base recipients followed by the email of every detail record the foreign-key
        /// query matches. The two lists are concatenated as they are, so an address present in both
        /// appears twice.
        /// </summary>
        public override List<string> GetRequestAccessEmails()
        {
            CEUserDetail947s userHolder = CSCUserDetail947.Instance().GetByForeignKey(0, 0, 0, 1);
            List<string> tempEmails = new List<string>();
            tempEmails.AddRange(base.GetRequestAccessEmails());
            tempEmails.AddRange(userHolder.Select(o=>o.UserEmail));
            return tempEmails; 
        }
        //Record the time user is logged in
        public override bool ProcessLogin(ref CLoginActionResult result, CEUser item)
        {
            bool returnValue = false;

            // A null user or a zero UserID skips the activation check and the history record and
            // goes straight to the base login.
            if (item != null && item.UserID != 0)
            {

                // When the activation check reports the account as past its window, the base login
                // is never called and returnValue stays false, so the login fails without a
                // history row.
                if (!IsUserAccountActivation(item.UserID))
                {
                    returnValue = base.ProcessLogin(ref result, item);
                }

                // Only a login accepted by the base handler is recorded, stamped with the local
                // server time.
                if (returnValue)
                {
                    CELoginAccessHistory947 loginHistory = new CELoginAccessHistory947();
                    loginHistory.UserID = item.UserID;
                    loginHistory.DateAccess = DateTime.Now;
                    loginHistory = CSCLoginAccessHistory947.Instance().Save(CAppManager.AppSettings ,loginHistory, "login - success");
                }


            }
            else
                returnValue = base.ProcessLogin(ref result, item);

            return returnValue;
        }


        public override bool IsPendingRegistration(CEUser item)
        {
            bool isPendingAccount = base.IsPendingRegistration(item);

            // The detail record is consulted only when the base handler says the account is not
            // pending; a user without a detail record stays not pending.
            if (!isPendingAccount && item != null && item.UserID != 0)
            {
                CEUserDetail947 user = CSCUserDetail947.Instance().GetByPrimaryKey(item.UserID);
                if (user != null)
                {
                    if (user.AccountStatusID == 1)
                        isPendingAccount = true;
                }
            }
            return isPendingAccount;
        }

        public override void ConfigureIntegratedLoginAction(CLoginActionResult action)
        {
            base.ConfigureIntegratedLoginAction(action);
            // Only SAML identities get project data here; other identities keep just what the base
            // configuration set.
            if (action.Identity is CSamlUser)
            {

                CSamlUser identity = (CSamlUser)action.Identity;

                CEUserDetail947 userData = new CEUserDetail947
                {
                    CountryID = null,
                    UserDepartment = null,
                };

                // A missing job title is logged but does not stop the sign-in, and the title stays
                // empty.
                userData.Title = CLibraryUtils.ForceString(identity.GetClaimValue("Job Title")).Trim();

                if (userData.Title == "")
                {
                    ArgumentException ex = new ArgumentException(string.Format("Business title is not available for user {0}", identity.Email), "Title");
                    CUtils.Log(ex, false);
                }

                //User Country loading
                String identityCountryName = CLibraryUtils.ForceString(identity.GetClaimValue("Country")).Trim();
                
                if (identityCountryName != "")
                {
                    CECountry947 country = null;
                    CECountry947s countries = CSCCountry947.Instance().GetByForeignKey(0, null, identityCountryName, -1, -1, -1, -1, -1, -1, -1, 0, 0, -1, -1, 0, -1, -1, 0, true, 1, 1);
                    
                    // Exactly one match by name is reused. Zero matches and several matches both
                    // lead to creating a new country with this name, so an ambiguous name adds
                    // another row.
                    if (countries != null && countries.Count == 1)
                    {
                        country = countries.First();
                    }
                    else if (identityCountryName != "")
                    {
                        country = new CECountry947()
                        {
                            Name = identityCountryName,
                            CurrencyID = 2,
                        };
                        // A failed save is logged and leaves country null, so the user gets no
                        // country instead of the sign-in failing.
                        try
                        {
                            country = CSCCountry947.Instance().Save(CAppManager.AppSettings, country,"save - integrated login user");
                        }
                        catch (Exception ex)
                        {
                            CUtils.Log(ex, false);
                            country = null;
                        }

                    }

                    // A CountryID of 0 means nothing usable was stored, so the user's country
                    // values stay unset.
                    if (country != null && country.CountryID != 0)
                    {
                        userData.SetCountryValues(country.CountryID, country.Name);
                    }
                }

                String identityDepartment = CLibraryUtils.ForceString(identity.GetClaimValue("Department")).Trim();
                if (identityDepartment != "")
                {
                    CEDepartment947 department = null;
                    CEDepartment947s departments = CSCDepartment947.Instance().GetByForeignKey(
                                                                                        identityDepartment,
                                                                                        0,
                                                                                        true,
                                                                                        1,
                                                                                        1);
                    if (departments != null && departments.Count == 1)
                    {
                        department = departments.First();
                    }

                    else
                    {
                        // Reads a single row from a query sorted on the display-order column and
                        // places the new department after it. For example, a returned DisplayOrder
                        // of 7 gives the new department 8, and no rows leaves it at 1.
                        CEDepartment947s departmentCheckSize = CSCDepartment947.Instance().GetByForeignKey(null,
                                                                                    Project947.Business.Entities.enColDepartment947.eDisplayOrder,
                                                                                    false,
                                                                                    1,
                                                                                    1);
                        department = new CEDepartment947()
                        {
                            Name = identityDepartment,
                            DisplayOrder = 1
                        };
                        if (departmentCheckSize != null && departmentCheckSize.Any())
                        {
                            department.DisplayOrder = departmentCheckSize.First().DisplayOrder+1;
                        }

                        // A failed save is logged and leaves department null, which keeps
                        // UserDepartment null below.
                        try
                        {
                            department = CSCDepartment947.Instance().Save(CAppManager.AppSettings,department, "save - integrated login user");
                        }
                        catch (Exception ex)
                        {
                            CUtils.Log(ex, false);
                            department = null;
                        }
                    }

                    if (department != null && department.DepartmentID != 0)
                    {
                        userData.UserDepartment = new CEUserDepartment947();
                        userData.UserDepartment.SetDepartmentValues(department.DepartmentID, department.Name);
                    }
                }

                //If we cannot load the columns from the database, we output the error on the log for ease of debugging as we cannot save the user's information at user's registration time
                if (CLibraryUtils.ForceInt(userData.CountryID, 0) == 0)
                {
                    // A missing country or department is only logged; the detail data is still
                    // serialized so the sign-in can go on.
                    ArgumentException ex = new ArgumentException(string.Format("Primary country not available for user {0}: {1}", identity.Email, identityCountryName), "Country");
                    CUtils.Log(ex, false);
                }

                if (userData.UserDepartment == null || CLibraryUtils.ForceInt(userData.UserDepartment.DepartmentID, 0) == 0)
                {
                    ArgumentException ex = new ArgumentException(string.Format("Department not available for user {0}: {1}", identity.Email, identityDepartment), "Department");
                    CUtils.Log(ex, false);
                }
                //Save this in the ParamSerializeJSON since we just need to save the entity before responding with OK to customer
                action.ParamSerializedJSON = CEntitiesRenderer.SerializeJSON(userData);
            }
        }


        /// <summary>
        /// See if user is in grace priod for username change.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public bool IsUserAccountActivation(int UserID)
        {
            // Ends true when the account is past its activation window, which makes ProcessLogin
            // refuse the login, and false otherwise.
            bool bLoop = false;

            // With integrated login enabled the check is skipped, and no detail record is read or
            // written.
            if (CAppManager.ProjectHandler.IsIntegratedLoginEnabled)
            {
                bLoop = false;
            }
            else
            {
                DateTime? lastActivated;
                lastActivated = null;
                CEUserDetail947 userData = null;

                if (UserID != 0)
                {
                    userData = CSCUserDetail947.Instance().GetByPrimaryKey(UserID);
                    if (userData != null)
                    {
                        if (userData.UserID != 0)
                        {
                            lastActivated = userData.LastActivated;
                        }
                    }
                }

                
                // A missing stored activation time, whether from a missing detail record or a null
                // LastActivated, starts the window now. A detail record is created if needed,
                // saved with the current time, and the check passes.
                if (!lastActivated.HasValue || !(lastActivated.HasValue))
                {
                    bLoop = false;
                    if (userData == null)
                    {
                        userData = new CEUserDetail947 { UserID = UserID };
                    }
                    userData.LastActivated = DateTime.Now;
                    CSCUserDetail947.Instance().Save(CAppManager.AppSettings, userData,"save - userDetail");
                }
                else
                {
                    // The check fails once 90 or more days, fractions included, have passed since
                    // LastActivated. For example, 100 days gives true and 89.5 days gives false.
                    bLoop = (DateTime.Now - lastActivated.Value).TotalDays >= 90;
                }
            }

            return bLoop;
        }




        /// <summary>
        /// Indentify if user is a platform Administrator or not by the userid
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool IsPlatformAdministrator(CEUser user)
        {
            bool returnValue = false;
            // Works from the roles already loaded on the entity, so a null user or a null role
            // list counts as not an administrator.
            if (user != null && user.UserRoles != null)
            {
                returnValue = user.UserRoles.Any(o => o.RoleID == (int)CConstants947.enColRole947.eRolePlatformAdministrator);
            }
            return returnValue;
        }

        /// <summary>
        /// Indentify if user is a platform Administrator or not by the userid
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool IsPlatformAdministrator(int userID)
        {
            // Unlike the overload above, this one takes roles from the per-user cache, so a role
            // change may not show until the cache entry is replaced.
            CEUserRoles roles = GetCachedUserRoles(userID);
            return roles.Any(o => o.RoleID == (int)CConstants947.enColRole947.eRolePlatformAdministrator);
        }


        /// <summary>
        /// Indentify if user is an elevated Administrator or not by the userid
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool IsElevatedAdministrator(int userID)
        {
            // Also matches a role whose ID is -1000.
            CEUserRoles roles = GetCachedUserRoles(userID);
            return roles.Any(o => o.RoleID == (int)CConstants947.enColRole947.eRoleAdministrator ||
                        o.RoleID == -1000);
        }

        /// <summary>
        /// Gets the user roles using a cached method
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public CEUserRoles GetCachedUserRoles(int userID)
        {
            // One cache entry per user, for example ProjectUserRoles_ID_42 for user 42.
            string key = string.Format("ProjectUserRoles_ID_{0}", userID);
            CEUserRoles retValue = CCacheManager.GetCacheItem(key) as CEUserRoles;
            // User 0 always gets a fresh empty collection and nothing is cached for it, even if an
            // entry exists under its key.
            if (userID == 0)
            {
                retValue = new CEUserRoles();
            }
            else if (retValue == null)
            {
                retValue = CSCUserRole.Instance().GetByForeignKey(userID, 0, 0);
                // A null result from the service is replaced by an empty collection before
                // caching. Callers can therefore call Any without a null check, and the lookup is
                // not repeated for a user with no roles while the entry lives.
                if (retValue == null)
                {
                    retValue = new CEUserRoles();
                }
                CCacheManager.SetAbsoluteCacheItem(key, retValue);
            }
            return retValue;
        }

    }
}
