/*
 * Makes numeric codes of a given length from one shared Random, adding a digit from 0 to 9 per
 * position; a length of zero or less gives an empty string.
 */
using System;
using System.Text;

namespace Common
{
    /// <summary>
    /// 随机数帮助类
    /// </summary>
    public class RandomHelper
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// 生成指定长度的数字验证码
        /// </summary>
        /// <param name="length">验证码长度</param>
        /// <returns></returns>
        public static string MakeValidateCode(int length)
        {
            StringBuilder sb = new StringBuilder();
            // Random is not thread-safe, so concurrent callers take turns on it.
            lock (random)
            {
                for (int i = 0; i < length; i++)
                {
                    sb.Append(random.Next(10));
                }
            }
            return sb.ToString();
        }
    }
}
