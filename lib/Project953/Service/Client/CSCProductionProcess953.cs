using System;

namespace Project953.Service.Client
{
    /// <summary>
    /// Client of the project 953 production processes; ws947 names it in a using alias only (no calls so far).
    /// </summary>
    public class CSCProductionProcess953
    {
    }
}
