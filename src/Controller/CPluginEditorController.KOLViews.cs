/*
 * Supplies the KOL hooks of the plugin editor controller. Each virtual method builds a new object
 * and returns it. Only the detail view adds anything to what it builds, and only in export mode;
 * every other hook returns the object as its constructor leaves it.
 */
using System.Web;

using Welravia.Web.Utils;

using Welravia.Library.Utils;
using Welravia.Library.Types;
using Welravia.Library.Types.Filters;

using Base.Business.Config;
using Base.Business.Entities;

using Base.Service.CInputFilter;

using Controller;
using Controller.Types.Filters;
using Controller.Types.Report;

using Project1010.Business.Service;
using Welravia.Web.Base.UI.Editor;
using Controller.Attributes;

namespace Controller
{
    public partial class CPluginEditorController : CControllerBase
    {
        public virtual CFilterGroupDetails KOL_FilterGroups(string GroupID, bool IsPrimary)
        {
            // GroupID and IsPrimary are not read, so every call returns a new group details object
            // with no further setup.
            CFilterGroupDetails PFilterGroups = new CFilterGroupDetails();
            return PFilterGroups;
        }

        public virtual CEKeyOpinionLeader KOL_NewInstance()
        {
            CEKeyOpinionLeader PCKeyOpinionLeader = new CEKeyOpinionLeader();
            return PCKeyOpinionLeader;
        }

        public virtual CEditorRenderFields KOL_RenderOptionsDetailView(bool IsPopupDetails, bool IsExportMode = false)
        {
            CEditorRenderFields PRenderFields = new CEditorRenderFields();
            // Outside export mode no fields are added. IsPopupDetails is not read, so popup and
            // inline details both get the same result.
            if (IsExportMode)
            {
                // GetPropertyPath reads the property path from the lambda, so renaming Name on the
                // entity is checked by the compiler here instead of leaving a stale string.
                PRenderFields.AddField("Name", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>(o => o.Name), enCEEditorDataType.TEXT_BUBBLE);
                PRenderFields.AddField("Description", CLibraryUtils.GetPropertyPath<CEKeyOpinionLeader>(o => o.Description), enCEEditorDataType.TEXT_BUBBLE);
            }

            return PRenderFields;
        }


        public virtual CEditorRenderFields KOL_RenderOptionsEntitySearchView(string EntityType)
        {
            // EntityType is not read, so the search view gets the same empty field set for any
            // entity type.
            CEditorRenderFields PRenderFields = new CEditorRenderFields();

            return PRenderFields;
        }
    }
}
