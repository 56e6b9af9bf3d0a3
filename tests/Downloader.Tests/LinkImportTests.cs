using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ResourceLocation = MyDownloader.Core.ResourceLocation;
using Xunit;

namespace Downloader.Tests
{
    public class LinkImportTests
    {
        /// <summary>
        /// Static is included because ReplaceWildcard is invoked with a null target.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [Fact]
        public void PatternNumberReplacesEveryWildcardWithPadding()
        {
            MethodInfo fill = typeof(UrlRangeDialog).GetMethod("ReplaceWildcard", Private, null, new[] { typeof(ResourceLocation), typeof(int), typeof(int) }, null);
            ResourceLocation template = new ResourceLocation { URL = "http://h/*/clip*.flv", ProtocolProviderType = "p" };

            // Every '*' becomes the number, zero-padded to the given width: 7 at width 2 gives
            // "07". 123 is wider than 2 and keeps all three digits. The template must stay
            // unchanged, so a new location is returned.
            ResourceLocation seven = (ResourceLocation)fill.Invoke(null, new object[] { template, 7, 2 });
            ResourceLocation wide = (ResourceLocation)fill.Invoke(null, new object[] { template, 123, 2 });

            Assert.Equal("http://h/07/clip07.flv", seven.URL);
            Assert.Equal("p", seven.ProtocolProviderType);
            Assert.Equal("http://h/123/clip123.flv", wide.URL);
            Assert.Equal("http://h/*/clip*.flv", template.URL);
        }

        [Fact]
        public void LinksFileKeepsOnlyTrimmedUrls()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "  http://a/1.flv  ", "", "not a link", "ftp://b/2.zip" });
            // GetUninitializedObject skips the form's constructor. The test relies on
            // AddLinksFromFile reading only the "fichero" field set below.
            UrlImportForm form = (UrlImportForm)FormatterServices.GetUninitializedObject(typeof(UrlImportForm));
            typeof(UrlImportForm).GetField("fichero", Private).SetValue(form, new TextBox { Text = file });
            List<ResourceLocation> links = new List<ResourceLocation>();

            typeof(UrlImportForm).GetMethod("AddLinksFromFile", Private).Invoke(form, new object[] { links });

            // Blank and non-URL lines are dropped and surrounding spaces are trimmed. An ftp link
            // gets an FTP provider type.
            Assert.Equal(new[] { "http://a/1.flv", "ftp://b/2.zip" }, links.ConvertAll(l => l.URL));
            Assert.Contains("FtpProtocolProvider", links[1].ProtocolProviderType);
        }
    }
}
