/*
 * Holds the validation flags for one field: IsRequired, MaxLength and ExcludeLookupNumericDefault.
 * The constructor sets them to not required, MaxLength 0 and no exclusion, and they travel as
 * data-contract members.
 */
using System;
using System.Web;
using System.Runtime.Serialization;
using Welravia.Library.Utils;
using Base.Service.Client;
using System.Linq.Expressions;

[Serializable]
[DataContract]
public class CFieldValidation
{
    [DataMember]
    public bool IsRequired
    {
        get;
        set;
    }
    [DataMember]
    public int MaxLength
    {
        get;
        set;
    }
    [DataMember]
    public bool ExcludeLookupNumericDefault
    {
        get;
        set;
    }

    public CFieldValidation()
    {
        this.IsRequired = false;
        this.MaxLength = 0;
        this.ExcludeLookupNumericDefault = false;
    }
}
