/*
 * Plain data holders for a web project's registration results, user details, product groups and
 * scenario defaults. Each type's constructor sets strings to empty, arrays to empty arrays and
 * nested entities to new instances, so a freshly built object has no null members. The types
 * marked DataContract expose only their DataMember properties to data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using Newtonsoft.Json;
using Welravia.Library;
using Welravia.Web.Base;
using Welravia.Web.Utils;
using System.Runtime.Serialization;

/// <summary>
/// Custom Project Classes
/// </summary>


[Serializable]
[DataContract]
public class CProjectExtra895 
{
    [DataMember]
    public Project895.Business.Entities.CEMetadata895 SiteRevision { get; set; }
    [DataMember]
    public Project895.Business.Entities.CEUserDetail895 UserDetail { get; set; }

    /// <summary>
    /// Both nested entities are created up front, so callers can set their members without first
    /// checking for null.
    /// </summary>
    public CProjectExtra895()
    {
        SiteRevision = new Project895.Business.Entities.CEMetadata895();
        UserDetail = new Project895.Business.Entities.CEUserDetail895();
    }

}


[Serializable]
[DataContract]
public class CRegistrationProcessResult895 
{
    [DataMember]
    public string Email { get; set; }
    [DataMember]
    public bool Success { get; set; }    
    [DataMember]
    public string Message { get; set; }

    public CRegistrationProcessResult895()
    {
        Email = "";
        // A result counts as failed until the registration code sets Success to true.
        Success = false;
        Message = "";
    }
}

[Serializable]
[DataContract]
public class CRegistrationUserDetail895
{
    [DataMember]
    public string FullName { get; set; }
    [DataMember]
    public string FirstName { get; set; }
    [DataMember]
    public string LastName { get; set; }
    [DataMember]
    public string Email { get; set; }
    [DataMember]
    public bool IsAddNew { get; set; }

    public CRegistrationUserDetail895()
    {
        FullName = "";
        FirstName = "";
        LastName = "";
        Email = "";
        // IsAddNew defaults to false, so a detail describes an existing user unless a caller sets
        // it.
        IsAddNew = false;
    }
}

[Serializable]
[DataContract]
public class CProductGroup895
{
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public CProductGroupItem895[] Products { get; set; }

    public CProductGroup895()
    {
        Name = "";
        // An empty array rather than null lets callers loop over Products without a null check.
        Products = new CProductGroupItem895[] { };
    }
}

[Serializable]
[DataContract]
public class CProductGroupItem895
{
    [DataMember]
    public int ProductID { get; set; }
    [DataMember]
    public string Strength { get; set; }
    [DataMember]
    public string Abbreviation { get; set; }

    public CProductGroupItem895()
    {
        ProductID = 0;
        Strength = "";
        Abbreviation = "";
    }
}

[Serializable]
public class CProductGroup895s : List<CProductGroup895>
{
    public CProductGroup895s() : base()
    {
    }
}

[Serializable]
public class CScenarioDefault895
{
    public int EndPointID { get; set; }
    public int[] StudyTypeIDs { get; set; }
    public int[] ProductIDs { get; set; }

    public CScenarioDefault895()
    {
        EndPointID = 0;
        StudyTypeIDs = new int[] { };
        ProductIDs = new int[] { };
    }
}
