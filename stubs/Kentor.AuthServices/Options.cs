// Stand-in for Kentor.AuthServices (not served by any registry): the service-provider options. No identity provider
// is configured here, so the stand-in signs in nobody.
namespace Kentor.AuthServices.Configuration
{
    /// <summary>The options of the SAML2 service.</summary>
    public interface IOptions
    {
        SPOptions SPOptions { get; }
    }

    /// <summary>Options of this site as a service provider.</summary>
    public class SPOptions
    {
        public SPOptions()
        {
            ModulePath = "/AuthServices";
        }

        /// <summary>Application-relative path the module answers under.</summary>
        public string ModulePath { get; set; }
    }

    /// <summary>The service options as configured (defaults: no identity provider).</summary>
    public class Options : IOptions
    {
        private static readonly Options s_fromConfiguration = new Options();

        public Options()
        {
            SPOptions = new SPOptions();
        }

        public static IOptions FromConfiguration
        {
            get { return s_fromConfiguration; }
        }

        public SPOptions SPOptions { get; private set; }

        /// <summary>Allows SHA256 XML signatures; the stand-in checks no signature, so there is nothing to register.</summary>
        public static void GlobalEnableSha256XmlSignatures()
        {
        }
    }
}

namespace Kentor.AuthServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kentor.AuthServices.Saml2P
{
    internal static class NamespaceMarker
    {
    }
}
