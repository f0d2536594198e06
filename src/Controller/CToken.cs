/*
 * Parses a pipe-separated token string and, for route tokens, runs a controller method through
 * reflection to produce the token's value. Parse resets every field, strips the surrounding "%%"
 * and splits on "|". Position 1 is the token type. For ROUTE tokens, positions 2–4 are the route
 * name, the method name and the JSON arguments. GetValue maps the route name to a controller type,
 * creates an instance of it and invokes the method with the parsed arguments. Parse must run,
 * through the constructor or directly, before GetValue can return anything.
 */
using System;
using System.Web;
using System.Reflection;
using Welravia.Library.Utils;
using Newtonsoft.Json.Linq;
using Welravia.Web.Utils;

/// <summary>
/// Summary description for Misc_Tokens
/// </summary>
/// 

namespace Controller
{
    // {%%<TYPE>|<VALUE>|<OPTION_1>|<OPTION_2>|...<OPTION_N>%% }

    public class CToken
    {
        public string Raw { get; protected set; }
        public string Source { get; protected set; }
        public string TokenType { get; protected set; }

        public string RouteName { get; protected set; }
        public string MethodName { get; protected set; }
        public string MethodArgumentJSON { get; protected set; }


        public CToken()
        {
            this.Init();
        }

        public CToken(string v)
        {
            this.Parse(v);
        }

        /// <summary>
        /// Every property is set to an empty string so that later comparisons and trims never see
        /// null.
        /// </summary>
        protected void Init()
        {
            // Avoid null values
            this.Raw = "";
            this.Source = "";
            this.TokenType = "";
            this.RouteName = "";
            this.MethodName = "";
            this.MethodArgumentJSON = "";
        }

        public void Parse(string v)
        {
            // Initialize data
            this.Init();

            // validation
            this.Raw = CLibraryUtils.ForceString(v);
            this.Source = this.Raw;

            // If we have the format %%token%% we trim the % characters at the beginning and end
            if (this.Source.StartsWith("%%"))
            {
                this.Source = this.Source.Substring(2);
            }

            if (this.Source.EndsWith("%%"))
            {
                this.Source = this.Source.Substring(0, this.Source.Length - 2);
            }

            // Example: "%%X|ROUTE|Users|GetAll|{}%%" gives TokenType "ROUTE", RouteName "Users",
            // MethodName "GetAll" and MethodArgumentJSON "{}". Position 0 is ignored, and so is
            // anything after position 4, so JSON containing a "|" is cut short.
            string[] lOptions = this.Source.Split(new string[] { "|" }, StringSplitOptions.None);
            bool lIsRouteType = false;

            for (int i = 0; i < lOptions.Length; i++)
            {
                string lValue = lOptions[i];

                switch (i)
                {
                    case 0:
                        break;
                    case 1:
                        this.TokenType = lValue.Trim();
                        // The check uses the untrimmed text, so a value with surrounding spaces is
                        // not treated as a route, even though TokenType is stored trimmed.
                        lIsRouteType = lValue.Equals("ROUTE", StringComparison.InvariantCultureIgnoreCase);
                        break;
                    default:
                        // We keep track that we have a route token type
                        if (lIsRouteType == true)
                        {
                            switch (i)
                            {
                                case 2:
                                    this.RouteName = lValue.Trim();
                                    break;
                                case 3:
                                    this.MethodName = lValue.Trim();
                                    break;
                                case 4:
                                    // We pass this option to the method itself as arguments in JSON format
                                    this.MethodArgumentJSON = lValue;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        public object GetValue()
        {
            object lValue = null;

            // A value is produced only when both the route and method names are present; otherwise
            // null is returned.
            if (CLibraryUtils.ForceString(this.RouteName) != "" && CLibraryUtils.ForceString(this.MethodName) != "")
            {
                string lRouteType = CAppManager.ProjectHandler.ControllerRoutes[this.RouteName];
                Type lControllerType = Type.GetType(lRouteType);
                MethodInfo lRouteMethod = null;

                try
                {
                    lRouteMethod = lControllerType.GetMethod(this.MethodName);
                }
                catch (AmbiguousMatchException)
                {
                    // When several overloads match, the search is narrowed to public instance
                    // methods declared on the controller type itself, leaving out inherited ones.
                    lRouteMethod = lControllerType.GetMethod(this.MethodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                }

                // A null argument list means the controller's parameterless constructor is used.
                object lControllerInstance = Activator.CreateInstance(lControllerType, null);
                JObject lMethodArguments = null;

                if ( CLibraryUtils.ForceString(this.MethodArgumentJSON) != "" && this.MethodArgumentJSON != "null" )
                {
                    try
                    {
                        // On a parse failure, escaped quotes are unescaped and parsing is retried
                        // once. A second failure propagates to the caller.
                        lMethodArguments = JObject.Parse(this.MethodArgumentJSON);
                    }
                    catch (Newtonsoft.Json.JsonReaderException)
                    {
                        string lCleannedMethodArgumentJSON = this.MethodArgumentJSON.Replace("\\\"", "\"");
                        lMethodArguments = JObject.Parse(lCleannedMethodArgumentJSON);
                    }
                }
                else
                {
                    // An empty string or the literal "null" gives an empty argument object rather
                    // than null.
                    lMethodArguments = new JObject();
                }

                lValue = CUtils.InvokeMethod(lRouteMethod, lControllerInstance, lMethodArguments, true);
            }

            return lValue;
        }
    }
}
