using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Base.Business.Entities.Generated;
using Project10.Business.Entities;
using Welravia.Library.Utils;
 
/// <summary>
/// Summary description for CSearchable
/// </summary>
public class CSearchable
{
    public CSearchPoint SearchPoint;
    public string[] SearchTerms;
    
    public CSearchable()
    {
    }
    
    public CSearchable(string[] Terms)
    {
        SearchTerms = Terms;
        SearchPoint = new CSearchPoint();
    }

    public CSearchable(string[] Terms, string[] Columns)
    {
        this.SearchTerms = Terms;
        this.SearchPoint = new CSearchPoint(Columns);
    }

    /// <summary>
    /// Variance counts how many distinct terms occur in any column; Occurance counts every match.
    /// E.g. terms {"a","b"} with "a" matched 3 times and "b" not found give Variance 1, Occurance
    /// 3.
    /// </summary>
    public CESlideText10s getSearch(CESlideText10s slides)
    {
        // define how many results we have in order to initialize our rank system
        CSearchRanking Ranking = new CSearchRanking(slides.Count);
        int i = 0;
        
        // scan all the slide posts manually
        foreach (CESlideText10 search in slides)
        {
            // using the amount of columns we want to search on, take the amount we found and rank it
            CSearchRank Rank = Ranking.Rankings[i] = new CSearchRank();

            // this gives us a reference to find the item in the future
            Rank._SearchItem = search;
            Rank.Date = search.DateModified;

            // for each term determine how many times and where it is found in the content of the post
            foreach (string term in this.SearchTerms)
            {
                // An empty term would match at every position; a null term throws here.
                if (term.Length == 0) continue;
                int before = Rank.Occurance;
                foreach (string field in this.SearchPoint.Columns)
                {
                    int index = 0;
                    do
                    {
                        // Each column must name a public property of CESlideText10. Matching
                        // ignores case and advances by one, so overlapping hits count: "aa" in
                        // "aaa" counts 2.
                        index = CLibraryUtils.ForceString(search.GetType().GetProperty(field).GetValue(search, null)).ToLower().IndexOf(term.ToLower(), index);
                        if (index != -1)
                        {
                            Rank.Occurance += 1;
                            index += 1;
                        }
                    } while (index != -1);
                }

                if (Rank.Occurance > before)
                {
                    Rank.Variance += 1;
                }
            }

            i++;
        }

        // using LINQ we sort the rankings
        Ranking.Rankings = Ranking.Rankings.OrderBy(p => p.Variance).ThenBy(p => p.Occurance).ToArray();
        slides = new CESlideText10s();
        
        // load our list of results from the largest to the lowest
        for (i = Ranking.Rankings.Length - 1; i >= 0; i--)
        {
            // The ascending sort is read backwards: most terms matched first, ties broken by more
            // matches. Slides that matched no term are dropped.
            if (Ranking.Rankings[i].Variance != 0)
            {
                slides.Add(Ranking.Rankings[i]._SearchItem);
            }
        }
        
        // filter duplicates in search with LINQ query
        CESlideText10s newslides = new CESlideText10s();
        // Keeps one slide per SlideID; GroupBy yields groups in first-appearance order, so the
        // ranking order survives.
        newslides.AddRange((from x in (slides.Concat(slides))
        group x by x.SlideID into g
        select g.OrderByDescending(y => y.DateAdded).First()).ToList());
        return newslides;
    }
    
    public CESlideText10s getSearch(string Term, CESlideText10s slides)
    {
        // Overwrites SearchTerms on this instance, so later calls to getSearch(slides) reuse this
        // single term.
        this.SearchTerms = new System.String[]
        {
            Term
        };
        return getSearch(slides);
    }
}

public class CSearchRanking 
{
    public CSearchRank[] Rankings;

    public CSearchRanking(int TotalResults)
    {
        this.Rankings = new CSearchRank[TotalResults];
        for (int i = 0; i < TotalResults; i++)
        {
            this.Rankings[i] = new CSearchRank();
        }
    }
}

public class CSearchRank 
{
    public int Variance { get; set; }
    public int Occurance { get; set; }
    public DateTime? Date { get; set; }
    public object SearchItem;
    public CESlideText10 _SearchItem;

    public CSearchRank()
    {
        this.Variance = 0;
        this.Occurance = 0;
    }
}
