/*
 * Project user handler that inherits all behaviour; its IsActive override returns the base result
 * unchanged.
 */
using Welravia.Library.Utils;
using Welravia.Library.Security;
using Welravia.Library.Security.Cryptography;
using Base.Business.Entities;
using WebApplication.Utils;
using Base.Process;
using Base.Business.Utils;
using System.Net.Mail;

using Project1088.Service.Data;
using Project1088.Business.Entities;

namespace Project1088
{
	public class CUserHandler1088 : CUserHandler
	{
		public CUserHandler1088():base()
		{
			
		}		

		public override bool IsActive(CEUser item)
		{
			bool b = base.IsActive(item);
			return b;
		}
    }
}
