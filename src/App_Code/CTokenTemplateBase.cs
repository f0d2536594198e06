/*
 * Holds the state of one merge-field token used when filling Word and Excel reports, and chooses a
 * concrete template type from a field name. GetTokenTemplate passes the name through ForceString
 * and builds a table template only when that class recognises the name. Parse reads the name from
 * either a plain string or a merge-field object. The two Populate overloads are per-format hooks
 * that subclasses fill in.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Aspose.Words;
using SpreadsheetGear;

using Welravia.Library.Utils;
using Welravia.Web.Utils;

[System.Serializable]
public class CTokenTemplateBase
{
  public string FieldName { get; set; }
  public enCTokenTemplateType TemplateType { get; set; }
  public bool IsVisible { get; set; }
  public object Metadata { get; set; }

	public CTokenTemplateBase() {
    TemplateType = enCTokenTemplateType.None;
    FieldName = "";
    Metadata = null;
    IsVisible = true;
	}

  public CTokenTemplateBase(string mFieldName,enCTokenTemplateType mType, object data) {
    TemplateType = mType;
    FieldName = mFieldName;
    Metadata = data;
    IsVisible = true;
  }

  /// <summary>
  /// Static, so a subclass hides this method rather than overriding it; GetTokenTemplate calls
  /// CTableTokenTemplate.IsMatch directly.
  /// </summary>
  public static bool IsMatch(string fieldName) {
    return false;
  }

  public virtual void Parse(object field) {
    FieldName = "";
    // Metadata keeps the raw input even when its type is neither string nor merge field, and in
    // that case FieldName stays empty.
    Metadata = field;
    if (field!=null) {
      Type fieldType = field.GetType();
      if (fieldType == typeof(string)) {
        FieldName = CLibraryUtils.ForceString((string)field);
      } else if (fieldType == typeof(CReportMergeField)) {
        CReportMergeField mergeField = (CReportMergeField)field;
        FieldName = CLibraryUtils.ForceString(mergeField.FieldName);
      }
    }
  }
  
  public virtual void Populate(ref CWord instance, ref DocumentBuilder docBuilder) {
  }

  public virtual void Populate(ref CExcel instance, IRange cell) {
  }

  public static CTokenTemplateBase GetTokenTemplate(string fieldName) {
    CTokenTemplateBase xToken = null;
    fieldName = CLibraryUtils.ForceString(fieldName);
    // An empty name, or one no template recognises, returns null, so callers must check the
    // result.
    if (fieldName != "") {
      if (CTableTokenTemplate.IsMatch(fieldName)) {
        xToken = new CTableTokenTemplate(fieldName);
      }
    }
    return xToken;
  }

  public virtual string GetEncodedText(string str) {
    return CUtils.HtmlEncode(str);
  }
}
