/*
 * Extends the base user handling with an activation-age check at login, an account-status check
 * for activity, and per-user caching of platform roles. ProcessLogin and IsActive both read the
 * user's CEUserDetail932 record through CSCUserDetail932. Cached items are stored under keys
 * combining project number, item prefix and user ID. UserCacheByKey loads roles lazily on a miss,
 * and Save clears them so the next read reloads.
 */
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Utils;
using Project1024.Business.Entities;
using Project1024.Business.Entities.Generated;
using Project1024.Service.Client;
using Project1024.Service.Client.Generated;
using Project895.Service.Client;
using Project932.Business.Entities;
using Project932.Service.Client;
using Project932.Service.Client.Generated;
using System;
using System.Linq;

namespace Project932
{
    /// <summary>
    /// CUserHandler: a class with membership provider extended methods
    /// </summary>
    public class CUserHandler932 : CUserHandler
    {
        #region Constants
        public const String CACHE_KEY_USER_DATA_USER_ROLES = "UserRoles";
        #endregion

        #region Constructors
        /// <summary>
        /// Basic Constructor
        /// </summary>
        public CUserHandler932()
        {
        }
        #endregion

        /// <summary>
        /// A known user (non-zero UserID) reaches the base login only when IsUserAccountActivation
        /// returns false. Otherwise this returns false without calling the base. A null item or
        /// UserID 0 goes straight to the base.
        /// </summary>
        public override bool ProcessLogin(ref CLoginActionResult result, CEUser item)
        {
            bool retVal = false;
            if (item != null && item.UserID != 0)
            {
                if (!IsUserAccountActivation(item.UserID))
                {
                    retVal = base.ProcessLogin(ref result, item);
                }
            }
            else
            {
                retVal = base.ProcessLogin(ref result, item);
            }
            return retVal;
        }

        /// <summary>
        /// The base check must pass first. A non-zero user also needs a detail record whose
        /// AccountStatusID is Active, and a missing record counts as inactive.
        /// </summary>
        public override bool IsActive(CEUser item)
        {
            bool retVal = base.IsActive(item);
            if (retVal && item.UserID != 0)
            {
                CEUserDetail932 eUserDetail = CSCUserDetail932.Instance().GetByPrimaryKey(item.UserID);
                if (eUserDetail == null || eUserDetail.AccountStatusID != (int)enCEUserAccountStatus.Active)
                    retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Returns true when there is no detail record, no LastActivated date, UserID is 0, or the
        /// last activation is 30 or more days old. For example, an activation 10 days ago returns
        /// false, and ProcessLogin then proceeds.
        /// </summary>
        public bool IsUserAccountActivation(int UserID)
        {
            bool retVal = false;
            DateTime? dtActivationDate = null;

            if (UserID != 0)
            {
                CEUserDetail932 eUserDetail = CSCUserDetail932.Instance().GetByPrimaryKey(UserID);
                if (eUserDetail != null && eUserDetail.UserID != 0)
                {
                    dtActivationDate = eUserDetail.LastActivated;
                }
            }

            if (!dtActivationDate.HasValue || dtActivationDate.HasValue == false)
            {
                retVal = true;
            }
            else
            {
                // Uses local time, and TotalDays is fractional, so 29.9 days still counts as
                // recent.
                retVal = (DateTime.Now - dtActivationDate.Value).TotalDays >= 30;
            }

            return retVal;
        }


        /// <summary>
        /// After a successful save, cached roles for the saved user are cleared.
        /// </summary>
        public override CEUser Save(CEUser item, string comment, bool isDeepSave)
        {
            CEUser retVal = base.Save(item, comment, isDeepSave);
            if (retVal != null && retVal.UserID != 0)
            {
                ClearUserCache(retVal.UserID);
            }
            return retVal;
        }

        #region Cache Methods

        /// <summary>
        /// A null or 0 userID means the authenticated user, and forceRefresh skips the cache read.
        /// Only the roles key is fetched (an empty collection if the fetch returns null). For any
        /// other key a new T is created through its parameterless constructor. Every miss is
        /// written back to the cache. The final "as T" yields null if T doesn't match the cached
        /// object's type.
        /// </summary>
        public T UserCacheByKey<T>(string key, int? userID = null, bool forceRefresh = false) where T : class
        {
            if (CLibraryUtils.ForceInt(userID) == 0)
            {
                userID = CAppManager.ProjectHandler.AuthUserID;
            }

            object retVal = forceRefresh ? null : GetCacheUserDataItem<T>(key, userID);
            if (retVal == null)
            {
                if (userID != null && userID != 0)
                {
                    int foreignKeyId = userID.Value;
                    switch (key)
                    {
                        case (CUserHandler932.CACHE_KEY_USER_DATA_USER_ROLES):
                            retVal = CSCUserClassificationPlatformRole.Instance().GetByForeignKey(foreignKeyId, 0, 0, 0, enColUserClassificationPlatformRole.All, true);
                            if (retVal == null)
                            {
                                retVal = new CEUserClassificationPlatformRoles();
                            }
                            break;
                        default:
                            break;
                    }
                }

                if (retVal == null)
                {
                    retVal = default(T);
                }
                if (retVal == null)
                {
                    retVal = Activator.CreateInstance(typeof(T));
                }
                SetCacheUserDataItem(key, retVal, userID);
            }
            return (retVal as T);
        }

        /// <summary>
        /// With prefix "UserRoles", user 15 and project number P, the key is
        /// "P_UserRoles_UserCache_15".
        /// </summary>
        protected String CacheDataItemKey(String prefix, int? userID = null)
        {
            if (CLibraryUtils.ForceInt(userID) == 0)
            {
                userID = CAppManager.ProjectHandler.AuthUserID;
            }
            return string.Format("{0}_{1}_UserCache_{2}", CAppManager.ProjectHandler.ProjectNo, prefix, userID);
        }

        protected T GetCacheUserDataItem<T>(String prefixKey, int? userID = null) where T : class
        {
            return (CCacheManager.GetCacheItem(CacheDataItemKey(prefixKey, userID)) as T);
        }

        protected void SetCacheUserDataItem(String prefixKey, object val, int? userID = null)
        {
            CCacheManager.SetAbsoluteCacheItem(CacheDataItemKey(prefixKey, userID), val);
        }

        public void ClearCacheUserDataItem(String prefixKey, int? userID = null)
        {
            CCacheManager.ClearCacheByKey(CacheDataItemKey(prefixKey, userID));
        }

        /// <summary>
        /// Only the keys listed here are cleared, so each new cached key must be added to keep Save
        /// from leaving stale data.
        /// </summary>
        public void ClearUserCache(int? userID = null)
        {
            String[] instanceKeys = { CACHE_KEY_USER_DATA_USER_ROLES };
            foreach (String instanceKey in instanceKeys)
            {
                ClearCacheUserDataItem(instanceKey, userID);
            }
        }
        #endregion
    }
}
