/*
 * A plugin that builds a video address from a page's flashvars text and a separate file value.
 * ResolveVideoURL2 needs both pieces: it decodes the flashvars part, appends "&file=" and the raw
 * file value, and returns null if either piece is missing. ResolveVideoURL does the same joining
 * but treats the file value as optional. It then looks up a title and returns null whatever it
 * found, so the title is its only output.
 */
using MyDownloader.Core;
using System.Web;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
    public class TubelandVideoDownloader : ProtocolPlugin
    {
        public const string SiteName = "TubeLand";
        /// <summary>
        /// The path must contain "videos/play" somewhere after the host.
        /// </summary>
        public const string UrlPattern = "(?:[^/]*[Tt][Uu][Bb][Ee][Ll][Aa][Nn][Dd]\\.[a-zA-Z]+/.*?videos/play)";
 
        public TubelandVideoDownloader()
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
                // Captures everything after flashvars=' up to the first V=. For example,
                // flashvars='a=1&V=2' gives "a=1&".
                url = PageParser.match(pageData, @"flashvars='(.*?)V=");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                url = HttpUtility.UrlDecode(url);

                // This search covers the whole page, not just the flashvars text, and the file
                // value is appended without decoding.
                string file = PageParser.match(pageData, @"file=(.*?)&");
                if (file == null || file.Length <= 0)
                {
                    return null;
                }

                // Continuing the example with file=clip.flv& in the page, the result is
                // "a=1&&file=clip.flv".
                url = url+"&file="+file;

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
                url = PageParser.match(pageData, @"flashvars='(.*?)V=");
                // Unlike ResolveVideoURL2, a missing file value is not a failure here; the decoded
                // flashvars text is kept on its own.
                if (url != null && url.Length > 0)
                {
                    url = HttpUtility.UrlDecode(url);

                    string file = PageParser.match(pageData, @"file=(.*?)&");
                    if (file != null && file.Length > 0)
                    {
                        url =  url + "&file=" + file;
                    }
                    
                    
                }
               
                // Runs before the emptiness check below, so it also sees a null url.
                videoTitle = PageParser.GetYouTubeAccurateTitle(url, pageData);

                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                resource.URL = url;
                // The location is built but discarded; the caller receives only videoTitle.
                return null;
            }

            return null;
            
        }
    }

   
}
