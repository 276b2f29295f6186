/*
 * Converts strings to and from URL percent-encoding. The two public methods wrap HttpUtility with
 * UTF-8, while the private methods build escapes by hand, either from each character's code or
 * from the bytes of the UTF-8 or system-default encoding.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;

namespace Common
{
    public class HttpUtilityHelper
    {
        /// <summary>
        /// UrlEncode@utf8
        /// 编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlEncodeUtf8(string str)
        {
            // Uses HttpUtility's form encoding, so a space becomes + and a non-ASCII character
            // becomes one %xx escape per UTF-8 byte.
            str = HttpUtility.UrlEncode(str, Encoding.UTF8);

            return str;
        }
        /// <summary>
        /// UrlDecode@utf8
        /// 解码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlDecodeUtf8(string str)
        {
            // Percent escapes are read as UTF-8 bytes; unescaped characters are kept as they are.
            str = HttpUtility.UrlDecode(str, Encoding.UTF8);
           return str;
        }

        private static string Url加密(string str)
        {
            int code = 0;
            string result = "";
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                // Escapes the UTF-16 code unit in uppercase hex with no padding, e.g. 'A' (65)
                // gives %41 and a newline (10) gives %A.
                code = ch; result = (result + "%" + code.ToString("X"));
            }
            return result;
        }
        private static string Urlzhuanma(string str)
        {
            return HttpUtility.UrlEncode(str);
        }

        /// <summary>
        /// UrlDecode
        /// gb2312解码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string Url解码gbk(string str)
        {
            // Turns the string into system-default-encoded bytes, then decodes the escapes in
            // those bytes with the same encoding.
            str = HttpUtility.UrlDecode(Encoding.Default.GetBytes(str), Encoding.Default);
            return str;
        }
        /// <summary>
        /// UrlEncode
        /// GBK转码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string Url转码gbk(string str)
        {
            StringBuilder sb = new StringBuilder();
            byte[] byStr = Encoding.Default.GetBytes(str);
            for (int i = 0; i < byStr.Length; i++)
            {
                // Lowercase hex without padding: byte 0xE4 gives %e4 and byte 0x0A gives %a.
                sb.Append(@"%" + Convert.ToString(byStr[i], 16));
            }
            return (sb.ToString());
        }
        /// <summary>
        /// UrlEncode方法
        /// utf8转码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string Url转码utf8(string str)
        {
            StringBuilder sb = new StringBuilder();
            byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str); //默认是System.Text.Encoding.Default.GetBytes(str)
            for (int i = 0; i < byStr.Length; i++)
            {
                // Same byte-by-byte escaping as Url转码gbk, but from UTF-8 bytes; every character is
                // escaped, letters included, e.g. 'A' gives %41.
                sb.Append(@"%" + Convert.ToString(byStr[i], 16));
            }
            return (sb.ToString());
        }
    }
}
