using System;

namespace Project969.Business.Entities
{
    /// <summary>
    /// Keys of the model properties with a name of their own (none so far).
    /// </summary>
    public enum enCEModelProperty969
    {

    }
}
