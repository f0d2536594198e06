using System.Web;

using Welravia.Library.Utils;

using Base.Business.Entities;

using Project947.Business.Entities;
using Project947.Service.Client;

namespace Project947
{
    public partial class CProjectHandler947 : CProjectHandlerBase
    {
        
    }
}
