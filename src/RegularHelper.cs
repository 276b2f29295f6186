/*
 * Static text checks built on regular expressions. Two methods strip anything between angle
 * brackets, and anchored whole-string tests cover email, mobile number, user name and password
 * formats. A letter counter scans characters directly instead of using a pattern. Each method
 * works on its argument alone and keeps no state.
 */
using System;
using System.Text.RegularExpressions;

namespace Common
{
    /// <summary>
    /// 正则验证帮助类
    /// </summary>
    public class RegularHelper
    {
        /// <summary>
        /// 过滤HTML标记
        /// </summary>
        /// <param name="HtmlCode"></param>
        /// <returns></returns>
        public static string RemoveHTML(string HtmlCode)
        {
            string txtContent = HtmlCode;
            //去除HTML标记
            foreach (Match m1 in Regex.Matches(HtmlCode, @"<.+?>"))
            {
                // Each matched tag text is removed everywhere it occurs, so a repeated tag such as
                // <br> is cleared on its first match and later matches find nothing left to
                // replace.
                txtContent = txtContent.Replace(m1.Value, "");
            }

            return txtContent;
        }
        /// <summary>
        /// 过滤HTML标记
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string cutHtml(string str)
        {
            // The lazy pattern stops at the first '>', so '<b>x</b>' becomes 'x'. Because '.' does
            // not match a newline, a tag broken across lines is left in place. This pattern also
            // removes an empty '<>', which the pattern in RemoveHTML skips.
            Regex reg = new Regex("<.*?>");
            str = reg.Replace(str, "");
            return str;
        }
        /// <summary>
        /// 验证邮箱格式
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool RegularEmailFormat(string str)
        {
            string pa = @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
            bool success = Regex.IsMatch(str, pa);
            return success;
        }
        /// <summary>
        /// 验证手机号码格式
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool RegularMobileFormat(string str)
        {
            // Exactly eleven digits: 1, then 3 to 9, then nine more; '13812345678' passes and
            // '12812345678' fails.
            string pa = "^1[3-9][0-9]{9}$";
            bool success = Regex.IsMatch(str, pa);
            return success;
        }
        /// <summary>
        /// 验证是否为中文、英文字母、数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool RegularUserName(string str)
        {
            // Four to sixteen characters drawn from ASCII letters, digits, underscore and the CJK
            // range U+4E00 to U+9FA5.
            string pa = @"^[a-zA-Z0-9_\u4e00-\u9fa5]{4,16}$";
            bool success = Regex.IsMatch(str, pa);
            if (success)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// 验证字符串中裡有几个字母
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetZiMuCount(string str)
        {
            int j = 0;
            foreach (char item in str)
            {
                // Only ASCII letters are counted; digits and every other character, CJK included,
                // are skipped, so 'ab12C' returns 3.
                int n = item;
                if ((n >= 48) && (n <= 57))
                {
                    //无任何代码
                }
                else if ((n >= 65) && (n <= 90))
                {
                    j++;
                }
                else if ((n >= 97) && (n <= 122))
                {
                    j++;
                }
                else
                {
                    //无任何代码
                }
            }
            return j;
        }
        /// <summary>
        /// 验证是否为字母、数字和下划线
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool RegularUserPwd(string str)
        {
            // Same character set as the user name check without CJK, with a length of 4 to 20.
            string pa = "^[a-zA-Z0-9_]{4,20}$";
            bool success = Regex.IsMatch(str, pa);
            return success;
        }
    }
}
