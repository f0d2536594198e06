/*
 * A string-keyed lookup that adds nothing to its base's typed getters.
 */
using System.Web;

namespace Controller
{
    public class CExtendedFilterLookup : CExtendedLookupBase
    {
        public CExtendedFilterLookup() : base()
        {

        }
    }
}
