using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

[Serializable]
public class CDynamicRendererBase : IDynamicRenderer
{
  #region Properties
  public HttpContext Context { get; set; }

  // Shortcuts to the HttpContext's objects
  public HttpResponse Response { get { return Context.Response; } }
  public HttpRequest Request { get { return Context.Request; } }
  
  // Contains the parameters passed from the request
  public List<string> Extras { get; set; }

  /// <summary>
  /// The path is decoded before it is mapped, so an escape such as %20 becomes a real space in the
  /// physical path.
  /// </summary>
  public string URL { get { return Context.Server.UrlDecode(Request.Url.AbsolutePath); } }
  public string FilePath
  {
    get
    {
      string sPath = Context.Server.MapPath(URL);

      // DYNAMIC_Manifest.appcache was having issues with being recognized as a server-side file - will always look for the file physically on the server
      // This was resulting in the file not being generated - setting it to DYNAMIC_Manifest.generated resolves the issue
      if (Path.GetExtension(sPath).Equals(".appcache"))
      {
        // For example, "...\DYNAMIC_Manifest.appcache" becomes "...\DYNAMIC_Manifest.generated".
        // FileName and FileExtension are derived from this, so they report ".generated".
        sPath = Path.GetDirectoryName(sPath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(sPath) + ".generated";
      }

      return sPath;
    }
  }
  public virtual string FileName { get { return Path.GetFileName(FilePath); } }
  public virtual string FileExtension { get { return Path.GetExtension(FileName); } }
  public string ServerPathProjectResources { get { return Context.Server.MapPath(string.Format("~/{0}", CAppManager.ProjectResourcesPath)); } }
  public string ServerPathGlobalResources { get { return Context.Server.MapPath(string.Format("~/{0}", CAppManager.GlobalResourcesPath)); } }
  #endregion

  #region Constructor
  public CDynamicRendererBase(HttpContext mContext)
  {
    Context = mContext;
    // Extras is never null after construction, so renderers can read it even when the request
    // carried no parameters.
    Extras = new List<string>();
  }
  #endregion

  #region Methods
  public virtual void Process() { }

  /// <summary>
  /// The base supplies no content. StringBuilder.Append(null) appends nothing, so derived classes
  /// can prepend this result freely.
  /// </summary>
  public virtual string GetContent() { return null; }

  public virtual bool PreparseResponseForExport(HttpResponse response, string fileName, string fileExtension)
  {
    // The base passes true here, while the manifest renderer passes false.
    return CUtils.PrepareResponseForExport(response, fileName, fileExtension, true);
  }
  #endregion
}
