using MyDownloader.Core;

namespace MyDownloader.Extension.Video.Impl
{
    public class YouTubeDownloader : ProtocolPlugin
    {
        public const string SiteName = "YouTube";
        /// <summary>
        /// Matches "watch?v=" and the id directly after the host. A link with other parameters
        /// before "v=" does not select this handler.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Yy][Oo][Uu][Tt][Uu][Bb][Ee]\.[a-zA-Z]+/)([Ww][Aa][Tt][Cc][Hh]\?[Vv]=[\w-]+)";

        public YouTubeDownloader()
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

        /// <summary>
        /// Builds the get_video address from the page's video_id and t values. Both are required,
        /// and either one missing returns null. Neither is decoded.
        /// </summary>
        public override ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies)
        {
            ResourceLocation resource = new ResourceLocation();
            // An empty page gives null without searching; a null page throws here.
            if (pageData.Length > 0)
            {
                // The first "video_id" on the page is taken. The pattern needs exactly one space
                // after the colon.
                string id = PageParser.match(pageData, @"""video_id"": ""(.*?)""");
                // The first "t" key anywhere on the page is taken, in the same quoted form as
                // video_id.
                string t = PageParser.match(pageData, @"""t"": ""(.*?)""");
                if (id == null || id.Length <= 0 || t == null || t.Length <= 0)
                {
                    return null;
                }

                // Both values are appended as found. For example, id "abc" and t "xyz" give
                // "get_video?video_id=abc&t=xyz" on the fixed host. Only URL is set; the provider
                // type stays unset.
                resource.URL = "http://www.youtube.com/get_video?video_id=" + id + "&t=" + t;
                return resource;
            }

            return null;
        }

        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            // As in the other handlers, the address is worked out but not returned. The title is
            // read even when no address was found.
            ResourceLocation resource = ResolveVideoURL2(url, pageData, cookies);
            // Passes a null address when either value was missing.
            videoTitle = PageParser.GetYouTubeAccurateTitle(resource == null ? null : resource.URL, pageData);
            return null;
        }
    }
}
