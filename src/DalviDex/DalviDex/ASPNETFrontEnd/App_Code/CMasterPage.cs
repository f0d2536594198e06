using System.Web;
using System.Web.UI;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

public class CMasterPage : MasterPage
{
    #region Properties
    /// <summary>
    /// Sets whether down-level format elements should rendered when master page output
    /// Minimal format is for scenarios where certain referenced assets intentionally render
    /// without down-level IE style hints (IE5, IE6, IE7 hacks)
    /// </Summary>
    public bool IsMinimalFormat { get; set; }
    #endregion

    #region Constructor
    /// <summary>
    /// Full down-level output is the default until a page sets IsMinimalFormat.
    /// </summary>
    public CMasterPage()
    {
        this.IsMinimalFormat = false;
    }
    #endregion
}
