using System.Collections.Generic;

namespace Common
{
    public class ListHelper
    {
        /// <summary>
        /// 获取前几个
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<T> GetsFirstFew<T>(List<T> list, int count)
        {
            // The list passed in is shortened in place and the same instance is returned. A count
            // at or above its size leaves it unchanged; a negative count makes RemoveRange throw.
            if (list.Count > count)
            {
                list.RemoveRange(count, list.Count - count);
            }
            return list;
        }
    }
}
