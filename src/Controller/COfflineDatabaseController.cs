/*
 * Serves an offline client database over web methods: its table list, instance name, version,
 * default size, sync tokens and logins for cached users. The base versions return defaults (an
 * empty table list, "WebApp", version 1, size 50) and leave the hooks empty, so subclasses supply
 * the real behaviour by overriding the virtual members. OnSyncRequestStart saves a token for the
 * logged-in user, runs TriggerUpdateTokenDetails and then reloads the token. SaveOfflineEntityList
 * and OfflineSyncTokenSave pass tokens through OnInitializeOfflineSyncToken first. Token reads go
 * through OfflineSyncTokenGetByPrimaryKey, which hands back an empty token rather than one owned
 * by another user.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library;

namespace Controller
{
    public class COfflineDatabaseController : CControllerBase
    {
        //================================================================
        public COfflineDatabaseController()
            : base()
        {
        }

        //================================================================
        [WebMethod]
        public virtual List<COfflineTableBase> SyncTableList()
        {
            // A new empty list is built on each call, so overrides can call the base and append
            // their own tables.
            List<COfflineTableBase> resItem = new List<COfflineTableBase>();
            return resItem;
        }

        //================================================================
        [WebMethod]
        public virtual string DatabaseInstanceName()
        {
            return "WebApp";
        }

        //================================================================
        [WebMethod]
        public virtual int DatabaseVersionNo()
        {
            return 1;
        }

        //================================================================
        [WebMethod]
        public virtual int DatabaseDefaultSize()
        {
            return 50;
        }

        //================================================================
        [WebMethod]
        [CAttributeControllerWebMethod()]
        public CEOfflineSyncToken OnSyncRequestStart(int NumDataSelection = 0, int NumDataAvailable = 0, int DebugTokenID = 0)
        {
            // Callers that are not logged in get null, and no token is created.
            CEOfflineSyncToken resItem = null;
            if (this.SessionIsUserLoggedIn)
            {
                // For debugging only
                if (DebugTokenID != 0)
                {
                    // OfflineSyncTokenGetByPrimaryKey never returns null: a token that is missing
                    // or belongs to someone else comes back as an empty token with TokenID 0. So
                    // the null check below only matters when DebugTokenID is 0, and a foreign
                    // debug id ends up creating a new token.
                    resItem = this.OfflineSyncTokenGetByPrimaryKey(DebugTokenID, true);
                }
                if (resItem == null)
                {
                    resItem = new CEOfflineSyncToken();
                }
                resItem.UserID = this.AuthUserID;
                resItem.NumSelection = NumDataSelection;
                resItem.NumAvailable = NumDataAvailable;
                // Captured before Save, because Save returns a token whose TokenID is used for the
                // reload. A newly created token is reloaded shallow, and a reused debug token is
                // reloaded deep.
                bool initToken = resItem.TokenID == 0;
                resItem = CSCOfflineSyncToken.Instance().Save(CAppManager.AppSettings, resItem, "save");
                // Runs between the save and the reload, so any details an override writes are part
                // of the returned token.
                this.TriggerUpdateTokenDetails(resItem);
                resItem = this.OfflineSyncTokenGetByPrimaryKey(resItem.TokenID, !initToken);
            }
            else
            {
                resItem = null;
            }
            return resItem;
        }

        //================================================================
        [WebMethod]
        [CAttributeControllerWebMethod()]
        public virtual CEOfflineSyncToken OnSyncRequestEnd(CEOfflineSyncToken Token)
        {
            // The base version returns the token unchanged.
            return Token;
        }

        //================================================================
        protected virtual void TriggerUpdateTokenDetails(CEOfflineSyncToken Token)
        {
        }

        //================================================================
        [WebMethod]
        public virtual object SaveOfflineEntityList(CEOfflineSyncToken Token, COfflineTableBase TableDefinition, string Data)
        {
            // Runs the hook first so the token's ExtDetail is already converted when an override
            // reads it. The base itself stores nothing and returns null.
            this.OnInitializeOfflineSyncToken(Token);
            return null;
        }

        //================================================================
        [WebMethod]
        public CEOfflineSyncToken OfflineSyncTokenGetByPrimaryKey(int TokenID, bool DeepLoad = false)
        {
            // A missing session, a missing row or a token owned by another user all give a fresh
            // token with TokenID 0. Callers must test TokenID rather than null.
            CEOfflineSyncToken resItem = this.SessionIsUserLoggedIn ? CSCOfflineSyncToken.Instance().GetByPrimaryKey(CAppManager.AppSettings, TokenID, DeepLoad) : null;
            if (resItem == null || resItem.UserID != this.AuthUserID)
            {
                resItem = new CEOfflineSyncToken();
            }
            return resItem;
        }

        //================================================================
        [WebMethod]
        [CAttributeControllerWebMethod()]
        public CEOfflineSyncToken OfflineSyncTokenSave(string Item, bool DeepSave = false)
        {
            CEOfflineSyncToken UpdateToken = this.DeserializeParam<CEOfflineSyncToken>(Item);
            // Runs before the null check below, so overrides of the hook must accept null.
            this.OnInitializeOfflineSyncToken(UpdateToken);
            // A save needs a token whose UserID matches the session user, and it must be either
            // new (TokenID 0) or an existing token of that user. For a foreign id the lookup
            // returns TokenID 0, which cannot equal a nonzero id. If the check fails, the
            // deserialized token is returned without being saved.
            if (UpdateToken != null && UpdateToken.UserID != 0 && this.SessionIsUserLoggedIn && UpdateToken.UserID == this.AuthUserID
                && (UpdateToken.TokenID == 0 || this.OfflineSyncTokenGetByPrimaryKey(UpdateToken.TokenID).TokenID == UpdateToken.TokenID))
            {
                UpdateToken = CSCOfflineSyncToken.Instance().Save(CAppManager.AppSettings, UpdateToken, "save", DeepSave);
                // Only deep saves run the hook and reload with details. A shallow save returns
                // Save's result directly.
                if (DeepSave)
                {
                    this.TriggerUpdateTokenDetails(UpdateToken);
                    if (UpdateToken != null && UpdateToken.TokenID != 0)
                    {
                        UpdateToken = this.OfflineSyncTokenGetByPrimaryKey(UpdateToken.TokenID, true);
                    }
                }
            }
            return UpdateToken;
        }

        //================================================================
        [WebMethod]
        public string GetCacheUsername(int UserID)
        {
            string resItem = null;
            CEUser authUser = this.ProjectHandler.UserManager.UserByID(UserID, true);
            // Only an existing, active user yields a username; otherwise the result is null.
            if (authUser != null && authUser.UserID != 0 && this.ProjectHandler.UserManager.IsActive(authUser))
            {
                resItem = authUser.Username;
            }
            return resItem;
        }

        //================================================================
        [WebMethod]
        public enCLoginActionResultType LoginCacheUserByPassword(int UserID, string Password)
        {
            enCLoginActionResultType resItem = enCLoginActionResultType.None;
            CEUser authUser = this.ProjectHandler.UserManager.UserByID(UserID, true);
            if (authUser != null && authUser.UserID != 0 && this.ProjectHandler.UserManager.IsActive(authUser))
            {
                // The password is checked by looking the user up again with the stored username
                // and the supplied password. An unknown or inactive UserID leaves the result at
                // None, and a wrong password gives Failed.
                authUser = this.ProjectHandler.UserManager.UserByLoginCredentials(authUser.Username, Password);
                if (authUser == null || authUser.UserID == 0)
                {
                    resItem = enCLoginActionResultType.Failed;
                }
                else
                {
                    CLoginActionResult lr = new CLoginActionResult();
                    // ProcessLogin fills lr through ref. The session is stored only on Success, so
                    // any other result type leaves it untouched.
                    this.ProjectHandler.UserManager.ProcessLogin(ref lr, authUser);
                    resItem = lr.ResultType;
                    if (resItem == enCLoginActionResultType.Success)
                    {
                        BasePage.SaveSession(authUser.UserID, this.Session);
                    }
                }
            }
            return resItem;
        }

        //================================================================
        [WebMethod]
        public int LoginPasswordMaxLength()
        {
            return 15;
        }
    
        //================================================================
        protected virtual void OnInitializeOfflineSyncToken(CEOfflineSyncToken Item)
        {
        }
    }
}
