using MyDownloader.Core;
using System.Web;

namespace MyDownloader.Extension.Video.Impl
{
    public class EmpflixVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Empflix";
        /// <summary>
        /// Needs "videos/" and later "htm" in the link, which covers both ".htm" and ".html" pages.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Ee][Mm][Pp][Ff][Ll][Ii][Xx]\.[a-zA-Z]+/.*?videos/.*?htm)";

        public EmpflixVideoDownloader()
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
            // An empty page gives null without searching; a null page throws here.
            if (pageData.Length > 0)
            {
                // The player script takes the address URL-encoded in its setting('file', ...) call,
                // the same way as on the Tnaflix pages.
                url = PageParser.match(pageData, @"setting\('file','(.*?)'\)");
                // A missing match and an empty match both give null, so nothing is decoded in that
                // case.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // Percent escapes are decoded and "+" becomes a space, so "%3A%2F%2F" in the page
                // turns into "://".
                url = HttpUtility.UrlDecode(url);

                // Only URL is set; the provider type stays unset here.
                resource.URL = url;
                return resource;
            }

            return null;
        }

        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            // As in the other handlers, the address is worked out but not returned; the page
            // gives the title.
            ResourceLocation resource = ResolveVideoURL2(url, pageData, cookies);
            // Uses the YouTube title lookup rather than GetVideoTitle. It is given a null address
            // when nothing matched.
            videoTitle = PageParser.GetYouTubeAccurateTitle(resource == null ? null : resource.URL, pageData);
            return null;
        }
    }
}
