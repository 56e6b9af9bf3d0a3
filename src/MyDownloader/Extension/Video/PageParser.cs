using System.Text.RegularExpressions;

namespace MyDownloader.Extension.Video
{
    /// <summary>
    /// Regex helpers the site handlers use to read the media address and the title out of a
    /// downloaded page.
    /// </summary>
    public static class PageParser
    {
        /// <summary>
        /// Returns the first capture group of the first match of regex in text, or null when
        /// nothing matches. The regex runs with default options, so it is case-sensitive and "."
        /// does not cross line breaks. text must not be null.
        /// </summary>
        public static string match(string text, string regex)
        {
            // An invalid pattern throws ArgumentException here instead of returning null. A null
            // text or regex throws ArgumentNullException.
            Match m = Regex.Match(text, regex);
            if (!m.Success)
            {
                return null;
            }

            // A pattern with no capture group gives an empty string here, not null, so only null
            // means that nothing matched.
            return m.Groups[1].Value;
        }

        /// <summary>
        /// Same as match.
        /// </summary>
        public static string GetMatch(string text, string regex)
        {
            return match(text, regex);
        }

        /// <summary>
        /// Returns the trimmed text of the page's title element, or an empty string when the page
        /// has none. The text is not decoded here, because BuildFileName decodes it later. url is
        /// the resolved media address, may be null, and is not used. page must not be null.
        /// </summary>
        public static string GetVideoTitle(string url, string page)
        {
            // Singleline lets the title span line breaks.
            Match m = Regex.Match(page, @"<title.*?>(?<Title>.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                return string.Empty;
            }

            // Trim removes only the white space around the title, so line breaks inside a
            // multi-line title stay.
            return m.Groups["Title"].Value.Trim();
        }

        /// <summary>
        /// Same as GetVideoTitle.
        /// </summary>
        public static string GetYouTubeAccurateTitle(string url, string page)
        {
            return GetVideoTitle(url, page);
        }
    }
}
