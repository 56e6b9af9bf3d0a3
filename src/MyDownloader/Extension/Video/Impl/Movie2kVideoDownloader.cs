/*
 * Resolves a movie2k page to a media file in two hops. The embedded player address comes from the
 * first iframe src, or failing that from a src="..."; assignment. That player page is then fetched
 * with the caller's cookies through StreamResolver.DownloadHelpers.GetPageContent, and the value
 * after file: " in it becomes the media URL. ResolveVideoURL2 returns that URL in a
 * ResourceLocation, and returns null as soon as any hop comes back empty.
 */
using MyDownloader.Core;
using System.Web;

namespace MyDownloader.Extension.Video.Impl
{
    public class Movie2kVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "movie2k";
        /// <summary>
        /// The URL must contain "movie" somewhere after the host and a later "htm", both matched
        /// lazily.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Mm][Oo][Vv][Ii][Ee]2[Kk]\.[a-zA-Z0-9]+/.*?movie.*?htm)";

        public Movie2kVideoDownloader()
        {
        }

        public override string GetSiteName()
        {
            return "movie2k";
        }

        public override bool OldType()
        {
            return true;
        }

        public override ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies)
        {
            ResourceLocation rl = new ResourceLocation();

            if (pageData.Length > 0)
            {
                url = PageParser.GetMatch(pageData, "<iframe src=\"(.*?)\"");
                if (url == null || url.Length <= 0)
                {
                    // This fallback catches a src assigned in script, which ends in a quote and a
                    // semicolon.
                    url = PageParser.GetMatch(pageData, "src=\"(.*?)\";");
                }
                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                string page = StreamResolver.DownloadHelpers.GetPageContent(url, cookies, true);
                if (page == null || page.Length <= 0)
                {
                    return null;
                }
                url = PageParser.GetMatch(page, "file: \"(.*?)\"");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                rl.URL = url;
                return rl;
            }

            return null;
        }

        /// <summary>
        /// Returns null on every path, so videoTitle is the only output a caller can use.
        /// </summary>
        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            videoTitle = string.Empty;
            ResourceLocation rl = new ResourceLocation();

            if (pageData.Length > 0)
            {
                url = PageParser.GetMatch(pageData, "<iframe src=\"(.*?)\"");
                if (url == null || url.Length <= 0)
                {
                    url = PageParser.GetMatch(pageData, "src=\"(.*?)\";");
                }
                if (url != null && url.Length > 0)
                {
                    string page = StreamResolver.DownloadHelpers.GetPageContent(url, cookies, true);
                    if (page != null && page.Length > 0)
                    {
                        url = PageParser.GetMatch(page, "file: \"(.*?)\"");
                    }
                }
                // If the player page could not be fetched, url still holds the iframe address
                // here. The title can therefore be derived from either the media URL or the player
                // URL.
                videoTitle = PageParser.GetVideoTitle(url, pageData);

                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                rl.URL = url;
                return null;
            }

            return null;
        }
    }
}
