namespace CalculationEngine
{
    /// <summary>
    /// The kind of a model reference.
    /// </summary>
    public enum enReferenceType
    {
        /// <summary>A plain input value.</summary>
        Simple = 0,
        /// <summary>A result the model computes: read from the workbook, never written to it.</summary>
        Scalar = 1,
        /// <summary>A block of input cells.</summary>
        Range = 2
    }
}
