using System;

/// <summary>
/// How the client script calls a web method: with one options object (object parameters) or with indexed parameters, and
/// whether the call goes through the offline method wrapper. Overrides the service's CAttributeWebService defaults.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class CAttributeWebMethodFormat : Attribute
{
    /// <summary>True when the method takes one options object.</summary>
    public bool IsObjectParametersBased { get; set; }

    /// <summary>True when the client calls the method through the offline method wrapper.</summary>
    public bool IsOfflineMethodWrapper { get; set; }
}
