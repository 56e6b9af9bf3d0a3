using MyDownloader.Core;
using System.Web;

namespace MyDownloader.Extension.Video.Impl
{
    public class GoogleVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Google Video";
        /// <summary>
        /// Matches "videoplay?docid=" and the numeric id, which may be negative, directly after the
        /// video host. The host may end in a country domain such as ".co.uk".
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Vv][Ii][Dd][Ee][Oo]\.[Gg][Oo][Oo][Gg][Ll][Ee]\.[a-zA-Z.]+/)([Vv][Ii][Dd][Ee][Oo][Pp][Ll][Aa][Yy]\?[Dd][Oo][Cc][Ii][Dd]=-?[0-9]+)";

        public GoogleVideoDownloader()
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
                // The page script holds the address URL-encoded between a literal "\x3d" and the
                // next "\x26" (escaped "=" and "&"), so the backslashes are matched as text.
                url = PageParser.match(pageData, @"videoUrl\\x3d(.*?)\\x26");
                // A missing match and an empty match both give null, so nothing is decoded in that
                // case.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // Decoded only after the cut at "\x26". For example, "videoUrl\x3dabc%2Fdef\x26"
                // yields "abc/def"; any "+" in the value becomes a space.
                url = HttpUtility.UrlDecode(url);

                // Only URL is set; the provider type stays unset.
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
            // When nothing matched, the title is still looked up, with a null address.
            videoTitle = PageParser.GetVideoTitle(resource == null ? null : resource.URL, pageData);
            return null;
        }
    }
}
