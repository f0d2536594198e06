using System;

/// <summary>
/// A proper (display or MIME) name for an enum member, with extra values such as a file extension.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class CAttributeProperName : Attribute
{
    /// <summary>The proper name.</summary>
    public string ProperName { get; private set; }

    /// <summary>The extra values, in order.</summary>
    public object[] Metadata { get; private set; }

    /// <summary>A proper name with extra values.</summary>
    public CAttributeProperName(string properName, params object[] metadata)
    {
        this.ProperName = properName;
        this.Metadata = metadata ?? new object[0];
    }
}
