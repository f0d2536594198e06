using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project1024.Business.Entities;

namespace Project1024.Business.Entities
{
    /// <summary>
    /// A screen of the 1024 model (ScreenID: enCEModelScreen1024) with the translation key of its title.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelScreen1024
    {
        [DataMember]
        public int ScreenID { get; set; }

        [DataMember]
        public string LanguageKey { get; set; }
    }

    /// <summary>
    /// List of CEModelScreen1024.
    /// </summary>
    [Serializable]
    public class CEModelScreen1024s : CEntityListBase<CEModelScreen1024>
    {
    }

    /// <summary>
    /// Columns of CEModelScreen1024.
    /// </summary>
    public enum enColModelScreen1024
    {
        None,
        ScreenID,
        LanguageKey
    }

    /// <summary>
    /// Keys of the model screens the report exports.
    /// </summary>
    public enum enCEModelScreen1024
    {
        E_PICUO_ULTRATOUCH = 1,
        GraphicalAnalytics = 2,
        WorkflowEfficienciesE_GRAPH_ANALYIICS = 3,
        UltraTouchSmplQualityText = 4,
        UltraTouchStaffTextText = 5,
        BudgetImpact = 6
    }
}

namespace Project1024.Service.Client
{
    /// <summary>
    /// Client of the "ModelScreen1024" table.
    /// </summary>
    public class CSCModelScreen1024 : CSCBase<CSCModelScreen1024, CEModelScreen1024, CEModelScreen1024s, enColModelScreen1024>
    {
    }
}
