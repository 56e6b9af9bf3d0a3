/*
 * A plugin that reads a video address straight from a page's script text for one site, which it
 * claims by host name alone. ResolveVideoURL2 takes the quoted value after "url: " and returns it
 * undecoded in a ResourceLocation. ResolveVideoURL repeats the match and looks up a title, and
 * returns null on every path. Only the out title carries a result.
 */
using MyDownloader.Core;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
    public class XXXMSNcamcomVideoDownloader : ProtocolPlugin
    {

        public const string SiteName = "XXXMSNcam";
        /// <summary>
        /// No path is required, so any URL whose host matches the site name, a dot and a
        /// letters-or-digits suffix is claimed.
        /// </summary>
        public const string UrlPattern = "(?:[^/]*[Xx][Xx][Xx][Mm][Ss][Nn][Cc][Aa][Mm]\\.[a-zA-Z0-9]+)";

        
        public XXXMSNcamcomVideoDownloader()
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
            if (pageData.Length > 0)
            {
                // The first quoted value after "url: " is used as is, without URL decoding.
                url = PageParser.match(pageData, @"url: '(.*?)'");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

        
                resource.URL = url;
                return resource;
            }

            return null;
        }

        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            videoTitle = string.Empty;

            ResourceLocation resource = new ResourceLocation();
            if (pageData.Length > 0)
            {
                url = PageParser.match(pageData, @"url: '(.*?)'");
                // The title lookup comes before the null check, so it runs even without an
                // address.
                videoTitle = PageParser.GetYouTubeAccurateTitle(url, pageData);

                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                resource.URL = url;
                // The location is not returned; callers get only videoTitle.
                return null;
            }

            return null;
        }
    }

    
}
