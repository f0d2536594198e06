/*
 * Gives static access to spreadsheet calculation models. A lock-guarded dictionary keeps one
 * workbook pooler per model ID and tag, and the Excel helpers read cells from a pooled workbook
 * using 1-based row and column numbers. The data accessors work on a per-user CUserModel instead:
 * they load it from the model handler when it or its workbook is null, read or write cells through
 * named references, and save the changed model as a temporary user scenario. The model utilities
 * turn references into CModelReferenceDetail records that give each reference's bounding rows and
 * columns and flag cells that differ from a matching source reference.
 */
using CalculationEngine;
using Welravia.Library.Utils;
using Model;
using SpreadsheetGear;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;

/// <summary>
/// Summary description for CModelManager
/// </summary>
public class CModelManager
{
    #region Poolers
    /// <summary>
    /// Created lazily on first use, keyed by model ID and tag joined with an underscore, and only
    /// read or changed while m_lock is held.
    /// </summary>
    private static Dictionary<string, CWorkbookPoolerBase> m_pooler = null;
    private static object m_lock = new object(); //for lock

    /// <summary>
    /// Returns the shared pooler for a model and tag, building and configuring it on first request.
    /// A null detail falls back to the model ID from ForceModelID(null) with an empty tag. Example:
    /// ModelID "A" with Tag "x" gives key "A_x", and an empty tag gives "A_".
    /// </summary>
    public static CWorkbookPoolerBase Pooler(CModelTag detail)
    {
        CWorkbookPoolerBase retVal = null;

        lock (m_lock)
        {
            if (detail == null)
            {
                detail = new CModelTag();
                detail.ModelID = CAppManager.ProjectHandler.ModelManager.ForceModelID(null);
            }
            string key = $"{CLibraryUtils.ForceString(detail.ModelID)}_{CLibraryUtils.ForceString(detail.Tag)}";
            if (m_pooler == null)
            {
                m_pooler = new Dictionary<string, CWorkbookPoolerBase>();
            }
            if (m_pooler.ContainsKey(key))
            {
                retVal = m_pooler[key];
            }
            else
            {
                var modelManager = CAppManager.ProjectHandler.ModelManager;

                retVal = new CWorkbookPoolerBase();
                // The workbook file sits in the Model folder under the project file path base,
                // with a file name the model handler picks for this tag.
                retVal.WorkbookPath = $@"{CAppManager.ProjectFilePathBase}Model\{modelManager.GetModelFileName(detail)}";
                modelManager.ConfigureModelPooler(retVal);
                // The entry is added only after ConfigureModelPooler returns, so if configuration
                // throws, nothing is stored and the next call tries again.
                m_pooler.Add(key, retVal);
            }
        }
        
        return retVal;
    }

    /// <summary>
    /// Clears each pooler's contents and then empties the dictionary, so later Pooler calls build
    /// fresh poolers.
    /// </summary>
    public static void ClearPooler()
    {
        lock (m_lock)
        {
            if (m_pooler != null)
            {
                foreach (string k in m_pooler.Keys)
                {
                    m_pooler[k].Clear();
                }
                m_pooler.Clear();
            }
        }
    }
    #endregion

    #region Excel Utilities
    public static SpreadsheetGear.IWorkbook GetWorkbook(CModelTag detail)
    {
        CWorkbookPoolerBase workbookPooler = CModelManager.Pooler(detail);
        // The workbook comes from the shared pooler for this model and tag, not from any user's
        // own copy.
        IWorkbook workbook = workbookPooler.GetWorkBook();


        return workbook;
    }
    public static SpreadsheetGear.IWorksheet GetWorksheet(CModelTag detail, string wsName)
    {
        // The caller's sheet name is translated through the model handler's worksheet mapping
        // before the lookup, so callers pass mapped names rather than the workbook's own sheet
        // names.
        string modelMappedSheetName = CModelManager.MapWorksheetName(wsName);
        SpreadsheetGear.IWorkbook workbook = CModelManager.GetWorkbook(detail);
        SpreadsheetGear.IWorksheet worksheet = workbook.Worksheets[modelMappedSheetName];
        return worksheet;
    }

    public static SpreadsheetGear.IWorksheet GetWorksheet(CModelTag detail, int index)
    {
        SpreadsheetGear.IWorkbook workbook = CModelManager.GetWorkbook(detail);
        // The index goes straight to the workbook's sheet collection, with no mapping.
        SpreadsheetGear.IWorksheet worksheet = workbook.Worksheets[index];
        return worksheet;
    }

    public static object GetCellValue(IWorksheet ws, int rowNo, int columnNo)
    {
        object retVal = null;



        // Row and column numbers are 1-based, while SpreadsheetGear cells are 0-based, so row 1,
        // column 1 reads Cells[0, 0].
        retVal = ws.Cells[rowNo - 1, columnNo - 1].Value;
        return retVal;
    }

    public static object GetCellValue(CModelTag detail, string wsName, int rowNo, int columnNo)
    {
        object retVal = null;

        SpreadsheetGear.IWorksheet worksheet = CModelManager.GetWorksheet(detail, wsName);

        retVal = CModelManager.GetCellValue(worksheet, rowNo, columnNo);

        return retVal;
    }

    public static string GetCellText(IWorksheet ws, int rowNo, int columnNo)
    {
        string retVal = null;



        // Text is the cell's formatted display string, whereas GetCellValue returns the raw value;
        // both take 1-based numbers.
        retVal = ws.Cells[rowNo - 1, columnNo - 1].Text;
        return retVal;
    }

    public static string GetCellText(CModelTag detail, string wsName, int rowNo, int columnNo)
    {
        string retVal = null;

        SpreadsheetGear.IWorksheet worksheet = CModelManager.GetWorksheet(detail, wsName);

        retVal = CModelManager.GetCellText(worksheet, rowNo, columnNo);

        return retVal;
    }

    #endregion
    #region Data Accessors
    /// <summary>
    /// Writes val into one cell of a named reference in the user's own workbook and persists it
    /// with SaveUserScenarioTemp. referenceIndex picks the cell within the reference, and the
    /// sheet, row and column come from that cell's definition. The returned model is the one
    /// actually changed, which is a freshly loaded one when the caller passed none.
    /// </summary>
    public static CUserModel SetCellValue(int AuthUserID, CModelTag detail, CUserModel userModel, string referenceName, int referenceIndex, object val)
    {
        if (userModel == null || userModel.Workbook == null)
        {
            // reference workbook is null - user must not have a stored copy, create new instance
            userModel = CModelManager.ModelHandler().GetUserModel(AuthUserID, detail);
        }
        SpreadsheetGear.IWorkbook wb = userModel.Workbook;
        CalculationEngine.CReferences references = userModel.References;
        CalculationEngine.CReference reference = references[referenceName];
        CReferenceCell cell = reference.Cells[referenceIndex];

        SpreadsheetGear.IWorksheet ws = wb.Worksheets[cell.Sheet];
        // The sheet is unprotected so the write below is allowed, and the code does not protect it
        // again afterwards.
        ws.Unprotect("");
        // Reference cells hold 1-based positions, hence the -1 on each.
        ws.Cells[cell.Row - 1, cell.Col - 1].Value = val;
        CModelManager.ModelHandler().SaveUserScenarioTemp(AuthUserID, userModel, detail);

        return userModel;
    }

    public static CUserModel RestoreSectionDefault(int AuthUserID, CModelTag detail, CUserModel userModel, string sectionName)
    {
        return RestoreSectionDefault(AuthUserID, detail, userModel, sectionName, false);
    }
    /// <summary>
    /// Copies one section's reference values from a restore model into the user's model and saves
    /// the result as a temporary scenario. With isRestoreFromCurrentUserScenario set, the source is
    /// the user's current scenario. If the flag is off, or that lookup returns null, the model's
    /// default is used instead.
    /// </summary>
    public static CUserModel RestoreSectionDefault(int AuthUserID, CModelTag detail, CUserModel userModel, string sectionName, bool isRestoreFromCurrentUserScenario)
    {
        if (userModel == null || userModel.Workbook == null)
        {
            userModel = CModelManager.ModelHandler().GetUserModel(AuthUserID, detail);
        }

        CUserModel restoreModel = null;
        SpreadsheetGear.IWorkbook workbook = userModel.Workbook;
        CalculationEngine.CReferences references = userModel.References;

        if (isRestoreFromCurrentUserScenario) { restoreModel = CModelManager.ModelHandler().GetCurrentUserScenarioModel(AuthUserID, detail, false); }
        if (!isRestoreFromCurrentUserScenario || restoreModel == null) { restoreModel = CModelManager.ModelHandler().GetDefaultModel(AuthUserID, detail); }

        // The section name is passed along so that LoadFromReference limits what it copies from
        // the restore model.
        references.LoadFromReference(restoreModel.References, sectionName);

        references.SaveToExternal("");
        CModelManager.ModelHandler().SaveUserScenarioTemp(AuthUserID, userModel, detail);

        return userModel;
    }

    /// <summary>
    /// Reads the cell from the shared pooled workbook, not from a user's model.
    /// </summary>
    public static CModelReferenceDetail PopulateCellDetail(CModelTag detail, string wsName, int rowNo, int columnNo)
    {
        CModelReferenceDetail retVal = null;
        retVal = new CModelReferenceDetail();
        retVal.WorksheetName = wsName;
        retVal.RowNo = rowNo;
        retVal.ColumnNo = columnNo;
        retVal.Value = CModelManager.GetCellValue(detail, wsName, rowNo, columnNo);

        return retVal;
    }

    public static CModelReferenceDetails PopulateCellDetails(int AuthUserID, CModelTag tag, IEnumerable<CModelReferenceDetail> list)
    {
        return CModelManager.PopulateCellDetails(AuthUserID, tag, null, list);
    }

    /// <summary>
    /// Fills each detail's Value from the user's model, loading that model when it is missing, and
    /// returns the same detail objects in a new collection. A detail with a non-empty ReferenceName
    /// is read from that reference's cell at ReferenceIndex. Otherwise its WorksheetName is mapped
    /// and the cell is read by its 1-based row and column. A null list yields an empty collection.
    /// </summary>
    public static CModelReferenceDetails PopulateCellDetails(int AuthUserID, CModelTag tag, CUserModel userModel, IEnumerable<CModelReferenceDetail> list)
    {
        var retVal = new CModelReferenceDetails();
        if (userModel == null || userModel.Workbook == null)
        {
            // reference workbook is null - user must not have a stored copy, create new instance
            userModel = CModelManager.ModelHandler().GetUserModel(AuthUserID, tag);
        }
        SpreadsheetGear.IWorkbook wb = userModel.Workbook;
        if (list != null)
        {
            CalculationEngine.CReferences references = userModel.References;
            foreach (var detail in list)
            {
                bool haveReferenceName = CLibraryUtils.ForceString(detail.ReferenceName) != "";
                if (haveReferenceName)
                {
                    var reference = references[detail.ReferenceName];
                    detail.Value = reference.Cells[detail.ReferenceIndex].Value;
                }
                else
                {
                    string modelMappedSheetName = CModelManager.MapWorksheetName(detail.WorksheetName);
                    detail.Value = CModelManager.GetCellValue(wb.Worksheets[modelMappedSheetName], detail.RowNo, detail.ColumnNo);
                }
                retVal.Add(detail);
            }
        }

        return retVal;
    }

    /// <summary>
    /// Maps a caller-facing sheet name to the workbook's sheet name through the model handler's
    /// WorksheetMapping.
    /// </summary>
    public static string MapWorksheetName(string name)
    {
        return CModelManager.ModelHandler().WorksheetMapping[name];
    }

    public static CModelHandler ModelHandler() { return CAppManager.ProjectHandler.ModelManager; }
    #endregion

    #region Model Utils

    /// <summary>
    /// Summarises one reference: the bounding box over all its cells and each cell's value. When a
    /// source reference with the same cell count is given, it also flags whether each value differs
    /// from the source cell at the same index. Example: cells at (3,2), (5,4) and (4,1) give rows 3
    /// to 5 and columns 1 to 4. With no cells, all four bounds stay -1 and the value array is
    /// empty.
    /// </summary>
    public static CModelReferenceDetail GetModelReferenceDetail(CReference reference, CReference srcReference)
    {
        CModelReferenceDetail retVal = null;

        CReferenceCells cells = reference.Cells;
        CReferenceCells srcCells = (srcReference != null) ? srcReference.Cells : null;

        // -1 marks a bound that is not yet set; the first cell sets each bound and later cells
        // widen it.
        int minRow = -1;
        int maxRow = -1;
        int minCol = -1;
        int maxCol = -1;

        List<object> values = new List<object>();

        if (cells != null)
        {
            // Cells are compared only by position, and only when both references have the same
            // number of cells; otherwise IsModified is left unset on every cell.
            bool isCompareToSrc = (srcCells != null) ? cells.Count == srcCells.Count : false;
            for (int i = 0; i < cells.Count; i++)
            {
                CReferenceCell cell = cells[i];
                CReferenceCell srcCell = (isCompareToSrc) ? srcCells[i] : null;

                if (minRow < 0)
                {
                    minRow = cell.Row;
                }
                else
                {
                    minRow = Math.Min(minRow, cell.Row);
                }

                if (maxRow < 0)
                {
                    maxRow = cell.Row;
                }
                else
                {
                    maxRow = Math.Max(maxRow, cell.Row);
                }

                if (minCol < 0)
                {
                    minCol = cell.Col;
                }
                else
                {
                    minCol = Math.Min(minCol, cell.Col);
                }

                if (maxCol < 0)
                {
                    maxCol = cell.Col;
                }
                else
                {
                    maxCol = Math.Max(maxCol, cell.Col);
                }

                CReferenceCellDetail detailCell = new CReferenceCellDetail();
                detailCell.Value = cell.Value;
                if (srcCell != null)
                {
                    if (cell.Value != null && srcCell.Value != null)
                    {
                        // Equals compares the boxed values, so an int 1 and a double 1.0 count as
                        // modified.
                        detailCell.IsModified = !cell.Value.Equals(srcCell.Value);
                    }
                    else
                    {
                        // Exactly one null side counts as modified, and both null counts as
                        // unchanged.
                        detailCell.IsModified = (cell.Value == null && srcCell.Value != null) || (cell.Value != null && srcCell.Value == null);
                    }
                }

                values.Add(detailCell);
            }
        }

        retVal = new CModelReferenceDetail()
        {
            ReferenceName = reference.Name,
            SectionName = reference.Section,
            RowStart = minRow,
            RowEnd = maxRow,
            ColumnStart = minCol,
            ColumnEnd = maxCol,

            Value = values.ToArray(),
            ReferenceType = reference.RefType,
            FormatType = reference.FormatType,
            Precision = reference.Precision

        };

        return retVal;
    }

    /// <summary>
    /// Builds one detail for every reference, in order. Source references are matched by index, and
    /// only when both collections have the same count; otherwise no cell is flagged. A null
    /// collection gives an empty result.
    /// </summary>
    public static CModelReferenceDetails GetModelReferenceDetails(CReferences references, CReferences srcReferences)
    {
        CModelReferenceDetails retVal = new CModelReferenceDetails();
        if (references != null)
        {
            bool isCompareToSrc = (srcReferences != null) ? srcReferences.Count == references.Count : false;
            for (int i = 0; i < references.Count; i++)
            {
                CReference reference = references[i];
                CReference srcReference = null;

                if (isCompareToSrc)
                {
                    srcReference = srcReferences[i];
                }
                retVal.Add(GetModelReferenceDetail(reference, srcReference));
            }
        }
        return retVal;
    }
    #endregion
}
