/*
 * Combines single-term searches over slide text into boolean queries. Each CAdvancedSearchTerm
 * pairs a string with a numeric operator. getAdvancedSearch walks the terms in order, gets each
 * term's matches from the inherited getSearch, and narrows, removes or groups them with searchAND
 * and searchNOT. SearchTerms and the inherited SearchPoint must both be set before searching.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Project10.Business.Entities;
using System.Linq;

/// <summary>
/// Summary description for CAdvancedSearchable
/// </summary>
public class CAdvancedSearchTerm
{
    public int searchType;
    public string searchTerm;
    
    public CAdvancedSearchTerm()
    {
    }

    public CAdvancedSearchTerm(string term, int type)
    {
        this.searchType = type;
        this.searchTerm = term;
    }
}

public class CAdvancedSearchable : CSearchable
{
    public CAdvancedSearchTerm[] SearchTerms;
    
    public CAdvancedSearchable()
    {
        
    }

    public CAdvancedSearchable(CAdvancedSearchTerm[] terms)
    {
        SearchTerms = terms;
    }

    public CAdvancedSearchable(string[] terms, int[] types)
    {
        // Types needs at least as many entries as terms, or the loop throws.
        CAdvancedSearchTerm[] searchTerms = new CAdvancedSearchTerm[terms.Length];
        for (int i = 0; i < terms.Length; i++)
        {
            searchTerms[i] = new CAdvancedSearchTerm(terms[i], types[i]);
        }
        SearchTerms = searchTerms;
    }

    /// <summary>
    /// Keeps the items of collection whose SlideID also appears in the term's matches, in
    /// collection order and once per SlideID, and returns them as a new list.
    /// </summary>
    private List<CESlideText10> searchAND (List<CESlideText10> collection, string Term, CESlideText10s slides)
    {
        List<CESlideText10> newList = getSearch(Term, slides);
        List<CESlideText10> finalList = new List<CESlideText10>();
        List<int> itemIDs = new List<int>();

        foreach (var item in collection)
        {
            foreach (var item2 in newList)
            {
                if (item2.SlideID == item.SlideID && !itemIDs.Contains(item.SlideID))
                {
                    itemIDs.Add(item.SlideID);
                    finalList.Add(item);
                }
            }
        }

        return finalList;
    }

    /// <summary>
    /// Unlike searchAND, this removes matches from the passed list itself and returns that same
    /// list.
    /// </summary>
    private List<CESlideText10> searchNOT (List<CESlideText10> collection, string Term, CESlideText10s slides)
    {
        List<CESlideText10> newList = getSearch(Term, slides);

        // Walking from the end means a removal never shifts an item that is still to be checked.
        for (int i = collection.Count - 1; i >= 0; i--)
        {
            foreach (CESlideText10 item2 in newList)
            {
                if (item2.SlideID == collection[i].SlideID)
                {
                    collection.Remove(collection[i]);
                    break;
                }
            }
        }

        return collection;
    }

    public CESlideText10s getAdvancedSearch (CESlideText10s slides)
    {
        // A copy, so the in-place removals in searchNOT never alter the caller's slides.
        List<CESlideText10> initList = new List<CESlideText10>(slides);
        List<List<CESlideText10>> listList = new List<List<CESlideText10>>();

        foreach (CAdvancedSearchTerm term in SearchTerms)
        {
            // Types 0 and 2 apply AND and NOT to the newest OR group, or to initList before any
            // group exists, and type 1 opens a new group. For example, (a,3),(b,0),(c,1),(d,2)
            // yields (a AND b) OR (c NOT d).
            switch(term.searchType)
            {
                case 0:
                    if (listList.Count > 0)
                    {
                        listList[listList.Count - 1] = searchAND(listList.Last(), term.searchTerm, slides);
                    }
                    else
                    {
                        initList = searchAND(initList, term.searchTerm, slides);
                    }
                    break;

                case 1:
                    List<CESlideText10> nextList = getSearch(term.searchTerm, slides);
                    listList.Add(nextList);
                    break;

                case 2:
                    if (listList.Count > 0)
                    {
                        listList[listList.Count - 1] = searchNOT(listList.Last(), term.searchTerm, slides);
                    }
                    else
                    {
                        initList = searchNOT(initList, term.searchTerm, slides);
                    }
                    break;

                // Any other type discards earlier results and restarts initList from this term's
                // matches.
                default:
                    initList = getSearch(term.searchTerm, slides);
                    break;
            }
        }

        CESlideText10s newslides = new CESlideText10s();
        foreach(List<CESlideText10> allisList in listList)
        {
            // Each pass unions one group into initList, and where a SlideID repeats it keeps the
            // copy with the latest DateAdded.
            initList = (from x in (initList.Concat(allisList))
                            group x by x.SlideID into g
                            select g.OrderByDescending(y => y.DateAdded).First()).ToList();
        }
        newslides.AddRange(initList);
        return newslides;
    }
}
