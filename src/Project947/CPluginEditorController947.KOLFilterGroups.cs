/*
 * Extends the base editor controller's filter groups with project-specific fields. It takes the
 * base list for a group ID and appends extra filters for the "kol"/"goals" and "events_activites"
 * groups, choosing primary or secondary fields by IsPrimary. Each added entry ties a page input
 * element to a filter name and a display title, and some titles carry the company name unless demo
 * mode is on. Every entry in the list is then post-processed so titles are uppercased and Options
 * is never left null.
 */
using Welravia.Library.Utils;
using Welravia.Library.Base;
using System;
using System.Web;
using System.Configuration;
using Newtonsoft.Json;
using System.Drawing.Imaging;
using System.Drawing;
using System.Security;
using System.Security.Principal;
using System.Xml.Serialization;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using System.Web.UI.WebControls;

namespace Project947
{
	#region " Controllers "

	public partial class CPluginEditorController947 : Controller.CPluginEditorController
	{

		public override Controller.CFilterGroupDetails KOL_FilterGroups(string GroupID, bool IsPrimary)
		{
			// The base entries come first, so the project fields are appended after them.
			var Result = base.KOL_FilterGroups(GroupID, IsPrimary);

			// Any other group ID skips the switch and gets only the base entries, which still pass
			// through the final loop.
			switch (GroupID)
			{
				// "kol" and "goals" fall through to the same field set.
				case "kol":
				case "goals":
					if (IsPrimary)
					{
						// In demo mode the title is plain "Region"; otherwise a company name "X"
						// gives "X Region".
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine2, "region", TypedProjectHandler.IsDemoMode ? "Region" : string.Format("{0} Region", TypedProjectHandler.CompanyName)));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine4, "Country", "Country"));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine32, "Language", "Language"));
						// City and Organization pass Options with IsTextInput true; entries
						// without Options get a default in the final loop.
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine6, "City", "City", new { IsTextInput = true }));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine8, "Practice Setting", "Practice Setting"));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine10, "Role", "Role"));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine12, "Organization", "Organization", new { IsTextInput = true }));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine14, "Employment Status", "Employment Status"));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine16, "Area of Expertise", "Area of Expertise"));
						string RelationshipOwnerTitle = TypedProjectHandler.IsDemoMode ? "Relationship Owner" : string.Format("{0} Relationship Owner", TypedProjectHandler.CompanyName);
						// The detail's own IsTextInput is set false while Options carries
						// IsTextInput true; because Options is non-null, the final loop keeps it
						// as given.
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine18, RelationshipOwnerTitle, RelationshipOwnerTitle) { IsTextInput = false, Options = new { IsTextInput = true } });
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine20, "Audience", "Audience"));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine22, "Published", "Published"));
					}
					else
					{
						// The filter name stays "Platform" while the title becomes "Product" in
						// demo mode.
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine24, "Platform", TypedProjectHandler.IsDemoMode ? "Product" : "Platform"));
						// The description path is built from a lambda on the type entity rather
						// than a string literal.
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine26, "Type", "Type") { PropertyPathDescription = Welravia.Library.Utils.CLibraryUtils.GetPropertyPath<Project947.Business.Entities.CEKeyOpinionLeaderType947>(o => o.Description) });
					}
					break;
				// This key must match the caller's group ID exactly, spelling included.
				case "events_activites":
					if (IsPrimary)
					{
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine2, "region", TypedProjectHandler.IsDemoMode ? "Region" : string.Format("{0} Region", TypedProjectHandler.CompanyName)));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine4, "Country", "Country"));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine6, "City", "City", new { IsTextInput = true }));
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine28, "CityProvince", "State / Province", new { IsTextInput = true }));
					}
					else
					{
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine24, "Platform", TypedProjectHandler.IsDemoMode ? "Product" : "Platform"));
						// Options carries an HTML data attribute alongside IsTextInput false.
						Result.Add(new Controller.CFilterGroupDetail((int)Pages.Page.CPageElements.InputLine30, "Types", "Types", new { IsTextInput = false, Attributes = HtmlAttribute("data-content-view-mode-id", 4) }));
					}
					break;
			}
			// The loop covers every entry, including those from the base call.
			foreach (var Result1 in Result)
			{
				// A title such as "Country" becomes "COUNTRY".
				Result1.Title = Welravia.Library.Utils.CLibraryUtils.ForceString(Result1.Title).ToUpper();
				if (Result1.Options == null)
				{
					// The default gives each entry an Options object stating IsTextInput false.
					Result1.Options = new { IsTextInput = false };
				}
			}
			return Result;
		}

	}

	#endregion

}
