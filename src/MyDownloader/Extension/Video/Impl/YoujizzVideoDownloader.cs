/*
 * A plugin that reads the address passed as the 'file' variable in the page's player script for
 * one site. UrlPattern claims paths with "videos/" followed later by "htm". ResolveVideoURL2
 * returns that value undecoded in a ResourceLocation. ResolveVideoURL repeats the match and looks
 * up a title before checking the address, and it returns null on every path.
 */
using MyDownloader.Core;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
    public class YoujizzVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "YouJizz";
        /// <summary>
        /// "htm" need only appear somewhere after "videos/", so host.com/videos/clip-1.html
        /// matches.
        /// </summary>
        public const string UrlPattern = "(?:[^/]*[Yy][Oo][Uu][Jj][Ii][Zz][Zz]\\.[a-zA-Z]+/.*?videos/.*?htm)";
      
        public YoujizzVideoDownloader()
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
                // Captures the second argument of addVariable('file', '...'); and uses it without
                // decoding.
                url = PageParser.match(pageData, @"so.addVariable\('file', '(.*?)'\);");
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
                url = PageParser.match(pageData, @"so.addVariable\('file', '(.*?)'\);");
                // Runs before the null check, so the title lookup can receive a null url.
                videoTitle = PageParser.GetYouTubeAccurateTitle(url, pageData);
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                resource.URL = url;
                // The location is filled but not returned; only videoTitle carries a result.
                return null;
            }

            return null;
        }
    }
}
