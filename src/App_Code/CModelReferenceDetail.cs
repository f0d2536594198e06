/*
 * Plain data classes that describe a reference into a worksheet model: the cell it points at, an
 * optional row and column range, a section, and the reference type, format and precision, all
 * marked for data-contract and binary serialization. A smaller holder pairs one cell value with a
 * modified flag, and a list type groups reference details.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Newtonsoft.Json;

[DataContract]
[Serializable]
public class CModelReferenceDetail
{
    [DataMember]
    public string WorksheetName { get; set; }
    [DataMember]
    public int RowNo { get; set; }
    [DataMember]
    public int ColumnNo { get; set; }
    [DataMember]
    public string ReferenceName { get; set; }
    [DataMember]
    public int ReferenceIndex { get; set; }
    [DataMember]
    public object Value { get; set; }
    [DataMember]
    public int RowStart { get; set; }
    [DataMember]
    public int RowEnd { get; set; }
    [DataMember]
    public int ColumnStart { get; set; }
    [DataMember]
    public int ColumnEnd { get; set; }
    [DataMember]
    public string SectionName { get; set; }
    [DataMember]
    public CalculationEngine.enReferenceType ReferenceType { get; set; }
    [DataMember]
    public CalculationEngine.enCModelReferenceFormatType FormatType { get; set; }
    [DataMember]
    public int Precision { get; set; }

	public CModelReferenceDetail()
	{
        this.WorksheetName = "";
        // Row and column numbers start at 1, while the range bounds and precision start at -1, so
        // an unset bound can be told apart from a real one.
        this.RowNo = 1;
        this.ColumnNo = 1;
        this.ReferenceName = "";
        this.ReferenceIndex = 0;
        this.Value = null;
        this.RowStart = -1;
        this.RowEnd = -1;
        this.ColumnStart = -1;
        this.ColumnEnd = -1;
        this.SectionName = "";
        this.Precision = -1;
        this.ReferenceType = CalculationEngine.enReferenceType.Simple;
        this.FormatType = CalculationEngine.enCModelReferenceFormatType.General;
    }
} // end of class: CModelReferenceDetail

[Serializable]
public class CReferenceCellDetail
{
    public object Value { get; set; }
    public bool IsModified { get; set; }

	public CReferenceCellDetail()
	{
        this.Value = null;
        this.IsModified = false;
    }
} // end of class: CReferenceCellDetail

[Serializable]
public class CModelReferenceDetails : List<CModelReferenceDetail>
{
    /// <summary>
    /// Adds no members; it only gives the list its own serializable type name.
    /// </summary>
    public CModelReferenceDetails() : base()
    {
    }
}
