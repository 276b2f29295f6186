/*
 * Builds option lists for drop-down menus from the enum type T. GetSelectPropertyList walks the
 * dictionary returned by EnumHelper.GetEnumDic<T>(). Each key becomes DisplayName and each value
 * becomes Value, in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Web;
using System.ComponentModel;
namespace Common
{
    /// <summary>
    /// SelectProperty:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class SelectProperty
    {
        public SelectProperty()
        { }
        #region Model
        /// <summary>
        /// 主键
        /// </summary>
        private string _value;
        public string Value 
        {
            set { _value = value; }
            get { return _value; }
        }
        private string _displayname;
        public string DisplayName
        {
            set { _displayname = value; }
            get { return _displayname; }
        }
        #endregion Model
    }
    /// <summary>
    /// SelectProperty帮助
    /// </summary>
    public class SelectPropertyHelper
    {
        /// <summary>
        /// 获取下拉菜单集合[把枚举转成字段信息|注意枚举当中的成员描述是中文]
        /// </summary>
        /// <returns></returns>
        public static List<SelectProperty> GetSelectPropertyList<T>()
        {
            // An empty dictionary gives an empty list, never null.
            List<SelectProperty> listSelect = new List<SelectProperty>();
            foreach (var item in EnumHelper.GetEnumDic<T>())
            {
                var model = new SelectProperty();
                model.DisplayName = item.Key;
                model.Value = item.Value;
                listSelect.Add(model);
            }
            return listSelect;
        }

    }
}
