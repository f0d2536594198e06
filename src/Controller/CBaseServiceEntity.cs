/*
 * Base class for web-service and controller classes. It resolves the signed-in user from the HTTP
 * session, falling back to a cookie login, and builds CServiceResult objects that carry an error
 * type and message back to the caller. A service method typically calls GetServiceResult first,
 * which checks session access and then runs the access attributes found on the invoking method. If
 * that result is not an error, the method does its work and passes any exception to
 * ConfigureExceptionResult. The loaded user is cached per instance, and session validation with
 * CAppManager runs once per instance, on the first read of AuthUserID.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using Welravia.Library.Utils;
using Base.Business.Entities;
using WebApplication.Utils;
using Project1088.Business.Entities;
using Base.Business.Utils;
using System.Reflection;
using System.Web;
using Welravia.Web.Utils;
using System.ServiceModel.Activation;
using System.Security.Cryptography;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.SessionState;
using System.IO;

namespace Controller
{
	public class CBaseServiceEntity
	{
		/// <summary>
		/// Exception messages are compared against this exact text, case-sensitively in
		/// ConfigureExceptionResult and ignoring case in IsConflictSaveError, so the wording must
		/// match the thrown message for a save conflict to be recognised.
		/// </summary>
		protected const string SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG = "Some other user has modified this item since you started editing it. Please re-edit the item again.";
		/// <summary>
		/// Recognised only by an exact, case-sensitive match of the exception message in
		/// ConfigureExceptionResult, which then reports a Deleted error.
		/// </summary>
		private const string DELETED_ERR_MSG = "Some other user has modified this item since you started editing it and it no longer exists.";
		protected const string UNEXPECTED_ERROR_MSG = "An unexpected error has occurred. Please try again.";

		/// <summary>
		/// Cached user for this instance, filled lazily by MyUser or assigned through its setter.
		/// </summary>
		private CEUser m_myUser;
		/// <summary>
		/// Guards AuthUserID so that session validation runs once per instance rather than on every
		/// read.
		/// </summary>
		private bool m_checkSessionDirty;

		public readonly static DateTime SQL_FILTER_DEFAULT_DATE = new DateTime(1900,1,1);
		
		protected System.Web.HttpContext Context
		{
			// Always the ambient request context, so the members built on it need a live HTTP
			// request.
			get { return System.Web.HttpContext.Current; }
		}

		protected System.Web.SessionState.HttpSessionState Session
		{
			get { return this.Context.Session; }
		}		
		
		/// <summary>
		/// Resolution order: a nonzero CAppManager.DebugUserID wins, then the session's AuthUserID
		/// entry converted with ForceInt (0 as fallback), else 0 when there is no session.
		/// Throughout this class, 0 means no signed-in user.
		/// </summary>
		public int AuthUserID
		{
			get
			{
				if(!m_checkSessionDirty)
				{
					// The flag is set before the call, so reads of AuthUserID made during
					// validation do not trigger validation again.
					m_checkSessionDirty = true;
					//send the session state off to ensure that this user is valid.
					//this should be the first code that is encountered for the client		
					CAppManager.ActiveSessions.ValidateSession(System.Web.HttpContext.Current);
				}


				// A nonzero debug ID overrides the session completely; for example, DebugUserID 5
				// makes every request act as user 5.
				if(CAppManager.DebugUserID != 0)
				{
					return (int)CAppManager.DebugUserID;
				}
				if(this.Session != null)						
					return CLibraryUtils.ForceInt(this.Session["AuthUserID"], 0);
				else
					return 0;
			}
		}
		
		/// <summary>
		/// Loads lazily. With no known ID it first tries a cookie login, then rechecks AuthUserID,
		/// loads the user through the user manager and writes the session. It stays null, and is
		/// retried on the next read, when no user can be resolved.
		/// </summary>
		public CEUser MyUser
		{
			get
			{
				if(m_myUser == null)
				{					
					if(AuthUserID == 0)
					{
						LoginFromCookies();
					}
					if(AuthUserID != 0)
					{
						m_myUser = CAppManager.ProjectHandler.UserManager.UserByID(AuthUserID, true);
						// Keeps the session entry in step with the user just loaded, for example
						// after a cookie login has supplied the ID.
						this.SaveSession();						
					}
				}
				return m_myUser;
			}
			set
			{
				m_myUser = value;
			}
		}
		
		/// <summary>
		/// A loaded user whose UserID is 0 still counts as not logged in.
		/// </summary>
		public bool SessionIsUserLoggedIn
		{
			get
			{
				return (MyUser != null && MyUser.UserID != 0);
			}
		}

		public CBaseServiceEntity()
		{}
		
		/// <summary>
		/// Returns quietly when a user ID is known, re-saving the session if the session's own
		/// entry is 0, as when the ID comes from DebugUserID. Otherwise it tries a cookie login and
		/// throws with the session-expired text if that still yields no user. GetServiceResult
		/// turns that exception into a SessionExpire result.
		/// </summary>
		protected void CheckUserAccess()
		{
			const string NO_SESSION_ERR_MSG = "Session has expired. Please refresh the page.";
		
			if(AuthUserID != 0)
			{
				if(Welravia.Library.Utils.CLibraryUtils.ForceInt(this.Session["AuthUserID"], 0) == 0)
				{
					this.SaveSession(AuthUserID);
				}
				return;
			}
			try
			{
				LoginFromCookies();
				if(AuthUserID != 0)
				{
					SaveSession();
					return;
				}
				throw new Exception(NO_SESSION_ERR_MSG);
			}
			catch(Exception ex)
			{
				// Rethrows as a plain Exception that carries only the message, which is all
				// GetServiceResult passes on.
				throw new Exception(ex.Message);
			}			
		}
		
		protected CLoginActionResult LoginFromCookies()
		{
			const bool IS_NOTIFY_USER = false;

			return BasePage.LoginFromCookies(this.AuthUserID, Context, CAppManager.ProjectHandler, IS_NOTIFY_USER);
		}
		
		/// <summary>
		/// Does nothing when no user ID can be resolved.
		/// </summary>
		protected void EndCurrentSession()
		{
			if(this.AuthUserID != 0)
			{
				BasePage.EndSession(Context);
			}		
		}		
		
		protected void SaveSession()
		{
			SaveSession(AuthUserID);
		}
		
		/// <summary>
		/// A userID of 0 is ignored, so a caller with no user never writes an empty session.
		/// </summary>
		protected void SaveSession(int userID)
		{			
			if(userID != 0)
			{
				BasePage.SaveSession(userID, Context, Session);
			}
		}		
			
        
        public CProjectHandlerBase ProjectHandler { get { return CAppManager.ProjectHandler; } }
        public CUserHandler UserHandler { get { return this.ProjectHandler.UserManager; } }
        public CRoleHandler RoleHandler { get { return this.ProjectHandler.RoleManager; } }

        #region Service Result
		protected CServiceResult GetServiceResult()
		{
			return this.GetServiceResult(true);
		}

		/// <summary>
		/// Starts with ErrorType None. When isCheckUserSession is true, a failed CheckUserAccess is
		/// caught and recorded as SessionExpire with its message instead of propagating.
		/// </summary>
		protected CServiceResult GetServiceResult(bool isCheckUserSession)
		{
			CServiceResult serviceResult = new CServiceResult();
			serviceResult.ErrorType = enCEServiceErrorType.None;

			if (isCheckUserSession)
			{
				try
				{
					this.CheckUserAccess();
				}
				catch (Exception ex)
				{
					serviceResult.ErrorMessage = ex.Message;
					serviceResult.ErrorType = enCEServiceErrorType.SessionExpire;
				}
			}
			
			return serviceResult;
		}
		
		protected CServiceResult GetServiceResult(CWebMethodRequest methodRequest, System.Reflection.MethodBase invocationMethod)
		{
			return this.GetServiceResult(methodRequest, invocationMethod, true);
		}

		/// <summary>
		/// Runs the session check, then gets the access attributes on invocationMethod (including
		/// inherited ones when searchInherited is true) from CCacheManager and validates them in
		/// order. The first failure is logged, recorded as a Permission error and stops the loop.
		/// Attribute checks are skipped when the session check already failed, and a null
		/// methodRequest is replaced with an empty one so every attribute gets a request.
		/// </summary>
		protected CServiceResult GetServiceResult(CWebMethodRequest methodRequest, System.Reflection.MethodBase invocationMethod, bool isCheckUserSession, bool searchInherited = false)
		{
			CServiceResult returnObject = this.GetServiceResult(isCheckUserSession);
			
			if (!this.IsServiceResultError(returnObject))
			{
				if (methodRequest == null)
					methodRequest = new CWebMethodRequest();

			    List<CAttributeWebMethodAccessBase> webMethodAccessAttributes = 
                    CCacheManager.GetWebMethodAttribute<CAttributeWebMethodAccessBase>(invocationMethod, searchInherited);
					
				if (webMethodAccessAttributes != null)
				{
					//Ensure the current user has been loaded into memory, if a web method handler would like to access it
					CEUser user = this.MyUser;
					
					foreach (CAttributeWebMethodAccessBase attr in webMethodAccessAttributes)
					{
						// Validation runs on an instance bound to this request rather than on the
						// attribute object returned by the cache.
						CAttributeWebMethodAccessBase newAttr = attr.NewContextInstance(methodRequest);
						
						try
						{
							newAttr.Validate(invocationMethod, null);  //No way currently to get out parameters here
						}
						catch (Exception ex)
						{
							CUtils.Log(ex);
							returnObject.ErrorMessage = ex.Message; //The message of the permission exception tells everything - No need to obscure for now.
							returnObject.ErrorType = enCEServiceErrorType.Permission;
							break;
						}
					}
				}
			}

			return returnObject;
		}

		/// <summary>
		/// A null result counts as an error, so callers need only this one test.
		/// </summary>
		protected bool IsServiceResultError(CServiceResult serviceResult)
		{
			if (serviceResult == null)
				return true;

			return (serviceResult.ErrorType != enCEServiceErrorType.None);
		}

		/// <summary>
		/// Classifies the exception in priority order: request-validation exceptions first, then
		/// exact matches of the conflict and deleted messages, then anything else. The first three
		/// get their own error types. The rest get the raw message with type Unknown, or type SMTP
		/// with a wrapped message for SmtpException. Only unhandled cases (non-SMTP exceptions, or
		/// any exception when serviceResult is null) are logged, and only when isLogException is
		/// true.
		/// </summary>
		protected void ConfigureExceptionResult(Exception ex, CServiceResult serviceResult, bool isLogException = false)
		{
			bool isExceptionHandled = true;

			if (ex is CRequestValidationEx)
			{
				this.ConfigureValidationResult(serviceResult, ex);
				//Result handled - Not log worthy
			}
			else if (ex.Message == SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG)
			{
				this.ConfigureDataItemConflictSaveResult(serviceResult);
				//Result handled - Not log worthy
			}
			else if (ex.Message == DELETED_ERR_MSG)
			{
                this.ConfigureDataItemDeletedResult(serviceResult);
				//Result handled - Not log worthy
			}
			else if (serviceResult != null)
			{
				string errMsg = ex.Message;
				enCEServiceErrorType errType = enCEServiceErrorType.Unknown;

				if (ex is SmtpException)
				{
					errMsg = string.Format("An unexpected mail service related error has occurred. Error: \"{0}\"", errMsg);
					errType = enCEServiceErrorType.SMTP;
				}
				else
				{
					isExceptionHandled = false;
				}

				serviceResult.ErrorMessage = errMsg;
				serviceResult.ErrorType = errType;
			}
			else
			{
				isExceptionHandled = false;
			}

			if (isLogException && !isExceptionHandled)
				CUtils.Log(ex);
		}

        /// <summary>
        /// Clears Data so the caller receives only the Deleted error, not a payload.
        /// </summary>
        protected void ConfigureDataItemDeletedResult(CServiceResult serviceResult)
        {
            if(serviceResult == null)
                serviceResult = this.GetServiceResult();
            
            serviceResult.Data = null;
			serviceResult.ErrorMessage = DELETED_ERR_MSG;
			serviceResult.ErrorType = enCEServiceErrorType.Deleted;
        }

		protected void ConfigureDataItemConflictSaveResult(CServiceResult serviceResult)
		{
			if (serviceResult == null)
				serviceResult = this.GetServiceResult();

			serviceResult.Data = null;
			serviceResult.ErrorMessage = SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG;
			serviceResult.ErrorType = enCEServiceErrorType.SaveConflict;
		}
		
		/// <summary>
		/// Sets the generic Validation fields first, then lets a CRequestValidationEx add its own
		/// details to the result afterwards.
		/// </summary>
		protected void ConfigureValidationResult(CServiceResult serviceResult, Exception ex)
		{
			if (serviceResult == null)
				serviceResult = this.GetServiceResult();

			serviceResult.Data = null;
			serviceResult.ErrorMessage = ex.Message;
			serviceResult.ErrorType = enCEServiceErrorType.Validation;
			
			if (ex is CRequestValidationEx)
				((CRequestValidationEx)ex).PopulateServiceResult(serviceResult);
		}		

		
        #endregion

		#region Format / Serialization Methods

		protected string SerializeJSON(object val)
		{
			return this.SerializeJSON(val, null);
		}
		/// <summary>
		/// Without settings, dates are written in the Microsoft /Date(...)/ form after conversion
		/// to local time. Settings that are passed in are used as given.
		/// </summary>
		protected string SerializeJSON(object val, Newtonsoft.Json.JsonSerializerSettings settings)
		{
			if (settings == null)
			{
				settings = new Newtonsoft.Json.JsonSerializerSettings()
				{
					DateFormatHandling = Newtonsoft.Json.DateFormatHandling.MicrosoftDateFormat,
					DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local,
				};
			}
			
			return Newtonsoft.Json.JsonConvert.SerializeObject(val, settings);
		}

		protected T DeserializeParam<T>(string str)
			where T : class
		{
			return str.DeserializeJSON<T>();
		}

		protected T DeserializeParam<T>(string str, Newtonsoft.Json.JsonSerializerSettings settings)
			where T : class
		{
			return str.DeserializeJSON<T>(settings);
		}

		/// <summary>
		/// Converts between types by a JSON round trip, so properties with matching names carry
		/// over. A null source gives null.
		/// </summary>
		protected T SerializationChangeType<TSource, T>(TSource src)
			where TSource : class
			where T : class
		{
			return src == null ? default(T) : this.DeserializeParam<T>(this.SerializeJSON(src));
		}

		/// <summary>
		/// Values that arrive as an untyped JObject are converted. Anything else is cast with as,
		/// which gives null when the type does not match.
		/// </summary>
		protected T ForceFromObjectJSON<T>(object val)
			where T : class
		{
			if (val != null && val is JObject) 			
				return ((JObject)val).ToObject<T>();

			return val as T;
		}

		#endregion

		/// <summary>
		/// Unlike the check in ConfigureExceptionResult, this comparison ignores case and treats a
		/// null exception as no conflict.
		/// </summary>
		protected bool IsConflictSaveError(Exception ex)
		{
			return (ex != null && SP_INVALID_TRANSACTION_SAVE_EXCEPTION_MSG.Equals(ex.Message, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Only IFileEntity items are changed; other objects are ignored. The upload folder is the
		/// uploads base plus the project handler's AuthUserID as a subfolder, for example base\42
		/// for user 42. CEKeyOpinionLeader items are redirected to a KOL_Picture subfolder of the
		/// editor path.
		/// </summary>
		public static void PopulateFileEntityValues (object item)
		{
			if (item is IFileEntity)
			{
				IFileEntity fileEntity = (IFileEntity)item;
				fileEntity.BaseUploadFolderPath = Path.Combine(CAppManager.ProjectFileUploadsPathBase, CAppManager.ProjectHandler.AuthUserID.ToString());
				fileEntity.BaseDestinationFolderPath = CAppManager.ProjectEditorPathBase;
				fileEntity.CalculateMD5 = CUtils.CalculateChecksumMD5;

				if (item is CEKeyOpinionLeader)
				{
					fileEntity.BaseDestinationFolderPath = Path.Combine(fileEntity.BaseDestinationFolderPath, "KOL_Picture");
				}
			}
		}
	}
}
