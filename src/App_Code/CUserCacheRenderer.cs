/*
 * Renders a dynamic script named user_cache.js whose content is whatever the project handler's
 * GetUserCacheRenderer returns, followed by a line break.
 */
using System;
using System.Web;

using System.Text;

using Welravia.Web.Base;
using Welravia.Library.Logic;



/// <summary>
/// Summary description for CUserCacheRenderer
/// </summary>
[Serializable]
public class CUserCacheRenderer
    : CDynamicRendererBase
{
    public CUserCacheRenderer(HttpContext mContext)
        : base(mContext)
    {
    }

    public override string FileName
    {
        get
        {
            return "user_cache.js";
        }
    }

    public override string GetContent()
    {
        StringBuilder sb = new StringBuilder();

        // A null return from the handler still yields just a line break, because StringBuilder
        // appends nothing for a null string.
        sb.AppendLine(CAppManager.ProjectHandler.GetUserCacheRenderer());

        return sb.ToString();
    }
}
