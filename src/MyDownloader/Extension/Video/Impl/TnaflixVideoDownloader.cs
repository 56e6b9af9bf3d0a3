/*
 * A plugin that pulls a video address out of a page's HTML for one site, which it claims through
 * the case-insensitive host pattern in UrlPattern. ResolveVideoURL2 finds the value inside
 * setting('file','...'), URL-decodes it and returns it as a ResourceLocation. ResolveVideoURL runs
 * the same match plus a title lookup. It only sets the out title and returns null on every path.
 */
using MyDownloader.Core;
using System.Web;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
  	public class TnaflixVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Tnaflix";
       
        /// <summary>
        /// The host must contain the site name, a dot and a letters-only suffix. Group 1 captures
        /// the first segment that starts with "video" plus letters or digits: for example,
        /// "video1234" in host.com/watch/video1234.
        /// </summary>
        public const string UrlPattern = "(?:[^/]*[Tt][Nn][Aa][Ff][Ll][Ii][Xx]\\.[a-zA-Z]+/.*?)([Vv][Ii][Dd][Ee][Oo][a-zA-Z0-9]+)";

        public TnaflixVideoDownloader()
        {
        }

        public override bool OldType()
        {
            return true;
        }

        public override string GetSiteName()
        {
            return SiteName;
        }

        public override ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies)
        {
            ResourceLocation resource = new ResourceLocation();
            // With an empty page there is nothing to parse, so no location is produced.
            if (pageData.Length > 0)
            {
                url = PageParser.match(pageData, @"setting\('file','(.*?)'\)");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                // Decoding turns escapes such as %2F back into /, so a captured "a%2Fb.flv"
                // becomes "a/b.flv".
                url = HttpUtility.UrlDecode(url);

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
                url = PageParser.match(pageData, @"setting\('file','(.*?)'\)");
                // The title lookup runs before the null check, so it also runs when no address was
                // found.
                videoTitle = PageParser.GetYouTubeAccurateTitle(url, pageData);
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                
                resource.URL = url;
                // The location is filled but not returned, so callers get only videoTitle from
                // this method.
                return null;
            }

            return null;
        }
    }

 
    
}
