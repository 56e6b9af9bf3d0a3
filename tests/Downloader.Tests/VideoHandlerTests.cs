using System;
using System.Text;
using MyDownloader.Core;
using MyDownloader.Extension.Video;
using MyDownloader.Extension.Video.Impl;
using Xunit;

namespace Downloader.Tests
{
    public class VideoHandlerTests
    {
        private static readonly VideoDownloadExtension extension = new VideoDownloadExtension();

        /// <summary>
        /// The extension maps a link to a handler type, and each call creates a fresh handler.
        /// </summary>
        private static ProtocolPlugin HandlerFor(string link)
        {
            return (ProtocolPlugin)Activator.CreateInstance(extension.GetHandlerByURL(link).GetTargetType());
        }

        /// <summary>
        /// Each case gives the handler expected for the link, a page fragment in that site's
        /// format, and the address to extract. Escaped forms must come back decoded: %3A%2F%2F
        /// becomes "://", "\/" becomes "/", and \x3d and \x26 delimit the value.
        /// </summary>
        [Theory]
        [InlineData(typeof(YouTubeDownloader), "http://www.youtube.com/watch?v=dQw4w9WgXcQ", "var swfArgs = {\"video_id\": \"dQw4\", \"t\": \"vjV\"};", "http://www.youtube.com/get_video?video_id=dQw4&t=vjV")]
        [InlineData(typeof(TooShockingVideoDownloader), "http://www.tooshocking.com/a/b/c", "connalert('http%3A%2F%2Fcdn.x%2Fv.flv')", "http://cdn.x/v.flv")]
        [InlineData(typeof(NakedFunnyVideoDownloader), "http://www.nakedfunny.com/videos/funny-clip-123", "<embed flashvars=\"file=http%3A%2F%2Fcdn.x%2Fv.flv&autostart=true\">", "http://cdn.x/v.flv")]
        [InlineData(typeof(GirlFriendVideoDownloader), "http://www.girlfriendvideos.com/members/videos/clip-123", "so.addVariable(\"file\", \"http://cdn.x/v.flv\");", "http://cdn.x/v.flv")]
        [InlineData(typeof(HomeVTFriendVideoDownloader), "http://www.homevtfriend.com/video/clip-123", "<param name=\"flashvars\" value=\"video_url=http%3A%2F%2Fcdn.x%2Fv.flv&autoplay=1\">", "http://cdn.x/v.flv")]
        [InlineData(typeof(Free18VideoDownloader), "http://www.free18.net/videos/clip-123", "var config = { video_url: 'http://cdn.x/v.mp4', autoplay: true };", "http://cdn.x/v.mp4")]
        [InlineData(typeof(TnaflixVideoDownloader), "http://www.tnaflix.com/view/video123", "so.setting('file','http%3A%2F%2Fcdn.x%2Fv.flv');", "http://cdn.x/v.flv")]
        [InlineData(typeof(DailyMotionVideoDownloader), "http://www.dailymotion.com/video/x1abc", "\"content\",\"%22sdURL%22%3A%22http%3A%5C%2F%5C%2Fcdn.x%5C%2Fv.mp4%22\"", "http://cdn.x/v.mp4")]
        [InlineData(typeof(HardSexTubeVideoDownloader), "http://www.hardsextube.com/video/123456", "<embed flashvars=\"flvurl=http%3A%2F%2Fcdn.x%2Fv.flv&width=640\">", "http://cdn.x/v.flv")]
        [InlineData(typeof(GoogleVideoDownloader), "http://video.google.com/videoplay?docid=-1234", "videoUrl\\x3dhttp%3A%2F%2Fcdn.x%2Fv%3Fid%3D42\\x26thumbnailUrl", "http://cdn.x/v?id=42")]
        [InlineData(typeof(PutfileVideoDownloader), "http://media.putfile.com/Funny-Clip-55", "so.addVariable('flv', 'http://cdn.x/v.flv');", "http://cdn.x/v.flv")]
        [InlineData(typeof(XnxxVideoDownloader), "http://www.xnxx.com/video123/abc", "html5player.setVideoUrlLow('http://cdn.x/v.mp4');", "http://cdn.x/v.mp4")]
        [InlineData(typeof(XvideoVideoDownloader), "http://www.xvideos.com/video123/abc", "html5player.setVideoUrlLow('http://cdn.x/v.mp4');", "http://cdn.x/v.mp4")]
        [InlineData(typeof(MetaCafeVideoDownloader), "http://www.metacafe.com/watch/123456/funny_clip/", "<embed flashVars=\"mediaURL=http%3A%2F%2Fcdn.x%2Fv.flv&postRollContentURL=x\">", "http://cdn.x/v.flv")]
        [InlineData(typeof(BreakVideoDownloader), "http://www.break.com/index/funny-clip.html", "<meta property=\"og:video\" content=\"http://cdn.x/v.flv\" />", "http://cdn.x/v.flv")]
        [InlineData(typeof(TubelandVideoDownloader), "http://www.tubeland.com/x/videos/play/1", "flashvars='http%3A%2F%2Fcdn.x%2Fp%3Fa%3D1V=1&file=v.flv&'", "http://cdn.x/p?a=1&file=v.flv")]
        [InlineData(typeof(YoujizzVideoDownloader), "http://www.youjizz.com/videos/clip-1.html", "so.addVariable('file', 'http://cdn.x/v.flv');", "http://cdn.x/v.flv")]
        [InlineData(typeof(EroProfileVideoDownloader), "http://www.eroprofile.com/m/videos/view/clip-123", "<video><source src=\"http://cdn.x/v.mp4\" type=\"video/mp4\"></video>", "http://cdn.x/v.mp4")]
        [InlineData(typeof(XXXMSNcamcomVideoDownloader), "http://www.xxxmsncam.com/x", "player({ url: 'http://cdn.x/v.flv' })", "http://cdn.x/v.flv")]
        [InlineData(typeof(EmpflixVideoDownloader), "http://www.empflix.com/videos/Clip-Name-123.html", "so.setting('file','http%3A%2F%2Fcdn.x%2Fv.flv');", "http://cdn.x/v.flv")]
        [InlineData(typeof(RoflVideoDownloader), "http://www.rofl.to/clip/abc", "flashvars=\"file=http://cdn.x/v.flv&autostart=1\"", "http://cdn.x/v.flv")]
        public void HandlerIsPickedForItsLinkAndReadsTheAddress(Type handler, string link, string page, string address)
        {
            ProtocolPlugin plugin = HandlerFor(link);

            Assert.IsType(handler, plugin);
            // The title tag is prepended so the title can be read from the same page.
            Assert.Equal(address, plugin.ResolveVideoURL2(link, "<title>Clip</title>" + page, string.Empty).URL);
            string title;
            // ResolveVideoURL returns null for this page but still fills the title from the title
            // tag.
            Assert.Null(plugin.ResolveVideoURL(link, "<title>Clip</title>" + page, out title, string.Empty));
            Assert.Equal("Clip", title);
            // A page without the address yields null rather than throwing.
            Assert.Null(plugin.ResolveVideoURL2(link, "<title>Clip</title>", string.Empty));
        }

        [Fact]
        public void Movie2kReadsTheAddressFromThePlayerPage()
        {
            // The local server plays the player page. The Movie2k handler must follow the iframe
            // src and read the jwplayer file entry there.
            using (TestServer player = new TestServer(Encoding.UTF8.GetBytes("jwplayer({ file: \"http://cdn.x/v.flv\" })")))
            {
                string link = "http://www.movie2k.to/some-movie-123.html";
                ProtocolPlugin plugin = HandlerFor(link);

                Assert.IsType<Movie2kVideoDownloader>(plugin);
                Assert.Equal("http://cdn.x/v.flv", plugin.ResolveVideoURL2(link, "<iframe src=\"" + player.Url + "\"></iframe>", string.Empty).URL);
            }
        }

        [Fact]
        public void UnknownLinkFallsBackToTheLastHandler()
        {
            // A link no specific handler claims gets the universal handler.
            ProtocolPlugin plugin = HandlerFor("http://www.example.com/video/1");
            string title;

            Assert.IsType<UniversalVideoDownloader>(plugin);
            Assert.Null(plugin.ResolveVideoURL2("http://www.example.com/video/1", "<title>Clip</title>", string.Empty));
            // The page is empty, so the title comes from the link's slug: "my-first-clip" becomes
            // "My first clip".
            plugin.ResolveVideoURL("http://sunporno.com/v/my-first-clip/123", string.Empty, out title, string.Empty);
            Assert.Equal("My first clip", title);
        }
    }
}
