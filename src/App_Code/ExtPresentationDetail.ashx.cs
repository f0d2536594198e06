/*
 * Holds one section of a presentation version for navigation: the section, a subsection count and
 * its detail entries, each starting non-null and empty.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Project974.Service.Client.Generated;
using Base.Business.Entities;
using Newtonsoft.Json;

[Serializable]
public class CExtPresentationVersionSectionNavigation
{
    public CEExternalSection Section { get; set; }
    public int NumSubsections { get; set; }
    public CExtPresentationSectionNavigationDetail[] Details { get; set; }

    public CExtPresentationVersionSectionNavigation()
    {
        Section = new CEExternalSection();
        NumSubsections = 0;
        // Starts as an empty array rather than null, so a new instance can be enumerated or
        // serialized as an empty list.
        Details = new CExtPresentationSectionNavigationDetail[0];
    }
}
