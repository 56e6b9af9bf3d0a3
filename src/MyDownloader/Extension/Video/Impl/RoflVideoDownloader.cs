/*
 * Resolves a rofl clip page to its media file by taking the value of a file= parameter found in
 * the page text. ResolveVideoURL2 wraps that value in a ResourceLocation. ResolveVideoURL only
 * reports a title through videoTitle and returns null on every path.
 */
using MyDownloader.Core;
using System.Web;

namespace MyDownloader.Extension.Video.Impl
{
    public class RoflVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "rofl";
        /// <summary>
        /// Needs "clip/" in the path followed by one segment without a slash.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Rr][Oo][Ff][Ll]\.[a-zA-Z0-9]+/.*?clip/[^/]+)";

        public RoflVideoDownloader()
        {
        }

        public override string GetSiteName()
        {
            return "rofl";
        }

        public override bool OldType()
        {
            return true;
        }

        public override ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies)
        {
            ResourceLocation rl = new ResourceLocation();

            if (pageData.Length > 0)
            {
                // The lazy match stops at the first "&", so "file=v.flv&autoplay=1" yields
                // "v.flv". A file= value at the very end with no trailing "&" is not matched. The
                // value is used as found, without URL-decoding.
                url = PageParser.GetMatch(pageData, "file=(.*?)&");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                rl.URL = url;
                return rl;
            }

            return null;
        }

        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            videoTitle = string.Empty;
            ResourceLocation rl = new ResourceLocation();

            if (pageData.Length > 0)
            {
                url = PageParser.GetMatch(pageData, "file=(.*?)&");
                videoTitle = PageParser.GetVideoTitle(url, pageData);
                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                rl.URL = url;
                return null;
            }

            return null;
        }
    }
}
