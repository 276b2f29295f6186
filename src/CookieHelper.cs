/*
 * Static wrappers over the current HttpContext for cookies, session values and captcha checking.
 * Every method reads HttpContext.Current, so it works only while a request is being handled.
 * Saving a cookie converts the chosen unit to minutes and sets an absolute expiry, and clearing
 * sets the expiry in the past. The captcha check reads the session key SESSION_VALIDATE_CODE and
 * then clears it, so each stored code can be checked only once.
 */
using System;
using System.Web;

namespace Common
{
    /// <summary>
    /// cookie常用操作类
    /// </summary>
    public class CookieHelper
    {
        #region 保存、读取、编辑、删除Cookie
        /// <summary>
        /// 保存Cookie
        /// </summary>
        /// <param name="name">Cookie名称</param>
        /// <param name="value">Cookie值</param>
        /// <param name="expires">Cookie所保存时长</param>
        /// <param name="model">时长单位</param>
        public static void SaveCookie(string name, string value, int expires, ExpiresMode model)
        {
            // Expiry is normalized to minutes and added to the server's local time: 2 with
            // ExpiresMode.日 gives 60 * 24 * 2 = 2880 minutes.
            switch (model)
            {
                case ExpiresMode.分:
                    break;
                case ExpiresMode.时:
                    expires = 60 * expires;
                    break;
                case ExpiresMode.日:
                    expires = 60 * 24 * expires;
                    break;
                case ExpiresMode.月:
                    // A month is counted as 30 days, so 1 month gives 43200 minutes.
                    expires = 60 * 24 * 30 * expires;
                    break;
                // Any other mode value leaves expires unconverted and treats it as minutes.
                default:
                    break;
            }
            HttpCookie cookie = new HttpCookie(name, value);
            cookie.Expires = DateTime.Now.AddMinutes(expires);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// 清除Cookie
        /// </summary>
        /// <param name="name">cookie名称</param>
        public static void ClearCookie(string name)
        {
            HttpContext context = HttpContext.Current;
            // A past expiry makes the browser drop the cookie when this response arrives; the
            // request-side cookie is not changed for the rest of this request.
            context.Response.Cookies[name].Expires = DateTime.Now.AddDays(-7);
        }

        /// <summary>
        /// 获取cookie
        /// </summary>
        /// <param name="cookieKey"></param>
        /// <returns></returns>
        public static string GetCookieValue(string cookieKey)
        {
            // A missing cookie returns an empty string, the same result as a cookie whose value is
            // empty.
            if (HttpContext.Current.Request.Cookies != null && HttpContext.Current.Request.Cookies[cookieKey] != null)
            {
                HttpCookie cookie = HttpContext.Current.Request.Cookies[cookieKey];
                return cookie.Value;
            }
            else
            { return ""; }
        }
        #endregion
        #region session操作

        /// <summary>
        /// 清空session值
        /// </summary>
        public static void ClearSession(string key)
        {
            HttpContext current = HttpContext.Current;
            current.Session[key] = null;
        }

        /// <summary>
        /// 保存Session
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void SaveSession(string name, object value)
        {
            HttpContext current = HttpContext.Current;

            current.Session[name] = value;
        }
        /// <summary>
        /// 验证验证码
        /// </summary>
        /// <param name="requestCode"></param>
        /// <returns></returns>
        public static bool CheckValidateCode(string requestCode)
        {
            HttpContext current = HttpContext.Current;

            string validateCodeResult = current.Session["SESSION_VALIDATE_CODE"] == null ? string.Empty : current.Session["SESSION_VALIDATE_CODE"].ToString();

            //一旦验证了验证码无论结果如果都会清楚验证码的值
            current.Session["SESSION_VALIDATE_CODE"] = null;
            // The comparison is exact and case-sensitive; if the session held nothing, even an
            // empty requestCode fails.
            if (validateCodeResult == string.Empty || requestCode != validateCodeResult)
            {
                return false;
            }
            return true;

        }
        #endregion
    }
}
