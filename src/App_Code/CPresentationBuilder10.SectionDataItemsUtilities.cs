/*
 * Gathers shared helpers of the presentation builder: serializable data-item classes for section
 * data, a writer for merged table header cells, static formatters for numbers, percentages and
 * currency, name lookups, and an HTML list to bullet converter. Each formatter produces
 * invariant-culture "N" text and passes it through FormatUserLocalizationStr, which rewrites it in
 * European style when the localization asks for it. The name lookups read dictionaries that
 * getCacheData returns under keys such as "MonthLookup". The finalizer closes the presentation
 * when the builder is collected.
 */
using Project10.Business.Entities;
using Project10.Service.Client;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using Aspose.Slides;
using Aspose.Slides.Export;
using Welravia.Library.Utils;


public partial class CPresentationBuilder10
{

    #region [SubClasses]

    #region [CSectionDataItemBase10 Class]

    /// <summary>
    /// Base class for managing section data.
    /// </summary>
    [Serializable]
    public class CSectionDataItemBase10
    {

        /// <summary>
        /// ID of item.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Text/Label of item.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Constructor:
        /// </summary>
        public CSectionDataItemBase10()
        {
            ID = "";
            Text = "";
        }
    }

    #endregion

    #region [CSectionDataItemBase10<T> Class]

    /// <summary>
    /// Generic, base class for managing section data.
    /// </summary>
    [Serializable]
    public class CSectionDataItemBase10<T>
    {
        /// <summary>
        /// ID of item.
        /// </summary>
        public T ID { get; set; }

        /// <summary>
        /// Text/Label of item.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Constructor:
        /// </summary>
        public CSectionDataItemBase10()
        {
            // ID is left at default(T).
            Text = "";
        }

        /// <summary>
        /// Constructor:
        /// </summary>
        /// <param name="mID">Identifier for this data item.</param>
        /// <param name="mText">Value for this data item.</param>
        public CSectionDataItemBase10(T mID, string mText)
        {
            ID = mID;
            Text = mText;
        }
    }

    #endregion

    #region [CSectionDataMarketCostTypeOption10 Class]

    /// <summary>
    /// Base SubClass for management of Other Market Costs.
    /// </summary>
    [Serializable]
    public class CSectionDataMarketCostTypeOption10 : CSectionDataItemBase10
    {


        public int Level { get; set; }

        public bool HasAnnualGrowth { get; set; }

        public enCEMarketCostType10 MarketCostType { get; set; }

        /// <summary>
        /// Constructor:
        /// </summary>
        /// <param name="mMarketCostType">Enum item for this data item.</param>
        /// <param name="mText">Value for this data item.</param>
        /// <param name="mLevel">Level of this data item.</param>
        /// <param name="mHasAnuualGrowth">Indicates whether this data item has annual growth.</param>
        public CSectionDataMarketCostTypeOption10(enCEMarketCostType10 mMarketCostType, string mText, int mLevel, bool mHasAnuualGrowth)
        {
            MarketCostType = mMarketCostType;
            Text = mText;
            Level = mLevel;
            HasAnnualGrowth = mHasAnuualGrowth;
        }
    }


    #endregion

    #endregion

    /// <summary>
    /// Merges mergeCellCount cells along one row by joining each adjacent pair in turn. Count 3 at
    /// column 2 merges 2-3, then 3-4, and a count of 1 or less merges nothing. The text is then
    /// written, the first paragraph centred, and every portion coloured. The cache must hold a
    /// Color under "TableHeaderTextColor", because the value is unboxed directly.
    /// </summary>
    protected void tableSetMergedCellText(ref Table tbl, int colIndex, int rowIndex, int mergeCellCount, string text, enCSlideTextFontSize10 fontSize)
    {
        //merge cells:
        for (int i = 0; i < mergeCellCount - 1; i++)
        {
            // Steps along columns, starting from colIndex.
            var mergeToRow = colIndex + i;
            tableMergeCell(ref tbl, mergeToRow, rowIndex, mergeToRow + 1, rowIndex);
        }

        //set text:
        var cell = tbl.GetCell(colIndex, rowIndex);
        setTextFrame(cell.TextFrame, text, fontSize);

        cell.TextFrame.Paragraphs[0].Alignment = TextAlignment.Center;
        var textColor = (Color)getCacheData("TableHeaderTextColor");

        //set font color:
        foreach (Paragraph para in cell.TextFrame.Paragraphs)
        {
            foreach (Portion portion in para.Portions)
            {
                portion.FontColor = textColor;
            }
        }
    }

    #region [Utility Methods]

    #region [1] Formatting methods ...

    /// <summary>
    /// Formats with zero decimal places, so 1234.6 gives "1,235".
    /// </summary>
    public static string FormatNumber(double? val, CEUserLocalization10 localization)
    {
        return FormatNumber(val, 0, localization);
    }

    /// <summary>
    /// A null value gives "". A negative decimalPlaces keeps the invariant default of two digits.
    /// For example, 1234.5 with 1 place gives "1,234.5", which the European style turns into
    /// "1234,5".
    /// </summary>
    public static string FormatNumber(double? val, int decimalPlaces, CEUserLocalization10 localization)
    {
        string strReturn = "";

        if (val.HasValue && val != null)
        {
            // The invariant NumberFormatInfo is read-only, so a clone is needed before
            // NumberDecimalDigits can be changed.
            var floatFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            if (decimalPlaces >= 0)
            {
                floatFormat.NumberDecimalDigits = decimalPlaces;
            }

            strReturn = FormatUserLocalizationStr(val.Value.ToString("N", floatFormat), localization);
        }

        return strReturn;
    }

    public static string FormatPercentage(double? val, CEUserLocalization10 localization)
    {
        return FormatPercentage(val, true, localization);
    }

    public static string FormatPercentage(double? val, bool includeSymbol, CEUserLocalization10 localization)
    {
        string strReturn = "";

        if (val.HasValue && val != null)
        {
            // Rounds to two places, and "N" also prints two. So 12.5 becomes "12.50%", or "12,50%"
            // in European style.
            strReturn = FormatUserLocalizationStr(Math.Round((double)val, 2).ToString("N", CultureInfo.InvariantCulture) + (includeSymbol ? "%" : ""), localization);
        }

        return strReturn;
    }

    /// <summary>
    /// Same rule as the double overload: 1234567.891 gives "1,234,567.89", or "1234567,89" in
    /// European style.
    /// </summary>
    public static string FormatCurrency(decimal? val, CEUserLocalization10 localization)
    {
        string strReturn = "";

        if (val.HasValue && val != null)
        {
            strReturn = FormatUserLocalizationStr(Math.Round((decimal)val, 2).ToString("N", CultureInfo.InvariantCulture), localization);
        }

        return strReturn;
    }

    public static string FormatCurrency(double? val, CEUserLocalization10 localization)
    {
        string strReturn = "";

        if (val.HasValue && val != null)
        {
            strReturn = FormatUserLocalizationStr(Math.Round(val.Value, 2).ToString("N", CultureInfo.InvariantCulture), localization);
        }

        return strReturn;
    }

    /// <summary>
    /// In European style all commas are dropped as thousands separators, and then the first period
    /// becomes the decimal comma, so "1,234.50" becomes "1234,50". Any other type, or a null
    /// localization, returns the text unchanged.
    /// </summary>
    public static string FormatUserLocalizationStr(string str, CEUserLocalization10 localization)
    {
        int idxBreak = 0;
        str = CLibraryUtils.ForceString(str);

        if (localization != null)
        {
            switch (localization.LocalizationTypeID)
            {
                case (int)enCEUserLocalizationType10.European:
                    // remove comma:
                    str = str.Replace(",", "");

                    // replace decimal period with comma:
                    idxBreak = str.IndexOf(".");
                    if (idxBreak >= 0)
                    {
                        // A trailing period keeps its place as a comma, so "12." becomes "12,".
                        str = string.Format("{0},{1}", str.Substring(0, idxBreak), idxBreak + 1 < str.Length ? str.Substring(idxBreak + 1) : "");
                    }
                    break;
            }
        }

        return str;
    }

    #endregion

    #region [2] Get name(s) methods ...

    /// <summary>
    /// Looks the month up in the cached "MonthLookup" dictionary. A null month gives "", and a
    /// month missing from the dictionary raises KeyNotFoundException.
    /// </summary>
    private string getMonthName(short? month)
    {
        string strReturn = "";
        Dictionary<short, string> monthLookup = getCacheData("MonthLookup") as Dictionary<short, string>;

        if (month != null)
        {
            strReturn = monthLookup[(short)month];
        }

        return strReturn;
    }

    /// <summary>
    /// The int overload narrows to short before the same lookup.
    /// </summary>
    private string getMonthName(int? month)
    {
        string strReturn = "";
        Dictionary<short, string> monthLookup = getCacheData("MonthLookup") as Dictionary<short, string>;

        if (month != null)
        {
            strReturn = monthLookup[(short)month];
        }

        return strReturn;
    }

    /// <summary>
    /// Reads "MilestoneLookup" from the cache. A null ID gives "", and an unknown ID raises
    /// KeyNotFoundException.
    /// </summary>
    private string getMilestoneTypeName(int? milestoneTypeID)
    {
        string strReturn = "";
        Dictionary<int, string> milestoneLookup = getCacheData("MilestoneLookup") as Dictionary<int, string>;

        if (milestoneTypeID != null)
        {
            strReturn = milestoneLookup[(int)milestoneTypeID];
        }

        return strReturn;
    }

    /// <summary>
    /// Same pattern as the other lookups, using "ProbabilityLookup".
    /// </summary>
    private string getProbabilityName(int? probablityTypeID)
    {
        string strReturn = "";
        Dictionary<int, string> probablityLookup = getCacheData("ProbabilityLookup") as Dictionary<int, string>;

        if (probablityTypeID != null)
        {
            strReturn = probablityLookup[(int)probablityTypeID];
        }

        return strReturn;
    }

    /// <summary>
    /// Same pattern as the other lookups, using "PlanTreatmentTypeLookup".
    /// </summary>
    private string getPlanTreatmentTypeName(int? planTreatmentTypeID)
    {
        string strReturn = "";
        Dictionary<int, string> planTreatmentTypeLookup = getCacheData("PlanTreatmentTypeLookup") as Dictionary<int, string>;

        if (planTreatmentTypeID != null)
        {
            strReturn = planTreatmentTypeLookup[(int)planTreatmentTypeID];
        }

        return strReturn;
    }

    /// <summary>
    /// Joins the month name and the year with a space. A null year leaves a trailing space, as in
    /// "March ", and a null month and year give " ".
    /// </summary>
    private string getMilestoneExpectedDate(int? month, int? year)
    {
        string strReturn = "";

        strReturn = String.Format("{0} {1}",
            getMonthName(month),
            year != null && year != null ? year.ToString() : "");

        return strReturn;
    }

    /// <summary>
    /// Maps three ambition types to short labels. Any other value, or null, gives "".
    /// </summary>
    private string getAmbitionTypeShortText(int? ambitionTypeID)
    {
        string strReturn = "";

        if (ambitionTypeID != null && ambitionTypeID != null)
        {
            switch ((int)ambitionTypeID)
            {
                case (int)enCEPlanningAmbitionType10.Co_Access:
                    strReturn = "Co-access";
                    break;

                case (int)enCEPlanningAmbitionType10.Replace:
                    strReturn = "Replace";
                    break;

                case (int)enCEPlanningAmbitionType10.Other:
                    strReturn = "Other";
                    break;
            }
        }

        return strReturn;
    }

    /// <summary>
    /// Maps each of four archetypes to a fixed label. Any other value gives "".
    /// </summary>
    private string getPayerArchetypeText(enCEPayerArchetype10 payerArchetype)
    {
        string strReturn = "";

        switch (payerArchetype)
        {
            case enCEPayerArchetype10.A:
                strReturn += "A. Negotiated Anchor";
                break;
            case enCEPayerArchetype10.B:
                strReturn += "B. Price Optimization";
                break;
            case enCEPayerArchetype10.C:
                strReturn += "D. Formal Glargine Reference Price";
                break;
            case enCEPayerArchetype10.D:
                strReturn += "C. Regulation Sets Different Paths";
                break;
        }

        return strReturn;
    }

    /// <summary>
    /// payerArchetypeID must have a value, because .Value is read directly. Unmatched values give
    /// "".
    /// </summary>
    private string getPayerAmbitionTypeText(int? payerArchetypeID)
    {
        string strReturn = "";

        switch (payerArchetypeID.Value)
        {
            case (int)enCEPayerAmbition10.ToAnchor:
                strReturn = String.Format("{0} to replace Lantus®", CLibraryUtils.ForceString(CompanyProductName));
                break;
            case (int)enCEPayerAmbition10.ByClass:
                strReturn = "Co-position based on therapeutic segmentation";
                break;
            case (int)enCEPayerAmbition10.ByTier:
                strReturn = "Co-position based on economic segmentation";
                break;
        }

        return strReturn;
    }

    #endregion

    #region [3] Other ...

    /// <summary>
    /// Converts an HTML list into plain bullet strings. The ul and span tags are removed, each li
    /// body is captured, and the result is trimmed and HTML-decoded. For example,
    /// "&lt;ul&gt;&lt;li&gt;A &amp;amp; B&lt;/li&gt;&lt;li&gt; C &lt;/li&gt;&lt;/ul&gt;" gives "A
    /// &amp; B" and "C". Other inline tags stay in the text.
    /// </summary>
    private List<string> convertHtmlToBulletList(string html)
    {
        List<string> bullets = new List<string>();

        html = CLibraryUtils.ForceString(html);
        // Line breaks become spaces so that the lazy tag patterns, whose "." does not match a
        // newline, can span them.
        html = html.Replace(Environment.NewLine, " ");
        html = html.Replace("\r", " ");

        //clean/remove all <ul> / <span> tags:
        string[] tags = new string[] { Regex.Escape("<ul") + ".*?" + Regex.Escape(">"), Regex.Escape("</ul>"), Regex.Escape("<span") + ".*?" + Regex.Escape(">"), Regex.Escape("</span>") };
        foreach (string tag in tags)
        {
            html = Regex.Replace(html, tag, "");
        }

        //match all individual entries:
        Regex regex = new Regex(Regex.Escape("<li") + ".*?" + Regex.Escape(">") + "(.+?)" + Regex.Escape("</li>"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        MatchCollection mc = regex.Matches(html);

        //populate bullets:
        foreach (Match m in mc)
        {
            // Two groups means the whole match plus the captured li body.
            if (m.Groups != null && m.Groups.Count == 2)
            {
                bullets.Add(CLibraryUtils.HtmlDecode(m.Groups[1].Value.Trim()));
            }
        }

        return bullets;
    }

    /// <summary>
    /// Closes the presentation when the garbage collector finalizes the builder.
    /// </summary>
    ~CPresentationBuilder10()
    {
        ClosePresentation();
    }
    #endregion

    #endregion
}
