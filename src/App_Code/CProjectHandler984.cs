/*
 * Project-specific handler that extends CProjectHandlerBase with this project's client script,
 * include files, dossier download and report handler, and nested types that read editor HTML with
 * HtmlAgilityPack. The constructor installs CUserHandler984 as UserManager, so base-class user and
 * login flows run the activation check defined there. GetEntitiesRenderer writes the column enums,
 * enum JSON and constants as script text ahead of the base output. The statement-navigation
 * attribute name is written to that script and is also what CValueMessageDisplayOption984 reads
 * back from parent elements when it builds statement titles. The nested option classes turn HTML
 * node trees into string arrays of titles or placeholder token names.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using System.Configuration;
using HtmlAgilityPack;

using Welravia.Web.Utils.Resources;

using Project1024.Business.Entities;

using Base.Business.Entities;
using Base.Service.Client;

using Project1024.Service.Client;

using Project984.Business.Entities;
using Project984.Service.Client;

using Project969.Business.Entities.Resources;
using Project969.Service.Client.Resources;
using Project969.Service.Client;

using Project10.Business.Entities;
using Project10.Service.Client;

using WebApplication;

using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Welravia.Library.Entities;
using Welravia.Web.Base;

#endregion

/// <summary>
/// Defines the <see cref="CProjectHandler984" />
/// </summary>
public class CProjectHandler984 : CProjectHandlerBase
{

    /// <summary>
    /// Defines the ACCOUNT_ACTIVATION_NUM_DAYS
    /// </summary>
    public const int ACCOUNT_ACTIVATION_NUM_DAYS = 90;

    /// <summary>
    /// Defines the COMPANY_DATA_LABEL
    /// </summary>
    public const string COMPANY_DATA_LABEL = "MK2";

    /// <summary>
    /// Defines the PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED
    /// </summary>
    public const string PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED = "data-attr-editor-statement-nav-disabled";

    /// <summary>
    /// Defines the PRIVATE_DATA_ATTRIBUTE_EDITOR_TEMPLATE_TYPE
    /// </summary>
    public const string PRIVATE_DATA_ATTRIBUTE_EDITOR_TEMPLATE_TYPE = "data-attr-editor-template-type";

    /// <summary>
    /// Defines the PRIVATE_DATA_ATTRIBUTE_PLACEHOLDER_TOKEN_TYPE_SIMPLE_VIEW
    /// </summary>
    public const string PRIVATE_DATA_ATTRIBUTE_PLACEHOLDER_TOKEN_TYPE_SIMPLE_VIEW = "data-attr-ext-placeholder-token-view-type-simple";

    /// <summary>
    /// Defines the PRIVATE_EDITOR_TEMPLATE_TYPE_PLACEHOLDER_TOKEN
    /// </summary>
    public const string PRIVATE_EDITOR_TEMPLATE_TYPE_PLACEHOLDER_TOKEN = "editor_placeholder_token";

    /// <summary>
    /// Gets a value indicating whether IS_DEBUG_EXPORT
    /// </summary>
    public static bool IS_DEBUG_EXPORT
    {
        // Reads the setting on every access, with no caching. A missing or non-numeric value falls
        // back to -1, so only a value that converts to exactly 1 turns debug export on.
        get
        {
            int val = CLibraryUtils.ForceInt(ConfigurationManager.AppSettings["IsDossierDebugExport"], -1);

            if (val == 1) return true;

            return false;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CProjectHandler984"/> class.
    /// </summary>
    public CProjectHandler984() : base()
    {
        // Replacing the base UserManager means inherited login and request-access logic dispatches
        // to the overrides in CUserHandler984.
        UserManager = new CUserHandler984();
    }

    /// <summary>
    /// The GetEntitiesRenderer
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public override string GetEntitiesRenderer()
    {
        // Project-specific script entries are appended first and the base renderer's output last,
        // so the base text follows these definitions.
        StringBuilder result = new StringBuilder();

        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAccountStatus984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColExportHistory984Aggregate>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPayerType984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHurdle984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHurdle984Ext>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColPayerTypeHurdle984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColValueMessage984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColHurdleValueMessage984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPayerType984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPayerType984Ext>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserPayerTypeHurdle984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCValueMessageDisplayOption984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserPayerTypeList984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColExportExternalSection984>());

        // This column enum is nested in CReportHandler984, so it needs the qualified name.
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<CReportHandler984.enColCExportSelection984>());

        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCRegistrationProcessResult984>());

        // Value enums (enCE...) go out as JSON through SerializeEnumToJSON, while column enums use
        // GetColumnEnumJS; the template-type enum on the line after next is sent as a column enum.
        result.AppendLine(CUtils.SerializeEnumToJSON<enCEAccountStatus984>());
        result.AppendLine(CUtils.SerializeEnumToJSON<enCEExternalPresentationVersion984>());
        result.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCExportTemplateType984>());
        result.AppendLine(CUtils.SerializeEnumToJSON<enCEPayerType984>());
        result.AppendLine(CUtils.SerializeEnumToJSON<enCEExportExternalSection984>());

        // Sends the server constants to the client, so client code uses the same label and the
        // same attribute name that the HTML parsing below checks on parent elements.
        result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COMPANY_DATA_LABEL", COMPANY_DATA_LABEL));
        result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_IS_DEBUG_EXPORT", IS_DEBUG_EXPORT));
        result.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED", PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED));

        result.AppendLine(base.GetEntitiesRenderer());
        return result.ToString();
    }

    /// <summary>
    /// The GetGlobalIncludeFiles
    /// </summary>
    /// <returns>The <see cref="List{CResourceIncludeFileBase}"/></returns>
    public override List<CResourceIncludeFileBase> GetGlobalIncludeFiles()
    {
        // Starts from the base list and changes the Dragula entry in place through the ref
        // parameter. Every other base entry is returned unchanged.
        List<CResourceIncludeFileBase> items = base.GetGlobalIncludeFiles();

        ConfigureGlobalIncludeFileVersion(ref items, enCResourceIncludeType.Dragula, versionNo: "3.6.8", canEmbedExt: null);

        return items;
    }

    /// <summary>
    /// The GetEntityMetadata
    /// </summary>
    /// <param name="moduleID">The moduleID<see cref="int"/></param>
    /// <param name="strParams">The strParams<see cref="string"/></param>
    /// <returns>The <see cref="CPropertyDetails"/></returns>
    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        // Returns a new, empty CPropertyDetails for every moduleID and strParams.
        CPropertyDetails result = new CPropertyDetails();
        strParams = CLibraryUtils.ForceString(strParams);

        return result;
    }

    /// <summary>
    /// The GetDownloadFileDetail
    /// </summary>
    /// <param name="downloadTypeID">The downloadTypeID<see cref="string"/></param>
    /// <returns>The <see cref="CFileDownloadDetail"/></returns>
    public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
    {
        CFileDownloadDetail result = null;

        // Upper-casing makes the id match case-insensitive, so "dossier_pdf" also matches. A null
        // downloadTypeID cannot be passed, because ToUpper is called on it.
        switch (downloadTypeID.ToUpper())
        {
            case "DOSSIER_PDF":
                {
                    // The folder name is appended straight onto ProjectFilePathBase, so that base
                    // must end with a path separator. For example, "...\files\" becomes
                    // "...\files\Dossier".
                    string strAbsoluteFilePath = string.Format("{0}Dossier", CAppManager.ProjectFilePathBase);

                    // Searches only the folder itself, not subfolders. Directory.GetFiles throws
                    // if the folder does not exist and does not guarantee any order, so the file
                    // picked below is whichever PDF the file system lists first.
                    string[] listPdfFilePath = Directory.GetFiles(path: strAbsoluteFilePath, searchPattern: "*.pdf", searchOption: SearchOption.TopDirectoryOnly);

                    // When the folder holds no PDF, result stays null and null is returned for
                    // this id.
                    if (listPdfFilePath != null && listPdfFilePath.Any())
                    {
                        result = new CFileDownloadDetail()
                        {
                            FilePath = listPdfFilePath.First()
                        };
                        // The download is offered under the file's own name, without its folder
                        // path.
                        result.ExportFileName = Path.GetFileName(result.FilePath);
                    }
                }
                break;
            default:
                // Any other id is resolved by the base handler.
                result = base.GetDownloadFileDetail(downloadTypeID);
                break;
        }

        return result;
    }

    /// <summary>
    /// The GetReportHandlerInstance
    /// </summary>
    /// <returns>The <see cref="CReportHandlerBase"/></returns>
    public override CReportHandlerBase GetReportHandlerInstance()
    {
        // Returns a new report handler instance on each call; no instance is shared.
        return new CReportHandler984();
    }

    #region Nested Types

    /// <summary>
    /// Defines the <see cref="enColCUserPayerTypeList984" />
    /// </summary>
    [Serializable]
    public enum enColCUserPayerTypeList984
    {

        /// <summary>
        /// Defines the List
        /// </summary>
        List = 2,

        /// <summary>
        /// Defines the NumItems
        /// </summary>
        NumItems = 4,

        /// <summary>
        /// Defines the ModificationKey
        /// </summary>
        ModificationKey = 6,

        /// <summary>
        /// Defines the IsCache
        /// </summary>
        IsCache = 8
    };

    /// <summary>
    /// Defines the <see cref="enColCValueMessageDisplayOption984" />
    /// </summary>
    [Serializable]
    public enum enColCValueMessageDisplayOption984
    {

        /// <summary>
        /// Defines the ListHTML
        /// </summary>
        ListHTML = 2,

        /// <summary>
        /// Defines the IsGrouped
        /// </summary>
        IsGrouped = 4
    };

    /// <summary>
    /// Defines the <see cref="CValueMessageDisplayOption984" />
    /// </summary>
    [Serializable]
    [DataContract]
    public class CValueMessageDisplayOption984
    {
        /// <summary>
        /// Gets or sets the ListHTML
        /// </summary>
        [DataMember]
        public string[] ListHTML { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsGrouped
        /// </summary>
        [DataMember]
        public bool IsGrouped { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CValueMessageDisplayOption984"/> class.
        /// </summary>
        public CValueMessageDisplayOption984()
        {
            // Starts with an empty array, not null, and ungrouped, so callers can enumerate
            // ListHTML without a null check.
            ListHTML = new string[] { };
            IsGrouped = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CValueMessageDisplayOption984"/> class.
        /// </summary>
        /// <param name="list">The list<see cref="IEnumerable{HtmlNode}"/></param>
        public CValueMessageDisplayOption984(IEnumerable<HtmlNode> list)
        {
            // Builds one title per input node, in input order. index counts every node, titled or
            // not, and is used only for fallback names.
            List<string> listHtml = new List<string>();
            int index = 0;
            foreach (HtmlNode item in list)
            {
                // The match is a substring test on the class value, so an element whose class is
                // "CDossierESSItemHeaderTitle" also matches. The first match in document order is
                // taken as the header.
                IEnumerable<HtmlNode> listHeaderNode = item.Descendants().Where(o =>
                    o.Attributes != null &&
                    o.HasAttributes &&
                    o.Attributes.Contains("class") &&
                    CLibraryUtils.ForceString(o.Attributes["class"].Value).Contains("CDossierESSItemHeader")
                );

                string strTitle = "";
                if (listHeaderNode.Any())
                {
                    HtmlNode headerNode = listHeaderNode.First();

                    // Looks for a dedicated title element inside the header. If there is none, the
                    // whole header's inner HTML is used as the title.
                    IEnumerable<HtmlNode> listTitleNode = headerNode.Descendants().Where(o =>
                        o.Attributes != null &&
                        o.HasAttributes &&
                        o.Attributes.Contains("class") &&
                        CLibraryUtils.ForceString(o.Attributes["class"].Value).Contains("CDossierESSItemHeaderTitle")
                    );
                    if (listTitleNode.Any())
                    {
                        // InnerHtml keeps any markup, so the title may hold HTML tags and is not
                        // encoded here.
                        strTitle = CLibraryUtils.ForceString(listTitleNode.First().InnerHtml).Trim();
                    }
                    else
                    {
                        strTitle = CLibraryUtils.ForceString(headerNode.InnerHtml).Trim();
                    }

                    // The grouping flag comes from the item's parent element: an attribute value
                    // of 1 sets IsGrouped to true, and any other value sets it to false. IsGrouped
                    // is one flag for the whole list, so the last item whose parent has the
                    // attribute decides it. For example, if item A's parent has 1 and item B's
                    // parent has 0, the result is false.
                    var parentNode = item.SelectSingleNode("./parent::*");
                    if (parentNode != null && parentNode.Attributes != null && parentNode.HasAttributes && parentNode.Attributes.Contains(CProjectHandler984.PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED))
                    {
                        if (CLibraryUtils.ForceInt(parentNode.Attributes[CProjectHandler984.PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED].Value, 0) == 1)
                        {
                            IsGrouped = true;
                        }
                        else
                        {
                            IsGrouped = false;
                        }
                    }
                }
                else
                {
                    // With no header, the item's own inner HTML becomes the title only when its
                    // parent marks navigation as disabled (value 1). Otherwise the title stays
                    // empty, and IsGrouped is left unchanged rather than set to false.
                    var parentNode = item.SelectSingleNode("./parent::*");
                    if (parentNode != null && parentNode.Attributes != null && parentNode.HasAttributes && parentNode.Attributes.Contains(CProjectHandler984.PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED))
                    {
                        if (CLibraryUtils.ForceInt(parentNode.Attributes[CProjectHandler984.PRIVATE_DATA_ATTRIBUTE_STATEMENT_NAVIGATION_IS_DISABLED].Value, 0) == 1)
                        {
                            strTitle = CLibraryUtils.ForceString(item.InnerHtml).Trim();
                            IsGrouped = true;
                        }
                    }
                }

                // Untitled nodes get a zero-based fallback name; the third node, for example,
                // becomes "STATEMENT 2". Only this fallback is HTML-encoded.
                if (strTitle == "") strTitle = CUtils.HtmlEncode(string.Format("STATEMENT {0}", index));
                listHtml.Add(CLibraryUtils.ForceString(strTitle));
                index++;
            }

            // The array always has exactly one entry per input node, so positions line up with the
            // input order.
            ListHTML = listHtml.ToArray();
        }
    }

    /// <summary>
    /// Defines the <see cref="CValueMessageExportOption984" />
    /// </summary>
    [Serializable]
    [DataContract]
    public class CValueMessageExportOption984
    {
        /// <summary>
        /// Gets or sets the ListReferenceTokenName
        /// </summary>
        [DataMember]
        public string[] ListReferenceTokenName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CValueMessageExportOption984"/> class.
        /// </summary>
        public CValueMessageExportOption984()
        {
            // Defaults to an empty array, so a default instance lists no token names.
            ListReferenceTokenName = new string[] { };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CValueMessageExportOption984"/> class.
        /// </summary>
        /// <param name="root">The root<see cref="HtmlNode"/></param>
        /// <param name="filterList">The filterList<see cref="CEExternalTokens"/></param>
        public CValueMessageExportOption984(HtmlNode root, CEExternalTokens filterList)
        {
            // Selects elements whose template-type attribute equals the placeholder token value
            // exactly and is case-sensitive. Each element's trimmed inner text is taken as a
            // reference name.
            List<string> listExternalTokenReferenceName = new List<string>();
            IEnumerable<HtmlNode> collection = root.Descendants().Where(o =>
                    o.Attributes != null &&
                    o.HasAttributes &&
                    o.Attributes.Contains(CProjectHandler984.PRIVATE_DATA_ATTRIBUTE_EDITOR_TEMPLATE_TYPE) &&
                    CLibraryUtils.ForceString(o.Attributes[CProjectHandler984.PRIVATE_DATA_ATTRIBUTE_EDITOR_TEMPLATE_TYPE].Value).Equals(CProjectHandler984.PRIVATE_EDITOR_TEMPLATE_TYPE_PLACEHOLDER_TOKEN, StringComparison.InvariantCulture)
                );

            foreach (HtmlNode item in collection)
            {
                string _refName = CLibraryUtils.ForceString(item.InnerText).Trim();

                // Removes duplicates with ordinal, case-sensitive Equals and keeps the order in
                // which names are first seen. For example, "Price", " Price " and "price" give
                // "Price" and "price".
                if (!listExternalTokenReferenceName.Any(o => o.Equals(_refName)))
                {
                    listExternalTokenReferenceName.Add(_refName);
                }
            }

            // A null filterList leaves every collected name in place. Otherwise only names that
            // exactly match some token's Name survive, so an empty filterList removes them all.
            if (filterList != null)
            {
                listExternalTokenReferenceName.RemoveAll(o => !filterList.Any(o2 => o2.Name.Equals(o, StringComparison.InvariantCulture)));
            }

            ListReferenceTokenName = listExternalTokenReferenceName.ToArray();
        }
    }

    /// <summary>
    /// Defines the <see cref="CUserPayerTypeList984" />
    /// </summary>
    [Serializable]
    [DataContract]
    public class CUserPayerTypeList984 : IEntityList
    {

        /// <summary>
        /// Gets or sets the List
        /// </summary>
        public object List { get; set; }

        /// <summary>
        /// Gets or sets the NumItems
        /// </summary>
        public int NumItems { get; set; }

        /// <summary>
        /// Gets or sets the ModificationKey
        /// </summary>
        public string ModificationKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsCache
        /// </summary>
        public bool IsCache { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CUserPayerTypeList984"/> class.
        /// </summary>
        /// <param name="mList">The mList<see cref="CEUserPayerType984s"/></param>
        public CUserPayerTypeList984(CEUserPayerType984s mList)
        {
            // List holds the passed collection itself, and NumItems is copied from it.
            List = mList;
            NumItems = mList.NumItems;

            // ModificationKey defaults to an empty string, and is replaced by the list's key
            // passed through ForceString.
            ModificationKey = "";
            IsCache = false;

            if (mList != null)
            {
                ModificationKey = CLibraryUtils.ForceString(mList.ModificationKey);
            }
        }
    }

    #endregion
}
