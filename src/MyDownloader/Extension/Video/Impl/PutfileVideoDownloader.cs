using MyDownloader.Core;

namespace MyDownloader.Extension.Video.Impl
{
    public class PutfileVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Putfile";
        /// <summary>
        /// Any first path segment after the host selects this handler, because clip pages sit
        /// directly under the host.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Pp][Uu][Tt][Ff][Ii][Ll][Ee]\.[Cc][Oo][Mm]/)([\w-]+)";

        public PutfileVideoDownloader()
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
                // The address is the single-quoted "flv" variable handed to the player script. It
                // is used as found.
                url = PageParser.match(pageData, @"so\.addVariable\('flv', '(.*?)'\)");
                // The pattern needs single quotes and one space after the comma, so any other form
                // gives null.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // Only URL is set; provider type and credentials stay unset.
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
