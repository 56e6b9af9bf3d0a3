using MyDownloader.Core;

namespace MyDownloader.Extension.Video.Impl
{
    public class GirlFriendVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "GirlFriend";
        /// <summary>
        /// The host name may go on after "girlfriend", as in "girlfriendvideos". The path needs
        /// "video/" or "videos/" followed by an id.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Gg][Ii][Rr][Ll][Ff][Rr][Ii][Ee][Nn][Dd][a-zA-Z]*\.[a-zA-Z]+/.*?)([Vv][Ii][Dd][Ee][Oo][Ss]?/[\w-]+)";

        public GirlFriendVideoDownloader()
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
                // The address is the double-quoted "file" variable handed to the player script. It
                // is used as found.
                url = PageParser.match(pageData, @"so\.addVariable\(""file"", ""(.*?)""\)");
                // The pattern needs one space after the comma and double quotes, so any other
                // spacing or quoting gives null.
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
