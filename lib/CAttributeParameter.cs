using System;

/// <summary>
/// Default value of a web method parameter for object-parameter calls (the client script fills it in, the dispatcher uses it
/// when the argument is missing), and whether the client sends the parameter as a JSON string.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
public class CAttributeParameter : Attribute
{
    /// <summary>Value used when the caller leaves the parameter out.</summary>
    public object DefaultValue { get; set; }

    /// <summary>True when the client must send the parameter as a JSON string.</summary>
    public bool IsJsonStringify { get; set; }

    /// <summary>No default value (null).</summary>
    public CAttributeParameter()
    {
    }

    /// <summary>With the given default value.</summary>
    public CAttributeParameter(object defaultValue)
    {
        this.DefaultValue = defaultValue;
    }
}
