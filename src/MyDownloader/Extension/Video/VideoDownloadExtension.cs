/*
 * Registers the video plugins as ResourceHandler entries and exposes them as an extension named
 * "Video Download Support". Each entry pairs a site name and URL pattern with the plugin type to
 * create. GetHandlerByURL walks the list in insertion order and returns the first handler whose
 * pattern matches. When two patterns could match the same URL, the earlier registration wins. A
 * URL that matches none gets the last entry, which the constructor makes the Universal plugin. The
 * Handlers property hands out this same list, so changes made through it change lookup too.
 */
using System.Collections.Generic;

using System.Windows.Forms;


using MyDownloader.Core.Extensions;
using MyDownloader.Core;

using MyDownloader.Extension.Video.Impl;

namespace MyDownloader.Extension.Video
{
    public class VideoDownloadExtension : IExtension
    {
        /// <summary>
        /// The order of this list is the matching priority, and its last item is the fallback for
        /// unmatched URLs.
        /// </summary>
        List<ResourceHandler> handlers;

        public VideoDownloadExtension()
        {
            handlers = new List<ResourceHandler>();
            // Each entry gives the display name, the pattern tested against URLs and the plugin
            // type that resolves them.
            handlers.Add(new ResourceHandler(YouTubeDownloader.SiteName,YouTubeDownloader.UrlPattern, typeof(YouTubeDownloader)));
            handlers.Add(new ResourceHandler(TooShockingVideoDownloader.SiteName,TooShockingVideoDownloader.UrlPattern, typeof(TooShockingVideoDownloader)));
            handlers.Add(new ResourceHandler(NakedFunnyVideoDownloader.SiteName,NakedFunnyVideoDownloader.UrlPattern, typeof(NakedFunnyVideoDownloader)));
            handlers.Add(new ResourceHandler(GirlFriendVideoDownloader.SiteName,GirlFriendVideoDownloader.UrlPattern, typeof(GirlFriendVideoDownloader)));
            handlers.Add(new ResourceHandler(HomeVTFriendVideoDownloader.SiteName,HomeVTFriendVideoDownloader.UrlPattern, typeof(HomeVTFriendVideoDownloader)));
            handlers.Add(new ResourceHandler(Free18VideoDownloader.SiteName,Free18VideoDownloader.UrlPattern, typeof(Free18VideoDownloader)));
            handlers.Add(new ResourceHandler(TnaflixVideoDownloader.SiteName,TnaflixVideoDownloader.UrlPattern, typeof(TnaflixVideoDownloader)));
            handlers.Add(new ResourceHandler(DailyMotionVideoDownloader.SiteName,DailyMotionVideoDownloader.UrlPattern, typeof(DailyMotionVideoDownloader)));
            handlers.Add(new ResourceHandler(HardSexTubeVideoDownloader.SiteName,HardSexTubeVideoDownloader.UrlPattern, typeof(HardSexTubeVideoDownloader)));
            handlers.Add(new ResourceHandler(GoogleVideoDownloader.SiteName,GoogleVideoDownloader.UrlPattern, typeof(GoogleVideoDownloader)));
            handlers.Add(new ResourceHandler(PutfileVideoDownloader.SiteName,PutfileVideoDownloader.UrlPattern, typeof(PutfileVideoDownloader)));
            handlers.Add(new ResourceHandler(XnxxVideoDownloader.SiteName,XnxxVideoDownloader.UrlPattern, typeof(XnxxVideoDownloader)));
            handlers.Add(new ResourceHandler(XvideoVideoDownloader.SiteName,XvideoVideoDownloader.UrlPattern, typeof(XvideoVideoDownloader)));
            handlers.Add(new ResourceHandler(MetaCafeVideoDownloader.SiteName,MetaCafeVideoDownloader.UrlPattern, typeof(MetaCafeVideoDownloader)));
            handlers.Add(new ResourceHandler(BreakVideoDownloader.SiteName,BreakVideoDownloader.UrlPattern, typeof(BreakVideoDownloader)));

            handlers.Add(new ResourceHandler(TubelandVideoDownloader.SiteName,TubelandVideoDownloader.UrlPattern, typeof(TubelandVideoDownloader)));
            handlers.Add(new ResourceHandler(YoujizzVideoDownloader.SiteName,YoujizzVideoDownloader.UrlPattern, typeof(YoujizzVideoDownloader)));
            handlers.Add(new ResourceHandler(EroProfileVideoDownloader.SiteName,EroProfileVideoDownloader.UrlPattern, typeof(EroProfileVideoDownloader)));
            handlers.Add(new ResourceHandler(XXXMSNcamcomVideoDownloader.SiteName,XXXMSNcamcomVideoDownloader.UrlPattern, typeof(XXXMSNcamcomVideoDownloader)));
            handlers.Add(new ResourceHandler(Movie2kVideoDownloader.SiteName,Movie2kVideoDownloader.UrlPattern, typeof(Movie2kVideoDownloader)));
            handlers.Add(new ResourceHandler(EmpflixVideoDownloader.SiteName,EmpflixVideoDownloader.UrlPattern, typeof(EmpflixVideoDownloader)));
            handlers.Add(new ResourceHandler(RoflVideoDownloader.SiteName,RoflVideoDownloader.UrlPattern, typeof(RoflVideoDownloader)));
            // This entry must stay last: GetHandlerByURL returns the final entry when nothing
            // matches, so anything added after it would become the fallback instead.
            handlers.Add(new ResourceHandler(UniversalVideoDownloader.SiteName,UniversalVideoDownloader.UrlPattern, typeof(UniversalVideoDownloader)));
        }

        #region IExtension Members
        public string Name
        {
            get { return "Video Download Support"; }
        }

        public IUIExtension UIExtension
        {
        	get
        	{
        		// Each read of this property creates a new launcher object.
        		return new DownloadWindowLauncher();	
        	}
        }
        #endregion



        /// <summary>
        /// A URL that matches both an earlier and a later pattern gets the earlier handler. A URL
        /// that matches none gets the last one.
        /// </summary>
        public ResourceHandler GetHandlerByURL(string url)
        {
            for (int i = 0; i < handlers.Count; i++)
            {
                if (handlers[i].Matches(url))
                {
                    return handlers[i];
                }
            }

            // Indexing Count-1 requires a non-empty list. The constructor fills it, but it could
            // be emptied through Handlers.
            return handlers[handlers.Count-1];
        }

        public List<ResourceHandler> Handlers
        {
            get
            {
                // Returns the live list, not a copy, so callers that add, remove or reorder
                // entries change the results of GetHandlerByURL.
                return handlers;
            }
        }
    }
}
