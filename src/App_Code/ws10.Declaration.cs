using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using Welravia.Library;
using Welravia.Library.Utils;
using Base.Business.Entities;
using Model.Base.Business.Entities;
using Model.Base.Business.Service;
using Base.Service.Client;
using Project10.Business.Entities;
using Project10.Service.Client;
using Project10.Business.Service;

/// <summary>
/// Works with the services and common logic used by the ws10 webservice.
/// </summary>
// Derives from CBaseWebService
public partial class ws10 : CBaseWebService
{
}
