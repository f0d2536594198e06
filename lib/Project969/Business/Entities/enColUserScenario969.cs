using System;

namespace Project969.Business.Entities
{
    /// <summary>
    /// Columns of the user scenario lists (none so far).
    /// </summary>
    public enum enColUserScenario969
    {

    }
}
