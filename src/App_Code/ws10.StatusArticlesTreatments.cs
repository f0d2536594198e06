using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Project10.Business.Entities;
using Project10.Service.Client;
using WebApplication;


public partial class ws10 : CBaseWebService
{
		/// <summary>
		/// Returns null for a null country or a CountryID of 0. Otherwise it returns "{logo
		/// directory}{CountryID}{ext}"; for example, CountryID 7 with "png" gives "{dir}7.png".
		/// </summary>
		protected string GetCountryLogoFilePath(CECountry10 country, string fileExt)
		{
			string result = null;

			if ((country != null) && (country.CountryID != 0))
			{
				fileExt = CLibraryUtils.ForceString(fileExt);
				// With no explicit extension, the country's stored LogoFileExtension is used
				// instead.
				if (fileExt == String.Empty) fileExt = CLibraryUtils.ForceString(country.LogoFileExtension);

				// A leading dot is added only when missing, so "png" and ".png" give the same
				// path. With no extension at all, the path ends at the ID.
				if ((fileExt != String.Empty) && (!fileExt.StartsWith(".", StringComparison.Ordinal))) fileExt = "." + fileExt;

				result = $"{GetCountryLogoDirectoryPath()}{country.CountryID}{fileExt}";
			}

			return result;
		}

    #region Status
		/// <summary>
		/// Gets all CEStatus10 objects that have a foreign key relationship to the specified
		/// item with optional filter, sort & pagination.
		/// </summary>
		///
		/// <param name="CanModifyRoleID"> The role id of the roles that can modify the status. </param>
		/// <param name="ViewPermissionsRoleID"> The role id of the roles that can view the status. </param>
		/// <param name="IsActive"> The active state of the statuses. Active = 1, Archived = 0. </param>
		/// <param name="SortColumn"> Specifies the column to sort on. </param>
		/// <param name="SortAscending"> Specifies whether the sort is ascending. </param>
		/// <param name="PageSize"> Specifies how many rows a page contains. 0 for all. </param>
		/// <param name="PageNum"> Specifies which page in resulting data to fetch. 0 for first page. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult StatusGetByForeignKey(int CanModifyRoleID, int ViewPermissionsRoleID, int IsActive, enColStatus10 SortColumn, bool SortAscending, int PageSize, int PageNum)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var data = new CServiceDataEnumerable();

				var statusEntities = new CEStatus10s();

				// sort & page manually if DisplayOrder is the sort column & a page of data is requested
				bool debug_customSorting = ((PageSize != 0) && (SortColumn == enColStatus10.DisplayOrder));

				if (debug_customSorting)
				{
					// This call ignores PageSize and PageNum and loads every matching status
					// unsorted. Paging has to happen after the DisplayOrder sort; otherwise a page
					// would hold the wrong rows.
					var entityList = CSCStatus10.Instance().GetByForeignKey(
						CanModifyRoleID, ViewPermissionsRoleID,
						IsActive, -1, -1, 0, null,
						enColStatus10.Undefined,
						true,
						0, 0);

					// sort the result as needed
					WebApplication.IEntityList list = entityList;
					// Paging is applied here in memory, using the caller's PageNum and PageSize
					// against the full list.
					CUtils.SetSortedEntityList<CEStatus10>(
						CUtils.GetProperty<CEStatus10>(o => o.DisplayOrder), // func: CEStatus10 to Object (for sorting)
						entityList, SortAscending, PageNum, PageSize,
						ref list);

					statusEntities = entityList;
				}
				else
				{
					statusEntities = CSCStatus10.Instance().GetByForeignKey(
						CanModifyRoleID, ViewPermissionsRoleID,
						IsActive, -1, -1, 0, null,
						SortColumn, SortAscending,
						PageSize, PageNum);
				}

				// A null lookup becomes an empty list, so callers always get an enumerable.
				if (statusEntities == null)
					statusEntities = new CEStatus10s();

				data.SetValue(statusEntities);
				result.Data = data;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Gets the CEStatus10 item with the specified primary key. Returns an empty item if not found.
		/// </summary>
		///
		/// <param name="StatusID"> The ID of the status. </param>
		/// <param name="DeepLoad">
		/// If false, loads 1st-level associated objects with their own PK, but 2nd-level associated objects are not loaded at all.
		/// If true, loads all 1st-level objects, and loads each of their own 1st-level associated objects (their 2nd level objects are not loaded at all).
		/// </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult StatusGetByPrimaryKey(Int32 StatusID, bool DeepLoad)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var statusEntity = CSCStatus10.Instance().GetByPrimaryKey(StatusID, DeepLoad);

				if (statusEntity == null) statusEntity = new CEStatus10();

				result.Data = statusEntity;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Creates a new CEStatus10 item or updates it if it already exists, using its ToEntity() value.
		/// Its primary key is used to determine if it is new or if it should be updated.
		/// Associated items with filled primary key values will be updated.
		/// Associated items with empty primary key values will be inserted.
		/// </summary>
		///
		/// <param name="Status"> The status to save in the database. </param>
		/// <param name="DeepSave"> Whether or not to deep save the entity. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult StatusSave(CEStatus10_JSON Status, bool DeepSave)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				// Archived statuses are not checked, so an archived status may share a name with
				// an active one.
				if (Status.IsActive == true) // only check for duplicates against active statuses
				{
					// Only active statuses (IsActive 1) with the same name are looked up; the role
					// filters are 0.
					var dupeStatusEntities = CSCStatus10.Instance().GetByForeignKey(0, 0, 1, -1, -1, 0, Status.Name);

					// there should be no match unless we're updating the existing entity
					if (dupeStatusEntities == null) dupeStatusEntities = new CEStatus10s();
					// A match with the same StatusID is the status itself and does not count as a
					// duplicate.
					if (dupeStatusEntities.Any(o => o.StatusID != Status.StatusID))
					{
						var isActive = Status.IsActive;

						// For an existing status, its stored IsActive picks the message. If it was
						// archived, this save is a restore and gets the restore message. A new
						// status (ID 0) keeps IsActive true and gets the duplicate-name message.
						if (Status.StatusID != 0)
						{
							// get the original entity to see if it's being restored
							var originalStatusEntity = CSCStatus10.Instance().GetByPrimaryKey(Status.StatusID);

							if ((originalStatusEntity != null) && (originalStatusEntity.StatusID != 0)) isActive = originalStatusEntity.IsActive;
						}

						throw new CRequestValidationEx(isActive == true ? 
								"The specified name already exists. The status name must be unique." : 
								"The status cannot be restored; an active status currently exists with the same name."
						);
					}
				}

				result.Data = CSCStatus10.Instance().Save(CAppManager.AppSettings, Status, "save", DeepSave);

				// The cache is cleared only after a successful save. A save that throws skips this
				// line.
				CProjectHandler10.ClearStatusCache();
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Archives the CEStatus10 items with the specified primary keys.
		/// </summary>
		///
		/// <param name="StatusIDs"> Primary keys of statuses to archive. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult StatusDelete(List<int> StatusIDs)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var existingStatuses = CSCStatus10.Instance().GetAll();
				var statuses = new CEStatus10s();
				if (StatusIDs == null) StatusIDs = new List<int>();
				StatusIDs = StatusIDs.Distinct().ToList();
				foreach (var StatusID in StatusIDs)
				{
					foreach (var existingStatus in existingStatuses)
					{
						if (existingStatus.StatusID == StatusID)
						{
							// Deleting a status archives it: IsActive is set to false on the
							// loaded entity, which is then saved rather than removed.
							existingStatus.IsActive = false;
							statuses.Add(existingStatus);
							break;
						}
					}
				}
	
				try
				{
					// Each status is saved on its own. If one save throws, the statuses before it
					// stay archived, and neither cache is cleared.
					foreach (var status in statuses)
            CSCStatus10.Instance().Save(CAppManager.AppSettings, status, "delete - Status", true);

					CProjectHandler10.ClearStatusCache();
					CProjectHandler10.ClearPlanTemplateCacheAll(); // archived statuses can no longer be used with new plans, so clear all templates
				}
				catch (InvalidOperationException exIOE)
				{
					throw new CRequestValidationEx(exIOE.Message, exIOE);
				}
				catch
				{
					throw;
				}
        result.Data = true;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Sets the display order for an status.
		/// </summary>
		///
		/// <param name="Status"> The status for which to set the display order. </param>
		/// <param name="IsActive"> The status' active state.  Active = 1, Archived = 0. </param>
		/// <param name="IsMoveUp"> Flag indicating whether or not this moves up. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult StatusSetDisplayOrder(CEStatus10_JSON Status, int IsActive, bool IsMoveUp)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				// A null status or StatusID 0 changes nothing, and the result carries no saved
				// entity.
				if ((Status != null) && (Status.StatusID != 0))
				{
					var statuses = CSCStatus10.Instance().GetByForeignKey(0, 0, IsActive, 1, IsMoveUp ? 1 : 0, Status.DisplayOrder, null);

					if (statuses != null)
					{
						// The status itself and any status with the same DisplayOrder are
						// excluded, so the swap always changes the order value.
						var filteredStatuses = statuses.OrderBy(o => o.DisplayOrder).Where(o2 => ((o2.StatusID != Status.StatusID) &&
							(o2.DisplayOrder != Status.DisplayOrder)));

						CEStatus10 otherStatus = null;
						if (filteredStatuses.Any())
						{
							// Ordered ascending, Last is the highest remaining DisplayOrder and
							// First the lowest. For example, with remaining orders 1 and 2, moving
							// up picks the status with order 2.
							otherStatus = IsMoveUp ? filteredStatuses.Last() : filteredStatuses.First();

							if (otherStatus != null)
							{
								// The two statuses swap DisplayOrder values; for example, 3 and 2
								// become 2 and 3.
								var swapDisplayOrder = Status.DisplayOrder;
								Status.DisplayOrder = otherStatus.DisplayOrder;
								otherStatus.DisplayOrder = swapDisplayOrder;

								// These are two separate saves. If the second throws, the first
								// status keeps its new order and the cache is not cleared.
								result.Data = CSCStatus10.Instance().Save(CAppManager.AppSettings, Status, "save - reorder status"); // save new display orders
                otherStatus = CSCStatus10.Instance().Save(CAppManager.AppSettings, otherStatus, "save - reorder status");

								CProjectHandler10.ClearStatusCache();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}
    #endregion

    #region ArticleCountry
		/// <summary>
		/// Gets all CEArticleCountry10 objects that have a foreign key relationship to the specified
		/// item with optional filter, sort & pagination.
		/// </summary>
		///
		/// <param name="ArticleID"> The ID of the article. </param>
		/// <param name="CountryID"> The ID of the country. </param>
		/// <param name="SortColumn"> Specifies the column to sort on. </param>
		/// <param name="SortAscending"> Specifies whether the sort is ascending. </param>
		/// <param name="PageSize"> Specifies how many rows a page contains. 0 for all. </param>
		/// <param name="PageNum"> Specifies which page in resulting data to fetch. 0 for first page. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult ArticleCountry10GetByForeignKey(int ArticleID, int CountryID, enColArticleCountry10 SortColumn, bool SortAscending, int PageSize, int PageNum)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var data = new CServiceDataEnumerable();

				var articleCountry10Entities = new CEArticleCountry10s();

				articleCountry10Entities = CSCArticleCountry10.Instance().GetByForeignKey(ArticleID, CountryID, SortColumn, SortAscending, PageSize, PageNum);

				if (articleCountry10Entities == null)
					articleCountry10Entities = new CEArticleCountry10s();

				data.SetValue(articleCountry10Entities);
				result.Data = data;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Gets the CEArticleCountry10 item with the specified primary key. Returns an empty item if not found.
		/// </summary>
		///
		/// <param name="ArticleID"> The ID of the article. </param>
		/// <param name="CountryID"> The ID of the country. </param>
		/// <param name="DeepLoad">
		/// If false, loads 1st-level associated objects with their own PK, but 2nd-level associated objects are not loaded at all.
		/// If true, loads all 1st-level objects, and loads each of their own 1st-level associated objects (their 2nd level objects are not loaded at all).
		/// </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult ArticleCountry10GetByPrimaryKey(Int32 ArticleID, Int32 CountryID, bool DeepLoad)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var articleCountry10Entity = CSCArticleCountry10.Instance().GetByPrimaryKey(ArticleID, CountryID, DeepLoad);

				if (articleCountry10Entity == null) articleCountry10Entity = new CEArticleCountry10();

				result.Data = articleCountry10Entity;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}
    #endregion

    #region Article
		/// <summary>
		/// Gets all CEArticle10 objects with an option to do a deep load to populate the associated
		/// child objects but only 1 level deep (less performance cost).
		/// </summary>
		///
		/// <param name="Deep_Load"> Flag indicating whether or not to do a Deep Load. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult ArticleGetAll(Boolean Deep_Load)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var data = new CServiceDataEnumerable();

				var articleEntities = new CEArticle10s();
				// Only articles for the current user's AuthUserID are fetched.
				articleEntities = CSCArticle10.Instance().GetAll(Welravia.Web.Utils.CUtils.GetUser().AuthUserID, Deep_Load);
				if (articleEntities == null) articleEntities = new CEArticle10s();

				// Sorting by ArticleID and then reversing puts the highest ID first; for example,
				// IDs 3, 1, 2 become 3, 2, 1.
				articleEntities.Sort(enColArticle10.ArticleID);
				articleEntities.Reverse();

				data.SetValue(articleEntities);
				result.Data = data;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Creates a new CEArticle10 item or updates it if it already exists, using its ToEntity() value.
		/// Its primary key is used to determine if it is new or if it should be updated.
		/// Associated items with filled primary key values will be updated.
		/// Associated items with empty primary key values will be inserted.
		/// </summary>
		///
		/// <param name="Article"> The article to save in the database. </param>
		/// <param name="DeepSave"> Whether or not to deep save the entity. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult ArticleSave(CEArticle10_JSON Article, bool DeepSave)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				// The target path is resolved from the incoming Filename before saving. It is null
				// if that name resolves outside the Article directory, which skips the file move
				// below.
				var existingFilePath = GetArticleFilePath(Article, null);

				var savedArticle = CSCArticle10.Instance().Save(CAppManager.AppSettings, Article, "save", DeepSave);
				// The article is reloaded deep, so the response includes its associated data and
				// not just the saved fields.
				savedArticle = CSCArticle10.Instance().GetByPrimaryKey(savedArticle.ArticleID, true); // get all object data

				if ((Article.Filename != String.Empty) && (existingFilePath != null)) // also move the file to match the filename if not empty & found
				{
					try
					{
						var filePath_temp = CLibraryUtils.ForceString(Article.Filename);
            // The comparison ignores case. If Filename already equals the resolved target path, no
            // file is moved.
            if (!filePath_temp.Equals(existingFilePath, StringComparison.InvariantCultureIgnoreCase))
						{
							// Only the file name part of Filename is used, looked up in the
							// current user's uploads folder. For example, "x/report.pdf" with
							// AuthUserID 42 gives "{uploads}42/report.pdf".
							filePath_temp = $@"{CAppManager.ProjectFileUploadsPathBase}{AuthUserID}/{Path.GetFileName(filePath_temp)}";
							if (File.Exists(filePath_temp))
							{
								// The old file is replaced by the upload, and the upload is then
								// removed. Any file error is swallowed, because the article row is
								// already saved.
								CUtils.DeleteFile(existingFilePath);
								File.Copy(filePath_temp, existingFilePath, true);
								CUtils.DeleteFile(filePath_temp);
							}
						}
					}
					catch (Exception) { /* ignore */ }
				}

				result.Data = savedArticle;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Gets the file path of the article directory.
		/// </summary>
		///
		protected string GetArticleDirectoryPath()
		{
			string articleDirPath = $@"{CAppManager.ProjectFilePathBase}Article/";
			// The Article directory is created on first use, so later path checks run against an
			// existing folder.
			if (!Directory.Exists(articleDirPath)) Welravia.Web.Utils.CUtils.CreateDirectory(articleDirPath);
			return articleDirPath;
		}

		/// <summary>
		/// Gets the file path of an article.
		/// </summary>
		///
		/// <param name="article"> The article. </param>
		///
		protected string GetArticleFilePath(CEArticle10 article, string fileExt)
		{
			string result = null;

			if (article != null)
			{
				var articleDirPath = GetArticleDirectoryPath();
				var filePath = $"{articleDirPath}{article.Filename}";
				// Only paths that resolve inside the Article directory are returned. A Filename
				// such as "../x" resolves outside it and yields null.
				if (IsPathInsideDirectory(filePath, articleDirPath)) result = filePath;
			}

			return result;
		}

		private static bool IsPathInsideDirectory(string path, string directory)
		{
			try
			{
				var fullDir = Path.GetFullPath(directory);
				// The trailing separator stops a sibling folder such as "Article2" from matching
				// the "Article" prefix.
				if (!fullDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) fullDir += Path.DirectorySeparatorChar;
				var fullPath = Path.GetFullPath(path);
				return fullPath.StartsWith(fullDir, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				// A path that GetFullPath rejects counts as outside the directory.
				return false;
			}
		}

		/// <summary>
		/// Constructs a download link from the given string.
		/// </summary>
		///
		/// <param name="filePath"> The path to the file. </param>
		/// <param name="exportFileName"> Name of the export file. Set to NULL to not specify an export file name. </param>
		///
		/// <returns>
		/// returns a URL or an empty string if the given string is empty
		/// </returns>
		///
		public string ConstructDownloadFileURL(string filePath, string exportFileName)
		{
			// A null exportFileName adds no ExportFileName parameter. An empty or blank one is
			// replaced by a name built from today's year, month and day (not zero-padded) plus the
			// source file's extension.
			bool resultTargetFileNameSpecified = (exportFileName != null);

			string url = $"~/home/file.aspx?Path={Welravia.Web.Utils.CUtils.URLEncode(CLibraryUtils.ForceString(filePath))}";

			if (resultTargetFileNameSpecified)
			{
				exportFileName = CLibraryUtils.ForceString(exportFileName).Trim();
				if (exportFileName == String.Empty)
					exportFileName = $"Export_{DateTime.Now.Year}_{DateTime.Now.Month}_{DateTime.Now.Day}{Path.GetExtension(filePath)}";
			}

			if (resultTargetFileNameSpecified) url = CUtils.AppendQueryStringItem(url, "ExportFileName", Welravia.Web.Utils.CUtils.URLEncode(exportFileName));
			// The "~" prefix is resolved against the website's root.
			url = CUtils.GetWebsiteResolvedURL(url, true);

			return url;
		}

		/// <summary>
		/// Deletes the CEArticle10 items with the specified primary keys.
		/// </summary>
		///
		/// <param name="ArticleIDs"> Primary keys of articles to delete. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult ArticleDelete(List<int> ArticleIDs)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				// Same pattern as the other deletes: IDs with no row are ignored, and duplicate
				// IDs are removed first.
				var existingArticles = CSCArticle10.Instance().GetAll();
				var articles = new CEArticle10s();
				if (ArticleIDs == null) ArticleIDs = new List<int>();
				ArticleIDs = ArticleIDs.Distinct().ToList();
				foreach (var ArticleID in ArticleIDs)
				{
					foreach (var existingArticle in existingArticles)
					{
						if (existingArticle.ArticleID == ArticleID)
						{
							articles.Add(existingArticle);
							break;
						}
					}
				}

	
				try
				{
          // InvalidOperationException from this delete becomes a request validation error; other
          // exceptions pass to the outer handler.
          CSCArticle10.Instance().Delete(CAppManager.AppSettings, articles);
				}
				catch (InvalidOperationException exIOE)
				{
					throw new CRequestValidationEx(exIOE.Message, exIOE);
				}
				catch
				{
					throw;
				}
        result.Data = true;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}
    #endregion

    #region Treatment
		/// <summary>
		/// Gets all CETreatment10 objects using optional sort & pagination.
		/// </summary>
		///
		/// <param name="SortColumn"> Specifies the column to sort on. </param>
		/// <param name="SortAscending"> Specifies whether the sort is ascending. </param>
		/// <param name="PageSize"> Specifies how many rows a page contains. 0 for all. </param>
		/// <param name="PageNum"> Specifies which page in resulting data to fetch. 0 for first page. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult TreatmentGetByForeignKey(enColTreatment10 SortColumn, bool SortAscending, int PageSize, int PageNum)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var data = new CServiceDataEnumerable();

				var treatmentEntities = new CETreatment10s();

				treatmentEntities = CSCTreatment10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

				if (treatmentEntities == null)
					treatmentEntities = new CETreatment10s();

				data.SetValue(treatmentEntities);
				result.Data = data;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Gets the CETreatment10 item with the specified primary key. Returns an empty item if not found.
		/// </summary>
		///
		/// <param name="TreatmentID"> The ID of the treatment. </param>
		/// <param name="DeepLoad">
		/// If false, loads 1st-level associated objects with their own PK, but 2nd-level associated objects are not loaded at all.
		/// If true, loads all 1st-level objects, and loads each of their own 1st-level associated objects (their 2nd level objects are not loaded at all).
		/// </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult TreatmentGetByPrimaryKey(Int32 TreatmentID, bool DeepLoad)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				var treatmentEntity = CSCTreatment10.Instance().GetByPrimaryKey(TreatmentID, DeepLoad);

				if (treatmentEntity == null) treatmentEntity = new CETreatment10();

				result.Data = treatmentEntity;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Creates a new CETreatment10 item or updates it if it already exists, using its ToEntity() value.
		/// Its primary key is used to determine if it is new or if it should be updated.
		/// Associated items with filled primary key values will be updated.
		/// Associated items with empty primary key values will be inserted.
		/// </summary>
		///
		/// <param name="Treatment"> The treatment to save in the database. </param>
		/// <param name="DeepSave"> Whether or not to deep save the entity. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult TreatmentSave(CETreatment10_JSON Treatment, bool DeepSave)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				result.Data = CSCTreatment10.Instance().Save(CAppManager.AppSettings, Treatment, "save");
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}

		/// <summary>
		/// Deletes the CETreatment10 items with the specified primary keys.
		/// </summary>
		///
		/// <param name="TreatmentIDs"> Primary keys of treatments to delete. </param>
		///
		[WebMethod(EnableSession = true)]
		public CServiceResult TreatmentDelete(List<int> TreatmentIDs)
		{
			var result = GetServiceResult();
			if (IsServiceResultError(result)) return result;

			try
			{
				// Requested IDs with no matching treatment are ignored, and duplicate IDs are
				// removed before matching.
				var existingTreatments = CSCTreatment10.Instance().GetAll();
				var treatments = new CETreatment10s();
				if (TreatmentIDs == null) TreatmentIDs = new List<int>();
				TreatmentIDs = TreatmentIDs.Distinct().ToList();
				foreach (var TreatmentID in TreatmentIDs)
				{
					foreach (var existingTreatment in existingTreatments)
					{
						if (existingTreatment.TreatmentID == TreatmentID)
						{
							treatments.Add(existingTreatment);
							break;
						}
					}
				}

	
				try
				{
          CSCTreatment10.Instance().Delete(CAppManager.AppSettings, treatments);
				}
				catch (InvalidOperationException exIOE)
				{
					throw new CRequestValidationEx(exIOE.Message, exIOE);
				}
				catch
				{
					throw;
				}
        result.Data = true;
			}
			catch (Exception ex)
			{
				ConfigureExceptionResult(ex, result);
			}

			return result;
		}
    #endregion

    #region StudyType
    /// <summary>
    /// Gets all CEStudyType10 objects using optional sort & pagination.
    /// </summary>
    ///
    /// <param name="SortColumn"> Specifies the column to sort on. </param>
    /// <param name="SortAscending"> Specifies whether the sort is ascending. </param>
    /// <param name="PageSize"> Specifies how many rows a page contains. 0 for all. </param>
    /// <param name="PageNum"> Specifies which page in resulting data to fetch. 0 for first page. </param>
    ///
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeGetByForeignKey(enColStudyType10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
      var result = GetServiceResult();
      if (IsServiceResultError(result)) return result;

      try
      {
        var data = new CServiceDataEnumerable();

        var studyTypeEntities = new CEStudyType10s();

        studyTypeEntities = CSCStudyType10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

        if (studyTypeEntities == null)
          studyTypeEntities = new CEStudyType10s();

        data.SetValue(studyTypeEntities);
        result.Data = data;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, result);
      }

      return result;
    }

    /// <summary>
    /// Gets the CEStudyType10 item with the specified primary key. Returns an empty item if not found.
    /// </summary>
    ///
    /// <param name="StudyTypeID"> The ID of the study type. </param>
    /// <param name="DeepLoad">
    /// If false, loads 1st-level associated objects with their own PK, but 2nd-level associated objects are not loaded at all.
    /// If true, loads all 1st-level objects, and loads each of their own 1st-level associated objects (their 2nd level objects are not loaded at all).
    /// </param>
    ///
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeGetByPrimaryKey(Int32 StudyTypeID, bool DeepLoad)
    {
      var result = GetServiceResult();
      if (IsServiceResultError(result)) return result;

      try
      {
        var studyTypeEntity = CSCStudyType10.Instance().GetByPrimaryKey(StudyTypeID, DeepLoad);

        if (studyTypeEntity == null) studyTypeEntity = new CEStudyType10();

        result.Data = studyTypeEntity;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, result);
      }

      return result;
    }

    /// <summary>
    /// Creates a new CEStudyType10 item or updates it if it already exists, using its ToEntity() value.
    /// Its primary key is used to determine if it is new or if it should be updated.
    /// Associated items with filled primary key values will be updated.
    /// Associated items with empty primary key values will be inserted.
    /// </summary>
    ///
    /// <param name="StudyType"> The study type to save in the database. </param>
    /// <param name="DeepSave"> Whether or not to deep save the entity. </param>
    ///
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeSave(CEStudyType10_JSON StudyType, bool DeepSave)
    {
      var result = GetServiceResult();
      if (IsServiceResultError(result)) return result;

      try
      {
        result.Data = CSCStudyType10.Instance().Save(CAppManager.AppSettings, StudyType, "save");
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, result);
      }

      return result;
    }

    /// <summary>
    /// Deletes the CEStudyType10 items with the specified primary keys.
    /// </summary>
    ///
    /// <param name="StudyTypeIDs"> Primary keys of study types to delete. </param>
    ///
    [WebMethod(EnableSession = true)]
    public CServiceResult StudyTypeDelete(List<int> StudyTypeIDs)
    {
      var result = GetServiceResult();
      if (IsServiceResultError(result)) return result;

      try
      {
        // Requested IDs with no matching study type are ignored, and duplicate IDs are removed
        // before matching.
        var existingStudyTypes = CSCStudyType10.Instance().GetAll();
        var studyTypes = new CEStudyType10s();
        if (StudyTypeIDs == null) StudyTypeIDs = new List<int>();
        StudyTypeIDs = StudyTypeIDs.Distinct().ToList();
        foreach (var StudyTypeID in StudyTypeIDs)
        {
          foreach (var existingStudyType in existingStudyTypes)
          {
            if (existingStudyType.StudyTypeID == StudyTypeID)
            {
              studyTypes.Add(existingStudyType);
              break;
            }
          }
        }


        try
        {
          CSCStudyType10.Instance().Delete(CAppManager.AppSettings, studyTypes);
        }
        catch (InvalidOperationException exIOE)
        {
          throw new CRequestValidationEx(exIOE.Message, exIOE);
        }
        catch
        {
          throw;
        }
        result.Data = true;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, result);
      }

      return result;
    }
    #endregion

    #region PatientPopulation
    /// <summary>
    /// Gets all CEPatientPopulation10 objects using optional sort & pagination.
    /// </summary>
    ///
    /// <param name="SortColumn"> Specifies the column to sort on. </param>
    /// <param name="SortAscending"> Specifies whether the sort is ascending. </param>
    /// <param name="PageSize"> Specifies how many rows a page contains. 0 for all. </param>
    /// <param name="PageNum"> Specifies which page in resulting data to fetch. 0 for first page. </param>
    ///
    [WebMethod(EnableSession = true)]
    public CServiceResult PatientPopulationGetByForeignKey(enColPatientPopulation10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
      var result = GetServiceResult();
      if (IsServiceResultError(result)) return result;

      try
      {
        var data = new CServiceDataEnumerable();

        var patientPopulationEntities = new CEPatientPopulation10s();

        // A null lookup is replaced by an empty list below, so callers always get an enumerable.
        patientPopulationEntities = CSCPatientPopulation10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);

        if (patientPopulationEntities == null)
          patientPopulationEntities = new CEPatientPopulation10s();

        data.SetValue(patientPopulationEntities);
        result.Data = data;
      }
      catch (Exception ex)
      {
        ConfigureExceptionResult(ex, result);
      }

      return result;
    }

    #endregion
}
