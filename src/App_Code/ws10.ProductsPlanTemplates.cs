/*
 * Exposes session-enabled web methods for products, product permissions, plan templates and plan
 * process flows. Each method gets a CServiceResult, returns early if that result already signals
 * an error, calls the matching singleton service client through Instance() and puts the outcome in
 * result.Data. Exceptions are turned into the result by ConfigureExceptionResult, except in
 * permission saves, which report a data-item conflict instead. Saves of products, templates and
 * flows first reject a name already held by a different record, compared ignoring case. Plan
 * template saves and deletes clear the template cache for each affected TemplateID after the
 * service call returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

using System.Data.SqlClient;

using Welravia.Library.Utils;
using Welravia.Library.Business;
using Welravia.Library.Business.Entities;
using Welravia.Web.Base;
using Welravia.Web.Base.Attributes;
using Welravia.Web.WebControls;

using WebApplication;
using WebApplication.Base;

using Project10.Business.Entities;
using Project10.Service.Client;

public partial class ws10 : CBaseWebService
{

	#region Product methods

	[WebMethod(EnableSession = true)]
	public CServiceResult ProductGetByPrimaryKey(int ProductID, bool DeepLoad)
	{
		// If the result already carries an error, it is returned unchanged and no service call is
		// made; every method below opens with this same gate.
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			CEProduct10 item = CSCProduct10.Instance().GetByPrimaryKey(ProductID, DeepLoad);
			// A missing product yields an empty CEProduct10 instead of null, so Data always holds
			// an object.
			if (item == null)
			{
				item = new CEProduct10();
			}
			result.Data = item;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult ProductSave(CEProduct10_JSON Product, bool DeepSave)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// Make sure that a product with the same name does not already exist
			CEProduct10s products = CSCProduct10.Instance().GetByForeignKey(Product.Name);
			// Candidates come from a name lookup and are checked again here. A match conflicts
			// only if it has a different ProductID and its name equals the submitted one under the
			// invariant culture, ignoring case. For example, submitting "Widget" as ProductID 5
			// conflicts with a stored "WIDGET" of ProductID 7 but not with its own record.
			if ((products != null) && products.Any())
			{
				string _name = CLibraryUtils.ForceString(Product.Name);
				foreach (CEProduct10 _p in products)
				{
					if ((_p.ProductID != Product.ProductID) && _name.Equals(CLibraryUtils.ForceString(_p.Name), StringComparison.InvariantCultureIgnoreCase))
					{
						throw new CRequestValidationEx("The specified name already exists. The product name must be unique.");
					}
				}
			}

			// Permissions are merged only on a deep save of an existing product (nonzero ID); new
			// products pass their permissions to Save as sent.
			if (DeepSave && (Product.ProductID != 0))
			{
				CEProductPermission10s old_permissions = CSCProductPermission10.Instance().GetByForeignKey(Product.ProductID, 0);
				CEProductPermission10s new_permissions = new CEProductPermission10s();
				if (Product.ProductPermissions != null)
				{
					foreach (CEProductPermission10 p in Product.ProductPermissions)
					{
						CEProductPermission10 o = null;
						// Looks for a stored permission with the same PermissionID, and the first
						// match is taken.
						foreach (CEProductPermission10 op in old_permissions)
						{
							if (op.PermissionID == p.PermissionID)
							{
								o = op;
								break;
							}
						}
						// With no stored match, the submitted object is used as is. Otherwise the
						// stored instance is kept and its PermissionID, ProductID and IsActive are
						// overwritten from the submission.
						if (o == null)
						{
							o = p;
						}
						else
						{
							o.PermissionID = p.PermissionID;
							o.ProductID = p.ProductID;
							o.IsActive = p.IsActive;
						}
						new_permissions.Add(o);
					}
				}
				// The array is built only from submitted permissions, so stored ones absent from
				// the submission are not in it; a null submission becomes an empty array.
				Product.ProductPermissions = new_permissions.ToArray();
			}

			result.Data = CSCProduct10.Instance().Save(CAppManager.AppSettings, Product, "save", DeepSave);
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult ProductDelete(List<int> ProductIDs)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// All products are loaded once and matched against the requested IDs. IDs with no
			// product are skipped, and Distinct keeps each product from being added twice. For
			// example, IDs [3, 3, 9] with only product 3 existing give a one-item delete list.
			CEProduct10s objs = CSCProduct10.Instance().GetAll();
			CEProduct10s deleteObjs = new CEProduct10s();
			// A null ID list becomes empty, so Delete is then called with an empty collection.
			if (ProductIDs == null) ProductIDs = new List<int>();
			ProductIDs = ProductIDs.Distinct().ToList();
			foreach (int item in ProductIDs)
			{
				foreach (CEProduct10 dataItem in objs)
				{
					if (dataItem.ProductID == item)
					{
						deleteObjs.Add(dataItem);

						break;
					}
				}
			}
			// An InvalidOperationException from Delete is rethrown as a CRequestValidationEx with
			// the same message. Any other exception is rethrown unchanged to the outer handler.
			try
			{
				CSCProduct10.Instance().Delete(CAppManager.AppSettings, deleteObjs);
			}
			catch (InvalidOperationException ex)
			{
				throw new CRequestValidationEx(ex.Message, ex);
			}
			catch (Exception)
			{
				throw;
			}
			// Data becomes true only when Delete returns without throwing.
			result.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult ProductSetDisplayOrder(CEProduct10_JSON Product, bool IsMoveUp)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// A null product or a ProductID of 0 returns the result with Data unset.
			if ((Product != null) && (Product.ProductID != 0))
			{
				// Get the product we're swaping display order with
				CEProduct10s swap_list = CSCProduct10.Instance().GetByForeignKey(null, 0, enColProduct10.Undefined, enMExpression.Ascending, IsMoveUp ? enWExpression.GreaterThan : enWExpression.LessThan, Product.DisplayOrder);
				if (swap_list != null)
				{
					// Sorts candidates ascending by DisplayOrder and drops the product itself plus
					// any record sharing its order value, so the swap always changes the order.
					IEnumerable<CEProduct10> list = swap_list
						.OrderBy(o => o.DisplayOrder)
						.Where(o2 => o2.ProductID != Product.ProductID && o2.DisplayOrder != Product.DisplayOrder);
					CEProduct10 swap_item = null;
					if (list.Any())
					{
						// Moving up takes the last item of the sorted list and moving down the
						// first. For example, candidate orders 2, 4 and 7 give 7 when moving up
						// and 2 when moving down.
						swap_item = IsMoveUp ? list.Last() : list.First();
					}
					if (swap_item != null)
					{
						// The two DisplayOrder values are swapped and both records saved, but only
						// the moved product's saved copy goes into Data. With no swap candidate,
						// nothing is saved and Data stays unset.
						int orderTemp = Product.DisplayOrder;
						Product.DisplayOrder = swap_item.DisplayOrder;
						swap_item.DisplayOrder = orderTemp;
						result.Data = CSCProduct10.Instance().Save(CAppManager.AppSettings, Product, "save - reorder product");
						swap_item = CSCProduct10.Instance().Save(CAppManager.AppSettings, swap_item, "save - reorder product");
					}
				}
			}
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	#endregion

	#region ProductPermission methods

	[WebMethod(EnableSession = true)]
	public CServiceResult ProductPermissionGetByForeignKey(int ProductID, int PermissionID, enColProductPermission10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// The paged, sorted items are wrapped in CServiceDataEnumerable. A null from the
			// service becomes an empty collection, so Data always holds a collection.
			CServiceDataEnumerable coll = new CServiceDataEnumerable();
			CEProductPermission10s items = new CEProductPermission10s();
			items = CSCProductPermission10.Instance().GetByForeignKey(ProductID, PermissionID, SortColumn, SortAscending, PageSize, PageNum);
			if (items == null)
			{
				items = new CEProductPermission10s();
			}
			coll.SetValue(items);
			result.Data = coll;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult ProductPermissionSave(CEProductPermission10_JSON ProductPermission, bool DeepSave)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// Unlike the other methods, any exception here goes to
			// ConfigureDataItemConflictSaveResult, and its details are not passed to the result.
			CEProductPermission10 item = CSCProductPermission10.Instance().Save(CAppManager.AppSettings, ProductPermission, "save", DeepSave);
			result.Data = item;
		}
		catch (Exception)
		{
			ConfigureDataItemConflictSaveResult(result);
		}
		return result;
	}

	#endregion

	#region PlanTemplate methods

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanTemplateGetByForeignKey(string Name, enColPlanTemplate10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			CServiceDataEnumerable coll = new CServiceDataEnumerable();
			CEPlanTemplate10s items = new CEPlanTemplate10s();
			// The same paging and null-to-empty pattern as for permissions, filtered by Name.
			items = CSCPlanTemplate10.Instance().GetByForeignKey(Name, SortColumn, SortAscending, PageSize, PageNum);
			if (items == null)
			{
				items = new CEPlanTemplate10s();
			}
			coll.SetValue(items);
			result.Data = coll;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanTemplateGetByPrimaryKey(int TemplateID, bool DeepLoad)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			CEPlanTemplate10 item = CSCPlanTemplate10.Instance().GetByPrimaryKey(TemplateID, DeepLoad);
			if (item == null)
			{
				item = new CEPlanTemplate10();
			}
			result.Data = item;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanTemplateSave(CEPlanTemplate10_JSON PlanTemplate, bool DeepSave)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// Make sure that a template with the same name does not already exist
			CEPlanTemplate10s templates = CSCPlanTemplate10.Instance().GetByForeignKey(PlanTemplate.Name);
			if ((templates != null) && templates.Any())
			{
				string _name = CLibraryUtils.ForceString(PlanTemplate.Name);
				foreach (CEPlanTemplate10 _p in templates)
				{
					// Same uniqueness rule as products, keyed on TemplateID, so resaving a
					// template under its own name passes.
					if ((_p.TemplateID != PlanTemplate.TemplateID) && _name.Equals(CLibraryUtils.ForceString(_p.Name), StringComparison.InvariantCultureIgnoreCase))
					{
						throw new CRequestValidationEx("The specified name already exists. The template name must be unique.");
					}
				}
			}

			// Critical statuses are checked only on deep saves, since only then is the status list
			// part of what is saved.
			if (DeepSave)
			{
				// Make sure that critical statuses are defined
				CEPlanTemplateStatus10[] templateStatuses = PlanTemplate.PlanTemplateStatusList;

				// Each ID in PlannerCriticalStatusIDs must appear as a StatusID in the template's
				// PlanTemplateStatusList; a null list counts every critical ID as missing.
				int[] criticalStatusIDs = ProjectHandler.PlannerCriticalStatusIDs;

				List<int> missing = new List<int>();
				// Planner statuses are used only to give readable names in the error message. A
				// null list becomes empty, so every name falls back to the enum text.
				CEStatus10s plannerStatuses = ProjectHandler.PlannerStatusList();
				if (plannerStatuses == null)
				{
					plannerStatuses = new CEStatus10s();
				}

				if (templateStatuses == null)
				{
					missing.AddRange(criticalStatusIDs);
				}
				else
				{
					missing.AddRange(criticalStatusIDs.Where(o => !templateStatuses.Any(p => p.StatusID == o)));
				}
				if (missing.Any())
				{
					// Builds a comma-separated list of quoted names, such as "'A', 'B'" for two
					// missing IDs. The fallback name comes from Enum.Parse on enCEStatus10, which
					// yields the number's own text for an ID with no defined member.
					StringBuilder description = new StringBuilder();
					bool first = true;
					Type enumType = typeof(enCEStatus10);
					IEnumerable<CEStatus10> selectList = plannerStatuses
						.Where(o => missing.Any(c => c == o.StatusID));
					foreach (int id in missing)
					{
						if (!first) description.Append(", ");
						else first = false;
						description.Append(String.Format("'{0}'", getStatusNameByID(selectList, id, Enum.Parse(enumType, id.ToString()).ToString())));
					}
					throw new CRequestValidationEx(String.Format("One or more critical status was not specified for the template: {0}", description.ToString()));
				}
			}

			result.Data = CSCPlanTemplate10.Instance().Save(CAppManager.AppSettings, PlanTemplate, "save", DeepSave);
			// The cache is cleared only after Save returns, so a failed save leaves it as it was.
			CProjectHandler10.ClearPlanTemplateCache(PlanTemplate.TemplateID);
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	/// <summary>
	/// Returns the Name of the first status whose StatusID matches, passed through ForceString with
	/// defaultText as the fallback. With no match, defaultText itself goes through ForceString.
	/// </summary>
	string getStatusNameByID(IEnumerable<CEStatus10> list, int statusID, string defaultText)
	{
		string result = CLibraryUtils.ForceString(defaultText);
		IEnumerable<CEStatus10> statuses = list
			.Where(o => o.StatusID == statusID);
		if (statuses.Any())
		{
			result = CLibraryUtils.ForceString(statuses.First().Name, defaultText);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanTemplateDelete(List<int> TemplateIDs)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// Same selection rules as product deletion: a null list becomes empty, duplicate IDs
			// are dropped and unknown IDs are skipped.
			CEPlanTemplate10s objs = CSCPlanTemplate10.Instance().GetAll();
			CEPlanTemplate10s deleteObjs = new CEPlanTemplate10s();
			if (TemplateIDs == null) TemplateIDs = new List<int>();
			TemplateIDs = TemplateIDs.Distinct().ToList();
			foreach (int item in TemplateIDs)
			{
				foreach (CEPlanTemplate10 dataItem in objs)
				{
					if (dataItem.TemplateID == item)
					{
						deleteObjs.Add(dataItem);

						break;
					}
				}
			}
			try
			{
				CSCPlanTemplate10.Instance().Delete(CAppManager.AppSettings, deleteObjs);
				// Cache entries are cleared for each deleted template only after Delete succeeds;
				// if Delete throws, none are cleared.
				foreach (CEPlanTemplate10 item in deleteObjs)
				{
					CProjectHandler10.ClearPlanTemplateCache(item.TemplateID);
				}
			}
			catch (InvalidOperationException ex)
			{
				throw new CRequestValidationEx(ex.Message, ex);
			}
			catch (Exception)
			{
				throw;
			}
			result.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	#endregion

	#region PlanProcessFlow methods

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanProcessFlowGetByForeignKey(string Name, enColPlanProcessFlow10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			CServiceDataEnumerable coll = new CServiceDataEnumerable();
			CEPlanProcessFlow10s items = new CEPlanProcessFlow10s();
			items = CSCPlanProcessFlow10.Instance().GetByForeignKey(Name, SortColumn, SortAscending, PageSize, PageNum);
			if (items == null)
			{
				items = new CEPlanProcessFlow10s();
			}
			coll.SetValue(items);
			result.Data = coll;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanProcessFlowGetByPrimaryKey(int TemplateID, bool DeepLoad)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// Process flows are identified by TemplateID, so this lookup takes a TemplateID.
			CEPlanProcessFlow10 item = CSCPlanProcessFlow10.Instance().GetByPrimaryKey(TemplateID, DeepLoad);
			if (item == null)
			{
				item = new CEPlanProcessFlow10();
			}
			result.Data = item;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanProcessFlowSave(CEPlanProcessFlow10_JSON PlanProcessFlow, bool DeepSave)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// Make sure that a process flow with the same name does not already exist
			CEPlanProcessFlow10s flows = CSCPlanProcessFlow10.Instance().GetByForeignKey(PlanProcessFlow.Name);
			if ((flows != null) && flows.Any())
			{
				string _name = CLibraryUtils.ForceString(PlanProcessFlow.Name);
				foreach (CEPlanProcessFlow10 _p in flows)
				{
					// The uniqueness check mirrors the one for templates, keyed on TemplateID, and
					// its message also speaks of a template name.
					if ((_p.TemplateID != PlanProcessFlow.TemplateID) && _name.Equals(CLibraryUtils.ForceString(_p.Name), StringComparison.InvariantCultureIgnoreCase))
					{
						throw new CRequestValidationEx("The specified name already exists. The template name must be unique.");
					}
				}
			}
			// Unlike plan templates, flows get no critical-status check and no cache clearing on
			// save.
			result.Data = CSCPlanProcessFlow10.Instance().Save(CAppManager.AppSettings, PlanProcessFlow, "save", DeepSave);
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	[WebMethod(EnableSession = true)]
	public CServiceResult PlanProcessFlowDelete(List<int> TemplateIDs)
	{
		CServiceResult result = GetServiceResult();
		if (IsServiceResultError(result)) return result;
		try
		{
			// Same selection rules as template deletion, but with no cache clearing after Delete.
			CEPlanProcessFlow10s objs = CSCPlanProcessFlow10.Instance().GetAll();
			CEPlanProcessFlow10s deleteObjs = new CEPlanProcessFlow10s();
			if (TemplateIDs == null) TemplateIDs = new List<int>();
			TemplateIDs = TemplateIDs.Distinct().ToList();
			foreach (int item in TemplateIDs)
			{
				foreach (CEPlanProcessFlow10 dataItem in objs)
				{
					if (dataItem.TemplateID == item)
					{
						deleteObjs.Add(dataItem);
						break;
					}
				}
			}
			try
			{
				CSCPlanProcessFlow10.Instance().Delete(CAppManager.AppSettings, deleteObjs);
			}
			catch (InvalidOperationException ex)
			{
				throw new CRequestValidationEx(ex.Message, ex);
			}
			catch (Exception)
			{
				throw;
			}
			result.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, result, false);
		}
		return result;
	}

	#endregion

}
