using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Aspose.Words.Drawing;
using SD = System.Drawing;

/// <summary>
/// A field object used to generate the merge field list for the report export
/// </summary>
[Serializable]
public class CReportMergeField
{
    #region Properties

    /// <summary>
    /// The name of the field that corresponds with the document template merge field
    /// </summary>
    public string FieldName
    {
        get;
        set;
    }

    /// <summary>
    /// Same as ImageFileName if FieldType is Graphic
    /// </summary>
    public string Text
    {
        get;
        set;
    }

    /// <summary>
    /// The name of the image file to utilize for this field, without the absolute path
    /// </summary>
    public string ImageFileName
    {
        get;
        set;
    }

    /// <summary>
    /// The type of field this field is, in terms of what type of value it is carrying - usually text
    /// or an image reference
    /// </summary>
    public enCReportMergeFieldType FieldType
    {
        get;
        set;
    }

    /// <summary>
    /// If a graphic field is not enabled,
    /// Callback, do nothing
    /// Graphic, insert blank string
    /// </summary>
    public bool IsEnabled
    {
        get;set;
    }
    #endregion Properties

    /// <summary>
    /// Provides an assigned value for the text field
    /// </summary>
    /// <returns></returns>
    public string GetFieldValue()
    {
        // Only Text fields carry a value here. Graphic and any other type throw
        // InvalidOperationException, so callers must filter on FieldType first, as
        // GetTextFieldValuesList does.
        if (FieldType != enCReportMergeFieldType.Text)
        {
            throw new InvalidOperationException(string.Format("GetFieldValue :: Operation not supported for field types other than '{0}'. Invalid field type of '{1}' was found.", enCReportMergeFieldType.Text, FieldType));
        }
        return Text;
    }

    /// <summary>
    /// Strings start empty rather than null, the type defaults to Text and the field is enabled.
    /// The other constructors keep the same defaults for whatever they are not given.
    /// </summary>
    public CReportMergeField()
    {
        FieldName = "";
        Text = "";
        FieldType = enCReportMergeFieldType.Text;
        ImageFileName = "";
        IsEnabled = true;
    }

    public CReportMergeField(enCReportMergeFieldType mFieldType)
    {
        this.FieldName = "";
        this.Text = "";
        this.FieldType = mFieldType;
        this.ImageFileName = "";
        IsEnabled = true;
    }

    public CReportMergeField(string mFieldName)
    {
        this.FieldName = mFieldName;
        this.Text = "";
        this.FieldType = enCReportMergeFieldType.Text;
        this.ImageFileName = "";
        IsEnabled = true;
    }

    public CReportMergeField(string mFieldName, enCReportMergeFieldType mFieldType)
    {
        this.FieldName = mFieldName;
        this.Text = "";
        this.FieldType = mFieldType;
        this.ImageFileName = "";
        IsEnabled = true;
    }

    public CReportMergeField(string mFieldName, string mText)
    {
        this.FieldName = mFieldName;
        this.Text = mText;
        this.FieldType = enCReportMergeFieldType.Text;
        this.ImageFileName = "";
        IsEnabled = true;
    }

    /// <summary>
    /// For Graphic, mValue is the image file name and Text stays empty. For every other type,
    /// mValue becomes Text and ImageFileName stays empty.
    /// </summary>
    public CReportMergeField(string mFieldName, string mValue, enCReportMergeFieldType mFieldType)
    {
        if (mFieldType == enCReportMergeFieldType.Graphic)
        {
            this.Text = "";
            this.ImageFileName = mValue;
        }
        else
        {
            this.Text = mValue;
            this.ImageFileName = "";
        }
        this.FieldName = mFieldName;
        this.FieldType = mFieldType;
        IsEnabled = true;
    }
}

/// <summary>
/// Collection of fields to merge into the template
/// </summary>
[Serializable]
public class CReportMergeFields : List<CReportMergeField>
{

    #region Data Population Specific to Document Types

    /// <summary>
    /// Compiles a list of fields that are of type text
    /// </summary>
    /// <returns></returns>
    public List<string> GetTextFieldNamesList()
    {
        // Uses the same order and the same Text filter as GetTextFieldValuesList, so entry i here
        // names value i there. IsEnabled is not consulted. An empty collection yields an empty
        // list, never null.
        List<string> output = new List<string>();
        if (this.Any())
        {
            foreach (var field in this)
            {
                if (field.FieldType == enCReportMergeFieldType.Text)
                {
                    output.Add(field.FieldName);
                }
            }
        }
        return output;
    }

    /// <summary>
    /// Compiles a list of object values from all CReportMergeField that are of type text
    /// </summary>
    /// <returns>List of values that can be used with an Aspose Words Document object</returns>
    public List<object> GetTextFieldValuesList()
    {
        // Order matches GetTextFieldNamesList; keep both filters identical or names and values
        // fall out of step.
        List<object> output = new List<object>();
        if (this.Any())
        {
            foreach (var field in this)
            {
                if (field.FieldType == enCReportMergeFieldType.Text)
                {
                    output.Add(field.GetFieldValue());
                }
            }
        }
        return output;
    }

    #endregion Data Population Specific to Document Types
}
