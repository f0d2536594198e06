using System;
using System.Web;

using Aspose.Words.Tables;
using SD = System.Drawing;


/// <summary>
/// Holds one row style each for the header, even rows, odd rows and footer, so table data rows can
/// alternate styles.
/// </summary>
[Serializable]
public class CWordTemplateSetting : CExportTemplateSettingBase
{

    #region Properties
    /// <summary>
    /// Row settings applied to table headers
    /// </summary>
    public CWordTableRowSetting HeaderRow
    {
        get;
        set;
    }
    /// <summary>
    /// Row settings applied to even data entries in the table
    /// </summary>
    public CWordTableRowSetting ContentRowEven
    {
        get;
        set;
    }
    /// <summary>
    /// Row settings applied to odd data entries in the table
    /// </summary>
    public CWordTableRowSetting ContentRowOdd
    {
        get;
        set;
    }
    /// <summary>
    /// Row settings applied to table footers
    /// </summary>
    public CWordTableRowSetting FooterRow
    {
        get;
        set;
    }
    #endregion Properties

    #region Constructors
    public CWordTemplateSetting() : base()
    {
        init();
    }
    public CWordTemplateSetting(string RefID) : base(RefID)
    {
        init();
    }
    #endregion Constructors

    /// <summary>
    /// Both constructors call this, so each row setting starts as its own non-null instance. If
    /// they shared one instance, changing even rows would also change odd rows.
    /// </summary>
    private void init()
    {
        HeaderRow = new CWordTableRowSetting();
        ContentRowEven = new CWordTableRowSetting();
        ContentRowOdd = new CWordTableRowSetting();
        FooterRow = new CWordTableRowSetting();
    }
}

/// <summary>
/// Word Row settings
/// </summary>
[Serializable]
public class CWordTableRowSetting : CExportFormatBase
{
    #region Properties

    /// <summary>
    /// Background color applied to the cell
    /// </summary>
    public SD.Color? BackgroundColor
    {
        get;
        set;
    }
    /// <summary>
    /// Text foreground color applied to the cell
    /// </summary>
    public SD.Color? ForegroundColor
    {
        get;
        set;
    }
    /// <summary>
    /// Controls cell content alignment: TOP, MIDDLE, BOTTOM
    /// </summary>
    public CellVerticalAlignment VerticalAlignment
    {
        get;
        set;
    }
    /// <summary>
    /// Controls text alignment: LEFT, RIGHT, CENTER, JUSTIFICATION, DISTRIBUTED
    /// </summary>
    public Aspose.Words.ParagraphAlignment TextAlignment
    {
        get;
        set;
    }
    #endregion Properties

    /// <summary>
    /// The nullable colours stay null until set. Cells start top-aligned with left-aligned text.
    /// </summary>
    public CWordTableRowSetting()
    {
        BackgroundColor = null;
        BackgroundColor = null;
        VerticalAlignment = CellVerticalAlignment.Top;
        TextAlignment = Aspose.Words.ParagraphAlignment.Left;
    }
}
