/*
 * Builds serializable field descriptions (name, label, data format, editability, validation and
 * render settings) that other code reads, either one at a time or as a whole list converted from a
 * collection of editor render fields. Each CPropertyDetail holds its own validation and
 * render-detail objects, and its IsRenderVisible and RenderDisplayOrder properties read and write
 * straight through to the render detail. The list constructor turns each non-divider editor field
 * into one detail. It maps the editor's data type ID onto a data format, numbers the fields for
 * display order, and keeps a link back to the source field.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Base.Business.Entities;
using Welravia.Library.Utils;

[Serializable(), System.Runtime.Serialization.DataContract()]
public class CPropertyDetail
{
    /// <summary>
    /// Backing field for RenderDetail. It may be null only until the getter first runs.
    /// </summary>
    private CFieldRenderDetail m_renderDetail;

    [System.Runtime.Serialization.DataMember()]
    public string Name { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public string DisplayName { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public enCDataFormat DataType { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public bool IsEditable { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public bool IsNullable { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public string EnumTypeName { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public CFieldValidation Validation { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public CFieldRenderDetail RenderDetail
    {
        // The getter creates a default render detail when none is set, even after an explicit null
        // assignment. This is why the two pass-through properties below never hit a null.
        get
        {
            if (m_renderDetail == null)
            {
                m_renderDetail = new CFieldRenderDetail();
            }
            return m_renderDetail;
        }
        set
        {
            m_renderDetail = value;
        }
    }
    /// <summary>
    /// This property has no DataMember attribute, so a data-contract serializer skips it. Its value
    /// still travels inside the serialized RenderDetail.
    /// </summary>
    public bool IsRenderVisible
    {
        get
        {
            return RenderDetail.IsVisible;
        }
        set
        {
            RenderDetail.IsVisible = value;
        }
    }
    /// <summary>
    /// This property is excluded from serialization for the same reason as IsRenderVisible: it is
    /// stored in RenderDetail.
    /// </summary>
    [System.Runtime.Serialization.IgnoreDataMember()]
    public int RenderDisplayOrder
    {
        get
        {
            return RenderDetail.DisplayOrder;
        }
        set
        {
            RenderDetail.DisplayOrder = value;
        }
    }

    public CPropertyDetail()
    {
        Name = "";
        DisplayName = "";
        DataType = enCDataFormat.nen;
        IsEditable = false;
        IsNullable = false;
        EnumTypeName = null;
        Validation = new CFieldValidation();
        RenderDetail = new CFieldRenderDetail();
    }
    /// <summary>
    /// When readOnly is given, it overrides mIsEditable. For example, (name, type, true, true)
    /// gives IsEditable false, and a null readOnly falls back to mIsEditable. EnumTypeName is left
    /// at its default null.
    /// </summary>
    public CPropertyDetail(string mName, enCDataFormat mDataType, bool mIsEditable = true, bool? readOnly = null)
    {
        Name = mName;
        DisplayName = mName;
        DataType = mDataType;
        IsEditable = readOnly.HasValue ? !readOnly.Value : mIsEditable;
        IsNullable = false;
        Validation = new CFieldValidation();
        RenderDetail = new CFieldRenderDetail();
    }
    public CPropertyDetail(string mName, enCDataFormat mDataType, bool mIsEditable, string mEnumTypeName)
    {
        Name = mName;
        DisplayName = mName;
        DataType = mDataType;
        IsEditable = mIsEditable;
        IsNullable = false;
        EnumTypeName = mEnumTypeName;
        Validation = new CFieldValidation();
        RenderDetail = new CFieldRenderDetail();
    }

    /// <summary>
    /// Validation has a public setter and could be set to null, so it is recreated before MaxLength
    /// is assigned.
    /// </summary>
    public void SetValidationMaxLength(int maxLength)
    {
        if (Validation == null)
        {
            Validation = new CFieldValidation();
        }
        Validation.MaxLength = maxLength;
    }
}

[Serializable()]
public class CPropertyDetails : List<CPropertyDetail>
{

    public CPropertyDetails()
    {
    }

    /// <summary>
    /// A null list is treated as empty and produces an empty collection.
    /// </summary>
    public CPropertyDetails(Controller.CEditorRenderFields list) : this()
    {

        if (list == null)
        {
            list = new Controller.CEditorRenderFields();
        }

        // The counter rises only for non-divider fields. Display orders therefore stay contiguous:
        // fields, divider, field gives 1, 2, 3.
        int i = 1;
        CPropertyDetail pdtl;
        foreach (Controller.CEditorRenderField erf in list)
        {
            if (!erf.IsDivider)
            {
                pdtl = new CPropertyDetail() { Name = erf.PropertyPath, DisplayName = erf.Title, DataType = enCDataFormat.nen };
                // The numeric ID is cast to the editor data type enum. IDs with no matching case
                // keep the nen format set in the initializer above.
                switch ((enCEEditorDataType)erf.EditorDataTypeID)
                {
                    case enCEEditorDataType.entChar:
                        pdtl.DataType = enCDataFormat.nvc;
                        break;
                    case enCEEditorDataType.entDate:
                        pdtl.DataType = enCDataFormat.ndt;
                        break;
                    case enCEEditorDataType.entEditorProgramming:
                        pdtl.DataType = enCDataFormat.ntm;
                        break;
                    // Linked and lookup editors share the nde format.
                    case enCEEditorDataType.entLinked:
                        pdtl.DataType = enCDataFormat.nde;
                        break;
                    case enCEEditorDataType.entLookup:
                        pdtl.DataType = enCDataFormat.nde;
                        break;
                    case enCEEditorDataType.entCheckbox:
                        pdtl.DataType = enCDataFormat.nbh;
                        break;
                    // Number editors get the same nvc format as character editors.
                    case enCEEditorDataType.entNumber:
                        pdtl.DataType = enCDataFormat.nvc;
                        break;
                    // These three types are set explicitly to nen, the same value the initializer
                    // already gave.
                    case enCEEditorDataType.entConstant:
                    case enCEEditorDataType.entUserProfile:
                    case enCEEditorDataType.entLanguage:
                        pdtl.DataType = enCDataFormat.nen;
                        break;
                    default:
                        break;
                }
                pdtl.RenderDisplayOrder = i++;
                pdtl.IsRenderVisible = true;
                pdtl.Validation.IsRequired = erf.IsRequired;
                // Keeps a reference to the source field so that later rendering can reach its full
                // editor settings.
                pdtl.RenderDetail.EditorRenderField = erf;

                this.Add(pdtl);
            }
        }
    }
}
