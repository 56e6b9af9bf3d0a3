/*
 * A fallback plugin that resolves no video address: both resolve methods return null, and
 * ResolveVideoURL only produces a title. For one particular host pair, the title comes from a path
 * segment, with hyphens turned into spaces and the first letter capitalized. Otherwise it comes
 * from the page's <title> element, and failing that from the host name. VideoDownloadExtension
 * registers it last, so its lookup hands it any URL no other pattern matched.
 */
using System;

using System.Text.RegularExpressions;
using MyDownloader.Core;
using System.Web;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
    public class UniversalVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "Universal";

        /// <summary>
        /// Group 1 captures the first path segment after the host: a word character, then word
        /// characters, hyphens or | (the | inside brackets is a literal).
        /// </summary>
        public const string UrlPattern = @"(?:[Bb][Rr][Ee][Aa][Kk]\.[Cc][Oo][Mm]/)(\w[\w|-]*)";
        
        public UniversalVideoDownloader()
        {
        }

        public override string GetSiteName()
        {
            return SiteName;
        }

        /// <summary>
        /// Returns false, unlike the other plugins shown here, which return true.
        /// </summary>
        public override bool OldType()
        {
            return false;
        }

        public override ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies)
        {
            
            return null;
        }

        public override ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies)
        {
            videoTitle = string.Empty;

            
           
            // new Uri throws on a URL it cannot parse. The empty catch then leaves the title empty
            // so later steps can fill it.
            try
            {
                Uri uri = new Uri(url);

                // Only for this host pair is the title taken from the path.
                if (uri.Host == "sunporno.com" || uri.Host == "www.sunporno.com")
                {
                    //break url
                    string n = uri.AbsolutePath;
                    // Takes the segment before the last slash. For "/videos/123/my-clip/" the cut
                    // gives "/videos/123/my-clip", then "my-clip", then "My clip". Without a
                    // trailing slash, "/123/my-clip" yields "123".
                    if (n.LastIndexOf("/") != -1)
                    {
                        n = n.Substring(0, n.LastIndexOf("/"));
                        if (n.LastIndexOf("/") != -1)
                        {
                            n = n.Substring(n.LastIndexOf("/") + 1, n.Length - n.LastIndexOf("/") - 1);
                            n = n.Replace('-', ' ');
                            if (n.Length > 0)
                            {
                                char first = char.ToUpper(n[0]);
                                n = n.Substring(1, n.Length - 1);
                                n = first + n;

                                videoTitle = n;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            if (pageData.Length > 0)
            {
                // Singleline lets the dot cross newlines, so a title split over lines is still
                // captured. The first <title> element wins, and its text is used raw without
                // decoding HTML entities.
                Match m = Regex.Match(pageData,@"<title.*?>(?<Title>.*?)</title>",RegexOptions.Singleline);
                // The page title is used only when the path step produced nothing.
                if (m.Success && videoTitle.Length <= 0)
                {
                    videoTitle = m.Groups["Title"].Value;
                }
            }


            // The last resort is the host name plus " Video", for example "example.com Video".
            if (videoTitle.Length <= 0)
            {
                try
                {
                    Uri uri = new Uri(url);
                    videoTitle = uri.Host + " Video";
                }
                catch
                {
                	// When a debugger is attached, a message box shows the URL that failed to
                	// parse. In every case the title falls back to " Video" with a leading space.
                	if (System.Diagnostics.Debugger.IsAttached)
                	{
                		System.Windows.Forms.MessageBox.Show(url);
                	}
                	videoTitle = " Video";
                }

            }


            // Always null; videoTitle is the method's only result.
            return null;
            
        }
    }
}
