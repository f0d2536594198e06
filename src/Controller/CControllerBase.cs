/*
 * Extends the service base with controller helpers: token replacement in file content, report
 * export, template SQL execution, setting values along a property path by reflection, and listing
 * metadata. Several virtual members return null, do nothing or return content unchanged here, and
 * take effect only when a project controller overrides them. Template SQL is read from disk once
 * per file name, has enum tokens substituted, and is cached before per-call tokens are applied.
 * Paging totals from the SQL client are copied onto list results.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Net.Mail;
using Welravia.Library.Utils;
using Base.Business.Entities;
using WebApplication.Utils;
using Project1088.Business.Entities;
using Controller;
using Base.Business.Utils;
using Newtonsoft.Json;
using System.Reflection;
using System.Collections.Specialized;
using System.Web;
using Welravia.Web.Utils;
using System.ServiceModel.Activation;
using System.Security.Cryptography;
using Newtonsoft.Json.Converters;
using System.Text.RegularExpressions;
using System.IO;


namespace Controller
{
	[CAttributeControllerBase]
	public class CControllerBase : CBaseServiceEntity
	{					
		/// <summary>
		/// Shared across all instances and built on first use.
		/// </summary>
		private static Regex m_regExTokens;	// Used for replacing file/content tokens
		
		protected Regex RegExTokens
		{
			get
			{
				if (m_regExTokens == null)
				{
					// Matches quoted tokens of the form "%%TOK|...%%" and captures the text from
					// TOK| onward in group 1. The non-greedy .+? stops at the first closing %%",
					// so "%%TOK|a%%","%%TOK|b%%" yields two matches. Singleline lets a token span
					// lines.
					m_regExTokens = new Regex(Regex.Escape("\"%%") + "(" + Regex.Escape("TOK|") + ".+?)" + Regex.Escape("%%\""),
					RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
				}
				return m_regExTokens;
			}
		}

		/// <summary>
		/// Each distinct token is resolved through CToken and its value stored as JSON, keyed by
		/// the full match including the quotes. The quoted placeholder is therefore replaced by a
		/// JSON literal; for example, "%%TOK|x%%" with value 3 becomes 3. Subclasses can add or
		/// change entries through the protected overload before CUtils.ReplaceToks applies them.
		/// </summary>
		public string ReplaceFileContentTokens(string path, string content)
		{
			//No path or filetype whitelisting because it does not need to compromise replacement ability. Example usage is for
			//to-export files for import into applications for API access. An example use case would be performing calibration in Excel.
			NameValueCollection tokens = new NameValueCollection();
			string fileName = Path.GetFileName(path);
			content = CLibraryUtils.ForceString(content);

			var matches = RegExTokens.Matches(content);
			Dictionary<string, CToken> tokenItems = new Dictionary<string, CToken>();

			foreach (Match match in matches)
			{
				string matchValue = match.Value;

				// Repeated occurrences share one entry, so each distinct token is resolved only
				// once.
				if (!tokenItems.ContainsKey(matchValue))
					tokenItems[matchValue] = new CToken(match.Groups[1].Value);
			}

			foreach (string key in tokenItems.Keys)
			{
				CToken token = tokenItems[key];

				tokens.Add(key, SerializeJSON(token.GetValue()));
			}

			content = ReplaceFileContentTokens(path, fileName, content, ref tokens);

			return CUtils.ReplaceToks(content, tokens);
		}
		
		public virtual CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
		{
			return null;
		}

		public virtual CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString)
		{
			return null;
		}
				
		/// <summary>
		/// Requires a handler. It reads ReportFormat (None when invalid) and asks ExportReport for
		/// the written path. It then reduces that path to a bare file name for website-path
		/// exports, or prefixes the file name with UserExportPathSuffix otherwise.
		/// </summary>
		public virtual CExportResult GenerateReport(CReportHandlerBase instance)
		{
			CExportResult result = new CExportResult();
			
			if(instance == null)
			{
				throw new ArgumentNullException("instance (CReportHandlerBase)");
			}

			string fileName = instance.GetExportReportFileName();
			enCReportExportType reportType = CUtils.ForceValidEnumValue(instance.GetReportField("ReportFormat"), enCReportExportType.None);

			result.Success = true;
			result.ExportDownloadPath = this.ExportReport(instance, reportType, instance.UserExportPathBase, fileName);

			if (instance.IsExportWebsitePath == enCETriState.True)
			{
				result.ExportDownloadPath = System.IO.Path.GetFileName(result.ExportDownloadPath);
				result.IsFilePathExport = false;
			}
			else
			{
				result.ExportDownloadPath = instance.UserExportPathSuffix + System.IO.Path.GetFileName(result.ExportDownloadPath);
			}

			result.IsPrint = (instance.IsPrint == enCETriState.True);

			return result;
        }

		public virtual void AuthenticateAttribute(CAttributeAuthenticationRequestState requestState)
        {
			//Base class handler
        }

        protected virtual string ExportReport(CReportHandlerBase instance, enCReportExportType reportExportType, string destFolderPathBase, string fileName)
		{
			return null; 
		}
		
		protected virtual string ReplaceFileContentTokens(string path, string fileName, string content, ref NameValueCollection tokens)
		{
			return content;
		}

		/// <summary>
		/// Walks a dotted path such as "Items.get_Item.2.Name". Plain segments are read as
		/// properties, while get_Item calls the indexer with the next segment as an int index and
		/// consumes two segments. In this example target ends as Items[2] and the Name PropertyInfo
		/// is returned, so the caller can set Name on that object.
		/// </summary>
		protected System.Reflection.PropertyInfo GetPropertyPathInfo(ref object target, string propPath)
		{
			System.Reflection.PropertyInfo pi = null;
			string[] pathArray = propPath.Split('.');
			int pathIndex = 0;

			while (pathArray.Length > pathIndex)
			{
				string propName = pathArray[pathIndex];

				if (propName == "get_Item")
				{
					System.Reflection.MethodInfo miGet = target.GetType().GetMethod(propName);
					target = miGet.Invoke(target, new object[] { CLibraryUtils.ForceInt(pathArray[pathIndex + 1], 0) });

					pathIndex += 2;
					continue;
				}

				//Find the property to set value for...
				pi = target.GetType().GetProperty(propName);

				//Get the next property item if its not the last item in the list
				if (pathArray.Length > ++pathIndex)
				{
					target = pi.GetValue(target, null);
				}
			}

			return pi;
		}

		/// <summary>
		/// Coerces val to the property type. Enums receive an int through ForceInt (0 as fallback),
		/// and Nullable&lt;T&gt; properties keep null or convert to T. Other types go through
		/// Convert.ChangeType, which throws when the value cannot be converted.
		/// </summary>
		protected void SetPropertyPathValue(object target, string propPath, object val)
		{
			PropertyInfo pi = this.GetPropertyPathInfo(ref target, propPath);
			Type t = pi.PropertyType;

			if (t.IsEnum || (t.IsPrimitive && t.IsSubclassOf(typeof(int))))
			{
				val = CLibraryUtils.ForceInt(val, 0); //Convert the property to Int32 if using an enum
			}
            else if (t.IsGenericType && (t.GetGenericTypeDefinition().Equals(typeof(Nullable<>))))
            {
                t = Nullable.GetUnderlyingType(t);
                val = (val == null) ? null : Convert.ChangeType(val, t);
            }
			else
			{
				val = Convert.ChangeType(val, t);
			}
			
			//Set the value
			pi.SetValue(target, val, null);
		}

		/// <summary>
		/// On a cache miss, the file under SQL_Template in FilePathBase is read, and every member
		/// of each enum in templateTokenEnums is replaced by its integer value. The result is then
		/// cached by file name. Search, filter, sorting and paging go to the dynamic SQL client,
		/// and its total row count is copied to NumItems when the result is an IEntityList.
		/// </summary>
		public T ExecuteTemplateSQL<T>(string fileName, Func<CSafeDataReader, T> fnPopulate, string filterID=null, string search=null, int sortColumn=0, bool sortAscending=true, int pageNum=0, int pageSize=0, NameValueCollection staticParamTokens = null, IEnumerable<Type> templateTokenEnums = null)
			where T : class
		{
			T item = null;
			const string FOLDER_TEMPLATE_SQL = "SQL_Template";			
			string cacheKey = string.Format("ControllerTemplateSQL_{0}", fileName);
			int numRows = 0;
			string sql = CCacheManager.GetCacheItem(cacheKey) as string;

			if (sql == null)
			{
				string filePath = System.IO.Path.Combine(CAppManager.FilePathBase, FOLDER_TEMPLATE_SQL, fileName);
				NameValueCollection tokensData = new NameValueCollection();

				if (templateTokenEnums != null)
				{
					foreach (Type enumType in templateTokenEnums)
					{
						if (enumType.IsEnum)
						{
							string[] enumNames = Enum.GetNames(enumType);

							foreach (string n in enumNames)
							{
								string key = string.Format(CUtils.TOKEN_FORMAT_ENUM, enumType.Name, n);
								// Unboxing to int requires an int-based enum; for example, a
								// member Active = 2 contributes "2" under its formatted key.
								int value = (int)Enum.Parse(enumType, n);
								
								tokensData.Add(key, value.ToString());
                            }
						}
					}
				}

				sql = System.IO.File.ReadAllText(filePath);
				sql = CUtils.ReplaceToks(sql, tokensData);
				CCacheManager.SetAbsoluteCacheItem(cacheKey, sql);
			}

			if (staticParamTokens != null)
			{
				// Applied to the local string only, so per-call values never reach the cached SQL.
				sql = CUtils.ReplaceToks(sql, staticParamTokens);
			}
						
			// On failure the SQL text is attached to the exception under QUERY_SQL before
			// rethrowing, so the failing query travels with it.
			try
			{
				item = Base.Service.Client.Custom.CSCDynamicSQL.Instance().ExecuteParamSQL<T>(sql
						, search
						, filterID
						, sortColumn
						, sortAscending
						, pageSize
						, pageNum
						, out numRows
						, fnPopulate);
			}
			catch (Exception ex)
			{		
				// Leave in for debugging
				ex.Data.Add("QUERY_SQL", sql);				
				throw ex;
			}

			if (item != null && item is WebApplication.IEntityList)
			{
				((WebApplication.IEntityList)item).NumItems = numRows;
			}

			return item;
		}

		/// <summary>
		/// The value is turned into a string and encoded with JSEncodeV2 before being placed inside
		/// the double quotes.
		/// </summary>
		public string HtmlAttribute(string name, object value)
		{
			return string.Format("{0}=\"{1}\"", name, CLibraryUtils.ForceString(value).JSEncodeV2());
		}


		/// <summary>
		/// Returns a new list holding only the render-visible entries, ordered by
		/// RenderDisplayOrder and then Name. A null metadata lookup yields an empty list.
		/// </summary>
		public CPropertyDetails GetMetadataProperties(int moduleID, string param)
		{
			CPropertyDetails properties = new CPropertyDetails();
			CPropertyDetails result = ProjectHandler.GetEntityMetadata(moduleID, param);

			if (result == null)
			{
				//No app metadata found, stick with empty default
				result = new CPropertyDetails();
			}

			properties.AddRange(result.Where(o=> o.IsRenderVisible)
				.OrderBy(o2 => o2.RenderDisplayOrder)
				.ThenBy(o3 => o3.Name));

			return properties;
		}

	}
}
