using System;

namespace Base.Business.Entities.ModuleSetting
{
    /// <summary>
    /// Settings of the site module.
    /// </summary>
    [Serializable]
    public class CMSSite : CMSBase
    {
        /// <summary>True when failed logins are recorded and lock the account.</summary>
        public bool IsAccountHistoryLoginFailures { get; set; }

        /// <summary>True when forgot-password requests are recorded in the account history.</summary>
        public bool IsAccountHistoryForgotPassword { get; set; }

        /// <summary>How integrated login authenticates users.</summary>
        public enCAuthenticationContextType AuthenticationContextType { get; set; }

        /// <summary>True when integrated login impersonates the Windows user.</summary>
        public bool ForceImpersonationAuthentication { get; set; }

        /// <summary>Page of the layout that opens first; empty for the default.</summary>
        public string LayoutActivePageName { get; set; }

        /// <summary>True when the browser asks before the user leaves the site.</summary>
        public bool IsPromptOnExit { get; set; }

        /// <summary>The question asked before the user leaves the site.</summary>
        public string MessagePromptOnExit { get; set; }

        /// <summary>True when a message is shown in browsers the site does not support.</summary>
        public bool IsDisplayUnsupportedBrowserMessage { get; set; }

        /// <summary>True when the site may be closed to browsers it does not support.</summary>
        public bool CanDisableAccessUnsupportedBrowser { get; set; }
    }
}
