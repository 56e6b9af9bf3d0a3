using System;
using MyDownloader.Extension.Protocols;

namespace MyDownloader.Core
{
    /// <summary>
    /// One address of a download, with the credentials and the provider type that serve it.
    /// AdditionalResourceInfo holds the resolved media address and its raw request header block;
    /// it is null until a resolver fills it.
    /// </summary>
    public class ResourceLocation
    {
        /// <summary>
        /// Kept as given, surrounding spaces included; IsURL and BindProtocolProviderType trim
        /// their own copy.
        /// </summary>
        public string URL;
        public string HEADERS;
        public ResourceLocation AdditionalResourceInfo;
        public string ProtocolProviderType;
        public bool Authenticate;
        public string Login;
        public string Password;

        /// <summary>
        /// True for an absolute http, https or ftp address.
        /// </summary>
        public static bool IsURL(string url)
        {
            Uri uri;
            // Trimmed before parsing, so an address with outer spaces still counts. Null and
            // relative addresses give false.
            if (url == null || !Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
            {
                return false;
            }
            // Any other absolute scheme, such as file or mailto, gives false.
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp;
        }

        public static ResourceLocation FromURL(string url, DownloadTask task)
        {
            ResourceLocation rl = new ResourceLocation();
            rl.URL = url;
            rl.BindProtocolProviderType();
            return rl;
        }

        /// <summary>
        /// Picks the provider by the address's scheme. It is left as it was when no provider serves
        /// the scheme.
        /// </summary>
        public void BindProtocolProviderType()
        {
            if (!IsURL(URL))
            {
                return;
            }
            // Trimmed again because URL itself is untrimmed. IsURL has already limited the scheme,
            // so anything that is not ftp is http or https and goes to HttpProtocolProvider.
            Type type = new Uri(URL.Trim()).Scheme == Uri.UriSchemeFtp ? typeof(FtpProtocolProvider) : typeof(HttpProtocolProvider);
            ProtocolProviderType = type.AssemblyQualifiedName;
        }

        public ResourceLocation Clone()
        {
            // Shallow copy: the clone shares the same AdditionalResourceInfo object with the
            // original.
            return (ResourceLocation)MemberwiseClone();
        }

        public override string ToString()
        {
            return URL;
        }
    }
}
