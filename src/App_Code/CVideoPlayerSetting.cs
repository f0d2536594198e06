/*
 * Holds the options for one HTML5 video player and turns them into markup. The constructor and
 * LoadFromContext reset every field to defaults through init, and LoadFromContext then overrides
 * them from request values. GetHTML renders a video element plus a script that starts the player.
 * It first writes a template with %%NAME%% tokens and fills them all in one pass at the end, so
 * the options and encoded source URLs can be computed after the markup text. The element id from
 * GetVideoElementID is shared by the tag, the jQuery lookup and the videojs call.
 */
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using System;
using System.Collections.Specialized;
using System.Text;
using System.Web;

[Serializable]
public class CVideoPlayerSetting
{
  public bool ToggleControls { get; set; }

  public bool IsAutoPlay { get; set; }

  public bool IsPreLoad { get; set; }

  public bool IsLoop { get; set; }

  public string PosterURL { get; set; }

  public int Width { get; set; }

  public int Height { get; set; }

  public string SourceURL_MP4 { get; set; }

  public string SourceURL_WEBM { get; set; }

  public string SourceURL_OGG { get; set; }

  public string ID { get; set; }

  public string CallbackVideoEndJS { get; set; }

  public string CallbackVideoPlayerOnReadyJS { get; set; }

  public CVideoPlayerSetting() { init(); }

  /// <summary>
  /// Shared by the constructor and LoadFromContext, so a reused instance starts from the same
  /// defaults. The two callback scripts call the parent window's handlers only when the parent
  /// defines them.
  /// </summary>
  private void init()
  {
    ToggleControls = true;
    IsAutoPlay = false;
    IsPreLoad = false;
    IsLoop = false;
    PosterURL = getDefaultVideoPosterURL();
    Width = 640;
    Height = 264;
    SourceURL_MP4 = "";
    SourceURL_WEBM = "";
    SourceURL_OGG = "";
    ID = "ctlVideo";
    // m_playerInstance is the script variable declared in the markup GetHTML emits; the player's
    // ready handler fills it.
    CallbackVideoEndJS = "if (parent['global_onVideoEnd']) { parent.global_onVideoEnd(this, m_playerInstance); }";
    CallbackVideoPlayerOnReadyJS = "if (parent['global_onVideoPlayerReady']) { parent.global_onVideoPlayerReady(this); }";
  }

  private string getDefaultVideoPosterURL() { return string.Format("{0}{1}backgrounds/video_poster.jpg", CAppManager.SiteURL, CAppManager.ImageGlobalPath); }

  /// <summary>
  /// Reads a tri-state request value: True or False overrides defaultVal, while any other result,
  /// including Undefined, returns defaultVal unchanged.
  /// </summary>
  private bool convertTriStateBoolQS(HttpRequest request, string name, bool defaultVal)
  {
    bool ans = defaultVal;

    enCETriState tmpState = CUtils.ForceValidEnumValue<enCETriState>(request[name], enCETriState.Undefined);
    if (tmpState == enCETriState.True) ans = true;
    else if (tmpState == enCETriState.False) ans = false;

    return ans;
  }

  public void LoadFromContext()
  {
    HttpRequest request = HttpContext.Current.Request;

    // Resetting first means values from an earlier load do not survive when the request omits
    // them.
    init();

    if (request != null)
    {
      ToggleControls = convertTriStateBoolQS(request, "IsToggleControls", ToggleControls);
      IsAutoPlay = convertTriStateBoolQS(request, "IsAutoPlay", IsAutoPlay);
      IsPreLoad = convertTriStateBoolQS(request, "IsPreLoad", IsPreLoad);
      IsLoop = convertTriStateBoolQS(request, "IsLoop", IsLoop);

      Width = CLibraryUtils.ForceInt(request["Width"], Width);
      Height = CLibraryUtils.ForceInt(request["Height"], Height);

      // An empty ControlID keeps the default id, whereas the three source URLs below are replaced
      // even when blank.
      if (CLibraryUtils.ForceString(request["ControlID"]) != "") ID = CLibraryUtils.ForceString(request["ControlID"]);

      SourceURL_MP4 = CUtils.URLDecode(CLibraryUtils.ForceString(request["SourceMP4"]));
      SourceURL_WEBM = CUtils.URLDecode(CLibraryUtils.ForceString(request["SourceWEBM"]));
      SourceURL_OGG = CUtils.URLDecode(CLibraryUtils.ForceString(request["SourceOGG"]));

      string tmpPosterURL = CUtils.URLDecode(CLibraryUtils.ForceString(request["PosterURL"]));
      // The poster keeps the site default image unless the request gives a non-empty URL after
      // decoding.
      if (!string.IsNullOrEmpty(tmpPosterURL)) PosterURL = tmpPosterURL;
    }
  }

  public string GetHTML()
  {
    const string STR_SETTING_OPTIONS = "%%OPTIONS%%";
    const string STR_SETTING_WIDTH = "%%WIDTH%%";
    const string STR_SETTING_HEIGHT = "%%HEIGHT%%";
    const string STR_SETTING_SOURCE_MP4 = "%%SOURCE_MP4%%";
    const string STR_SETTING_SOURCE_WEBM = "%%SOURCE_WEBM%%";
    const string STR_SETTING_SOURCE_OGG = "%%SOURCE_OGG%%";

    var sAns = new StringBuilder();
    var collToks = new NameValueCollection();

    // Options, size and sources are placeholders here, substituted by ReplaceToks on the finished
    // text.
    sAns.AppendLine("<video id='" + HttpUtility.HtmlEncode(GetVideoElementID()) + "' class='video-js vjs-default-skin' " + STR_SETTING_OPTIONS + " width='" + STR_SETTING_WIDTH + "' height='" + STR_SETTING_HEIGHT + "' preload='auto'>");

    // A source tag is emitted only for formats that have a URL; tokens for all three are still
    // registered below.
    if (CLibraryUtils.ForceString(SourceURL_MP4) != "") sAns.AppendLine("<source src='" + STR_SETTING_SOURCE_MP4 + "' type='video/mp4' />");
    if (CLibraryUtils.ForceString(SourceURL_WEBM) != "") sAns.AppendLine("<source src='" + STR_SETTING_SOURCE_WEBM + "' type='video/webm' />");
    if (CLibraryUtils.ForceString(SourceURL_OGG) != "") sAns.AppendLine("<source src='" + STR_SETTING_SOURCE_OGG + "' type='video/ogg' />");
    sAns.AppendLine("<p class='vjs-no-js'>" + CUtils.HtmlEncode("To view this video please enable JavaScript, and consider upgrading to a web browser that ") + "<a href='http://videojs.com/html5-video-support/' target='_blank'>" + CUtils.HtmlEncode("supports HTML5 video") + "</a></p>");
    sAns.AppendLine("</video>");

    // The end callback is bound to the element's ended event, and the ready callback runs after
    // videojs has set m_playerInstance, which the default end callback passes on to the parent
    // handler.
    sAns.AppendLine("<script type='text/javascript'>" +
                    "    var m_playerInstance = null; "+
                    "    var _videoContainer = $('#" + HttpUtility.JavaScriptStringEncode(GetVideoElementID()) + "');"+
                    "    _videoContainer.bind('ended', function(){ " + (CLibraryUtils.ForceString(CallbackVideoEndJS) != "" ? CallbackVideoEndJS : "") +
                    "    }); " +
                    "videojs('" + HttpUtility.JavaScriptStringEncode(GetVideoElementID()) + "').ready(function(){ " +
                    " m_playerInstance = this; " +
                    (CLibraryUtils.ForceString(CallbackVideoPlayerOnReadyJS) != "" ? CallbackVideoPlayerOnReadyJS : "") + "}); </script>"
                    );

    // Example: controls on, autoplay, preload and loop off, and poster p.jpg give data-setup="{}"
    // controls poster="p.jpg" as the options token.
    var sOptions = "data-setup=\"{}\"";
    if (ToggleControls) sOptions += " controls";
    if (IsAutoPlay) sOptions += " autoplay";
    if (IsPreLoad) sOptions += " preload";
    if (CLibraryUtils.ForceString(PosterURL) != "") sOptions += " poster=\"" + CUtils.AttributeEncode(PosterURL) + "\"";
    if (IsLoop) sOptions += " loop";

    collToks.Add(STR_SETTING_WIDTH, Width.ToString());
    collToks.Add(STR_SETTING_HEIGHT, Height.ToString());
    collToks.Add(STR_SETTING_OPTIONS, sOptions.Trim());
    collToks.Add(STR_SETTING_SOURCE_MP4, HttpUtility.HtmlEncode(CLibraryUtils.ForceString(SourceURL_MP4)));
    collToks.Add(STR_SETTING_SOURCE_WEBM, HttpUtility.HtmlEncode(CLibraryUtils.ForceString(SourceURL_WEBM)));
    collToks.Add(STR_SETTING_SOURCE_OGG, HttpUtility.HtmlEncode(CLibraryUtils.ForceString(SourceURL_OGG)));

    return CUtils.ReplaceToks(sAns.ToString(), collToks);
  }

  /// <summary>
  /// With the default ID this yields container_ctlVideo.
  /// </summary>
  public string GetVideoElementID() { return "container_" + CLibraryUtils.ForceString(ID); }
}
