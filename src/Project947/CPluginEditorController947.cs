/*
 * Appends the address fields of the project's calendar summary entity to the base controller's
 * list of calendar summary property paths, after the base entries.
 */
using System.Collections.Generic;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Welravia.Library.Utils;
using Welravia.Web.Base.Controllers;
using System.Web;
using Project947.Business.Entities;

namespace Project947
{
    public partial class CPluginEditorController947 : Controller.CPluginEditorController
    {
        public override List<object> KOL_RenderCalendarEntitySummaryPropertyPathList()
        {
            List<object> rSuperPropertyPathList = base.KOL_RenderCalendarEntitySummaryPropertyPathList();
            // A null list from the base becomes an empty one, so the additions below always have a
            // list to go into.
            if (rSuperPropertyPathList == null)
            {
                rSuperPropertyPathList = new List<object>();
            }

            rSuperPropertyPathList.Add(CLibraryUtils.GetPropertyPath<CEntityCalendarSummary947>(o => o.Address));
            // City and state/province go in together as one array item, so the list holds both
            // single paths and arrays of paths.
            rSuperPropertyPathList.Add(new[]
            {
                CLibraryUtils.GetPropertyPath<CEntityCalendarSummary947>(o => o.City),
                CLibraryUtils.GetPropertyPath<CEntityCalendarSummary947>(o => o.StateProvince)
            });

            return rSuperPropertyPathList;
        }
    }
}
