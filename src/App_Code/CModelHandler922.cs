/*
 * Adapts the shared CModelHandler to one spreadsheet model by fixing its version number, the short
 * keys S1 to S4 that name its worksheets, and the table of named cell references the calculation
 * engine works with. A single country value, taken from the tag's ModelParams string by
 * GetModelCountryFromTag, drives both which workbook file name is returned and which references
 * are registered. The China variant therefore gets its own file and a different set of
 * female-population inputs. GetReferences resolves every sheet through WorksheetMapping, so that
 * mapping must hold each key it asks for. Share type listing passes the base result through with
 * one type removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CalculationEngine;
using Base.Business.Service.Client;
using Base.Business.Entities;
using Base.Business.Entities.Generated;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using WebApplication.Base;
using WebApplication.Base.Library;
using Welravia.Library;
using Project947.Business.Entities;
using Project947.Service.Client;

using Project922.Business.Entities;
using Project922.Business.Service.Client;


/// <summary>
/// Model-specific handler; everything not overridden here comes from CModelHandler.
/// </summary>
public class CModelHandler922 : CModelHandler
{
	public CModelHandler922()
	{
		
	}

    #region Implementation

    /// <summary>
    /// Takes the base file name and, for the China variant only, replaces the whole name with
    /// model_china while keeping the base extension. Path.GetExtension includes the leading dot, so
    /// a base name of model.xlsx becomes model_china.xlsx, and a base name with no extension gives
    /// plain model_china.
    /// </summary>
    public override string GetModelFileName(CModelTag detail)
    {
        string FileName = base.GetModelFileName(detail);

        // Pick with country
        enCEModelSourceCountry922 country = GetModelCountryFromTag(detail);
        // Any other country, including Default for a null tag or an unrecognised ModelParams,
        // keeps the base name unchanged.
        if (country == enCEModelSourceCountry922.China)
            FileName = "model_china" + Path.GetExtension(FileName);

        return FileName;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Fixed version number reported for this model, replacing the base value.
    /// </summary>
    public override int ModelVersionNo { get { return 9; } }

    public override Dictionary<string, string> WorksheetMapping
    {
        get
        {
            // Built on first read into the inherited m_sheetMapping field and reused afterwards.
            // GetReferences indexes it with S1 to S4, so removing or renaming a key makes those
            // lookups throw KeyNotFoundException. The values are the sheet names handed to each
            // CReference.
            if (m_sheetMapping == null)
            {
                m_sheetMapping = new Dictionary<string, string>();
                m_sheetMapping.Add("S1", "BIM Inputs");
                m_sheetMapping.Add("S2", "Fx Estimator Options");
                m_sheetMapping.Add("S3", "Fx Estimator Inputs");
                m_sheetMapping.Add("S4", "Fx Estimator Outputs");
            }

            return m_sheetMapping;
        }
    }
    #endregion
    /// <summary>
    /// Extends the base reference list in place and returns that same collection. Each CReference
    /// gets a name, a group, a worksheet name from WorksheetMapping, four integers bounding a cell
    /// block, a scalar or range kind, an optional display format and, in two entries, a trailing
    /// integer. Country is computed once and used at two points. One input is skipped for China,
    /// and four inputs are added only for China.
    /// </summary>
    public override CalculationEngine.CReferences GetReferences(CModelTag detail, SpreadsheetGear.IWorkbook wb)
    {
        //Start with the default references
        CReferences ret = base.GetReferences(detail, wb);

        // Pick with country
        enCEModelSourceCountry922 country = GetModelCountryFromTag(detail);

        // BASE
        ret.Add(new CReference("RTreatmentAgentLabel", "BIM_Label", WorksheetMapping["S1"], 38, 1, 46, 1, enReferenceType.Scalar));

        // INPUTS
        ret.Add(new CReference("ITimeHorizon", "IDemographics", WorksheetMapping["S1"], 3, 2, 3, 2, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IAge", "IDemographics", WorksheetMapping["S1"], 8, 2, 8, 2, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("ITScore", "IDemographics", WorksheetMapping["S1"], 8, 3, 8, 3, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IMinimumFractures", "IDemographics", WorksheetMapping["S1"], 8, 4, 8, 4, enReferenceType.Range, enCModelReferenceFormatType.Integer));

        ret.Add(new CReference("IPopulationSize", "IDemographics", WorksheetMapping["S1"], 5, 2, 5, 2, enReferenceType.Range, enCModelReferenceFormatType.Integer));

        // Read as start row, start column, end row, end column, the pattern the blocks here
        // follow: IPercentTreated spans row 22 across columns 2 to 4. Each of the next treatment
        // entries covers rows 11 to 19 in a single column, so they line up row by row.
        ret.Add(new CReference("IPercentTreated", "ITreatments", WorksheetMapping["S1"], 22, 2, 22, 4, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("ITreatmentIncludeAnalysis", "ITreatments", WorksheetMapping["S1"], 11, 2, 19, 2, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IAverageCostPerDay", "ITreatments", WorksheetMapping["S1"], 11, 3, 19, 3, enReferenceType.Range, enCModelReferenceFormatType.DecimalBudget));
        ret.Add(new CReference("IMaximumDuration", "ITreatments", WorksheetMapping["S1"], 11, 4, 19, 4, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IOneYearContinuation", "ITreatments", WorksheetMapping["S1"], 11, 5, 19, 5, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_BIM_BaseMarketShare", "ITreatments", WorksheetMapping["S1"], 25, 2, 33, 2, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_BIM_ComparisonMarketShare", "ITreatments", WorksheetMapping["S1"], 25, 3, 33, 3, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_BIM_TreatedPatientsMarketShare", "ITreatments", WorksheetMapping["S1"], 25, 4, 33, 4, enReferenceType.Range, enCModelReferenceFormatType.Percentage));

        // These three fracture ranges are built without a format argument, unlike the entries
        // around them. Each one takes one column of rows 38 to 46, the same rows as the
        // RTreatmentAgentLabel block in column 1.
        ret.Add(new CReference("ITreatmentHipFracture", "IFractures", WorksheetMapping["S1"], 38, 2, 46, 2, enReferenceType.Range));
        ret.Add(new CReference("ITreatmentVerbalFracture", "IFractures", WorksheetMapping["S1"], 38, 3, 46, 3, enReferenceType.Range));
        ret.Add(new CReference("ITreatmentNonHipFracture", "IFractures", WorksheetMapping["S1"], 38, 4, 46, 4, enReferenceType.Range));
        // Covers rows 49 to 51 by columns 2 to 4, a three-by-three block.
        ret.Add(new CReference("IFractureCosts", "IFractures", WorksheetMapping["S1"], 49, 2, 51, 4, enReferenceType.Range, enCModelReferenceFormatType.DecimalBudget));

        // OUTPUTS
        ret.Add(new CReference("R_BIM_MarketShareTotal", "BIM_Outputs_MarketShare", WorksheetMapping["S1"], 34, 2, 34, 4, enReferenceType.Scalar, enCModelReferenceFormatType.Percentage));
        // Output totals come from the S2 sheet, not S1. Base figures sit in column 2 or 12 and
        // comparison figures in column 7 or 12 at a lower row band, so base and comparison pairs
        // must be edited together.
        ret.Add(new CReference("R_BIM_BaseFractureTotal", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 15, 12, 18, 12, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("R_BIM_ComparisonFractureTotal", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 21, 12, 24, 12, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_Pharmacy_Cost_Base", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 16, 2, 24, 2, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("R_Pharmacy_Cost_Total_Base", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 15, 2, 15, 2, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("R_Pharmacy_Cost_Comparison", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 16, 7, 24, 7, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("R_Pharmacy_Cost_Total_Comparison", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 15, 7, 15, 7, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_Total_Fracture_Cost_Base", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 25, 2, 25, 2, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_Total_Fracture_Cost_Comparison", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 25, 7, 25, 7, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_Direct_Fracture_Cost_Base", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 27, 2, 29, 2, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_Direct_Fracture_Cost_Comparison", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 27, 7, 29, 7, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_Indirect_Fracture_Cost_Base", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 31, 2, 33, 2, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_Indirect_Fracture_Cost_Comparison", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 31, 7, 33, 7, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("R_PMPM_Base", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 35, 2, 35, 2, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("R_PMPM_Comparison", "BIM_Outputs_Osteo", WorksheetMapping["S2"], 35, 7, 35, 7, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        // FX ESTIMATOR
        ret.Add(new CReference("IFxAge", "IFractureCalcInputs", WorksheetMapping["S3"], 4, 2, 4, 2, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IFxTScore", "IFractureCalcInputs", WorksheetMapping["S3"], 4, 3, 4, 3, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        // These Fx estimator inputs are spread across S3 and S2, so moving either sheet's layout
        // affects this group.
        ret.Add(new CReference("IFxPrevalent", "IFractureCalcInputs", WorksheetMapping["S2"], 3, 2, 5, 2, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IFxFuture", "IFractureCalcInputs", WorksheetMapping["S2"], 3, 3, 3, 3, enReferenceType.Range, enCModelReferenceFormatType.Integer));

        ret.Add(new CReference("IWomenAtRiskCI", "Fx_Options", WorksheetMapping["S2"], 12, 2, 12, 2, enReferenceType.Scalar, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IPopAtRiskCI", "Fx_Options", WorksheetMapping["S2"], 12, 3, 12, 3, enReferenceType.Scalar, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("IApplyFilter", "IDemographics", WorksheetMapping["S2"], 12, 1, 12, 1, enReferenceType.Range, enCModelReferenceFormatType.Integer));

        ret.Add(new CReference("R_Fx_WomenAtRisk", "Fx_Output", WorksheetMapping["S2"], 3, 6, 5, 9, enReferenceType.Scalar, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("R_Fx_PopAtRisk", "Fx_Output", WorksheetMapping["S2"], 3, 6, 5, 9, enReferenceType.Scalar, enCModelReferenceFormatType.Integer));
        ret.Add(new CReference("R_Fx_ProjectedCosts", "FxOutput", WorksheetMapping["S2"], 3, 12, 5, 15, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("R_Fx_ProjectedFractures", "FxOutput", WorksheetMapping["S2"], 3, 19, 11, 22, enReferenceType.Scalar, enCModelReferenceFormatType.DecimalLong));

        ret.Add(new CReference("I_NMBIM_PercentOfPopulation", "NMInput", WorksheetMapping["S1"], 101, 2, 110, 2, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_NMBIM_FemalePercentOfPopulation", "NMInput", WorksheetMapping["S1"], 101, 3, 110, 3, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_NMBIM_BaselineFemaleFractureRate", "NMInput", WorksheetMapping["S1"], 115, 2, 124, 4, enReferenceType.Range, enCModelReferenceFormatType.DecimalLong, 6));
        ret.Add(new CReference("I_NMBIM_SixMonthFemaleMortalityRate", "NMInput", WorksheetMapping["S1"], 127, 2, 136, 2, enReferenceType.Range, enCModelReferenceFormatType.DecimalLong, 5));
        ret.Add(new CReference("I_NMBIM_Age_TScore_25", "NMInput", WorksheetMapping["S1"], 140, 2, 149, 4, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_NMBIM_Age_TScore_3", "NMInput", WorksheetMapping["S1"], 140, 5, 149, 7, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_NMBIM_Age_TScore_35", "NMInput", WorksheetMapping["S1"], 140, 8, 149, 10, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        ret.Add(new CReference("I_NMBIM_Age_TScore_4", "NMInput", WorksheetMapping["S1"], 140, 11, 149, 13, enReferenceType.Range, enCModelReferenceFormatType.Percentage));
        // For China, I_NMFX_FemalePop is not registered. The China-only block below instead
        // registers three population blocks on S3, at rows 34 to 43, 47 to 56 and 60 to 69. Each
        // spans columns 2 to 4 or 5, matching the ten-row by four-column shape of the skipped rows
        // 18 to 27 block, plus the IFxPopulationChangeMode cell at 4,4.
        if (country != enCEModelSourceCountry922.China)
        {
            ret.Add(new CReference("I_NMFX_FemalePop", "NMInput", WorksheetMapping["S3"], 18, 2, 27, 5, enReferenceType.Range, enCModelReferenceFormatType.Integer));
        }
        ret.Add(new CReference("I_NMFX_FractureCost", "NMInput", WorksheetMapping["S3"], 30, 2, 30, 4, enReferenceType.Range, enCModelReferenceFormatType.DecimalBudget));

        ret.Add(new CReference("R_NM_AgeRange", "NMOutput", WorksheetMapping["S1"], 101, 1, 110, 1, enReferenceType.Range, enCModelReferenceFormatType.AgeRange));
        ret.Add(new CReference("I_NM_Teriparatide_Efficacy_Phaseout", "NMOutput", WorksheetMapping["S1"], 71, 2, 73, 4, enReferenceType.Range, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("I_NM_Fracture_RR_Given_Verte_Frac", "NMOutput", WorksheetMapping["S1"], 92, 2, 94, 2, enReferenceType.Range, enCModelReferenceFormatType.DecimalLong));
        ret.Add(new CReference("I_NM_Increased_Multi_Frac_Risk", "NMOutput", WorksheetMapping["S1"], 96, 2, 96, 2, enReferenceType.Range, enCModelReferenceFormatType.Percentage));

        // China only
        switch (country)
        {
            // China is the only case; Default adds nothing here. A new country needs a case both
            // here and in GetModelCountryFromTag.
            case enCEModelSourceCountry922.China:
                {
                    ret.Add(new CReference("IFxPopulationChangeMode", "IFractureCalcInputs", WorksheetMapping["S3"], 4, 4, 4, 4, enReferenceType.Range, enCModelReferenceFormatType.Integer));
                    ret.Add(new CReference("IFxFemalePopulationModeAverage", "IFractureCalcInputs", WorksheetMapping["S3"], 34, 2, 43, 5, enReferenceType.Range, enCModelReferenceFormatType.Integer));
                    ret.Add(new CReference("IFxFemalePopulationModeSmall", "IFractureCalcInputs", WorksheetMapping["S3"], 47, 2, 56, 5, enReferenceType.Range, enCModelReferenceFormatType.Integer));
                    ret.Add(new CReference("IFxFemalePopulationModeLarge", "IFractureCalcInputs", WorksheetMapping["S3"], 60, 2, 69, 5, enReferenceType.Range, enCModelReferenceFormatType.Integer));
                }
                break;
        }

        return ret;
    }
    #region Share
    /// <summary>
    /// Returns a new collection holding the base list's share types except those with ShareTypeID
    /// 10, in the base order. coll is only read, so for base IDs 1, 10, 12 the result is 1, 12.
    /// Every entry with ID 10 is dropped, not just the first.
    /// </summary>
    public override CEShareTypes ShareTypesList(int AuthUserID, CModelTag tag)
    {
        // Start with an empty list
        CEShareTypes ret = new CEShareTypes();

        // List all share types
        CEShareTypes coll = base.ShareTypesList(AuthUserID, tag);

        // Leave out share type 10
        ret.AddRange(from o in coll where o.ShareTypeID != 10 select o);

        return ret;
    }

    #endregion

    #region Utils

    /// <summary>
    /// Maps a tag to a country. A null tag gives Default, as does any ModelParams other than the
    /// exact, case-sensitive string MODEL_CHINA. GetModelFileName and GetReferences both call this,
    /// so they always agree on the variant for the same tag.
    /// </summary>
    public enCEModelSourceCountry922 GetModelCountryFromTag(CModelTag detail)
    {
        // Default
        enCEModelSourceCountry922 country = enCEModelSourceCountry922.Default;

        // Pick with country
        if (detail != null)
        {
            // A switch on a null string matches no constant case, so a null ModelParams also
            // leaves Default in place.
            switch (detail.ModelParams)
            {
                case "MODEL_CHINA": country = enCEModelSourceCountry922.China; break;
            }
        }

        return country;
    }
    #endregion
}
