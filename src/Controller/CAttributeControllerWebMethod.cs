/*
 * Attribute carrying one flag, IsEmailExceptions, which the constructor sets true through virtual
 * Init.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Controller
{
	public class CAttributeControllerWebMethod : Attribute
	{
		public bool IsEmailExceptions { get; set; }

		public CAttributeControllerWebMethod()
		{
			Init();
		}

		/// <summary>
		/// Overrides run during base construction, before derived constructor bodies execute.
		/// </summary>
		public virtual void Init()
		{
			IsEmailExceptions = true;
		}
	}
}
