/*
 * Holds one user's copy of a model: a SpreadsheetGear workbook and its calculation references,
 * both null until set.
 */
using System.Web;

/// <summary>
/// Summary description for CUserModel
/// </summary>
public class CUserModel
{
    #region "Properties"
    public SpreadsheetGear.IWorkbook Workbook { get; set; }

    public CalculationEngine.CReferences References { get; set; }
    #endregion "Properties"

    #region "Event Handlers"
    #endregion //"Event Handlers"

    #region "Constructors"
    public CUserModel()
    {
        this.Workbook = null;
        this.References = null;
    }
    #endregion
}
