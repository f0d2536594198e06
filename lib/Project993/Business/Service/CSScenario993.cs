using Base.Business.Entities;
using Project993.Service.Client;

namespace Project993.Business.Service
{
    /// <summary>
    /// Business service of the scenarios of project 993.
    /// </summary>
    public static class CSScenario993
    {
        /// <summary>After an online model scenario was saved: updates the project scenarios that use it (CSCProject993.ScenarioEntityOnUpdate).</summary>
        public static void ScenarioEntityOnUpdate(CEModelScenarioJSON modelScenario)
        {
            if (modelScenario != null && modelScenario.ScenarioID != 0)
            {
                CSCProject993.Instance().ScenarioEntityOnUpdate("model_scenario", 0, modelScenario.ScenarioID);
            }
        }
    }
}
