/*
 * A plugin that extracts a video address from page HTML for one site, matched by UrlPattern on
 * host and path. ResolveVideoURL2 takes the first quoted argument of connalert('...'), URL-decodes
 * it and returns it in a ResourceLocation. ResolveVideoURL repeats the match and looks up a title,
 * but it returns null on every path. Only its out title carries a result.
 */
using MyDownloader.Core;
using System.Web;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
    public class TooShockingVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "TooShocking";
        /// <summary>
        /// Requires at least three non-empty path segments after the host, for example
        /// host.com/a/b/c. Shorter paths do not match.
        /// </summary>
        public const string UrlPattern = "(?:[^/]*[Tt][Oo][Oo][Ss][Hh][Oo][Cc][Kk][Ii][Nn][Gg]\\.[a-zA-Z]+/[^/]+/[^/]+/[^/]+)";
    
        public TooShockingVideoDownloader()
        {
        }


        public override string GetSiteName()
        {
            return SiteName;
        }

        public override bool OldType()
        {
            return true;
        }
        public override ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies)
        {
            ResourceLocation resource = new ResourceLocation();
            if (pageData.Length > 0)
            {
                // The lazy group stops at the first closing quote, so connalert('x','y') yields x.
                url =PageParser.match(pageData,@"connalert\('(.*?)'");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                // Escapes such as %3A are turned back into characters before the address is
                // stored.
                url = HttpUtility.UrlDecode(url);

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
                url = PageParser.match(pageData, @"connalert\('(.*?)'");
                // The title lookup runs before the emptiness check, even when url is null.
                videoTitle = PageParser.GetYouTubeAccurateTitle(url, pageData);

                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                resource.URL = url;
                // The filled location is discarded; only videoTitle reaches the caller.
                return null;
            }

            return null;            
         }
    }

    
}
