/*
 * Holds the merge-field list and image path that exports share, and gives the hook that templates
 * call while rendering. Templates look up merge fields by name through FindMergeFieldByName. They
 * can filter by field type, and can create and store a field when the name is not found.
 */
using System;
using System.Dynamic;
using System.Web;

using System.Xml.Serialization;
using Welravia.Library.Utils;

public class CExportBase
{
    public CReportMergeFields MergeFields { get; set; }
    public string BaseImagesPath { get; set; }

    public CExportBase()
    {
        this.MergeFields = new CReportMergeFields();
        this.BaseImagesPath = "";
    }

    public virtual void ConfigureTemplateRender(ref CExportBase instance, CReportDataTemplateBase item)
    {
        // Optional
    }

    #region "Merge Field functions"

    /// <summary>
    /// The first field whose name matches wins. The match is case-sensitive. A null filterType
    /// means fields of any type can match.
    /// </summary>
    public CReportMergeField FindMergeFieldByName(string searchName, enCReportMergeFieldType? filterType)
    {
        CReportMergeField lCReportMergeField = null;
        bool lByPassFilter = filterType == null || filterType.HasValue == false;

        // The search name is normalized before comparing, so a null name is not compared directly
        // against FieldName.
        searchName = CLibraryUtils.ForceString(searchName);

        if (this.MergeFields != null)
        {
            foreach (CReportMergeField item in this.MergeFields)
            {
                if ( lByPassFilter == true || (lByPassFilter == false && item.FieldType == filterType.Value) )
                {
                    if (searchName.Equals( item.FieldName, StringComparison.InvariantCulture))
                    {
                        lCReportMergeField = item;
                        break;
                    }
                }
            }
        }

        return lCReportMergeField;
    }

    public CReportMergeField FindMergeFieldByName(string searchID)
    {
        return this.FindMergeFieldByName(searchID, null);
    }

    /// <summary>
    /// A field that is missing and then added keeps the raw searchID as its name. Later lookups
    /// with that name find this same object instead of adding a duplicate.
    /// </summary>
    public CReportMergeField FindMergeFieldByName(string searchID, bool addMergeFieldNotFound)
    {
        CReportMergeField lCReportMergeField = this.FindMergeFieldByName(searchID);

        if (addMergeFieldNotFound == true && lCReportMergeField == null)
        {
            // Create the item...
            lCReportMergeField = new CReportMergeField(searchID);

            // Add it to the collection for later use
            this.MergeFields.Add(lCReportMergeField);
        }

        return lCReportMergeField;
    }
    #endregion
}
