/*
 * Fakes one ASP.NET request in-process: Start sets the application paths as AppDomain data, wraps
 * a SimpleWorkerRequest subclass in a new HttpContext, optionally attaches an in-memory session,
 * and makes that context current. Response output goes into a static memory stream that Sent
 * flushes and reads, so only the latest Start's output is kept.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;

namespace Common.Tests
{
    /// <summary>
    /// Builds the HttpContext of one request, as the ASP.NET host would, and makes it current.
    /// </summary>
    public class Web
    {
        /// <summary>
        /// Static and replaced by each Start, so requests must be made one at a time.
        /// </summary>
        private static MemoryStream Body;

        /// <summary>Flushes the current response, as the host does at the end of a request, and returns its bytes.</summary>
        public static byte[] Sent()
        {
            // Flushing pushes buffered output through the overridden send methods into Body.
            HttpContext.Current.Response.Flush();
            return Body.ToArray();
        }

        /// <summary>A request whose headers, cookie header and remote address are given.</summary>
        private class Request : SimpleWorkerRequest
        {
            private readonly string userAgent, cookie, remoteAddress;

            /// <summary>
            /// The temp folder serves as the physical root; the StringWriter gets nothing, because
            /// the send methods write to Body instead.
            /// </summary>
            public Request(string query, string userAgent, string cookie, string remoteAddress)
                : base("/", Path.GetTempPath(), "default.aspx", query, new StringWriter())
            {
                this.userAgent = userAgent;
                this.cookie = cookie;
                this.remoteAddress = remoteAddress;
            }

            public override string GetKnownRequestHeader(int index)
            {
                // Known headers are looked up by index; only user agent and cookie are replaced.
                if (index == HeaderUserAgent) return userAgent;
                if (index == HeaderCookie) return cookie;
                return base.GetKnownRequestHeader(index);
            }

            public override string GetRemoteAddress()
            {
                return remoteAddress;
            }

            public override string MapPath(string virtualPath)
            {
                // Virtual paths map into the temp folder, the same root given as .appPath.
                return Path.Combine(Path.GetTempPath(), virtualPath.TrimStart('/'));
            }

            public override void SendResponseFromMemory(byte[] data, int length)
            {
                Body.Write(data, 0, length);
            }

            public override void SendResponseFromFile(string filename, long offset, long length)
            {
                byte[] data = File.ReadAllBytes(filename);
                // A negative length means everything from offset to the end of the file.
                Body.Write(data, (int)offset, length < 0 ? data.Length - (int)offset : (int)length);
            }
        }

        public static HttpContext Start(string query = "", string userAgent = null, string cookie = null,
            string remoteAddress = "127.0.0.1", bool session = false)
        {
            // These AppDomain entries give the application's virtual path and physical folder, as
            // a host would set them.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            Body = new MemoryStream();
            HttpContext context = new HttpContext(new Request(query, userAgent, cookie, remoteAddress));
            if (session)
            {
                // Session id "s", 20-minute timeout, new session, cookie mode, in-process and
                // writable.
                SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s",
                    new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
                    HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            }
            HttpContext.Current = context;
            return context;
        }
    }
}
