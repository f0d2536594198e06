 /*
  * Declares a script-callable ASP.NET web service on CBaseWebService whose one method returns a
  * fixed string.
  */
 using CalculationEngine;
using Welravia.Library.Serialization;
using Welravia.Library.Validation;
using Project10.Business.Entities;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using Utils=Welravia.Library.Utils;

/// <summary>
/// Summary description for ws1088
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
[CAttributeWebService(DefaultIsObjectParametersBased = true)]
public class ws1088 : CBaseWebService
{

    public ws1088()
    {
    }

    [WebMethod]
    public string HelloWorld()
    {
        // Returns the same constant on every call and reads no input or session state.
        return "Hello World";
    }


}
