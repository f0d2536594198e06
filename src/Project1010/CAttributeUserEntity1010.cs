/*
 * Adds a per-user access check to the project-mode check. After the base check, Authenticate takes
 * a user ID from the call's arguments and throws unless the project service grants access.
 */
using Base.Business.Entities;
using Controller;
using Project1010.Service.Client;
using System;

namespace Project1010
{
    public class CAttributeUserEntity1010:CAttributeControllerBase
    {
        public bool IsSave { get; set; }

        /// <summary>
        /// The base constructor calls the virtual Init, so this override runs and IsSave starts
        /// false.
        /// </summary>
        public CAttributeUserEntity1010()
        { }
        public override void Init()
        {
            base.Init();
            IsSave = false;
        }
        public override void Authenticate(CControllerAttributeParam param)
        {
            base.Authenticate(param);
            int _userID = 0;
            if (IsSave)
            {
                CEUser user = CEntitiesRenderer.DeserializeJSON<CEUser>(param.GetArgumentValue<string>("Item"));
                if (user != null) { _userID = user.UserID; }
            }
            else
            {
                _userID = param.GetArgumentValue<int>("UserID");
            }
            // A null deserialized user or a UserID argument of 0 leaves the ID at 0 and skips the
            // check.
            if (_userID != 0)
            {
                // Only a result of exactly 1 grants access.
                if (CSCProject1010.Instance().HasEntityAccess("User", _userID) != 1)
                {
                    throw new UnauthorizedAccessException();
                }
            }
        }
    }
}
