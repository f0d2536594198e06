// Stand-in for Aspose.Slides (not served by any registry): the licence check, which always refuses.
namespace Aspose.Slides
{
    /// <summary>Aspose.Slides licence; SetLicense refuses every file.</summary>
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw CStandIn.LicenceRefused("Aspose.Slides");
        }
    }
}
