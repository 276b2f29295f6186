using System.Web;

namespace Common
{
    /// <summary>
    /// Http上下文帮助类
    /// </summary>
    public class HttpContextHelper
    {
        /// <summary>
        /// 获取当前请求的访问者IP地址
        /// </summary>
        /// <returns></returns>
        public static string GetIp()
        {
            return HttpContext.Current.Request.UserHostAddress;
        }
    }
}
