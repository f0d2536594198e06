namespace Project932.Business.Entities
{
    /// <summary>Columns of the AnalysisOption932 lookup.</summary>
    public enum enColAnalysisOption932
    {
        None,
        AnalysisOptionID,
        Name
    }

    /// <summary>Columns of the BedType932 lookup.</summary>
    public enum enColBedType932
    {
        None,
        BedTypeID,
        Name
    }

    /// <summary>Columns of the Brand932 lookup.</summary>
    public enum enColBrand932
    {
        None,
        BrandID,
        Name
    }

    /// <summary>Columns of the DiseaseState932 lookup.</summary>
    public enum enColDiseaseState932
    {
        None,
        DiseaseStateID,
        Name
    }

    /// <summary>Columns of the OperatingCostType932 lookup.</summary>
    public enum enColOperatingCostType932
    {
        None,
        OperatingCostTypeID,
        Name
    }

    /// <summary>Columns of the ProductClassification932 lookup.</summary>
    public enum enColProductClassification932
    {
        None,
        ProductClassificationID,
        Name
    }

    /// <summary>Columns of the brands of a product classification.</summary>
    public enum enColProductClassificationBrand932
    {
        None,
        ProductClassificationBrandID,
        ProductClassificationID,
        BrandID
    }

    /// <summary>Columns of the states of a region.</summary>
    public enum enColRegionState932
    {
        None,
        RegionStateID,
        RegionID,
        StateID
    }

    /// <summary>Columns of a scenario.</summary>
    public enum enColScenario932
    {
        None,
        ScenarioID,
        Name,
        UserID
    }

    /// <summary>Extra (derived) columns of scenario lists.</summary>
    public enum enColScenario932Ext
    {
    }

    /// <summary>Columns of the analyses of a scenario.</summary>
    public enum enColScenarioAnalysisType932
    {
        None,
        ScenarioAnalysisTypeID,
        ScenarioID,
        AnalysisTypeID
    }
}
