namespace Project865.Business.Entities
{
    /// <summary>DRG types (keys of the DRG type lookup).</summary>
    public enum enCEDRGType865
    {
        None = 0
    }

    /// <summary>Cost groups of a facility estimate.</summary>
    public enum enCECostGroup865
    {
        None = 0
    }

    /// <summary>Columns of the DRG types of a facility.</summary>
    public enum enColFacilityDRGType865
    {
        None,
        FacilityDRGTypeID,
        FacilityID,
        DRG_TypeID
    }

    /// <summary>Columns of the DRG type estimates of a facility.</summary>
    public enum enColFacilityDRGTypeEstimate865
    {
        None,
        FacilityDRGTypeEstimateID,
        FacilityID,
        DRG_TypeID
    }

    /// <summary>Columns of the cost group estimates of a facility.</summary>
    public enum enColFacilityCostGroupEstimate865
    {
        None,
        FacilityCostGroupEstimateID,
        FacilityID,
        CostGroupID
    }

    /// <summary>Columns of the general estimates of a facility.</summary>
    public enum enColFacilityGeneralEstimate865
    {
        None,
        FacilityGeneralEstimateID,
        FacilityID
    }
}
