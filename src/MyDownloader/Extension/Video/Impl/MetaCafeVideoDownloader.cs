using MyDownloader.Core;
using System.Web;

namespace MyDownloader.Extension.Video.Impl
{
    public class MetaCafeVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "MetaCafe";
        /// <summary>
        /// Matches "watch/" and an id directly after the host.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Mm][Ee][Tt][Aa][Cc][Aa][Ff][Ee]\.[Cc][Oo][Mm]/)([Ww][Aa][Tt][Cc][Hh]/[\w-]+)";

        public MetaCafeVideoDownloader()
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
                // The address is the URL-encoded "mediaURL" parameter of the player, up to the next
                // "&".
                url = PageParser.match(pageData, @"mediaURL=(.*?)&");
                // A value with no "&" after it is not matched, and an empty value also gives null.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // Decoded only after the cut at "&", so "%3A%2F%2F" becomes "://" and "%26"
                // becomes "&" inside the address. Any "+" becomes a space.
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
