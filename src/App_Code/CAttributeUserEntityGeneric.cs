/*
 * Authorizes a controller call in one of two ways. It passes when the signed-in user holds any
 * role that the role manager lists as an administrator base, or when the call's user-id argument
 * is 0 or equals the authenticated user id. Otherwise it throws UnauthorizedAccessException. Init
 * sets the name of the argument to read. The static helper wraps the Framework controller and a
 * JSON UserID argument, so the same check can run outside an attributed call.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;

public class CAttributeUserEntityGeneric : Controller.CAttributeControllerBase
{
    public string PropertyUserID { get; set; }

    public CAttributeUserEntityGeneric()
    {
    }

    public override void Init()
    {
        base.Init();

        // Name of the argument that Authenticate reads the user id from.
        this.PropertyUserID = "UserID";
    }

    public override void Authenticate(Controller.CControllerAttributeParam param)
    {
        base.Authenticate(param);

        bool isValid = false;
        int paramUserID = 0;
        if (!isValid)
        {
            // The administrator path is tried first, so administrators may pass any UserID.
            Base.Business.Entities.CEUser user = param.ControllerInstance.MyUser;
            if (user != null && user.UserRoles != null)
            {
                Base.Business.Entities.CERoles roles = CAppManager.ProjectHandler.RoleManager.RolesList;
                // Valid when some role in the global list is flagged IsAdministratorBase and its
                // RoleID is among the user's own role ids. A null role list makes this false.
                isValid = (
                        roles != null
                        && roles.Any(r => r.IsAdministratorBase
                                && user.UserRoles.Any(o => o.RoleID == r.RoleID))
                        );
            }
        }
        if (!isValid)
        {
            // An absent argument falls back to 0. For example, with AuthUserID 12, a UserID of 0
            // or 12 passes and a UserID of 15 throws.
            paramUserID = param.GetArgumentValue<int>(this.PropertyUserID, 0);
            isValid = (paramUserID == 0 || paramUserID == param.ControllerInstance.AuthUserID);
        }
        if (!isValid)
        {
            throw new UnauthorizedAccessException();
        }
    }

    public static void ValidateFromParams(int UserID)
    {
        CAttributeUserEntityGeneric oAttribute = new CAttributeUserEntityGeneric();
        // Builds a parameter with no method and a JSON argument object such as { UserID: 7 }, so
        // that GetArgumentValue can read it.
        Controller.CControllerAttributeParam oAttributeParam = new Controller.CControllerAttributeParam()
        {
            ControllerInstance = CAppManager.ProjectHandler.GetController<Controller.CFrameworkController>("Framework", false),
            Method = null,
            Arguments = Newtonsoft.Json.Linq.JObject.Parse("{ UserID: " + UserID + " }")
        };
        oAttribute.Authenticate(oAttributeParam);
    }
}
