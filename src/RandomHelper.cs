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
        /// 生成指定长度的验证码，由数字和大写字母组成（去掉了易混淆的 0、1、I、O）
        /// </summary>
        /// <param name="length">验证码长度</param>
        /// <returns></returns>
        public static string MakeValidateCode(int length)
        {
            const string chars = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";
            StringBuilder sb = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < length; i++)
                {
                    sb.Append(chars[random.Next(chars.Length)]);
                }
            }
            return sb.ToString();
        }
    }
}
