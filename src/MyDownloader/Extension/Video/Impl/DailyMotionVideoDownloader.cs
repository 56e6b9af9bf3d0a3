/*
 * Resolves a Dailymotion video page to a direct media URL by regex over page text that the caller
 * has already fetched. ResolveVideoURL2 pulls an encoded "content" value, URL-decodes it and picks
 * the best of three quality links. ResolveVideoURL reads a "video_url" value and reports a title
 * through videoTitle. Neither method fetches anything itself, and both return null when pageData
 * is empty.
 */
using System;
using MyDownloader.Core;
using System.Web;

namespace MyDownloader.Extension.Video.Impl
{
    public class DailyMotionVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Dailymotion";
        /// <summary>
        /// Letters are matched one by one through character classes, so case does not matter. Group
        /// 1 captures "video/" plus the alphanumeric id that follows the host.
        /// </summary>
        public const string UrlPattern = @"(?:[^/]*[Dd][Aa][Ii][Ll][Yy][Mm][Oo][Tt][Ii][Oo][Nn]\.[a-zA-Z]+/)([Vv][Ii][Dd][Ee][Oo]/[a-zA-Z0-9]+)";

        public DailyMotionVideoDownloader()
        {
        }

        public override string GetSiteName()
        {
            return "Dailymotion";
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
                url = PageParser.GetMatch(pageData, "\"content\",\"(.*?)\"");
                if (url != null && url.Length > 0)
                {
                    url = HttpUtility.UrlDecode(url);

                    // Quality falls back in the order hd720URL, hqURL, sdURL. The first non-empty
                    // match wins, and null is returned if none is found.
                    string link = PageParser.GetMatch(url, "\"hd720URL\":\"(.*?)\"");
                    if (link == null || link.Length <= 0)
                    {
                        link = PageParser.GetMatch(url, "\"hqURL\":\"(.*?)\"");
                    }
                    if (link == null || link.Length <= 0)
                    {
                        link = PageParser.GetMatch(url, "\"sdURL\":\"(.*?)\"");
                    }
                    if (link == null || link.Length <= 0)
                    {
                        return null;
                    }
                    // Unescapes JSON-style slashes, so "a\/b" becomes "a/b".
                    url = link.Replace("\\/", "/");
                    rl.URL = url;
                    return rl;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null on every path, so videoTitle is the only output a caller can use.
        /// </summary>
        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            videoTitle = string.Empty;
            ResourceLocation rl = new ResourceLocation();

            if (pageData.Length > 0)
            {
                url = PageParser.GetMatch(pageData, "\"video_url\", \"(.*?)\"");
                // The title lookup runs before the empty check, so it is called even when no URL
                // matched.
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
