/*
 * Wraps a CSearchable built from optional search terms and columns, alongside a fresh
 * CServiceResult; RankResults hands a slide collection to Search.getSearch and returns whatever it
 * yields.
 */
using Project10.Business.Entities;

public class CSearch
{
    public CServiceResult returnable;
    public CSearchable Search;

    public CSearch()
    {
        returnable = new CServiceResult();
        Search = new CSearchable();
    }

    public CSearch(string[] Terms)
    {
        returnable = new CServiceResult();
        Search = new CSearchable(Terms);
    }

    public CSearch(string[] Terms,string[] Columns)
    {
        returnable = new CServiceResult();
        Search = new CSearchable(Terms, Columns);
    }

    public CESlideText10s RankResults(CESlideText10s slides)
    {
        return Search.getSearch(slides);
    }
}
