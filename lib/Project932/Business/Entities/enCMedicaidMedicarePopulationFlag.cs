namespace Project932.Business.Entities
{
    /// <summary>
    /// The population a discharge import column counts (its extra column value): Medicare, or Medicaid (whose
    /// columns are summed per year).
    /// </summary>
    public enum enCMedicaidMedicarePopulationFlag
    {
        None = 0,
        Medicare = 1,
        Medicaid = 2
    }
}
