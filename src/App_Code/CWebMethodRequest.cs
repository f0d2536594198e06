/*
 * Serializable request descriptor naming the project, module, view type, control and template
 * parameters; IsModuleViewType compares the stored view-type number with an enum value's integer.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class CWebMethodRequest
{
    [DataMember]
    public enCInternalProject ProjectID { get; set; }
    [DataMember]
    public int ModuleID { get; set; }
    [DataMember]
    public int? ModuleViewTypeID { get; set; }
    [DataMember]
    public string ControlName { get; set; }
    [DataMember]
    public string TemplateParams { get; set; }

    public CWebMethodRequest()
    {
        this.ProjectID = enCInternalProject.MODEL;
        this.ModuleID = 0;
        // The default is 0, not null, so a fresh request matches any view type whose integer value
        // is 0.
        this.ModuleViewTypeID = 0;
        this.ControlName = "";
        this.TemplateParams = "";
    }

    public bool IsModuleViewType(WebApplication.enCEModuleViewType view)
    {
        // A null ModuleViewTypeID always yields false.
        if(this.ModuleViewTypeID.HasValue)
            if (this.ModuleViewTypeID.HasValue)
                return this.ModuleViewTypeID.Value == (int)view;

        return false;
    }
}
