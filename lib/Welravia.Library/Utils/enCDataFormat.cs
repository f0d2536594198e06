namespace Welravia.Library.Utils
{
    /// <summary>
    /// The data format of an entity property, used to choose how a property is rendered and edited.
    /// The short names (nvc, ndt, esint64, ...) and the other second names are aliases that callers use.
    /// </summary>
    public enum enCDataFormat
    {
        /// <summary>Not set: the format is worked out from the property type.</summary>
        None = 0,
        nen = None,
        esnull = None,
        Empty = None,
        String = 1,
        nvc = String,
        Text50 = String,
        MultilineTextbox = 2,
        MultiLineString = MultilineTextbox,
        ntm = MultilineTextbox,
        FormattedText = 3,
        Password = 4,
        /// <summary>A drop down list (same value as the drop down editor type).</summary>
        SelectEfficient = 5,
        /// <summary>A list of child items (same value as the multiple pick list editor type).</summary>
        Multiple = 6,
        List = Multiple,
        eslist = Multiple,
        Date = 7,
        ndt = Date,
        Datapicker = Date,
        /// <summary>A time stamp shown as a label (same value as the date time label editor type).</summary>
        Time = 8,
        DateTime = 9,
        tDateTime = DateTime,
        Boolean = 10,
        tBoolean = Boolean,
        Logical = Boolean,
        Checkbox = 11,
        tBO = Checkbox,
        nbh = Checkbox,
        YesNo = 12,
        Byte = 13,
        Count = 14,
        Enum = 15,
        Hidden = 16,
        tMedia = 17,
        tExternalValues = 18,
        /// <summary>A foreign key rendered as a select populated from the foreign table.</summary>
        esint64 = 40,
        nde = esint64,
        Lookup = esint64,
        LookupValue = esint64
    }
}
