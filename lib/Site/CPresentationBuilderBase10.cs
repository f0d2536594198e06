/// <summary>
/// Base of the access plan (project 10) presentation builder.
/// </summary>
public abstract class CPresentationBuilderBase10
{
}
