using MyDownloader.Core;

namespace MyDownloader.Extension.Video.Impl
{
    public class BreakVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Break";
        /// <summary>
        /// Needs two path segments after the host, such as "index/some-clip".
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Bb][Rr][Ee][Aa][Kk]\.[Cc][Oo][Mm]/)(\w[\w-]*/[\w-]+)";

        public BreakVideoDownloader()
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
                // The address is the content of the og:video meta tag. It is used as found.
                url = PageParser.match(pageData, @"<meta property=""og:video"" content=""(.*?)""");
                // A missing match and an empty match both give null, so a returned resource always
                // has a non-empty URL.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // Only URL is set. Provider type, headers and credentials stay unset, because
                // BindProtocolProviderType is not called.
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
