using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Welravia.Library.Utils;
using Project10.Business.Entities;
using Project10.Service.Client;


/// <summary>
/// Class for configuration of Access Plan Slides.
/// </summary>
[Serializable]
public class CAccessPlanSlideDetail10
{
    /// <summary>
    /// Empty index for a composite slide.
    /// </summary>
    public int SlideIndex { get; set; }

    /// <summary>
    /// Associated Section (0 if aggregate.)
    /// </summary>
    public enCESection10 SectionID { get; set; }

    /// <summary>
    /// Slide Template Type.
    /// </summary>
    public enCSlideTemplateType10 TemplateType { get; set; }

    /// <summary>
    /// Data associated with each section.
    /// </summary>
    public object Data { get; set; }

    /// <summary>
    /// Default Constructor.
    /// </summary>
    public CAccessPlanSlideDetail10()
    {
        // -1 cannot be a zero-based position, so it marks a slide with no index assigned.
        SlideIndex = -1;
        SectionID = 0;
        TemplateType = enCSlideTemplateType10.None;
        Data = null;
    }
}
/// <summary>
/// Class store and access section comments.
/// </summary>
[Serializable]
public class CExportAccessPlanSectionCommentsLookup
{
    /// <summary>
    /// Lookup for comments.
    /// </summary>
    private Dictionary<bool, Dictionary<int, CEAccessPlanSectionComment10s>> m_lookup;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="accessPlanID">ID of Access Plan.</param>
    public CExportAccessPlanSectionCommentsLookup(int accessPlanID)
    {
        CEAccessPlanSectionComment10s list = null;
        m_lookup = new Dictionary<bool, Dictionary<int, CEAccessPlanSectionComment10s>>();

        //load comments:
        if (accessPlanID != 0)
        {
            // The column mask includes IsReview and SectionID, which the grouping below reads from
            // each comment.
            list = CSCAccessPlanSectionComment10.Instance().GetByForeignKey(accessPlanID, 0, 0, -1, 1, enColAccessPlanSectionComment10.Empty | enColAccessPlanSectionComment10.BTIsApproved | enColAccessPlanSectionComment10.BTIsReview | enColAccessPlanSectionComment10.BTSectionID, false, 0, 0);
        }
        // A null result is replaced by an empty list so the loop below runs zero times instead of
        // failing.
        if (list == null)
        {
            list = new CEAccessPlanSectionComment10s();
        }

        //populate dictionaries:
        foreach (var comment in list)
        {
            var isReview = comment.IsReview;
            var sectionID = comment.SectionID;
            Dictionary<int, CEAccessPlanSectionComment10s> subDictionary = null;

            // Inner dictionaries and lists are created on first use, so only flags and sections
            // that actually have comments get keys.
            if (!m_lookup.ContainsKey(isReview))
            {
                m_lookup.Add(isReview, new Dictionary<int, CEAccessPlanSectionComment10s>());
            }

            subDictionary = m_lookup[isReview];
            if (!subDictionary.ContainsKey(sectionID))
            {
                subDictionary.Add(sectionID, new CEAccessPlanSectionComment10s());
            }
            subDictionary[sectionID].Add(comment);
        }
    }
    /// <summary>
    /// Returns list of comments by section.
    /// </summary>
    /// <param name="isReviewComments">Check if review comment or not.</param>
    /// <param name="sectionID">Section of comments to retrieve.</param>
    public CEAccessPlanSectionComment10s GetSectionComments(bool isReviewComments, int sectionID)
    {
        CEAccessPlanSectionComment10s returnList = null;

        // Both levels must hold the key, because a review flag can exist without that section. A
        // missing pair gets a new empty list, so the result is never null.
        if (m_lookup.ContainsKey(isReviewComments) && m_lookup[isReviewComments].ContainsKey(sectionID))
        {
            // This hands back the stored list itself, so adding to it changes what later calls for
            // the same pair return.
            returnList = m_lookup[isReviewComments][sectionID];
        }

        // This gives a fresh empty list on each miss; adding to it does not store anything in the
        // lookup.
        if (returnList == null)
        {
            returnList = new CEAccessPlanSectionComment10s();
        }

        return returnList;
    }
}
/// <summary>
/// Holds the title and subtitle of a presentation. Both default to empty strings, never null.
/// </summary>
[Serializable]
public class CPresentationDetail10
{
    /// <summary>
    /// Title of presentation.
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// Subtitle of presentation.
    /// </summary>
    public string Subtitle { get; set; }
    /// <summary>
    /// Constructor.
    /// </summary>
    public CPresentationDetail10()
    {
        Title = "";
        Subtitle = "";
    }
}

/// <summary>
/// Position of a shape on a slide. It defaults to the origin (0, 0).
/// </summary>
[Serializable]
public class CShapePosition10
{
    /// <summary>
    /// X Position of box in slide.
    /// </summary>
    public int X { get; set; }
    /// <summary>
    /// Y Position of box in slide.
    /// </summary>
    public int Y { get; set; }
    /// <summary>
    /// Constructor.
    /// </summary>
    public CShapePosition10()
    {
        X = 0;
        Y = 0;
    }
}

/// <summary>
/// Size of a shape on a slide. It defaults to 100 by 100.
/// </summary>
[Serializable]
public class CShapeDimension10
{
    /// <summary>
    /// Width of box in slide.
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// Height of box in slide.
    /// </summary>
    public int Height { get; set; }
    /// <summary>
    /// Constructor.
    /// </summary>
    public CShapeDimension10()
    {
        // A new dimension is never zero-sized until a caller changes it.
        Width = 100;
        Height = 100;
    }
}

#region [Templates]

#region [CShapeTemplateBase10 Class]
/// <summary>
/// Base class for managing internal templates.
/// </summary>
[Serializable]
public class CShapeTemplateBase10
{
    /// <summary>
    /// ID of template.
    /// </summary>
    public string ID { get; set; }
    /// <summary>
    /// Position of the Shape in Table.
    /// </summary>
    public CShapePosition10 Position { get; set; }
    /// <summary>
    /// Dimension of the Shape in Table.
    /// </summary>
    public CShapeDimension10 Dimension { get; set; }
    /// <summary>
    /// Font Size.
    /// </summary>
    public enCSlideTextFontSize10 FontSize { get; set; }

    /// <summary>
    /// Width Percentage (0 - 1).
    /// </summary>
    public float SlidePctWidth { get; set; }
    /// <summary>
    /// Height Percentage (0 - 1).
    /// </summary>
    public float SlidePctHeight { get; set; }
    /// <summary>
    /// Stype that will be applied.
    /// </summary>
    public string StyleName { get; set; }
    /// <summary>
    /// Indicates whether position should be offset by slide dimensions.
    /// </summary>
    public bool ApplySlideOffset { get; set; }

    /// <summary>
    /// If template ID matchs this shape ID; adjust geometry to align with that shape on original
    /// </summary>
    public string AnchorShapeID { get; set; }

    /// <summary>
    /// Constructor:
    /// </summary>
    public CShapeTemplateBase10()
    {
        init();
    }
    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="mID"></param>
    public CShapeTemplateBase10(string mID)
    {
        init();
        ID = mID;
    }

    private void init()
    {
        ID = "";
        Position = new CShapePosition10();
        Dimension = new CShapeDimension10();

        // -1 lies outside the 0-1 range, so it can be told apart from any ratio actually set.
        SlidePctWidth = -1;
        SlidePctHeight = -1;

        FontSize = enCSlideTextFontSize10.Inherit;
        StyleName = "";
        ApplySlideOffset = false;

        AnchorShapeID = "";
    }

    /// <summary>
    /// Sets position of this template.
    /// </summary>
    /// <param name="newPosition"></param>
    public void SetPosition(CShapePosition10 newPosition)
    {
        SetPosition(newPosition, 0, 0);
    }

    /// <summary>
    /// Sets position of this template.
    /// </summary>
    /// <param name="newPosition"></param>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    public void SetPosition(CShapePosition10 newPosition, int offsetX, int offsetY)
    {
        // A null position is ignored and the current Position stays as it is.
        if (newPosition != null)
        {
            if (Position == null) Position = new CShapePosition10();

            // Coordinates are copied with the offset added, so later changes to newPosition do not
            // move this shape. For example, (10, 20) with offsets (5, 0) gives (15, 20).
            Position.X = newPosition.X + offsetX;
            Position.Y = newPosition.Y + offsetY;
        }
    }

    public void SetBoxRatio(float pctWidth, float pctHeight)
    {
        SlidePctWidth = pctWidth;
        SlidePctHeight = pctHeight;
    }
    public void SetBoxRatio(CShapeTemplateBase10 template)
    {
        // A null template leaves both ratios unchanged.
        if (template != null)
        {
            SlidePctWidth = template.SlidePctWidth;
            SlidePctHeight = template.SlidePctHeight;
        }
    }
}
#endregion

#region [CShapeRenderConfigBase10]
/// <summary>
/// Base settings for rendering a shape.
/// </summary>
[Serializable]
public class CShapeRenderConfigBase10
{
    /// <summary>
    /// signifies that an intermediate step is simply providing required data, but should not be directly displayed.
    /// </summary>
    public bool IsIntermediateStep { get; set; }

    /// <summary>
    /// Count of callback items to process. This is used for service eligibility checking - which is slow.
    /// </summary>
    public int CallbackCount { get; set; }

    /// <summary>
    /// Constructor:
    /// </summary>
    public CShapeRenderConfigBase10()
    {
        // A config starts as data-only and is displayed only after this flag is cleared.
        IsIntermediateStep = true;
        CallbackCount = 0;
    }
}
#endregion

/// <summary>
/// Shape Template for a text box.
/// </summary>
[Serializable]
public class CTextTemplate10 : CShapeTemplateBase10
{
    /// <summary>
    /// Type of Shape for Tagging.
    /// </summary>
    public enCTextTemplateType10 TextType { get; set; }
    /// <summary>
    /// Replaced Text.
    /// </summary>
    public string Text { get; set; }
    /// <summary>
    /// Bold: yes or no.
    /// </summary>
    public bool IsBold { get; set; }
    /// <summary>
    /// Tag alternate text.
    /// </summary>
    public string TagAlternateText { get; set; }

    /// <summary>
    /// Constructor:
    /// </summary>
    public CTextTemplate10()
    {
        init();
    }
    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="mID"></param>
    /// <param name="mText"></param>
    public CTextTemplate10(string mID, string mText)
        : base(mID)
    {
        // The base constructor has already set ID and geometry. This init only resets the text
        // fields, so ID keeps mID.
        init();

        Text = CLibraryUtils.ForceString(mText);
    }
    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="mText"></param>
    public CTextTemplate10(string mText)
    {
        init();

        Text = CLibraryUtils.ForceString(mText);
    }

    private void init()
    {
        Text = "";
        TextType = enCTextTemplateType10.Content;
        IsBold = false;
        TagAlternateText = "";
    }
}

/// <summary>
/// Shape Template for an image.
/// </summary>
[Serializable]
public class CImageTemplate10 : CShapeTemplateBase10
{
    /// <summary>
    /// FilePath of Image.
    /// </summary>
    public string FilePath { get; set; }

    public bool ApplyFrameStyle { get; set; }

    public bool ToggleFrameStyleLight { get; set; }

    /// <summary>
    /// Constructor:
    /// </summary>
    public CImageTemplate10()
    {
        init();
    }
    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="mID"></param>
    /// <param name="mFilepath"></param>
    public CImageTemplate10(string mID, string mFilepath)
        : base(mID)
    {
        init();

        FilePath = mFilepath;

        ApplyFrameStyle = false;
        ToggleFrameStyleLight = false;
    }

    private void init()
    {
        FilePath = "";
    }
}

/// <summary>
/// Shape Template for a list of bullets.
/// </summary>
[Serializable]
public class CBulletListTemplate10 : CShapeTemplateBase10
{
    /// <summary>
    /// Column Header text.
    /// </summary>
    public string HeaderText { get; set; }
    /// <summary>
    /// List of lines to display.
    /// </summary>
    public List<string> Lines { get; set; }
    /// <summary>
    /// Fonts will use symbol if tru; else wingdings:
    /// </summary>
    public bool IsSymbol { get; set; }

    /// <summary>
    /// Constructor:
    /// </summary>
    public CBulletListTemplate10()
    {
        init();
    }
    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="mID"></param>
    /// <param name="mHeaderText"></param>
    public CBulletListTemplate10(string mID, string mHeaderText)
        : base(mID)
    {
        init();

        HeaderText = CLibraryUtils.ForceString(mHeaderText);
    }
    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="mHeaderText"></param>
    public CBulletListTemplate10(string mHeaderText)
    {
        init();

        HeaderText = CLibraryUtils.ForceString(mHeaderText);
    }

    private void init()
    {
        HeaderText = "";
        Lines = new List<string>();
        // This runs after the base constructor, so it replaces the base default of Inherit with
        // Normal.
        FontSize = enCSlideTextFontSize10.Normal;

        IsSymbol = true;
    }

    public void AddBullet(string text)
    {
        // Lines has a public setter and may have been set to null, so the list is recreated before
        // adding.
        if (Lines == null)
        {
            Lines = new List<string>();
        }

        Lines.Add(CLibraryUtils.ForceString(text));
    }
}

/// <summary>
/// Shape Template for a table.
/// </summary>
[Serializable]
public class CTableTemplate10 : CShapeTemplateBase10
{
    /// <summary>
    /// List of Rows containing each column for the table.
    /// </summary>
    public List<CTableTemplateRow10> Rows { get; set; }

    /// <summary>
    /// Height of rows.
    /// </summary>
    public int RowHeight { get; set; }

    /// <summary>
    /// Callback value to mark.
    /// </summary>
    public bool IsCallback { get; set; }

    /// <summary>
    /// Constructor:
    /// </summary>
    public CTableTemplate10()
    {
        init();
    }
    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="mID"></param>
    public CTableTemplate10(string mID)
        : base(mID)
    {
        init();
    }

    private void init()
    {
        Rows = new List<CTableTemplateRow10>();
        // This runs after the base constructor, so tables start at Normal rather than the base
        // default of Inherit.
        FontSize = enCSlideTextFontSize10.Normal;

        // -1 marks a row height that has not been set.
        RowHeight = -1;
        IsCallback = false;
    }

    public void AddRow(CTableTemplateRow10 row)
    {
        // Rows has a public setter and may have been set to null, so the list is recreated before
        // adding.
        if (Rows == null)
        {
            Rows = new List<CTableTemplateRow10>();
        }

        Rows.Add(row);
    }

    public CTableTemplateRow10 AddEmptyRow()
    {
        return AddEmptyRow(enCTableRowType.None);
    }

    /// <summary>
    /// The row is appended before it is returned, so the caller fills it in place and does not add
    /// it again.
    /// </summary>
    public CTableTemplateRow10 AddEmptyRow(enCTableRowType rowType)
    {
        var row = new CTableTemplateRow10(rowType);
        if (Rows == null)
        {
            Rows = new List<CTableTemplateRow10>();
        }

        Rows.Add(row);

        return row;
    }
}

/// <summary>
/// Row of a table template.
/// </summary>
[Serializable]
public class CTableTemplateRow10 : CTableTemplateRow
{
    public CTableTemplateRow10()
        : base()
    {
    }

    public CTableTemplateRow10(enCTableRowType rowType)
        : base(rowType)
    {
    }
}

#endregion
