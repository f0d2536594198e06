using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using SpreadsheetGear;

namespace CalculationEngine
{
    /// <summary>
    /// The references of a model workbook with their values: a user's scenario. The values move between the
    /// references and the workbook (SaveToExternal / LoadFromExternal) and are stored as a binary string.
    /// </summary>
    [Serializable]
    public class CReferences : List<CReference>
    {
        [NonSerialized]
        private IWorkbook m_workBook;

        /// <summary>The model version the references were made for.</summary>
        public int versionNumber { get; set; }

        /// <summary>The workbook the values are saved to and loaded from.</summary>
        public IWorkbook WorkBook
        {
            get { return m_workBook; }
            set { m_workBook = value; }
        }

        public CReferences(IWorkbook workBook)
        {
            m_workBook = workBook;
        }

        /// <summary>The reference with the name (null when there is none).</summary>
        public CReference this[string name]
        {
            get { return this.FirstOrDefault(o => o.Name == name); }
        }

        /// <summary>Stores the references and their values as a base64 text.</summary>
        public static string ToBinaryString(CReferences references)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, references);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>Reads references stored by ToBinaryString.</summary>
        public static CReferences FromBinaryString(string text)
        {
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(text)))
            {
                return (CReferences)new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// Writes the input values of the section (null or empty = all) to the workbook, recalculates it and reads
        /// back the results.
        /// </summary>
        public void SaveToExternal(string sectionName = null)
        {
            foreach (CReference reference in inSection(sectionName).Where(o => o.RefType != enReferenceType.Scalar))
            {
                foreach (CReferenceCell cell in reference.Cells)
                {
                    IWorksheet ws = m_workBook.Worksheets[cell.Sheet];
                    if (ws != null)
                    {
                        ws.Cells[cell.Row - 1, cell.Col - 1].Value = cell.Value;
                    }
                }
            }
            m_workBook.WorkbookSet.CalculateFull();
            readValues(m_workBook, inSection(null).Where(o => o.RefType == enReferenceType.Scalar));
        }

        /// <summary>Recalculates the workbook and reads the values of the section (null or empty = all) from it.</summary>
        public void LoadFromExternal(string sectionName = null)
        {
            m_workBook.WorkbookSet.CalculateFull();
            readValues(m_workBook, inSection(sectionName));
        }

        /// <summary>Reads all values from the workbook (recalculated first when calculate is true) and keeps it.</summary>
        public void loadDefault(IWorkbook workBook, bool calculate)
        {
            m_workBook = workBook;
            if (calculate)
            {
                workBook.WorkbookSet.CalculateFull();
            }
            readValues(workBook, this);
        }

        /// <summary>
        /// Copies the values of the section (null or empty = all) from the same-named references of the source that
        /// have as many cells.
        /// </summary>
        public void LoadFromReference(CReferences source, string sectionName = null)
        {
            if (source != null)
            {
                foreach (CReference reference in inSection(sectionName))
                {
                    CReference sourceReference = source[reference.Name];
                    if (sourceReference != null && sourceReference.Cells.Count == reference.Cells.Count)
                    {
                        for (int i = 0; i < reference.Cells.Count; i++)
                        {
                            reference.Cells[i].Value = sourceReference.Cells[i].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills these references (of a newer model version) from the new version's defaults, then keeps the values
        /// of the old scenario wherever a reference is still the same.
        /// </summary>
        public void CloneUpgradeVersion(CReferences oldReferences, CReferences defaultReferences)
        {
            LoadFromReference(defaultReferences);
            LoadFromReference(oldReferences);
        }

        private IEnumerable<CReference> inSection(string sectionName)
        {
            return this.Where(o => string.IsNullOrEmpty(sectionName) || o.Section == sectionName).ToList();
        }

        private static void readValues(IWorkbook workBook, IEnumerable<CReference> references)
        {
            foreach (CReference reference in references)
            {
                foreach (CReferenceCell cell in reference.Cells)
                {
                    IWorksheet ws = workBook.Worksheets[cell.Sheet];
                    cell.Value = (ws != null) ? ws.Cells[cell.Row - 1, cell.Col - 1].Value : null;
                }
            }
        }
    }
}
