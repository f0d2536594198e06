using System;

/// <summary>
/// Defaults of a web service class for its client script: whether methods take one options object and whether calls go
/// through the offline method wrapper.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class CAttributeWebService : Attribute
{
    /// <summary>True when the methods take one options object unless a method says otherwise.</summary>
    public bool DefaultIsObjectParametersBased { get; set; }

    /// <summary>True when the client calls the methods through the offline method wrapper.</summary>
    public bool IsOfflineMethodWrapper { get; set; }
}
