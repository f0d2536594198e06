using Base.Business.Entities;

namespace Project1010
{
    /// <summary>
    /// Names the 1010 scenario workflow uses: email templates (in the project resources), module, action and tokens.
    /// </summary>
    public static class Constants
    {
        public const string kPath_EmailTemplate_ExportScenarioSubmission = "TemplateEmailExportScenarioSubmission.html";
        public const string kPath_EmailTemplate_ExportScenarioApproval = "TemplateEmailExportScenarioApproval.html";
        public const enCEModule kModuleID_1010 = enCEModule.Project10;
        public const string kModuleAction_ExportApproval = "ExportApproval";
        public const string kToken_LinkExportScenarios = "%%LINK_EXPORT_SCENARIOS%%";
        public const string kToken_IntroTitle = "%%INTRO_TITLE%%";
    }
}
