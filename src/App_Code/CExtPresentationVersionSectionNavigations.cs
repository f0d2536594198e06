/*
 * Builds the navigation list for one presentation version: one entry per section, in section
 * order, each holding a flat array of details. Each visible subsection contributes a heading
 * detail, followed by one detail for every navigation metadata div found in its HTML content.
 * Populate reads sections and subsections through the service clients, groups the visible
 * subsections by section ID, and then parses each subsection's content with HtmlAgilityPack, using
 * the private attribute helper to read values. Results can be read from and written to a shared
 * cache keyed by type name and version ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Base.Business.Entities;
using Base.Service.Client;
using Welravia.Library.Utils;
using HtmlAgilityPack;
using Welravia.Web.Utils;

[Serializable]
public class CExtPresentationVersionSectionNavigations : List<CExtPresentationVersionSectionNavigation>
{
    /// <summary>
    /// Attribute names read from each metadata div; the title attribute is looked for on a nested
    /// div, not on the metadata div itself.
    /// </summary>
    public const string ATTRIBUTE_SUBSECTION_NAVIGATION_LEVEL = "data-attr-subsection-nav-level-no";
    public const string ATTRIBUTE_SUBSECTION_NAVIGATION_TITLE = "data-attr-subsection-nav-title";
    public const string ATTRIBUTE_SUBSECTION_NAVIGATION_PARAM = "data-attr-subsection-nav-link-param";
    public const string ATTRIBUTE_SUBSECTION_NAVIGATION_LINK_TYPE = "data-attr-subsection-nav-link-type";

    #region Constructors

    /// <summary>
    /// Passing 0 makes Populate only clear the list, so this gives an empty collection without
    /// touching the service or the cache.
    /// </summary>
    public CExtPresentationVersionSectionNavigations()
    {
        this.Populate(0, false);
    }

    public CExtPresentationVersionSectionNavigations(int presentationVersionID)
    {
        this.Populate(presentationVersionID, true);
    }

    public CExtPresentationVersionSectionNavigations(int presentationVersionID, bool isCachedResult)
    {
        this.Populate(presentationVersionID, isCachedResult);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Rebuilds the list in place, so a second call replaces the contents rather than appending to
    /// them. When isCachedResult is true, a cache hit is copied in; on a miss the list is built and
    /// then this instance is stored under the key.
    /// </summary>
    public void Populate(int presentationVersionID, bool isCachedResult)
    {
        this.Clear();

        if (!presentationVersionID.Equals(0))
        {
            CExtPresentationVersionSectionNavigations listSectionNavigations = null;
            // For version 42 the key is
            // CExtPresentationVersionSectionNavigations_PresentationVersionID_42, because the type
            // sits in the global namespace. The cache read and the cache write both use this key.
            string cacheKey = string.Format("{0}_PresentationVersionID_{1}", this.GetType().FullName, presentationVersionID);

            if (isCachedResult)
            {
                listSectionNavigations = CCacheManager.GetCacheItem(cacheKey) as CExtPresentationVersionSectionNavigations;
            }

            if (listSectionNavigations == null)
            {
                CEExternalSections sections = CSCExternalSection.Instance().GetByForeignKey(presentationVersionID);


                // A null result becomes an empty collection, so the loops below just produce
                // sections without subsections.
                CEExternalSectionSubsections subsections = CSCExternalSectionSubsection.Instance().GetByForeignKey(0, 0, 0, presentationVersionID);
                if (subsections == null)
                {
                    subsections = new CEExternalSectionSubsections();
                }

                CEExternalSectionSubsections sortedSubsects = new CEExternalSectionSubsections();
                // Orders by OrderNo, with the display name breaking ties: (2,B), (1,C), (1,A)
                // become (1,A), (1,C), (2,B). The later per-section OrderBy is stable, so this
                // name order survives.
                sortedSubsects.AddRange(subsections.OrderBy(o => o.OrderNo).ThenBy(o2 => o2.SubsectionDisplayName));

                // Every section that has a subsection gets a key, but only visible subsections are
                // added, so a section whose subsections are all hidden maps to an empty
                // collection.
                Dictionary<int, CEExternalSectionSubsections> visibleSubsectsBySectionID = new Dictionary<int, CEExternalSectionSubsections>();
                foreach (CEExternalSectionSubsection subsect in sortedSubsects)
                {
                    int sectionID = subsect.SectionID;

                    CEExternalSectionSubsections subsectCollection = null;

                    if (visibleSubsectsBySectionID.ContainsKey(sectionID))
                    {
                        subsectCollection = visibleSubsectsBySectionID[sectionID];
                    }
                    else
                    {
                        subsectCollection = new CEExternalSectionSubsections();
                        visibleSubsectsBySectionID.Add(sectionID, subsectCollection);
                    }

                    if (subsect.IsVisible)
                    {
                        subsectCollection.Add(subsect);
                    }
                }

                foreach (CEExternalSection section in sections.OrderBy(o => o.OrderNo))
                {
                    CExtPresentationVersionSectionNavigation entry = new CExtPresentationVersionSectionNavigation() { Section = section };

                    CExtPresentationSectionNavigationDetails details = new CExtPresentationSectionNavigationDetails();
                    CEExternalSectionSubsections subsectionDetails = new CEExternalSectionSubsections();

                    // Sections with no subsections keep the empty collection created just above.
                    if (visibleSubsectsBySectionID.ContainsKey(section.SectionID))
                    {
                        subsectionDetails = visibleSubsectsBySectionID[section.SectionID];
                    }
                    
                    // Counts visible subsections only; Details can hold more items because each
                    // metadata div adds its own entry.
                    entry.NumSubsections = subsectionDetails.Count;
                    
                    foreach (CEExternalSectionSubsection subsection in subsectionDetails.OrderBy(o => o.OrderNo))
                    {
                        int subsectionID = subsection.SubsectionID;

                        // This heading entry keeps level 0 and an empty action type. It is added
                        // before parsing, so it stays in the list even if parsing throws.
                        details.Add(new CExtPresentationSectionNavigationDetail(subsection.SubsectionDisplayName) { SubsectionID = subsectionID });

                        try
                        {
                            string htmlContent = CLibraryUtils.ForceString(subsection.SubsectionContent);

                            if (htmlContent != "")
                            {
                                HtmlAgilityPack.HtmlDocument htmlDoc = new HtmlAgilityPack.HtmlDocument();

                                htmlDoc.OptionCheckSyntax = false;
                                htmlDoc.LoadHtml("<body>" + htmlContent + "</body>");

                                // Matches every div at any depth whose editor template type
                                // attribute equals the navigation metadata value, comparing both
                                // name and value case-insensitively.
                                IEnumerable<HtmlNode> navigationNodes = htmlDoc.DocumentNode.Descendants("div").Where(x => x.HasAttributes && x.Attributes.Any(o => o.Name.Equals("data-attr-editor-template-type", StringComparison.InvariantCultureIgnoreCase) && CLibraryUtils.ForceString(o.Value).Equals("editor_project_subsection_navigation_metadata", StringComparison.InvariantCultureIgnoreCase)));
                                if (navigationNodes.Any())
                                {
                                    foreach (HtmlNode node in navigationNodes)
                                    {
                                        CExtPresentationSectionNavigationDetail detail = new CExtPresentationSectionNavigationDetail() { SubsectionID = subsectionID };

                                        // The current Level and ActionType are passed as fallbacks
                                        // for a missing attribute. Parameters is taken as is, so
                                        // it stays null when its attribute is absent.
                                        detail.Level = CLibraryUtils.ForceInt(this.getNodeAttributeValue(node, ATTRIBUTE_SUBSECTION_NAVIGATION_LEVEL), detail.Level);
                                        detail.ActionType = CLibraryUtils.ForceString(this.getNodeAttributeValue(node, ATTRIBUTE_SUBSECTION_NAVIGATION_LINK_TYPE), detail.ActionType);

                                        detail.Parameters = (this.getNodeAttributeValue(node, ATTRIBUTE_SUBSECTION_NAVIGATION_PARAM));

                                        IEnumerable<HtmlNode> titleNodes = node.Descendants("div").Where(x => x.HasAttributes && x.Attributes.Any(o => o.Name.Equals(ATTRIBUTE_SUBSECTION_NAVIGATION_TITLE, StringComparison.InvariantCultureIgnoreCase)));

                                        if (titleNodes.Any())
                                        {
                                            // Only the first nested title div is used, and its
                                            // inner text is HTML-decoded, so &amp; becomes &.
                                            detail.Title = CLibraryUtils.HtmlDecode(CLibraryUtils.ForceString(titleNodes.First().InnerText, detail.Title));
                                        }

                                        details.Add(detail);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A parsing failure is logged and the loop moves on to the next
                            // subsection, keeping any details added before the throw.
                            CUtils.Log(ex, false);
                        }
                    }

                    entry.Details = details.ToArray();

                    this.Add(entry);
                }
            }
            else 
            {
                this.AddRange(listSectionNavigations);
            }

            

            // Only a freshly built list is stored; a cache hit is not written back.
            if (isCachedResult && listSectionNavigations == null)
            {
                // Caches this instance itself, with 33 passed as the absolute expiry argument.
                CCacheManager.SetAbsoluteCacheItem(cacheKey, this, 33);
            }
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the node lacks the attribute.
    /// </summary>
    private string getNodeAttributeValue(HtmlNode node, string attributeName)
    {
        string attrValue = null;

        if(node.HasAttributes && node.Attributes.Contains(attributeName))
        {
            attrValue = node.Attributes[attributeName].Value;
        }

        return attrValue;
    }

    #endregion
}

/// <summary>
/// One navigation item, either a subsection heading or a link described by metadata; every
/// constructor leaves SubsectionID and Parameters null and ActionType empty.
/// </summary>
[Serializable]
public class CExtPresentationSectionNavigationDetail
{
    public int? SubsectionID { get; set; }
    public string Title { get; set; }
    public int Level { get; set; }
    public string ActionType { get; set; }
    public string Parameters { get; set; }

    public CExtPresentationSectionNavigationDetail()
    {
        this.SubsectionID = null;
        this.Title = "";
        this.Level = 0;
        this.ActionType = "";
        this.Parameters = null;
    }
    public CExtPresentationSectionNavigationDetail(string mDisplayText)
    {
        this.SubsectionID = null;
        this.Title = mDisplayText;
        this.Level = 0;
        this.ActionType = "";
        this.Parameters = null;
    }
    public CExtPresentationSectionNavigationDetail(string mDisplayText, int mLevel)
    {
        this.SubsectionID = null;
        this.Title = mDisplayText;
        this.Level = mLevel;
        this.ActionType = "";
        this.Parameters = null;
    }
}

/// <summary>
/// Collected per section and turned into an array for the entry's Details.
/// </summary>
[Serializable]
public class CExtPresentationSectionNavigationDetails : List<CExtPresentationSectionNavigationDetail>
{
    #region Constructors

    public CExtPresentationSectionNavigationDetails()
    {
        
    }

    #endregion
}
