/*
 * Describes how one served file type is answered: its extension, whether the response is cleared
 * and completed after writing, and whether a controller may rewrite its tokens; the list type
 * collects these settings.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CFileResponseSetting
{
    public string Extension { get; set; }
    public bool IsClearResponse { get; set; }
    public bool HasControllerSupport { get; set; }

    public CFileResponseSetting()
    {
        Extension = "";
        IsClearResponse = false;
        HasControllerSupport = false;
    }

    public CFileResponseSetting(string fileExt, bool mIsClearResponse)
    {
        Extension = fileExt;
        IsClearResponse = mIsClearResponse;
        HasControllerSupport = false;
    }
}

[Serializable]
public class CFileResponseSettings : List<CFileResponseSetting>
{
    public CFileResponseSettings() : base() { }
}
