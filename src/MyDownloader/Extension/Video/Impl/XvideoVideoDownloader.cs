/*
 * A plugin for one site that reads the video address from the first setVideoUrlLow('...') call in
 * the page HTML. UrlPattern claims .com hosts followed by a "video<digits>/<id>" path.
 * ResolveVideoURL2 returns the undecoded address in a ResourceLocation. ResolveVideoURL checks for
 * the address, then fetches a title and returns null, so only videoTitle reaches its caller.
 */
using MyDownloader.Core;

using Kobush;

namespace MyDownloader.Extension.Video.Impl
{
  	public class XvideoVideoDownloader : ProtocolPlugin
    {
      	
        public const string SiteName = "Xvideo";
        /// <summary>
        /// Group 1 captures a path like "video987/xyz" from host.com/video987/xyz. Paths without
        /// digits after "video" do not match.
        /// </summary>
        public const string UrlPattern = "(?:[^/]*[Xx][Vv][Ii][Dd][Ee][Oo][Ss]\\.[Cc][Oo][Mm]/)([Vv][Ii][Dd][Ee][Oo][0-9]+/[a-zA-Z0-9]+)";
        
        public XvideoVideoDownloader()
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
            if (pageData.Length > 0)
            {
                // The argument is taken exactly as written in the page, with no URL decoding.
                url=PageParser.match(pageData,@"setVideoUrlLow\('(.*?)'\)");
                if (url == null || url.Length <= 0)
                {
                    return null;
                }

                resource.URL= url;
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
                url = PageParser.match(pageData, @"setVideoUrlLow\('(.*?)'\)");
                // A missing address ends the method before any title lookup, leaving videoTitle
                // empty.
                if (url == null || url.Length <= 0)
                {
                    return null;
                }
                
                videoTitle = PageParser.GetYouTubeAccurateTitle(url, pageData);

                resource.URL= url;
                // The location is built but the method returns null; callers read only the out
                // title.
                return null;
            }

            return null;
        }

  
    }

}
