// Stand-in for Aspose.Words (not served by any registry): the licence check, which always refuses.
using System.IO;

namespace Aspose.Words
{
    /// <summary>Aspose.Words licence; SetLicense refuses every file and stream.</summary>
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw CStandIn.LicenceRefused("Aspose.Words");
        }

        public void SetLicense(Stream stream)
        {
            throw CStandIn.LicenceRefused("Aspose.Words");
        }
    }
}
