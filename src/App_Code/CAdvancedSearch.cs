/*
 * Wraps a CAdvancedSearchable built from term objects or from parallel term and type arrays, gives
 * it a CSearchPoint over the given columns, and hands slide collections to it for boolean
 * filtering. Each constructor also sets returnable to a fresh CServiceResult.
 */
using Project10.Business.Entities;

/// <summary>
/// Summary description for CAdvancedSearch
/// </summary>
public class CAdvancedSearch : CSearch
{
    public CAdvancedSearchable Search;
    
	public CAdvancedSearch()
	{
        returnable = new CServiceResult();
        Search = new CAdvancedSearchable();
	}

    public CAdvancedSearch (CAdvancedSearchTerm[] Terms, string[] Columns)
    {
        returnable = new CServiceResult();
        Search = new CAdvancedSearchable(Terms);
        Search.SearchPoint = new CSearchPoint(Columns);
    }

    /// <summary>
    /// Terms and Types are paired by index.
    /// </summary>
    public CAdvancedSearch(string[] Terms, int[] Types, string[] Columns)
    {
        returnable = new CServiceResult();
        Search = new CAdvancedSearchable(Terms, Types);
        Search.SearchPoint = new CSearchPoint(Columns);
    }

    public CESlideText10s AdvancedRankResults (CESlideText10s slides)
    {
        return Search.getAdvancedSearch(slides);
    }
}
