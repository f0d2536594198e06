/*
 * Builds one text block by appending, line by line, the output of renderer calls over the
 * project's column enums, declared entity types, reference enums and prototypes. It then adds a
 * few named variables and the base handler's own block. GetEntitiesRenderer is the only method
 * here; it keeps no state of its own and only reads handler members: IsDemoMode, Classifications,
 * DiabetesCareClassificationPlatformID and the two entity metadata parameters. Lines appear in the
 * result in the order of the calls, with the base output always last, so anything added here lands
 * before what the base class contributes.
 */
using System.Linq;
using System.Text;
using Project947.Business.Entities;
using Welravia.Web.Utils;

namespace Project947 {
    public partial class CProjectHandler947 : CProjectHandlerBase {

        /// <summary>
        /// Overrides the base renderer and places project output ahead of it. Each helper call
        /// returns a string that is written as its own line. Nothing here parses or checks those
        /// strings, so an empty or null result still adds a bare line break.
        /// </summary>
        public override string GetEntitiesRenderer() {

            // A single builder collects every section, so the result is assembled once at the end
            // instead of through repeated string concatenation.
            StringBuilder sb = new StringBuilder();

            /*enTabular*/


            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCRegistrationResult947>());
            // Only three GetColumnEnumJS calls pass false explicitly: this one,
            // enColPlatformDefaultRequestRole947 and enColCUserSummary947. Every other
            // GetColumnEnumJS call omits the argument.
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<CRegistrationProcessResult947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCRegistrationUserDetail947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCProfileChangeRequest947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCProfileChangeRequestField947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<CUserSessionExtra947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlatformDefaultRequestRole947>(false));
            // GetColumnDeclaredJS is mixed in among the GetColumnEnumJS calls of this section. Its
            // boolean is false on every call except those for CECountry947_JSON and
            // CEStakeholder947.
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CStudy947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudy947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CStudyGroupSummaryDetail947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEditorResource947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CExportPresentationDetail947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CRepositoryResource947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUser947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail947>());
            // Several enums come with an Ext-suffixed companion, such as user detail, country,
            // region, product, submission, stats, stakeholder, market access tool and value
            // message. Each member of a pair has its own call, so adding or removing one leaves
            // the other in the output.
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserExport947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDepartment947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserCountryAccess947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserGlobalAccess947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColDepartment947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry947>());
            // CECountry947 is also passed to GetPrototypeJS further down. A type can appear in
            // both the column section and the prototype section because each section calls a
            // different renderer for it.
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CECountry947>(false));
            // One of only two GetColumnDeclaredJS calls that pass true. The CECountry947 call just
            // above passes false, so the two country types are rendered with different flags.
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CECountry947_JSON>(true));
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCurrency947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegion947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegion947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRegionCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColGlobalSetting947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserGlobalSetting947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserExternalPresentation947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct947Ext>());
            // CEProduct947 is rendered here and again in the prototype section, as are
            // CECountry947, CEStudy947, CClaim947 and several others.
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEProduct947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CProductAddResult947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CProductSearch947>(false));

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductCategory947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductCategory947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductClassification947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSubmissionStatus947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSubmissionType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSubmission947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSubmission947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCustomer947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSubmissionProduct947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAnnouncement947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColNotification947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColNotificationType947>());


            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColExportStats947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColExportStats947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSubsectionStats947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColSubsectionStats947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccountStatus947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserBase947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProductType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCExportTemplateType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholder947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholder947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholderMap947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholderType947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketAccessTool947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketAccessTool947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketAccessToolType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMarketAccessToolCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholderMarketAccessTool947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholderValueMessage947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColValueMessage947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColValueMessage947Ext>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColValueMessageCategoryBadge947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholderCategoryBadge947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPlatformAccess947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColEditorResourceCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColEditorRationaleCountry947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColDesignType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPatientPopulationType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPublicationType947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRepositoryResourceDetail947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRepositoryResourceCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRepositoryResourceDesignType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRepositoryResourcePatientPopulationType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRepositoryResourceStudyType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColRepositoryResourcePublicationType947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPracticeSetting947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColKeyOpinionLeaderRole947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColKeyOpinionLeaderUserRating947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColEmploymentStatus947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAreaExpertise947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColInfluenceLevel947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColKeyOpinionLeaderType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColActivityType947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColClaimCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColClaimDetail947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColLanguage947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyDetail947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyPublicationType947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColEvidenceMilestoneProgress947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColLoginAccessHistory947Aggregate>());
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColExportHistory947Aggregate>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPlatformRoleComponentDetail947>());
            // enColCUserSummary947 passes false, while enColCUserSummarySearch947 on the next call
            // omits the flag, so neighbouring related types are not rendered the same way.
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserSummary947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserSummarySearch947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSummarySearch947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSummarySearchMinimal947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSummary947>(false));

            // CPlatformComponentUserRole947 and the registration request type below are passed to
            // GetColumnEnumJS rather than GetColumnDeclaredJS. CRegistrationProcessResult947 and
            // CUserSessionExtra947 above are handled the same way.
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<CPlatformComponentUserRole947>());

            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<CRegistrationRequest947>());

            // CStudyExtDetail947 and CResourceExtDetail947 are rendered here and again by
            // GetPrototypeJS. Removing one call leaves the other's output in place.
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CStudyExtDetail947>(false));           
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CResourceExtDetail947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CRationaleExtDetail947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CFilterGroupItem947>(false));


            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CClaim947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEClaimCountry947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEditorAnnouncement947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEStakeholder947>(true));
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStakeholderFile947>());
            // A type nested in CProjectController947 goes through the same renderers as the
            // business entities, here and again among the prototypes. The nested type must
            // therefore stay accessible from this handler for the code to compile.
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CProjectController947.CProjectEntityFileRedirectParamBase>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEStakeholderMap947>(false));

            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEStudy947>(false));
            // The sort-column enum for CEStudy947 is rendered right after the declared columns of
            // CEStudy947, through GetColumnEnumJS without a flag.
            sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enSortColumnCEStudy947>());
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CSubmissionClassificationProductSummary947>(false));
            sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CSubmissionDashboardColumn947>(false));

            /*enReference*/
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEAccountStatus947>());
            // From here on the calls switch from CEntitiesRenderer to CUtils.SerializeEnumToJSON.
            // That serializer takes only the enum type as a generic argument and no flag.
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEGlobalSetting947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCESubmissionType947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCESubmissionStatus947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCENotificationType947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCESubsectionStatsType947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEExternalPresentationVersion947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEExternalSection947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEStakeholderType947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEProductCategory947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEProductType947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCERole947>());

            /*enFilterGroup*/
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEClassification947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEComponent947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEPlatform947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCERepositoryField947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCEFilterGroupDetailEntityTypeKOL947>());
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCECategoryBadge947>());

            /*enCProductAddResultType*/
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCProductAddResultType947>());

            // These two enums sit outside the commented group headings but go through the same
            // serializer. Their position only decides where their lines fall in the output.
            sb.AppendLine(CUtils.SerializeEnumToJSON<enCFilterSubmissionEntityType947>());

            sb.AppendLine(CUtils.SerializeEnumToJSON<enCSubmissionDashboardColumnIndex947>());

            /*Prototypes*/
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEAnnouncement947>());
            // GetPrototypeJS takes only the type and no flag. Types already rendered above as
            // columns are rendered again here, including CRepositoryResource947, CClaim947,
            // CEClaimCountry947, CEStakeholder947, CEStudy947, CECountry947, CEProduct947,
            // CSubmissionDashboardColumn947 and the two Ext detail types.
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEPlatformRoleComponentDetail947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERegion947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERegionCountry947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStudyCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEEditorResourceCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEEditorRationaleCountry947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CStudyExtDetail947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CResourceExtDetail947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEUserExternalPresentation947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERepositoryResourceDetail947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERepositoryResourceCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERepositoryResourceDesignType947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERepositoryResourcePatientPopulationType947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERepositoryResourceStudyType947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CERepositoryResourcePublicationType947>());
            // CRepositoryResource947 comes after its detail, country and type link types in this
            // section, and also has a declared-column call earlier in the method.
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CRepositoryResource947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderPracticeSetting947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderRoleDetail947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderAreaExpertise947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderEmploymentStatus947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderEducationLevel947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderInfluenceLevel947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderTypeDetail947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderLanguage947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEKeyOpinionLeaderUserRating947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEActivityTypeDetail947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CClaim947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEClaimCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEClaimDetail947>());


            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEProductCountry947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEProductClassification947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStakeholder947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStakeholderCategoryBadge947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStakeholderFile947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CProjectController947.CProjectEntityFileRedirectParamBase>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStudyDetail947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStudy947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStudyPublicationType947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStudyEvidenceStudyType947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStudySupportDocument947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEStudyUser947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CECountry947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEProduct947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CESubmission947>());

            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CESubmissionProduct947>());
            sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CSubmissionDashboardColumn947>());

            // GetVariableJS pairs a fixed name with a value read from this handler at call time.
            // The emitted values therefore follow the handler's state when the method runs, unlike
            // the calls above, which take no value argument.
            sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_IS_DEMO_MODE", IsDemoMode));
            // Picks the first entry of Classifications whose ClassificationID equals the integer
            // value of enCEClassification947.DiabetesCare; if two entries share that ID, only the
            // earlier one is used. If none matches, FirstOrDefault yields the element type's
            // default, null for a reference type, and that is what gets passed. Classifications
            // must not be null, because Where throws ArgumentNullException on a null source.
            sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_CLASSIFICATION_DIABETES_CARE", Classifications.Where(o => o.ClassificationID == (int)enCEClassification947.DiabetesCare).FirstOrDefault()));
            // The platform identifier comes from a separate handler member rather than from the
            // classification object emitted above. Nothing here compares the two values.
            sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_CLASSIFICATION_PLATFORM_DIABETES_CARE", DiabetesCareClassificationPlatformID));

            // Both metadata parameters are passed exactly as the handler holds them. The string on
            // the left is the only name the output gives each value.
            sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_ENTITY_METADATA_PARAM_SUBMISSION", ENTITY_METADATA_PARAM_SUBMISSION));
            sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_ENTITY_METADATA_PARAM_PRODUCT", ENTITY_METADATA_PARAM_PRODUCT));

            // The two demo enums are appended only when IsDemoMode is true, so the output gains
            // two lines in demo mode. The same flag was already emitted above as
            // PRIVATE_IS_DEMO_MODE, and both places read the property separately.
            if (IsDemoMode) {
                sb.AppendLine(CUtils.SerializeEnumToJSON<enCEDemoClassification947>());
                sb.AppendLine(CUtils.SerializeEnumToJSON<enCEDemoPlatform947>());
            }


            // The base class's block is appended after every project line. Dropping this call
            // would lose whatever the base renderer supplies, and moving it up would change which
            // lines come first.
            sb.AppendLine(base.GetEntitiesRenderer());

            // Each AppendLine ended its part with Environment.NewLine, so the returned string
            // always ends with a line break after the base output.
            return sb.ToString();
        }

    }
}
/*END Project Data Handler*/
