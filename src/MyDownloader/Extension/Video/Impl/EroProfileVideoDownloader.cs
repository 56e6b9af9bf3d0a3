using MyDownloader.Core;

namespace MyDownloader.Extension.Video.Impl
{
    public class EroProfileVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "EroProfile";
        /// <summary>
        /// Needs "videos/view/" and an id somewhere after the host.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Ee][Rr][Oo][Pp][Rr][Oo][Ff][Ii][Ll][Ee]\.[a-zA-Z]+/.*?)([Vv][Ii][Dd][Ee][Oo][Ss]/[Vv][Ii][Ee][Ww]/[\w-]+)";

        public EroProfileVideoDownloader()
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
                // The address is the src of the first source element of the page's video tag. It is
                // used as found.
                url = PageParser.match(pageData, @"<source src=""(.*?)""");
                // A missing match and an empty match both give null, so a returned resource always
                // has a non-empty URL.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // A relative src stays relative, because nothing joins it to the page address.
                // Provider type stays unset.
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
