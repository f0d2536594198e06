using System;

namespace Project969.Business.Service
{
    /// <summary>
    /// Business service of project 969, the entity layer handler of its application settings; it handles no entity
    /// layer event of its own.
    /// </summary>
    public class CSProject969
    {
    }
}
