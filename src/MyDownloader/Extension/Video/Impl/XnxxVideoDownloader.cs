/*
 * A plugin that takes a video address from the first setVideoUrlLow('...') call in a page of one
 * site, matched by a .com host with a video path. ResolveVideoURL2 returns that value undecoded in
 * a ResourceLocation. ResolveVideoURL checks for the address first and looks up a title only when
 * one was found. It then returns null, so the title is its only output.
 */
using MyDownloader.Core;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
  	public class XnxxVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Xnxx";
      	/// <summary>
      	/// Group 1 captures "video", digits, a slash and letters or digits: for example,
      	/// "video123/abc" from host.com/video123/abc.
      	/// </summary>
      	public const string UrlPattern = "(?:[^/]*[Xx][Nn][Xx][Xx]\\.[Cc][Oo][Mm]/)([Vv][Ii][Dd][Ee][Oo][0-9]+/[a-zA-Z0-9]+)";

        public XnxxVideoDownloader()
        {
        }

        public override bool OldType()
        {
            return true;
        }

        public override string GetSiteName()
        {
            return SiteName;
        }

        public override ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies)
        {
            ResourceLocation resource = new ResourceLocation();
            if (pageData.Length > 0)
            {
                // The lazy group stops at the first closing quote followed by a parenthesis, and
                // the captured address is not decoded.
                url=PageParser.match(pageData, @"setVideoUrlLow\('(.*?)'\)");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                resource.URL = url;
                return resource;
            }

            return null;
        }

        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            videoTitle = string.Empty;

            ResourceLocation resource = new ResourceLocation();
            if (pageData.Length > 0)
            {
                url = PageParser.match(pageData, @"setVideoUrlLow\('(.*?)'\)");
                // Here the address check runs before the title lookup, so the lookup never
                // receives a null url.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                videoTitle = PageParser.GetYouTubeAccurateTitle(url, pageData);

                resource.URL = url;
                // The filled location is discarded; only videoTitle reaches the caller.
                return null;
            }

            return null;
        }
    }

    
}
