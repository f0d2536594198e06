namespace CalculationEngine
{
    /// <summary>
    /// How the front end formats the values of a model reference.
    /// </summary>
    public enum enCModelReferenceFormatType
    {
        General = 0,
        Integer = 1,
        Percentage = 2,
        DecimalBudget = 3,
        DecimalLong = 4,
        AgeRange = 5
    }
}
