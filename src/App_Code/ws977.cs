/*
 * Script-callable web service built on CBaseWebService; it adds no web methods itself.
 */
using System.Web.Script.Services;
using System.Web.Services;

/// <summary>
/// Project web service
/// </summary>
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ScriptService]
[WebService(Namespace = "http://tempuri.org/")]
public class ws977 : CBaseWebService
{
    #region "Properties"
    /// <summary>
    /// Hides the base ProjectHandler with the project-specific handler type, and the cast throws if
    /// the application's handler is of another type.
    /// </summary>
    public new CProjectHandler977 ProjectHandler { get { return (CProjectHandler977)CAppManager.ProjectHandler; } }
    #endregion //"Properties"

    #region "Constructors"
    public ws977()
    {
    }
    #endregion //"Constructors"
}
