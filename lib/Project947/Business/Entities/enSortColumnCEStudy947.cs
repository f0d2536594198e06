namespace Project947.Business.Entities
{
    /// <summary>
    /// Sort orders of the 947 study list.
    /// </summary>
    public enum enSortColumnCEStudy947
    {
        None,
        NameASC,
        AuthorInvestigatorLastNameASC,
        EndDateDESC,
        DateAddedDESC,
        DateModifiedDESC
    }
}
