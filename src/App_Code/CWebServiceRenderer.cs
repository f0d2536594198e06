/*
 * Generates a client-side script, webservice.js, that defines three JavaScript service objects
 * (GlobalService, ModelService, ProjectService) whose functions forward calls to server web
 * methods. GetContent picks the service types. GetServiceJS reflects over each type's web methods,
 * and WriteMethodDefinitionJS turns each one into a function assignment by filling a
 * CMethodDefinitionToken and writing it. Attributes on the service and the method decide between
 * positional parameters and a single options object. They also decide whether a call goes through
 * ext_ShellService, an _onMethodRequest wrapper, or an online check that can answer from an
 * offline result built by GetDefaultWebMethodResultData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;

using System.Web.Services;

using System.Reflection;

using Newtonsoft.Json.Linq;

using Welravia.Library.Utils;

using Welravia.Web.Services;
using Welravia.Web.Base;
using Welravia.Web.Utils;

using Base.Business.Entities;



/// <summary>
/// Summary description for CWebServiceRenderer
/// </summary>
[Serializable]
public class CWebServiceRenderer
    : CDynamicRendererBase
{

    public CWebServiceRenderer(HttpContext mContext)
        : base(mContext)
    {
    }

    public override string FileName
    {
        get
        {
            return "webservice.js";
        }
    }

    /// <summary>
    /// The output order is fixed: GlobalService, then ModelService, then ProjectService, with one
    /// block of function assignments for each service.
    /// </summary>
    public override string GetContent()
    {
        StringBuilder sb = new StringBuilder();

        Type wsProjectType = null;
        try
        {
            // Looks in this assembly for a type named ws followed by the project number as an
            // integer, so project number 7 gives ws7. A type that does not exist yields null
            // rather than an exception.
            wsProjectType = Assembly.GetExecutingAssembly().GetType(string.Format("ws{0}", (int)CAppManager.ProjectNo));
        }
        catch (Exception)
        {
            // Nothing to do here
        }
        finally
        {
            // This runs even if the lookup throws, so a missing or failed lookup falls back to
            // wsShell and ProjectService never receives a null type from here.
            if (wsProjectType == null)
            {
                wsProjectType = typeof(wsShell);
            }
        }
        


        sb.AppendLine(GetServiceJS(typeof(wsGlobal), "GlobalService"));
        sb.AppendLine(GetServiceJS(typeof(wsModel), "ModelService"));
        sb.AppendLine(GetServiceJS(wsProjectType, "ProjectService"));

        return sb.ToString();
    }



    /// <summary>
    /// Returns the concatenated function definitions for every public instance method of wsType,
    /// inherited public ones included, that carries WebMethodAttribute. Methods without it are
    /// skipped.
    /// </summary>
    public static string GetServiceJS(Type wsType, string variableNameJS)
    {
        StringBuilder sb = new StringBuilder();


        if (wsType == null)
        {
            throw new InvalidOperationException(string.Format("GetServiceJS :: project specific webservice is not defined for internal project {0} ({1}).", CAppManager.ProjectNo, (int)CAppManager.ProjectNo));
        }


        CAttributeWebService wsTypeAttribute = null;
        // Only attributes declared on wsType itself are read. When there are none, a default
        // CAttributeWebService is used, so WriteMethodDefinitionJS always receives a non-null
        // service attribute.
        object[] attributesWSType = wsType.GetCustomAttributes(typeof(CAttributeWebService), false);
        if (attributesWSType != null
            && attributesWSType.Any())
        {
            // service attribute should be unique
            wsTypeAttribute = (CAttributeWebService)attributesWSType.First();
        }
        else
        {
            wsTypeAttribute = new CAttributeWebService();
        }



        MethodInfo[] arrWSMethod = wsType.GetMethods(BindingFlags.Public | BindingFlags.Instance);
        foreach(MethodInfo currWSMethod in arrWSMethod)
        {
            object[] currAttrWSMethod = currWSMethod.GetCustomAttributes(typeof(WebMethodAttribute), false);
            if (currAttrWSMethod != null
                && currAttrWSMethod.Any())
            {
                WriteMethodDefinitionJS(sb, variableNameJS, wsType, wsTypeAttribute, currWSMethod);
            }
        }



        return sb.ToString();
    }

    /// <summary>
    /// Holds the pieces of one generated function; Write substitutes them into a fixed template.
    /// </summary>
    protected class CMethodDefinitionToken
    {
        public string AssignmentPrefix { get; set; }
        public string MethodParameters { get; set; }
        public string Initialization { get; set; }
        public string MainBody { get; set; }
        public string ClientMethodName { get; set; }
        public string Arguments { get; set; }

        public CMethodDefinitionToken()
        {
            ClientMethodName = ("");
            AssignmentPrefix = ("");
            MethodParameters = ("");
            Initialization = ("");
            // MainBody defaults to the bare call placeholder. WriteMethodDefinitionJS may replace
            // it with an online-check wrapper that still contains the placeholder.
            MainBody = ("%%METHOD%%");
            Arguments = ("");
        }

        public void Write(string variableNameJS, StringBuilder sb)
        {
            var mNameValueCollection = new System.Collections.Specialized.NameValueCollection();

            mNameValueCollection.Add("%%LHS%%", AssignmentPrefix);

            mNameValueCollection.Add("%%PARAMS%%", MethodParameters);

            mNameValueCollection.Add("%%INIT%%", Initialization);

            mNameValueCollection.Add("%%METHOD%%", string.Format("{0}.{1}({2});", new object[] { variableNameJS, ClientMethodName, Arguments }));


            // MainBody is inserted with string.Format before the tokens are replaced, so a
            // %%METHOD%% inside it is expanded as well. For example, variable GlobalService and
            // method Foo(a) give GlobalService["Foo"] = function(a, successFn, failureFn){
            // GlobalService.ext_ShellService("Foo", {"a": a }, successFn, failureFn); };
            sb.AppendLine(Welravia.Web.Utils.CUtils.ReplaceToks(string.Format("%%LHS%% = function(%%PARAMS%%){{ %%INIT%% {0} }};", MainBody), mNameValueCollection));
        }
    }

    /// <summary>
    /// Collects the parameter names that the client's _sanitizeParams call receives: those marked
    /// for JSON stringification and those of type CWebMethodRequest. The whole object is serialized
    /// into the script.
    /// </summary>
    protected class CParameterSanitizationOption
    {
        public List<string> ListPropStringify { get; set; }
        public List<string> ListPropMethodRequest { get; set; }

        public CParameterSanitizationOption()
        {
            ListPropStringify = new List<string>();
            ListPropMethodRequest = new List<string>();
        }

        /// <summary>
        /// Decides whether a _sanitizeParams call is emitted at all; it is true when either list
        /// has an entry.
        /// </summary>
        public bool HasData()
        {
            return ((ListPropStringify != null
                && ListPropStringify.Any())
                || (ListPropMethodRequest != null
                && ListPropMethodRequest.Any()));
        }
    }

    /// <summary>
    /// Appends one assignment of the form variable["Method"] = function(...){...}; to sb. The
    /// parameters are either listed by position and packed into an object literal, or replaced by a
    /// single options object combined with defaults built on the server.
    /// </summary>
    protected static void WriteMethodDefinitionJS(StringBuilder sb, string variableNameJS, Type serviceClass, CAttributeWebService serviceAttribute, MethodInfo method)
    {
        var tokenState = new CMethodDefinitionToken();

        string mName = method.Name;
        string jsParam = "";
        string jsData = "";
        string jsData_CONTAINER = null;
        
        // Uses bracket notation with the method name in quotes, e.g. ModelService["Load"].
        tokenState.AssignmentPrefix = (string.Format(variableNameJS + "{0}", ("[\"" + mName + "\"]")));

        CAttributeWebMethodFormat webMethodFormat = null;

        // The service attribute's default applies unless the method carries a
        // CAttributeWebMethodFormat, whose setting then takes its place.
        bool isObjectParamBased = ((serviceAttribute != null) ? serviceAttribute.DefaultIsObjectParametersBased : false);

        JObject jParamObject = null;
        CParameterSanitizationOption sanitizeOption = null;

        object[] attrWSMethodFormat = method.GetCustomAttributes(typeof(CAttributeWebMethodFormat), false);
        if (attrWSMethodFormat != null
            && attrWSMethodFormat.Any())
        {
            // Currently collecting singular method format either 'object params based' or 'indexed params based'
            webMethodFormat = (CAttributeWebMethodFormat)attrWSMethodFormat[0];

            isObjectParamBased = webMethodFormat.IsObjectParametersBased;
        }

        if (isObjectParamBased)
        {
            jParamObject = new JObject();

            // The defaults include _unbox set to true. Unless the caller passes false, the client
            // wraps successFn with ext_requestSuccess, and _unbox is deleted before the request is
            // sent.
            jParamObject.Add("_unbox", true);

            sanitizeOption = new CParameterSanitizationOption();
        }

        ParameterInfo[] arrParam = method.GetParameters();
        var paramWSMethodRequest = typeof(CWebMethodRequest);
        // jsParam and jsData are built in parameter order with comma separators. jsData pairs each
        // quoted name with the JavaScript variable of the same name, e.g. "id": id.
        for(int xParam = 0; xParam < arrParam.Length; xParam ++)
        {
            ParameterInfo paramAt = arrParam[xParam];
            string paramAt_Name = paramAt.Name;

            if(jsParam != "")
            {
                jsParam += ", ";

                jsData += ", ";
            }

            jsParam += paramAt_Name;

            jsData += string.Format("\"{0}\": {0}", paramAt_Name);
            
            if(isObjectParamBased)
            {
                object[] paramAttributes = paramAt.GetCustomAttributes(typeof(CAttributeParameter), false);

                // The default written into the options object is the C# default value. It is
                // replaced by CAttributeParameter.DefaultValue whenever that attribute is present,
                // even when that value is null.
                object paramDefaultValue = paramAt.DefaultValue;
                if(paramAttributes != null
                    && paramAttributes.Any())
                {
                    CAttributeParameter attrParameter = (CAttributeParameter)paramAttributes[0];

                    paramDefaultValue = attrParameter.DefaultValue;

                    if(attrParameter.IsJsonStringify)
                    {
                        sanitizeOption.ListPropStringify.Add(paramAt_Name);
                    }
                }

                // Only parameters whose type is exactly CWebMethodRequest are recorded, because
                // the test is type equality and subclasses do not match.
                if (paramAt.ParameterType.IsClass
                    && paramAt.ParameterType == paramWSMethodRequest)
                {
                    sanitizeOption.ListPropMethodRequest.Add(paramAt_Name);
                }

                // A null default is added without conversion; any other default is converted with
                // JToken.FromObject.
                jParamObject.Add(paramAt_Name, ((paramDefaultValue != null) ? JToken.FromObject(paramDefaultValue) : null));
            }
        }

        // The trailing separator lets successFn and failureFn follow directly. With no parameters,
        // the list starts with successFn.
        if(jsParam != "")
        {
            jsParam += ", ";
        }
        // Collect attributes on function
        object[] attrWSMethodOffline = method.GetCustomAttributes(typeof(CAttributeOfflineMethod), false);

        bool isWebMethodResultDataSpecified = false;
        if(attrWSMethodOffline != null
            && attrWSMethodOffline.Any())
        {
            // WS method offline attribute available
            jsData_CONTAINER = GetDefaultWebMethodResultData(serviceClass, (CAttributeOfflineMethod)attrWSMethodOffline[0]);

            isWebMethodResultDataSpecified = true;
        }

        // In positional form, parameters a and b give {"a": a, "b": b }, and no parameters give {
        // }.
        string jsRetData = "{" + jsData + " }";


        tokenState.MethodParameters = (jsParam + "successFn, failureFn");


        // By default the call goes to the service object's ext_ShellService, which receives the
        // method name, the data and both callbacks.
        tokenState.ClientMethodName = ("ext_ShellService");

        if(isObjectParamBased)
        {
            jsRetData = "options";

            tokenState.MethodParameters = ("options, successFn, failureFn");

            // The defaults built on the server, _unbox included, are serialized into the script
            // and combined with the caller's options through util_extend before anything else
            // runs.
            tokenState.Initialization += string.Format("options = util_extend({0}, options);", CEntitiesRenderer.SerializeJSON(jParamObject));

            tokenState.Initialization += (" if (options[\"_unbox\"] == true){ successFn = ext_requestSuccess(successFn); }");

            tokenState.Initialization += (" delete options[\"_unbox\"];");

            if (sanitizeOption.HasData())
            {
                tokenState.Initialization += string.Format(" {0}._sanitizeParams(options, {1});", variableNameJS, CEntitiesRenderer.SerializeJSON(sanitizeOption));
            }
        }
        

        tokenState.Arguments = (string.Format("\"{0}\", {1}, successFn, failureFn", mName, jsRetData));

        // An offline result wraps the body in an online check and keeps ext_ShellService as the
        // target. Only when there is no offline result can an IsOfflineMethodWrapper flag on the
        // service or the method reroute the call.
        if (!isWebMethodResultDataSpecified)
        {
            if (serviceAttribute.IsOfflineMethodWrapper || (webMethodFormat != null && webMethodFormat.IsOfflineMethodWrapper))
            {
                tokenState.ClientMethodName = ("_onMethodRequest");

                // Everything goes into one request object. ServiceName is the JavaScript variable
                // name rather than the C# type name, and Parameters holds either the positional
                // literal or options.
                tokenState.Arguments = (string.Format("{{ \"ServiceName\": \"{0}\", \"Method\": \"{1}\", \"Parameters\": {2}, \"OnSuccess\": {3}, \"OnFailure\": {4} }}", new object[] { variableNameJS, mName, jsRetData, "successFn", "failureFn"}));
            }
        }
        else
        {
            // When the client is offline and CACHE_MANAGER.ToggleCache is set, successFn receives
            // the precomputed value, or null, and no request is made; otherwise the normal call
            // runs. %%METHOD%% is left in place for Write to fill.
            tokenState.MainBody =
                string.Format("util_isOnline(function(mIsOnline) {{ " +
                              "  if (!mIsOnline && CACHE_MANAGER.ToggleCache) {{ " +
                              "     if (successFn) {{ var _offlineResult = {0}; successFn(_offlineResult); }} " +
                              "  }}" +
                              "  else {{ " +
                              " %%METHOD%% " +
                              "  }}" +
                              "  }}, CACHE_MANAGER.ToggleCache == false);", ((jsData_CONTAINER == null) ? "null" : jsData_CONTAINER));
        }

        tokenState.Write(variableNameJS, sb);
    }

    /// <summary>
    /// Produces the JavaScript expression text used as a method's offline result, or null when none
    /// applies. Only wsGlobal is accepted; any other type, including null, throws.
    /// </summary>
    protected static string GetDefaultWebMethodResultData(Type wsType, CAttributeOfflineMethod attr)
    {
        string methodResultDataContainer_JS = null;

        if (wsType == typeof(wsGlobal))
        {
            if(attr != null)
            {
                // An empty or missing WebMethodID means the attribute supplies its own JavaScript
                // in OfflineResultDataJS, which is returned without quoting.
                if (CLibraryUtils.ForceString(attr.WebMethodID) == "")
                {
                    methodResultDataContainer_JS = attr.OfflineResultDataJS;
                }
                else
                {
                    // String results from the cases below are JS-encoded and wrapped in double
                    // quotes to form a string literal; the scenario case produces JSON and turns
                    // this off.
                    bool mIsWrappingDelimited = true;
                    switch (attr.WebMethodID)
                    {
                        case "OnlineModelViewURL":
                            methodResultDataContainer_JS = wsGlobal.GetOnlineModelViewURL(null);
                            break;
                        case "OnlineModelViewFormatURL":
                            // Builds the same URL, but passes the literal text QS_TOKEN_MODEL_ID
                            // in place of a model ID.
                            methodResultDataContainer_JS = wsGlobal.GetOnlineModelViewURL("QS_TOKEN_MODEL_ID");
                            break;
                        case "OnlineModelDefaultScenario":
                            {
                                CEModelScenario retData = null;
                                {
                                    if (CAppManager.ProjectHandler.ModelManager != null)
                                    {
                                        // reset model ID so that NULL is returned by default model scenario web method
                                        CAppManager.ProjectHandler.ModelManager.ForceModelID(null);

                                        // The model ID was just cleared on the shared project
                                        // handler's model manager, and this method does not
                                        // restore it afterwards.
                                        retData = wsGlobal.DefaultModelScenario(null);
                                    }
                                    else
                                    {
                                        CUtils.Log(new InvalidOperationException("GetDefaultWebMethodResultData :: ModelHandler not available for project handler instance."), false);
                                    }
                                }

                                // A null scenario becomes the JavaScript literal null. Otherwise
                                // the object is serialized to JSON, which must not be quoted.
                                if (retData == null)
                                {
                                    methodResultDataContainer_JS = ("null");
                                }
                                else
                                {
                                    methodResultDataContainer_JS = CUtils.SerializeToJSON(retData, retData.GetType());
                                }

                                mIsWrappingDelimited = false;
                            }
                            break;
                    }

                    // An unrecognized WebMethodID leaves the result null, and the caller then
                    // writes null as the offline value.
                    if (methodResultDataContainer_JS != null)
                    {
                        if (mIsWrappingDelimited)
                        {
                            methodResultDataContainer_JS = string.Format("\"{0}\"", Welravia.Web.Utils.CUtils.JSEncode(methodResultDataContainer_JS));
                        }
                    }
                }
            }
        }
        else
        {
            throw new InvalidOperationException("GetDefaultWebMethodResultData :: unhandled webservice type of " + ((wsType == null)? "N/A" : wsType.Name));
        }

        return methodResultDataContainer_JS;
    }
}
