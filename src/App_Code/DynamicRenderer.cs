/*
 * Dispatches a request for a generated file to a renderer chosen from the requested file name,
 * then writes that renderer's headers and content to the response. Process prepares the response
 * with the chosen renderer's file name and extension, using this handler's own as the fallback.
 * GetContent builds its own renderer through GetRenderer, so each call produces a fresh instance.
 */
using System;
using System.Web;
using System.Text;
using System.IO;
using System.Linq;
using Welravia.Library.Utils;
using Welravia.Web.Utils;

[Serializable]
public class CDynamicRenderer : CDynamicRendererBase
{
  #region Constructor
  public CDynamicRenderer(HttpContext mContext) : base(mContext)
  {
  }
  #endregion

  #region Methods
  public override void Process()
  {
    base.Process();

    // Grab the renderer
    var renderer = GetRenderer();
    renderer.PreparseResponseForExport(Response, CLibraryUtils.ForceString(renderer.FileName, FileName), CLibraryUtils.ForceString(renderer.FileExtension, FileExtension));

    // Write out the file content obtained from the renderer
    Response.Write(GetContent());
  }

  public override string GetContent()
  {
    StringBuilder sAns = new StringBuilder();
    sAns.Append(base.GetContent());
    sAns.Append(GetRenderer().GetContent());
    return sAns.ToString();
  }

  public IDynamicRenderer GetRenderer()
  {
    IDynamicRenderer renderer = null;
    // Example: DYNAMIC_Manifest_a_b splits into DYNAMIC, Manifest, a and b, so the type becomes
    // Manifest and Extras gets a and b. A request for DYNAMIC_Manifest.appcache arrives here as
    // DYNAMIC_Manifest.generated, which parses the same way.
    var sFileName = Path.GetFileNameWithoutExtension(CLibraryUtils.ForceString(FileName));
    var tFileName = sFileName.Split(new string[] {"_"}, StringSplitOptions.None);
    var eRenderType = enCDynamicRendererType.None;
    var tLength = tFileName.Length;

    // Names that do not start with DYNAMIC, or that have no second part, stay None and reach the
    // default branch, which throws.
    if (tLength >= 2 && tFileName[0] == "DYNAMIC")
      eRenderType = CUtils.ForceValidEnumValue(tFileName[1], enCDynamicRendererType.None);

    switch (eRenderType)
    {
      case enCDynamicRendererType.Entities:
        renderer = new CEntitiesRenderer(Context);
        break;
      case enCDynamicRendererType.EntitiesPreProcess:
        renderer = new CEntitiesRenderer(Context) { PreProcess = true };
        break;
      case enCDynamicRendererType.Manifest:
        renderer = new CManifestRenderer(Context);
        break;
      case enCDynamicRendererType.WebService:
        renderer = new CWebServiceRenderer(Context);
        break;
        case enCDynamicRendererType.UserCache:
        renderer = new CUserCacheRenderer(Context);
        break;
      default:
        throw new InvalidOperationException("GetRenderer :: no renderer has been associated for the render type ID of " + ((int)eRenderType).ToString());
    }

    if(renderer != null && tLength > 2)
    { // Attempt to pass along parameters specified in the request
      renderer.Extras = tFileName.Skip(2).ToList(); // Skip first two records of DYNAMIC, and the RENDER TYPE
    }

    return renderer;
  }
  #endregion
}
