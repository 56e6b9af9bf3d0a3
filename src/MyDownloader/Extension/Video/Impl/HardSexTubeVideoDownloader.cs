using MyDownloader.Core;
using System.Web;

namespace MyDownloader.Extension.Video.Impl
{
    public class HardSexTubeVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "HardSexTube";
        /// <summary>
        /// Matches "video/" and an alphanumeric id directly after the host.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Hh][Aa][Rr][Dd][Ss][Ee][Xx][Tt][Uu][Bb][Ee]\.[a-zA-Z]+/)([Vv][Ii][Dd][Ee][Oo]/[a-zA-Z0-9]+)";

        public HardSexTubeVideoDownloader()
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
                // The address is the URL-encoded "flvurl" parameter of the player, up to the next
                // "&".
                url = PageParser.match(pageData, @"flvurl=(.*?)&");
                // The lazy match stops at the first "&". A value with no "&" after it is not found
                // at all.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // Cutting comes before decoding. An "&" inside the address is sent as "%26" and
                // only becomes "&" here, so it does not end the match early.
                url = HttpUtility.UrlDecode(url);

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
