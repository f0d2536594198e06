using System;
using System.Collections.Generic;

namespace CalculationEngine
{
    /// <summary>
    /// The cells of a model reference, row by row.
    /// </summary>
    [Serializable]
    public class CReferenceCells : List<CReferenceCell>
    {
    }
}
