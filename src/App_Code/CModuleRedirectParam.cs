/*
 * Describes where a module redirect should go: the module, view type, control name, free-form
 * parameters and a login flag. The class can be serialized by the runtime and as a data contract.
 */
using System;
using System.Runtime.Serialization;
using Welravia.Library.Entities;
using Welravia.Library.Utils;
using Welravia.Library.AppManager;
using Welravia.Web.Library;

[Serializable]
[DataContract]
public class CModuleRedirectParam
{
	[DataMember]
	public int? ModuleID { get; set; }
	[DataMember]
	public int? ModuleViewType { get; set; }
	[DataMember]
	public string ControlName { get; set; }
	[DataMember]
	public object Parameters { get; set; }
	[DataMember]
	public bool RequiresLogin { get; set; }

	public CModuleRedirectParam()
	{
		ModuleID = null;
		ModuleViewType = null;
		ControlName = null;
		Parameters = null;
		// Redirects require login unless a caller clears this flag.
		RequiresLogin = true;
	}
}
