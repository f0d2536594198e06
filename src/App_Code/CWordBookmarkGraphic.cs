/*
 * Pairs a bookmark name with an image file path, plus a list type holding these pairs for
 * insertion at matching bookmarks.
 */
using System;
using System.Collections.Generic;
using System.Web;

[Serializable]
public class CWordBookmarkGraphic
{
    public string BookmarkName
    {
        get;
        set;
    }
    public string FilePath
    {
        get;
        set;
    }

    public CWordBookmarkGraphic()
    {
        BookmarkName = "";
        FilePath = "";
    }
}

[Serializable]
public class CWordBookmarkGraphics : List<CWordBookmarkGraphic>
{

}
