/*
 * Fetches a URL with a GET through WebClient and decodes the body as UTF-8 instead of the client's
 * default encoding; the client is disposed after each call.
 */
using System.Net;
using System.Text;

namespace Common
{
    /// <summary>
    /// Http请求帮助类
    /// </summary>
    public class HttpHelper
    {
        /// <summary>
        /// GET请求，返回UTF-8文本
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <returns></returns>
        public static string GetData(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }
    }
}
