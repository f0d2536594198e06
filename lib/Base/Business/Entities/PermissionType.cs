/*
 * Each member takes an implicit integer from 0 in declaration order, so its value depends on its
 * position.
 */
using System;
using System.Runtime.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// Permission types (slides a role may export).
    /// </summary>
    public enum enCEPermissionType
    {
        /// <summary>
        /// This is 0; inserting or reordering members shifts the values of every member after that
        /// point.
        /// </summary>
        PPT_All_AEDetectionCost,
        PPT_All_ARC20_163,
        PPT_All_ARC20_PCTWEEK24,
        PPT_All_ARC20_PCTWEEK52,
        PPT_All_DrugCostsPerResponder,
        PPT_All_Efficacy,
        PPT_All_EndOfInductionComparison,
        PPT_All_ExpectedCostPerPatient,
        PPT_All_FixedBudgetAnalysis,
        PPT_All_InductionDuration,
        PPT_All_MonitoringCost,
        PPT_All_PopulationCharacteristics,
        PPT_All_Price,
        /// <summary>
        /// The two PPT_No_ members come last, so they are 13 and 14.
        /// </summary>
        PPT_No_Efficacy_ExpectedCostsPerPatient,
        PPT_No_Efficacy_FiscalYearFunding
    }
}
