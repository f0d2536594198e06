/*
 * Serializable sync detail holding deleted scenarios, initialised empty so the property is
 * non-null after construction.
 */
using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Project1088
{
	[Serializable]
	[DataContract]
	public class COfflineSyncDetail1088
	{
		[DataMember]
		public CEModelScenarios DeletedScenarios { get; set; }

		public COfflineSyncDetail1088()
		{
			DeletedScenarios = new CEModelScenarios();
		}
	}
}
