/*
 * Builds a map from every member name of enum T to its value in decimal, by parsing each name from
 * Enum.GetNames back to its value and formatting that value with "D".
 */
using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 枚举帮助类
    /// </summary>
    public class EnumHelper
    {
        /// <summary>
        /// 获取枚举的成员名和值：key是成员名，value是成员的数值字符串
        /// </summary>
        /// <typeparam name="T">枚举类型</typeparam>
        /// <returns></returns>
        public static Dictionary<string, string> GetEnumDic<T>()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string name in Enum.GetNames(typeof(T)))
            {
                // Members that share a value each keep their own key, and each gets the same
                // number string.
                dic.Add(name, Enum.Format(typeof(T), Enum.Parse(typeof(T), name), "D"));
            }
            return dic;
        }
    }
}
