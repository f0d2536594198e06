using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using CSFramework;
using CSFramework.WebControls;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using HtmlAgilityPack;
using Kentor.AuthServices.Saml2P;
using Project974.Business.Entities;
using Project984.Business.Entities;
using Project984.Service.Client;
using Project984.Data.DataAccess;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.IO;
using Welravia.Library;
using Base.Business.Entities;
using Base.Service.Client;
using System.Security.Cryptography;

/// <summary>
/// ScriptService lets client script call these web methods with JSON. The base CBaseWebService
/// supplies the result helpers and the AuthUserID used throughout.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[System.Web.Script.Services.ScriptService]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class ws984 : CBaseWebService
{

    /// <summary>
    /// Casts the application-wide CAppManager.ProjectHandler to CProjectHandler984 on every access.
    /// If a different handler type is registered, each access throws InvalidCastException, and
    /// inside a web method that exception ends up in the result.
    /// </summary>
    public CProjectHandler984 ProjectHandler
    {
        get
        {
            return (CProjectHandler984)CAppManager.ProjectHandler;
        }
    }

    /// <summary>
    /// Returns one page of payer types sorted by SortColumn, wrapped in a CServiceDataEnumerable.
    /// PageSize and PageNum go unchanged to the service client.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PayerTypeGetByForeignKey(enColPayerType984 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // GetServiceResult builds the result object and IsServiceResultError checks whether it
        // already holds an error. When it does, the method returns before touching any data. Every
        // web method below starts with this guard.
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CEPayerType984s _list = new CEPayerType984s();
            _list = CSCPayerType984.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            // A null result from the client becomes an empty collection, so callers always get an
            // enumerable to iterate.
            if (_list == null) { _list = new CEPayerType984s(); }

            retEnum.SetValue(_list);

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            // Stores the exception in ret instead of rethrowing, so the method still returns
            // normally and the caller inspects the result for the error.
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// A missing payer type comes back as a freshly constructed entity rather than null, so callers
    /// must look at its ID to tell "not found" from a real row.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PayerTypeGetByPrimaryKey(int PayerTypeID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEPayerType984 _value = CSCPayerType984.Instance().GetByPrimaryKey(PayerTypeID, DeepLoad);

            if (_value == null) { _value = new CEPayerType984(); }

            ret.Data = _value;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Same lookup pattern as PayerTypeGetByPrimaryKey, applied to hurdles, with DeepLoad passed
    /// straight through.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HurdleGetByPrimaryKey(int HurdleID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEHurdle984 _value = CSCHurdle984.Instance().GetByPrimaryKey(HurdleID, DeepLoad);

            if (_value == null) { _value = new CEHurdle984(); }

            ret.Data = _value;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    
    /// <summary>
    /// IsHidden is passed unchanged as the first filter argument, ahead of sorting and paging.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HurdleGetByForeignKey(int IsHidden, enColHurdle984 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CEHurdle984s _list = new CEHurdle984s();
            _list = CSCHurdle984.Instance().GetByForeignKey(IsHidden, SortColumn, SortAscending, PageSize, PageNum);
            if (_list == null) { _list = new CEHurdle984s(); }

            retEnum.SetValue(_list);

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// The role attribute limits callers by the listed role IDs. The JSON hurdle is handed to Save
    /// with the reason text "save", and the entity Save returns becomes the result data.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public CServiceResult HurdleSave(CWebMethodRequest methodRequest, CEHurdle984_JSON Hurdle, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEHurdle984 _saved = CSCHurdle984.Instance().Save(CAppManager.AppSettings, Hurdle, "save", DeepSave); //just let any exceptions be returned to the client

            ret.Data = _saved;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }


    /// <summary>
    /// Filters payer-type/hurdle links by both IDs, then sorts and pages them like the other list
    /// methods.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PayerTypeHurdleGetByForeignKey(int PayerTypeID, int HurdleID, enColPayerTypeHurdle984 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CEPayerTypeHurdle984s _list = new CEPayerTypeHurdle984s();
            _list = CSCPayerTypeHurdle984.Instance().GetByForeignKey(PayerTypeID, HurdleID, SortColumn, SortAscending, PageSize, PageNum);
            if (_list == null) { _list = new CEPayerTypeHurdle984s(); }

            retEnum.SetValue(_list);

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Lists value messages by ID and IsGenerated. The service call also takes a third filter,
    /// which this method always fixes at -1, so callers cannot set it here.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ValueMessageGetByForeignKey(int ValueMessageID, int IsGenerated, enColValueMessage984 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CEValueMessage984s _list = new CEValueMessage984s();
            _list = CSCValueMessage984.Instance().GetByForeignKey(ValueMessageID, IsGenerated, -1, SortColumn, SortAscending, PageSize, PageNum);
            if (_list == null) { _list = new CEValueMessage984s(); }

            retEnum.SetValue(_list);

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Rebuilds the stored value messages from external subsection HTML. A subsection produces a
    /// value message only when it contains a marker element, and the message's ValueMessageID is
    /// set to the SubsectionID. Stored rows are reused when the ID matches, stored rows with no
    /// marked subsection are deleted, and every kept row is saved again. The result data is a
    /// summary string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    public CServiceResult GenerateValueMessages(CWebMethodRequest methodRequest)
    {
        // Unlike most methods here, this one passes the request object and its own MethodBase to
        // GetServiceResult.
        CServiceResult ret = GetServiceResult(methodRequest, System.Reflection.MethodBase.GetCurrentMethod());
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            // Every existing value message is loaded once. It serves both as the lookup for reuse
            // and as the baseline for finding rows to delete.
            var _tmpVals = CSCValueMessage984.Instance().GetAll();
            if (_tmpVals == null) { _tmpVals = new CEValueMessage984s(); }

            // Loads external subsections with first filter 0, sorted ascending by ProjectModuleID,
            // with page size and page number both 0.
            var _external_section_list = CSCExternalSubsection.Instance()
                                            .GetByForeignKey(0, enColExternalSubsection.ProjectModuleID, true, 0, 0);

            if (_external_section_list == null) { _external_section_list = new CEExternalSubsections(); }

            
            CEValueMessage984s _list = new CEValueMessage984s();
            // A single HtmlDocument is reused for every subsection. LoadHtml replaces its
            // contents, so the lazy node queries built from it must be consumed within the same
            // loop iteration, which they are.
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.OptionCheckSyntax = false;
            // Matches a "<", the shortest run of non-">" characters, then ">", which removes every
            // tag. For example, "<b>Cost</b> &amp; value" becomes "Cost &amp; value" and is then
            // HTML-decoded to "Cost & value".
            Regex regex_html_tags = new Regex(Regex.Escape("<") + "[^>]*?" + Regex.Escape(">"), RegexOptions.Multiline | RegexOptions.Compiled);
            int _num_of_new_records = 0;
            int _num_of_updated_records = 0;

            // Tokens with type value 2 are loaded once and shared by every export option.
            // ImportExternalTokens assigns this same type to the tokens it creates.
            CEExternalTokens _external_tokens =
                CSCExternalToken.Instance().GetByForeignKey(2, null, null);
            if (_external_tokens == null) { _external_tokens = new CEExternalTokens(); }

            foreach (CEExternalSubsection _subsection in _external_section_list)
            {
                // Subsections with empty content are skipped, so they produce no value message,
                // and any stored message with their ID is removed later.
                string _content = CLibraryUtils.ForceString(_subsection.Content);

                if (!String.IsNullOrEmpty(_content))
                {
                    htmlDoc.LoadHtml(_subsection.Content);

                    // Descendants() is lazy, and so are the Where filters built on it. They are
                    // re-evaluated on each Any and First call against the document currently
                    // loaded.
                    IEnumerable<HtmlNode> descendants = htmlDoc.DocumentNode.Descendants();

                    // A marker element must carry both data attributes. The template-type value
                    // must be exactly "editor_subsection_metadata", compared case-sensitively, and
                    // the metadata-type value must equal "value_message", ignoring case.
                    IEnumerable<HtmlNode> additionalDescendants = 
                                                    descendants.Where(o => 
                                                                    o.Attributes != null &&
                                                                    o.HasAttributes &&
                                                                    o.Attributes.Contains("data-attr-editor-template-type") &&
                                                                     o.Attributes.Contains("data-attr-subsection-metadata-type-id") &&
                                                                    o.Attributes["data-attr-editor-template-type"].Value == "editor_subsection_metadata" &&
                                                                    "value_message".Equals(o.Attributes["data-attr-subsection-metadata-type-id"].Value,
                                                                                            StringComparison.InvariantCultureIgnoreCase)
                                                                    );

                    if (additionalDescendants.Any())
                    {
                        CEValueMessage984 _value = null;
                        // Linear search of the stored messages for the one whose ID equals this
                        // SubsectionID. The first match wins.
                        foreach (CEValueMessage984 _val in _tmpVals)
                        {
                            if (_val.ValueMessageID == _subsection.SubsectionID)
                            {
                                _value = _val;
                                break;
                            }
                        }

                        // The counters feed only the summary. A reused row counts as updated even
                        // when IsGenerated is false and none of its fields change.
                        if (_value == null)
                        {
                            _value = new CEValueMessage984();
                            ++_num_of_new_records;
                        }
                        else 
                        {
                            ++_num_of_updated_records;
                        }

                        _value.ValueMessageID = _subsection.SubsectionID;

                        // Name, HTML name and the option JSON are recomputed only for rows flagged
                        // IsGenerated. Other reused rows keep their stored fields and are only
                        // saved again.
                        if (_value.IsGenerated)
                        {
                            var first = additionalDescendants.First();
                            // Only the first marker element in the subsection supplies the name.
                            // Any further markers are ignored.
                            _value.DisplayNameHTML = CLibraryUtils.ForceString(first.InnerHtml).Trim();
                            _value.Name = CLibraryUtils.HtmlDecode(regex_html_tags.Replace(_value.DisplayNameHTML, "")).Trim();

                            // When stripping tags changed nothing (for example an inner HTML of
                            // "Cost" gives the Name "Cost"), the HTML copy adds nothing and is
                            // cleared.
                            if (_value.Name.Equals(_value.DisplayNameHTML, StringComparison.InvariantCultureIgnoreCase))
                            {
                                _value.DisplayNameHTML = null;
                            }
                            
                            // A marker holding only markup, such as "<br>", strips to "". The name
                            // then falls back to the subsection's DisplayName, and then to its
                            // Name, and the HTML copy is dropped.
                            if (_value.Name == "")
                            {
                                _value.Name = CLibraryUtils.ForceString(_subsection.DisplayName);

                                if (CLibraryUtils.ForceString(_value.Name) == "") { _value.Name = _subsection.Name; }

                                _value.DisplayNameHTML = null;
                            }

                            // Searches the whole subsection, not just the marker, for elements
                            // whose class attribute contains "CDossierEvidenceItem" as a
                            // substring. A longer class name containing that text also matches.
                            var bubble_descendants =
                                    descendants.Where(o => o.Attributes != null &&
                                                        o.HasAttributes &&
                                                        o.Attributes.Contains("class") &&
                                                        CLibraryUtils.ForceString(o.Attributes["class"].Value)
                                                        .Contains("CDossierEvidenceItem"));

                            if (bubble_descendants.Any())
                            {
                                // The matching nodes are turned into a display-option object and
                                // stored as JSON. When there are no matches, the JSON is set to
                                // null so a stale option from an earlier run does not survive.
                                var _bubble_tip_option =
                                    new CProjectHandler984.CValueMessageDisplayOption984(bubble_descendants);

                                _value.DisplayOptionJSON = CUtils.SerializeToJSON(_bubble_tip_option);
                            }
                            else 
                            {
                                _value.DisplayOptionJSON = null;
                            }

                            //determine whether we should set the ExportOptionJSON property!
                            CProjectHandler984.CValueMessageExportOption984 _export_option = null;

                            // The export option is built from the entire document and the
                            // preloaded token list. It is kept only if it found at least one
                            // reference token name, otherwise ExportOptionJSON is cleared.
                            _export_option = new CProjectHandler984.CValueMessageExportOption984(htmlDoc.DocumentNode, _external_tokens);

                            if (_export_option.ListReferenceTokenName != null &&
                                _export_option.ListReferenceTokenName.Any())
                            {
                                _value.ExportOptionJSON = CUtils.SerializeToJSON(_export_option);
                            }
                            else
                            {
                                _value.ExportOptionJSON = null;
                            }
                        }

                        // Only subsections that carry the marker reach the keep list. Stored rows
                        // are matched against this list to decide deletion.
                        _list.Add(_value);
                    }
                }
            }

            //identify all removed external subections
            IEnumerable<CEValueMessage984> _removedExSubsections =
                _tmpVals.Where(o => !_list.Any(o2 => o2.ValueMessageID == o.ValueMessageID));
            
            // For example, 2 new, 5 reused and 1 orphaned row produce "Value Messages Summary: 2
            // NEW, 5 UPDATED, 1 REMOVED".
            string _summary_msg = $"Value Messages Summary: {_num_of_new_records} NEW, {_num_of_updated_records} UPDATED, {_removedExSubsections.Count()} REMOVED";
            //remove all removed external subsections
            if (_removedExSubsections.Any())
            {
                // Orphaned rows are removed in a single Delete call before any save runs.
                CEValueMessage984s _deleted_list = new CEValueMessage984s();
                _deleted_list.AddRange(_removedExSubsections);
                CSCValueMessage984.Instance().Delete(CAppManager.AppSettings, _deleted_list);
            }

            // Each kept row is saved separately. If one save throws, the earlier delete and saves
            // stay in place, and ret carries the exception instead of the summary.
            foreach (CEValueMessage984 _val in _list)
            {
                CSCValueMessage984.Instance().Save(CAppManager.AppSettings, _val, "save");
            }

            ret.Data = _summary_msg;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }


    /// <summary>
    /// Loads a user payer type by ID and returns a new empty entity when the lookup yields null.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPayerTypeGetByPrimaryKey(int PayerTypeID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEUserPayerType984 _value = CSCUserPayerType984.Instance().GetByPrimaryKey(PayerTypeID, DeepLoad);

            if (_value == null) { _value = new CEUserPayerType984(); }

            ret.Data = _value;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Finds the current user's payer type derived from BasePayerTypeID. The query asks for page 1
    /// with size 1, sorted by PayerTypeID descending, so the row with the highest PayerTypeID wins.
    /// When nothing is found, the result is an unsaved entity already carrying BasePayerTypeID and
    /// the caller's user ID.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPayerTypeGetByBasePayerTypeID(int BasePayerTypeID, bool DeepLoad)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEUserPayerType984 _value = null;

            // An anonymous caller (AuthUserID 0) or a base ID of 0 skips the lookup and goes
            // straight to the placeholder entity.
            if (BasePayerTypeID != 0 && AuthUserID != 0)
            {
                CEUserPayerType984s _list = CSCUserPayerType984.Instance().GetByForeignKey(BasePayerTypeID, AuthUserID, -1,
                                            enColUserPayerType984.PayerTypeID, false, 1, 1);

                if (_list.Any())
                {
                    _value = _list.First();
                }
            }

            if (_value != null)
            {
                // The list query takes no deep-load flag, so a deep load re-fetches the chosen row
                // by primary key.
                if (DeepLoad)
                {
                    _value = CSCUserPayerType984.Instance().GetByPrimaryKey(_value.PayerTypeID, true);
                }
            }

            // Also covers a reload that returned an entity with PayerTypeID 0. For example, base 5
            // for user 12 with no match yields a new entity with BasePayerTypeID 5 and UserID 12.
            if (_value == null || _value.PayerTypeID == 0)
            {
                _value = new CEUserPayerType984();
                _value.BasePayerTypeID = BasePayerTypeID;
                _value.UserID = AuthUserID;
            }

            ret.Data = _value;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Lists the caller's user payer types, optionally narrowed by BasePayerTypeID, with the third
    /// filter fixed at 0. The result is wrapped in CUserPayerTypeList984 rather than
    /// CServiceDataEnumerable.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPayerTypeGetByForeignKey(int? BasePayerTypeID, enColUserPayerType984 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CProjectHandler984.CUserPayerTypeList984 _userlist = null;
            CEUserPayerType984s _list = new CEUserPayerType984s();

            if (AuthUserID != 0)
            {
                // The list is stamped with the user's modification key, the same value
                // UserPayerTypeModificationKeyByUser returns on its own.
                _list = CSCUserPayerType984.Instance().GetByForeignKey(BasePayerTypeID, AuthUserID, 0, SortColumn, SortAscending, PageSize, PageNum);
                if (_list != null)
                {
                    _list.ModificationKey = CSCUserPayerType984.Instance().GetModificationKeyByUser(AuthUserID);
                }
            }
            // An anonymous caller, or a null query result, still gets a wrapper around an empty
            // list.
            if (_list == null) { _list = new CEUserPayerType984s(); }
            _userlist = new CProjectHandler984.CUserPayerTypeList984(_list);

            ret.Data = _userlist;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Saves a user payer type only when it belongs to the caller, both in the payload and in any
    /// row already stored under that ID.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPayerTypeSave(CEUserPayerType984_JSON UserPayerType, bool DeepSave)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            // The ?? falls back to the payload when no stored row exists, so a new record passes
            // on its own UserID alone. For example, with AuthUserID 7 and payload UserID 7, a
            // stored PayerTypeID 15 owned by user 9 is still rejected.
            if (UserPayerType != null && (UserPayerType.UserID != AuthUserID || (CSCUserPayerType984.Instance().GetByPrimaryKey(UserPayerType.PayerTypeID) ?? UserPayerType).UserID != AuthUserID))
            {
                throw new CRequestValidationEx("The User Payer Type is not allowed to be saved as the current user.");
            }

            CEUserPayerType984 _saved = CSCUserPayerType984.Instance().Save(CAppManager.AppSettings, UserPayerType, "save", DeepSave);

            ret.Data = _saved;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Deletes a batch of user payer types. Ownership of every item is checked before any delete
    /// runs, so one foreign item blocks the whole batch. On success ret.Data is left unset.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPayerTypeDelete(CEUserPayerType984_JSON[] UserPayerTypeList)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            if (UserPayerTypeList != null &&
                UserPayerTypeList.Any(o => o.UserID != AuthUserID || (CSCUserPayerType984.Instance().GetByPrimaryKey(o.PayerTypeID) ?? o).UserID != AuthUserID))
            {
                throw new CRequestValidationEx("One or more User Payer Types are not allowed to be deleted as the current user.");
            }

            // The foreach casts each JSON item to CEUserPayerType984 and deletes it with its own
            // call.
            foreach (CEUserPayerType984 _userPayer in UserPayerTypeList)
            {
                CSCUserPayerType984.Instance().Delete(CAppManager.AppSettings, _userPayer);
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }


    /// <summary>
    /// Returns the caller's modification key, passed through ForceString. No lookup is made for an
    /// anonymous caller.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserPayerTypeModificationKeyByUser()
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            string _modification_key = null;
            if (AuthUserID != 0)
            {
                _modification_key = CSCUserPayerType984.Instance().GetModificationKeyByUser(AuthUserID);
            }

            ret.Data = CLibraryUtils.ForceString(_modification_key);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }


    /// <summary>
    /// Lists hurdle/value-message links filtered by hurdle, value message and payer type, with the
    /// usual sorting and paging.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult HurdleValueMessageGetByForeignKey(int HurdleID, int ValueMessageID, 
                                                                int PayerTypeID,
                                                                enColHurdleValueMessage984 SortColumn, 
                                                                bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CEHurdleValueMessage984s _list = new CEHurdleValueMessage984s();
            _list = CSCHurdleValueMessage984.Instance()
                                        .GetByForeignKey(HurdleID, ValueMessageID, PayerTypeID,
                                                SortColumn, SortAscending, PageSize, PageNum);
            if (_list == null) { _list = new CEHurdleValueMessage984s(); }

            retEnum.SetValue(_list);

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }


    /// <summary>
    /// SectionID is nullable and passed through unchanged as the only filter.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExportExternalSectionGetByForeignKey(int? SectionID, enColExportExternalSection984 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CEExportExternalSection984s _list = new CEExportExternalSection984s();
            _list = CSCExportExternalSection984.Instance().GetByForeignKey(SectionID, SortColumn, SortAscending, PageSize, PageNum);
            if (_list == null) { _list = new CEExportExternalSection984s(); }

            retEnum.SetValue(_list);

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Checks a username and password. If the user is active and the handler reports that account
    /// activation is due, it issues a new verification code and emails a reactivation link. The
    /// result data is true when an email was sent and false otherwise, with no distinction between
    /// bad credentials and no activation being needed.
    /// </summary>
    [WebMethod(EnableSession = false)]
    public CServiceResult IsUserAccountActivation(string Username, string Password)
    {

        // Uses the false overload of GetServiceResult, as do the other registration and
        // reactivation entry points. EnableSession is false for this method only.
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEUser _user = ProjectHandler.UserManager.UserByLoginCredentials(Username, Password);

            // The cast to CUserHandler984 throws if the registered user manager is another type.
            // ConfigureExceptionResult then records that exception.
            if (_user != null && _user.UserID != 0 &&
                ProjectHandler.UserManager.IsActive(_user) &&
                ((CUserHandler984)ProjectHandler.UserManager).IsUserAccountActivation(_user.UserID))
            {
                CEUserDetail984 _userDetail = CSCUserDetail984.Instance().GetByPrimaryKey(_user.UserID);
                if (_userDetail == null || _userDetail.UserID == 0)
                {
                    // A user with no detail row gets one created here, with IsReceiveRequests off
                    // and the UserID set.
                    _userDetail = new CEUserDetail984();
                    _userDetail.IsReceiveRequests = false;
                    _userDetail.UserID = _user.UserID;
                }

                // A fresh GUID replaces any earlier code, so a previously emailed link no longer
                // matches in ProcessAccountReactivation.
                _userDetail.VerificationCode = Guid.NewGuid().ToString();
                _userDetail = CSCUserDetail984.Instance().Save(CAppManager.AppSettings, _userDetail, "account activation request");

                CEmailDetail _ed = new CEmailDetail();

                StringBuilder _sb = new StringBuilder();
                NameValueCollection _toks = new NameValueCollection();
                string _url = "";

                //we need to send out an email to the current user
                _sb.AppendLine(CUtils.HtmlEncode("Dear %%FIRST_NAME%% %%LAST_NAME%%,"));
                // The template lines are HTML-encoded up front. The name values are encoded
                // separately when added as tokens, while the activation URL is inserted as is.
                _sb.AppendLine("");
                _sb.AppendLine(CUtils.HtmlEncode($"It is time to reactivate your account on the {CAppManager.AppName}. Please click on the link below to reactivate your account now."));
                _sb.AppendLine("&nbsp;&nbsp;&nbsp;&nbsp;" + CUtils.HtmlEncode("%%ACCOUNT_ACTIVATION_URL%%"));
                _sb.AppendLine("");
                _sb.AppendLine(CUtils.HtmlEncode($"Your account must remain activated for you to access the {CAppManager.AppName}. If you are unable to click the link above, please copy and paste the entire link into your web browser."));

                // Builds an absolute AccountActivation URL for the UserAffairs module with UID and
                // VC query items, for example ending in UID=42&VC=<the new GUID>.
                _url = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.UserAffairs, URLType: "AccountActivation"));
                _url = CUtils.AppendQueryStringItem(_url, "UID", _userDetail.UserID.ToString());
                _url = CUtils.AppendQueryStringItem(_url, "VC", _userDetail.VerificationCode);

                _toks.Add("%%FIRST_NAME%%", CUtils.HtmlEncode(_user.FirstName));
                _toks.Add("%%LAST_NAME%%", CUtils.HtmlEncode(_user.LastName));
                _toks.Add("%%ACCOUNT_ACTIVATION_URL%%", _url);

                // Tokens are replaced before line breaks become "<br />", and the HTML footer is
                // appended after that conversion.
                string _body = CUtils.ReplaceToks(_sb.ToString(), _toks).Replace(Environment.NewLine, "<br />") + getEmailSignoffText(true);

                _ed.ToEmail = _user.Email;
                _ed.Subject = "Account Reactivation";
                _ed.Body = _body;
                _ed.IsBodyHTML = true;

                // The code was already saved before sending. If sending throws, the new code stays
                // stored and ret carries the exception.
                _ed.SendApplicationEmail();

                ret.Data = true;
            }
            else
            {
                ret.Data = false;
            }
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;

    }


    /// <summary>
    /// Completes a reactivation link. The user and detail rows must both exist and the code must
    /// match exactly, compared case-sensitively. On success the code is cleared, so the link works
    /// only once, and LastActivated is set to the server's local time.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessAccountReactivation(int UserID, string VerificationCode)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEUser _user = null;
            // The detail is loaded even for UserID 0. A null detail is replaced by an empty one so
            // the checks below can read its UserID without a null test.
            CEUserDetail984 _userDetail = CSCUserDetail984.Instance().GetByPrimaryKey(UserID);

            if (UserID != 0)
            {
                _user = ProjectHandler.UserManager.UserByID(UserID, true);
            }

            if (_userDetail == null)
            {
                _userDetail = new CEUserDetail984();
            }

            // The incoming code is normalized through ForceString before Equals is called on it.
            VerificationCode = CLibraryUtils.ForceString(VerificationCode);

            // After a successful use the stored code is null. A second click therefore compares
            // against null, Equals returns false, and the validation error is raised instead.
            if (_user != null && _user.UserID != 0 &&
                _userDetail.UserID != 0 &&
                VerificationCode.Equals(_userDetail.VerificationCode, StringComparison.InvariantCulture))
            {
                _userDetail.VerificationCode = null;
                _userDetail.LastActivated = DateTime.Now;
                _userDetail = CSCUserDetail984.Instance().Save(CAppManager.AppSettings, _userDetail, "Account Reactivated");

                ret.Data = true;
            }
            else
            {
                throw new CRequestValidationEx("The link specified is either invalid or the account reactivation was previously processed.");
            }

        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;

    }

    /// <summary>
    /// Builds the email footer: a blank line, "From,", "&lt;AppName&gt; Team", a blank line and a
    /// contact line. With isHTML true, the text is encoded first and the placeholder is then
    /// replaced by the bare ContactUsEmail. With isHTML false, the placeholder is replaced by a
    /// mailto anchor.
    /// </summary>
    private string getEmailSignoffText(bool isHTML)
    {
        StringBuilder _sb = new StringBuilder();

        _sb.AppendLine("");
        _sb.AppendLine("From,");
        _sb.AppendLine(string.Format("{0} Team", CAppManager.AppName));
        _sb.AppendLine("");
        _sb.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string _val = _sb.ToString();

        if (isHTML)
        {
            _val = CUtils.HtmlEncode(_val, true, false);
        }

        _val = _val.Replace("TOKEN_CONTACT_US_EMAIL", isHTML ? CAppManager.ContactUsEmail : string.Format("<a href='mailto: {0}'>{0}</a>", CAppManager.ContactUsEmail));

        return _val;
    }

    /// <summary>
    /// Imports reference tokens from the first worksheet of an Excel file. The header row maps
    /// column names to indexes. Each data row becomes a token named REFERENCE_n, counting up from
    /// offsetID, that updates an existing token of that name or is created new. All tokens are
    /// saved only after every row has been read.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [CAttributeWebMethodRoleAuthentication(RestrictedRoleIDs = new int[] { -1000 })]
    private CServiceResult ImportExternalTokens(CWebMethodRequest methodRequest, string importFileName, int offsetID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            // A blank file name falls back to the default import workbook name.
            if (CLibraryUtils.ForceString(importFileName) == "")
            {
                importFileName = "ExternalTokenImport.xlsx";
            }

            // offsetID is raised to at least 1. For example, an offset of 0 with three data rows
            // produces REFERENCE_1 to REFERENCE_3.
            offsetID = Math.Max(offsetID, 1);

            // The base path and file name are joined with no separator, so ProjectFilePathBase
            // must already end with one.
            string _fn = string.Format("{0}{1}", CAppManager.ProjectFilePathBase, importFileName);

            if (!File.Exists(_fn))
            {
                throw new FileNotFoundException("Import file is not found - " + importFileName, importFileName);
            }

            CExcel _excel = new CExcel(_fn);
            var _elist = new CEExternalTokens();

            var _existing_list = CSCExternalToken.Instance().GetByForeignKey(2, null, null);
            if (_existing_list == null) { _existing_list = new CEExternalTokens(); }

            var _index = new Dictionary<string, int>();

            //read header row
            var workbook = _excel.Workbook;
            var workSheet = workbook.Worksheets[0];

            // Header texts become dictionary keys. A repeated header makes Add throw
            // ArgumentException, and a missing required header makes the lookups below throw
            // KeyNotFoundException, both before anything is saved.
            for (var i = 0; i < workSheet.UsedRange.ColumnCount; i++)
            {
                var _val = workSheet.Cells[0, i].Text;
                _index.Add(_val, i);
            }

            int _short_name = _index["Short Name"];
            int _author = _index["Author"];
            int _source = _index["Source"];
            int _details = _index["Details"];
            int _link_file = _index["Link File"];

            // Row 0 is the header, so data starts at row 1. Every row in the used range consumes
            // one token number, blank rows included.
            for (var rowIndex = 1; rowIndex < workSheet.UsedRange.RowCount; rowIndex++)
            {
                string _tok_short_name = CLibraryUtils.ForceString(workSheet.Cells[rowIndex, _short_name].Value);
                string _tok_author = CLibraryUtils.ForceString(workSheet.Cells[rowIndex, _author].Value);
                string _tok_source = CLibraryUtils.ForceString(workSheet.Cells[rowIndex, _source].Value);
                string _tok_details = CLibraryUtils.ForceString(workSheet.Cells[rowIndex, _details].Value);
                string _tok_link_file = CLibraryUtils.ForceString(workSheet.Cells[rowIndex, _link_file].Value);

                string _token_name = $"REFERENCE_{offsetID}";

                CEExternalToken _etoken = null;
                // Existing tokens are matched by name, ignoring case. A match is updated in place,
                // keeping its ID and type.
                foreach (CEExternalToken _t2 in _existing_list)
                {
                    if (_token_name.Equals(_t2.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        _etoken = _t2;
                        break;
                    }
                }

                if (_etoken == null)
                {
                    _etoken = new CEExternalToken()
                    {
                        TokenTypeID = 2, //Reference
                        Name = _token_name
                    };
                }

                NameValueCollection _toks = new NameValueCollection();
                string _json_template = "";

                _toks.Add("%%SHORT_NAME%%", _tok_short_name);
                _toks.Add("%%AUTHOR%%", _tok_author);
                _toks.Add("%%SOURCE%%", _tok_source);
                _toks.Add("%%DETAILS%%", _tok_details);
                _toks.Add("%%LINK_FILE%%", _tok_link_file);

                // Cell values are inserted as is into a fixed JSON shape. The file_upload names
                // are left empty and version is null.
                _json_template = "{\"d\":{\"short_name\":{\"Value\":\"%%SHORT_NAME%%\"},\"author\":{\"Value\":\"%%AUTHOR%%\"},\"source\":{\"Value\":\"%%SOURCE%%\"},\"details\":{\"Value\":\"%%DETAILS%%\"},\"file_upload\":{\"Value\":{\"UploadFileName\":\"\",\"OriginalFileName\":\"\"}},\"file_link\":{\"Value\":\"%%LINK_FILE%%\"}},\"version\":null}";

                _etoken.ContentJSON = CUtils.ReplaceToks(_json_template, _toks);

                // The plain-text form holds author, source and details, each followed by a space.
                // For example, "Smith", "Journal" and "Vol 2" give "Smith Journal Vol 2 ".
                _json_template = "%%AUTHOR%% %%SOURCE%% %%DETAILS%% ";

                _etoken.ContentText = CUtils.ReplaceToks(_json_template, _toks);

                _elist.Add(_etoken);

                ++offsetID;
            }

            // Tokens are saved one by one. A failure partway leaves the earlier tokens saved, and
            // ret carries the exception.
            foreach (CEExternalToken _externalToken in _elist)
            {
                CSCExternalToken.Instance().Save(CAppManager.AppSettings, _externalToken, "import");
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Builds the absolute ProcessRegistration link that RegisterNewUser emails to admins. RUID is
    /// the user ID, VC the verification code, IGA and IUA the integer tri-state values, and AE the
    /// URL-encoded admin email.
    /// </summary>
    private string constructRegistrationProcessURL(int userID, string verificationCode, string adminEmail, enCETriState isGrantAccess, enCETriState isUserActivation)
    {
        string url = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.UserAffairs, URLType: "ProcessRegistration"));
        url = CUtils.AppendQueryStringItem(url, "RUID", userID.ToString());
        url = CUtils.AppendQueryStringItem(url, "VC", verificationCode);
        url = CUtils.AppendQueryStringItem(url, "IGA", ((int)isGrantAccess).ToString());
        url = CUtils.AppendQueryStringItem(url, "IUA", ((int)isUserActivation).ToString());
        url = CUtils.AppendQueryStringItem(url, "AE", this.Server.UrlEncode(adminEmail));

        return url;
    }

    /// <summary>
    /// Same footer as the one-argument overload, but the contact address is the given email. An
    /// empty string is replaced by all request-access emails joined with " / ". A null email is not
    /// equal to "", so it is left as null.
    /// </summary>
    private string getEmailSignoffText(bool isHTML, string email)
    {
        StringBuilder _sb = new StringBuilder();

        if (email == "")
        {
            email = string.Join(" / ", ProjectHandler.UserManager.GetRequestAccessEmails().ToArray());
        }

        _sb.AppendLine("");
        _sb.AppendLine("From,");
        _sb.AppendLine(string.Format("{0} Team", CAppManager.AppName));
        _sb.AppendLine("");
        _sb.AppendLine("Please feel free to forward any questions or comments to TOKEN_CONTACT_US_EMAIL");

        string _val = _sb.ToString();

        if (isHTML)
        {
            _val = CUtils.HtmlEncode(_val, true, false);
        }

        _val = _val.Replace("TOKEN_CONTACT_US_EMAIL", isHTML ? email : string.Format("<a href='mailto: {0}'>{0}</a>", email));

        return _val;
    }


    /// <summary>
    /// Applies an admin's approve or deny link. When the user and detail exist and the code
    /// matches, both codes are cleared, the lock flag and account status are set, both rows are
    /// saved, and the user is emailed. Otherwise only the detail row is updated, when its code
    /// still matches, or a validation error is raised.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ProcessRegistrationRequest(int UserID, string VerificationCode, string adminEmail, enCETriState IsGrantAccess, enCETriState IsUserActivation)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret)) { return ret; }

        try
        {
            CRegistrationProcessResult974 result = new CRegistrationProcessResult974();
            CEUser _user = null;
            // The detail is loaded for any UserID. A missing one becomes an empty entity with
            // UserID 0, which fails every check below.
            CEUserDetail984 _userDetail = CSCUserDetail984.Instance().GetByPrimaryKey(UserID);
            result.Success = false;

            if (UserID != 0)
            {
                _user = ProjectHandler.UserManager.UserByID(UserID, true);
            }

            if (_userDetail == null)
            {
                _userDetail = new CEUserDetail984();
            }

            VerificationCode = CLibraryUtils.ForceString(VerificationCode);

            // Anything other than YES counts as declined in the main path. The label appears in
            // save reasons and in the fallback message.
            string _state = (IsGrantAccess == enCETriState.YES) ? "approved" : "declined";

            if (_user != null && _user.UserID != 0 &&
                _userDetail.UserID != 0 &&
                VerificationCode.Equals(_userDetail.VerificationCode, StringComparison.InvariantCulture))
            {
                _userDetail.RegistrationCode = null;
                _userDetail.VerificationCode = null;

                // YES unlocks the user and marks the account ACTIVE. Every other value locks it
                // and marks it DENIED.
                if (IsGrantAccess == enCETriState.YES)
                {
                    _user.IsLocked = false;
                    _userDetail.AccountStatusID = (int)enCEAccountStatus.ACTIVE;
                }
                else
                {
                    _user.IsLocked = true;
                    _userDetail.AccountStatusID = (int)enCEAccountStatus.DENIED;
                }

                // The user is saved before the detail. If the detail save throws, the user's lock
                // change has already been stored.
                _user = ProjectHandler.UserManager.Save(_user, "Process Registration - " + _state, false);
                _userDetail = CSCUserDetail984.Instance().Save(CAppManager.AppSettings, _userDetail, "Process Registration - " + _state);

                result.Success = true;
                result.Email = _user.Email;
                result.Message = "";

                // Email failures are caught here, so the saved status stands, Success stays true,
                // and Message explains that the confirmation email could not be sent.
                try
                {
                    StringBuilder _sb = new StringBuilder();
                    NameValueCollection _toks = new NameValueCollection();

                    _toks.Add("%%FIRST_NAME%%", _user.FirstName);
                    _toks.Add("%%LAST_NAME%%", _user.LastName);
                    _toks.Add("%%APP_NAME%%", CAppManager.AppName);
                    _toks.Add("%%URL%%", CAppManager.SiteURL);
                    _toks.Add("%%USERNAME%%", _user.Username);

                    _sb.AppendLine("Dear %%FIRST_NAME%% %%LAST_NAME%%,");
                    _sb.AppendLine("");
                    if (IsGrantAccess == enCETriState.YES)
                    {
                        _sb.AppendLine("You have been successfully granted access to the %%APP_NAME%%.");
                        _sb.AppendLine("");
                        _sb.AppendLine("To access the application, please use the following information:");
                        _sb.AppendLine("{b}URL{/b}: %%URL%%");
                        _sb.AppendLine("{b}Username{/b}: %%USERNAME%%");
                        _sb.AppendLine("");
                        _sb.AppendLine("The login password is the same as what you had specified during your initial registration process. If you have forgotten or wish to reset your password, please use the above link to access the Forgot Password feature.");
                    }
                    else
                    {
                        _sb.AppendLine("The Administrator has reviewed your registration request and unfortunately at this time has decided to deny you access to the %%APP_NAME%%.");
                        _sb.AppendLine("");
                        _sb.AppendLine("Please contact the Administrator personally if this is a mistake and you wish to discuss this further. Otherwise, no further action is required from you at this time.");
                    }

                    // Replacement happens in two passes. User values go in first, then the whole
                    // body is HTML-encoded, and only then are line breaks and the {b} markers
                    // turned into tags. As a result, names are encoded while "{b}URL{/b}" becomes
                    // "<b>URL</b>", as long as encoding leaves the brace markers intact.
                    string _body = CUtils.ReplaceToks(_sb.ToString(), _toks);
                    _toks.Clear();
                    _toks.Add(Environment.NewLine, "<br />");
                    _toks.Add("{b}", "<b>");
                    _toks.Add("{/b}", "</b>");
                    // The footer's contact address is the admin email from the link. An empty
                    // string there expands to all request-access emails.
                    _body = CUtils.ReplaceToks(CUtils.HtmlEncode(_body), _toks) + getEmailSignoffText(true, adminEmail);

                    CUtils.SendApplicationEmail(_user.Email, $"Registration Request - {((IsGrantAccess == enCETriState.YES) ? "Approved" : "Declined")}",
                                                    _body, true);
                    //whether grant Access or not, the response message is similar
                    result.Message = IsGrantAccess == enCETriState.YES ? "The user account has been successfully activated." : "The user account has been deactivated and denied access.";
                }
                catch (Exception)
                {
                    result.Message = $"The user ({_user.Email}) has been {_state} access, however unable to send a confirmation email to the user due to an unexpected error.";
                }
            }
            else
            {
                //we will still update the admin's view of who is currently not registered
                //due to the record can be out-of-sync!
                bool _is_code_valid = _userDetail.UserID != 0 &&
                    VerificationCode.Equals(_userDetail.VerificationCode, StringComparison.InvariantCulture);

                // Unlike the main path, this branch needs IsGrantAccess to be exactly YES or NO.
                // Any other value falls through to the validation error.
                if (IsGrantAccess == enCETriState.YES && _is_code_valid)
                {
                    _userDetail.RegistrationCode = null;
                    _userDetail.VerificationCode = null;
                    _userDetail.AccountStatusID = (int)enCEAccountStatus.ACTIVE;

                    _userDetail = CSCUserDetail984.Instance().Save(CAppManager.AppSettings, _userDetail, "Process Registration - approved");
                }
                else if (IsGrantAccess == enCETriState.NO && _is_code_valid)
                {
                    _userDetail.RegistrationCode = null;
                    _userDetail.VerificationCode = null;
                    _userDetail.AccountStatusID = (int)enCEAccountStatus.DENIED;

                    _userDetail = CSCUserDetail984.Instance().Save(CAppManager.AppSettings, _userDetail, "Process Registration - declined");
                }
                else
                {
                    throw new CRequestValidationEx("The link specified is either invalid or the user registration was previously processed.");
                }
            }

            ret.Data = result;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }


    /// <summary>
    /// Registers a new user with one forced role, stores the encrypted password, and creates a
    /// PENDING detail with a fresh verification code. It then emails every request-access address
    /// with approve and deny links that carry that code, and returns true once all emails have been
    /// sent.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult RegisterNewUser(CEUserJSON User, CUserValidationSetting ValidationSetting)
    {
        CServiceResult ret = GetServiceResult(false);
        if (IsServiceResultError(ret)) { return ret; }

        try
        {
            // Any roles sent by the client are replaced with exactly one role entry.
            User.UserRoles = new CEUserRoles()
            {
                new CEUserRole()
                {
                    //we can hard code the project-specific name value rather then doing database query everytime
                    RoleID = 2
                }
            }.ToArray();

            CEUserDetail984 _userDetail = new CEUserDetail984();

            // Validation runs before the existing-user check, and only its first message is
            // returned to the caller.
            var _validations = ProjectHandler.UserManager.Validate(User, ValidationSetting);

            if (_validations != null && _validations.Any())
            {
                throw new CRequestValidationEx(_validations.First());
            }


            if (User.UserID != 0)
            {
                throw new InvalidOperationException("Cannot register an existing user.");
            }

            // The password comes from ValidationSetting, not from the user object, and is stored
            // encrypted.
            User.PasswordEncrypted = CUtils.Encrypt(ValidationSetting.Password);
            CEUser _user = ProjectHandler.UserManager.Save(User, "registration", true);

            _userDetail.UserID = _user.UserID;
            _userDetail.RegistrationCode = null;
            // The account starts PENDING. Only ProcessRegistrationRequest moves it to ACTIVE or
            // DENIED.
            _userDetail.AccountStatusID = (int)enCEAccountStatus.PENDING;
            _userDetail.VerificationCode = Guid.NewGuid().ToString();
            // The user and detail are saved before any email goes out. A later send failure leaves
            // both saved and puts the exception in ret.
            _userDetail = CSCUserDetail984.Instance().Save(CAppManager.AppSettings, _userDetail, "registration");

            IEnumerable<string> _cc_list = ProjectHandler.UserManager.GetRequestAccessEmails();

            foreach (string _email in _cc_list)
            {
                CEmailDetail _ed = new CEmailDetail();

                StringBuilder _sb = new StringBuilder();
                // Every admin's approve and deny links share the one verification code. The first
                // link used clears it, so any later click from any admin fails the code check.
                string _urlApprove = constructRegistrationProcessURL(_user.UserID, _userDetail.VerificationCode, _email, 
                                                                        enCETriState.YES, enCETriState.YES );
                string _urlDeny = constructRegistrationProcessURL(_user.UserID, _userDetail.VerificationCode, _email,
                                                                        enCETriState.NO, enCETriState.YES);

                _sb.AppendLine(CUtils.HtmlEncode("Dear Administrator,"));
                _sb.AppendLine("");
                _sb.Append(CUtils.HtmlEncode($"The following user has registered and is requesting access to the {CAppManager.AppName}:"));

                // Rows are added with Append rather than AppendLine, so no "<br />" lands inside
                // the table. The %border_style% placeholder is filled in at the end.
                _sb.Append("<table border=\"0\" cellpadding=\"3\" cellspacing=\"0\" style='margin-left: 10px; margin-top: 5px;'>");
                _sb.Append(
                    "<tr style=\"display: hidden;\">    <td style=\"display: hidden; border-bottom: %border_style%;\"></td>    <td style=\"display: hidden; border-bottom: %border_style%;\"></td></tr>"
                    );

                var _labelValue = new Dictionary<string, string>();

                _labelValue.Add("First Name", User.FirstName);
                _labelValue.Add("Last Name", User.LastName);
                _labelValue.Add("Email", User.Email);
                // The role name shown is looked up from the forced role, once for each admin
                // email.
                _labelValue.Add("Role", CSCRole.Instance().GetByPrimaryKey(User.UserRoles.First().RoleID).Name);


                // Row colours alternate, starting with #FAF5EE, then #FFFFFF. Both labels and
                // values are HTML-encoded.
                bool _is_alt_color = false;
                foreach (string _value in _labelValue.Keys)
                {
                    _sb.Append($"<tr style=\"background-color: {(_is_alt_color ? "#FFFFFF" : "#FAF5EE")};\">");
                    _sb.Append(
                        $"<td style=\"border: %border_style%; border-right-style: none; border-top-style: none;\">{CUtils.HtmlEncode(_value)}</td>" +
                        $"<td style=\"border: %border_style%; border-top-style: none;\">{CUtils.HtmlEncode(_labelValue[_value])}</td>"
                    );
                    _sb.Append("</tr>");

                    _is_alt_color = !_is_alt_color;
                }

                _sb.Append("</tbody>");
                _sb.AppendLine("</table>");
                // The text is encoded first and the {b} markers are swapped afterwards, so they
                // survive as real bold tags.
                _sb.AppendLine(CUtils.HtmlEncode("Click, or copy and paste, the following link if you want to {b}grant{/b} access to this user and send a follow up email:").Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                _sb.AppendLine($"&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"{_urlApprove}\">{_urlApprove}</a>");
                _sb.AppendLine("");
                _sb.AppendLine(CUtils.HtmlEncode("Click, or copy and paste, the following link if you want to {b}deny{/b} access to this user and send a follow up email:").Replace("{b}", "<b>").Replace("{/b}", "</b>"));
                _sb.AppendLine($"&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"{_urlDeny}\">{_urlDeny}</a>");

                // Line breaks become "<br />" and every %border_style% becomes "1px solid
                // #999999". Passing "" to the footer makes it list all request-access emails.
                string _body = _sb.ToString().Replace(Environment.NewLine, "<br />")
                                .Replace("%border_style%", "1px solid #999999")
                                + getEmailSignoffText(true, "");

                // Each admin gets a separate message, so the AE item in their links carries their
                // own address.
                _ed.ToEmailList = new string[] { _email };
                _ed.Subject = "Registration Request";
                _ed.Body = _body;
                _ed.IsBodyHTML = true;

                _ed.SendApplicationEmail();
            }

            ret.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }


    /// <summary>
    /// Returns export-history aggregates for the given filters. The caller's AuthUserID is passed
    /// first to the service client, while DeepLoad is not passed on.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ExportHistoryAggregateGetByForeignKey(int UserID, int CountryID, int RoleID, 
                                                                    DateTime DateFrom, DateTime DateTo, 
                                                                    int IsUserDeleted,
                                                                    bool DeepLoad,
                                                                    enColExportHistory984Aggregate SortColumn, 
                                                                    bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CDAExportHistory984 _da = new CDAExportHistory984();
            CEExportHistory984Aggregates _list = CSCExportHistory984.Instance()
                        .GetExportHistory984Aggregate(AuthUserID, UserID, CountryID, RoleID, DateFrom, DateTo, IsUserDeleted,
                            SortColumn, SortAscending, PageSize, PageNum);

            retEnum.SetValue(_list);
            // Unlike the other list methods, this one copies the list's NumItems onto the
            // enumerable.
            retEnum.NumItems = _list.NumItems;

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Lists countries with the usual sorting and paging, turning a null result into an empty list.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult CountryGetByForeignKey(enColCountry984 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CServiceDataEnumerable retEnum = new CServiceDataEnumerable();

            CECountry984s _list = new CECountry984s();
            _list = CSCCountry984.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            if (_list == null) { _list = new CECountry984s(); }

            retEnum.SetValue(_list);

            ret.Data = retEnum;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Passes the client-supplied detail straight to Save with the reason "save - userDetail" and
    /// returns the saved entity.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailSave(CEUserDetail984_JSON userDetail)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        try
        {
            CEUserDetail984 saved = null;

            saved = CSCUserDetail984.Instance().Save(CAppManager.AppSettings, userDetail, "save - userDetail");

            ret.Data = saved;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return ret;
    }

    /// <summary>
    /// Unlike the other primary-key lookups, a missing row is returned as whatever the client
    /// yields, with no empty entity put in its place.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult UserDetailGetByPrimaryKey(int UserID)
    {
        CServiceResult ret = GetServiceResult();
        if (IsServiceResultError(ret))
        {
            return ret;
        }

        CEUserDetail984 _val = null;
        try
        {
            _val = CSCUserDetail984.Instance().GetByPrimaryKey(UserID);

            ret.Data = _val;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, ret);
        }

        return (ret);
    }


}
