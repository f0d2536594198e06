/*
 * Holds one serializable browser setting that picks how client code checks online state, and the
 * constructor selects the AJAX callback approach unless changed afterwards.
 */
using System;
using System.ComponentModel;
using System.Web;

[Serializable]
public class CBrowserConfiguration
{
    [Description("Whether the client code for browser online state check should use AJAX calls with callback method parameter, OR the less preferred and not as reliable 'navigator.onLine' approach.")]
    public bool IsOnlineStateValidationCallback { get; set; }

    public CBrowserConfiguration()
    {
        IsOnlineStateValidationCallback = true; // default
    }
}
