using System.Net;

namespace MyDownloader.Core.ProtocolProviders
{
    public class ProtocolProviderBase
    {
        /// <summary>
        /// Creates the web request for a location, with its credentials when it asks for them.
        /// </summary>
        protected WebRequest CreateRequest(ResourceLocation rl)
        {
            WebRequest request = WebRequest.Create(rl.URL);
            // Login and Password are read only when Authenticate is set.
            if (rl.Authenticate)
            {
                request.Credentials = new NetworkCredential(rl.Login, rl.Password);
            }
            return request;
        }
    }
}
