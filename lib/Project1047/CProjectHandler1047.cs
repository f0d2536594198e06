/*
 * Extends the base project handler with the project's two controller routes, its own report
 * handler and a disclaimer switch read from the application settings, with no state of its own.
 */
using System;
using System.Collections.Generic;
using Welravia.Library.Utils;

namespace Project1047
{
    /// <summary>
    /// Project1047 specific customizations: its controllers, report handler and disclaimer check.
    /// </summary>
    public class CProjectHandler1047 : CProjectHandlerBase
    {
        public CProjectHandler1047() : base()
        {
        }

        /// <summary>True when the application setting ProjectIsDisableDisclaimerCheck turns the disclaimer off.</summary>
        public bool IsDisableDisclaimerCheck
        {
            // The setting is read with "false" as its fallback, so the disclaimer check stays on
            // unless the setting turns it off.
            get { return CLibraryUtils.ForceBool(CAppManager.GetApplicationSetting("ProjectIsDisableDisclaimerCheck", "false"), false); }
        }

        protected override Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes)
        {
            // The base routes come first, and the project's two controllers are then added to that
            // same dictionary.
            Dictionary<string, string> retVal = base.ApplicationRegisterRoutes(routes);
            AddControllerRoute<CProjectController1047>(ref retVal, "Project");
            AddControllerRoute<COfflineDatabaseController1047>(ref retVal, "OfflineDatabase");
            return retVal;
        }

        public override CReportHandlerBase GetReportHandlerInstance()
        {
            // Each call returns a new report handler.
            return new CReportHandler1047();
        }
    }
}
