/*
 * Declares CUserHandler922, a CUserHandler subclass that adds no members and has an empty
 * constructor, so all user-handling behaviour comes unchanged from the base class.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Base.Business.Service.Client;
using Welravia.Library;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using WebApplication.Base;
using WebApplication.Base.Library;
using Project947.Business.Entities;
using Project947.Service.Client;

// Model Entites
using Project922.Business.Entities;
using Project922.Business.Service.Client;
using Project922.Business.Entities.Generated;

public class CUserHandler922 : CUserHandler
{
	public CUserHandler922()
	{
		
	}

    
}
