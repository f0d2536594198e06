// Stand-in for Aspose.Slides and Aspose.Words (not served by any registry): what both stand-ins share.
using System;

namespace Aspose
{
    /// <summary>The refusals of the Aspose stand-ins.</summary>
    internal static class CStandIn
    {
        /// <summary>The licence check refuses every licence, as Aspose does without a valid licence file.</summary>
        internal static Exception LicenceRefused(string product)
        {
            return new InvalidOperationException(string.Format("{0}: no valid licence; this stand-in accepts none.", product));
        }

        /// <summary>Reading or rendering documents lies behind the licence check, which this stand-in never passes.</summary>
        internal static Exception NotSupported(string what)
        {
            return new NotSupportedException(string.Format("{0} is not available: it lies behind the Aspose licence check.", what));
        }
    }
}
