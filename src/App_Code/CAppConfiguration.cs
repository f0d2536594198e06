using System;
using System.Web;
using WebApplication;

///<summary>
/// Project specific application default settings.  Also provides for saving configuration.
///</summary>
[Serializable]
public class CAppConfiguration
{
    /// <summary>
    /// The release version, which bumps with each new release (and fall-back etc. deployment).
    /// </summary>
    public CVersion AppVersion { get; set; }

    ///<summary>
    /// The pagesize for any paging in the application.
    ///</summary>
    public int PageSize { get; set; }

    /// <summary>
    /// The number of pagenum selectors to show in the pagination, when doing paged calls
    /// </summary>
    public int PageNumIndexToShow { get; set; }

    /// <summary>
    /// Default direction (true=asc) when sorting as default
    /// </summary>
    public bool SortHeaderDefaultIsASC { get; set; }

    /// <summary>
    /// The default language version (e.g. 'en')
    /// </summary>
    public string DefaultLanguageVersion { get; set; }

    /// <summary>
    /// Every setting starts with a working default, so a new instance is usable before any values
    /// are assigned to it.
    /// </summary>
    public CAppConfiguration()
    {
        AppVersion = new CVersion(); // default to first release version

        // Page size and selector count apply across the whole application, so changing them alters
        // all paged lists.
        PageSize = 50; // default
        PageNumIndexToShow = 11;
        SortHeaderDefaultIsASC = true;
        DefaultLanguageVersion = "en";
    }
}
