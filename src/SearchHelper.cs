/*
 * Turns a list of SearchCondition objects into a parameterized WHERE clause. GetSearchCondition is
 * a shorthand constructor for one condition. GetSearchSql maps each condition to a column,
 * operator and parameter fragment and appends the matching SqlParameter to the caller's list. It
 * then joins the fragments with and and substitutes the result for the {@where} placeholder in the
 * supplied SQL. The caller must run the returned SQL with that same parameter list. Column pairs a
 * column name with a value.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
namespace Common
{
    public class SearchHelper
    {
        public static SearchCondition GetSearchCondition(string propertyName, SearchOperationEnum searchOperation, object value)
        {
            SearchCondition condition = new SearchCondition { PropertyName = propertyName, SearchOperation = searchOperation, Value = value };
            return condition;
        }

        /// <summary>
        /// 拼接搜索条件
        /// </summary>
        /// <param name="listSearch">搜索条件集合</param>
        /// <param name="sql">sql语句只含有实体类的属性对应的数据库的关键词</param>
        /// <param name="listPms">参数集合</param>
        /// <returns></returns>
        public static string GetSearchSql(List<SearchCondition> listSearch, string sql, List<SqlParameter> listPms)
        {
            List<string> listWhere = new List<string>();
            // A null list is allowed and yields the SQL with the placeholder removed.
            if (listSearch != null)
            {
                foreach (var item in listSearch)
                {
                    string propertyName = item.PropertyName;
                    // Upper and lower bounds get distinct parameter names so that one column can
                    // carry both: PropertyName 'price' with GreaterThan gives 'price >
                    // @small_price', and with LessThan gives 'price < @big_price'.
                    if (item.SearchOperation == SearchOperationEnum.GreaterThan)
                    {
                        propertyName = "small_" + propertyName;
                    }
                    if (item.SearchOperation == SearchOperationEnum.LessThan)
                    {
                        propertyName = "big_" + propertyName;
                    }
                    // In_int writes the integers straight into the SQL instead of adding
                    // parameters. Value is expected to be a List<int>, and an empty list adds no
                    // condition; [1, 2, 3] on 'id' gives 'id in (1,2,3)'.
                    if (item.SearchOperation == SearchOperationEnum.In_int)
                    {
                        List<int> values = item.Value as List<int>;
                        if (values.Count > 0)
                        {
                            var strWhere = item.PropertyName + " in (" + String.Join<int>(",", values) + ")";
                            listWhere.Add(strWhere);
                        }
                    }
                    else
                    {
                        // The parameter takes the possibly prefixed name, while the column in the
                        // fragment stays the plain PropertyName.
                        SqlParameter pm = new SqlParameter("@" + propertyName, item.Value);
                        string strWhere = "";
                        string SQLsymbol = "";
                        switch (item.SearchOperation)
                        {
                            case SearchOperationEnum.Equal:
                                SQLsymbol = " = ";
                                break;
                            case SearchOperationEnum.Like:
                                SQLsymbol = " like ";
                                // Like matches anywhere in the column: 'abc' is sent as '%abc%'.
                                pm.Value = "%" + item.Value + "%";
                                break;
                            case SearchOperationEnum.NotEqual:
                                SQLsymbol = " <> ";
                                break;
                            case SearchOperationEnum.GreaterThan:
                                SQLsymbol = " > ";
                                break;
                            case SearchOperationEnum.LessThan:
                                SQLsymbol = " < ";
                                break;
                            default:
                                break;
                        }
                        listPms.Add(pm);
                        strWhere = item.PropertyName + SQLsymbol + "@" + propertyName;

                        listWhere.Add(strWhere);
                    }
                }

            }

            if (listWhere.Count > 0)
            {
                // Fragments are joined only with and: 'select * from T {@where}' becomes 'select *
                // from T  where price > @small_price and id in (1,2,3)'.
                sql = sql.Replace("{@where}", " where " + string.Join(" and ", listWhere.ToArray()));
            }
            else
            {
                // With no fragments the placeholder is erased, so the SQL must be valid without a
                // WHERE clause.
                sql = sql.Replace("{@where}", "");
            }
            return sql;
        }
    }
    /// <summary>
    /// 实体类列和列值
    /// </summary>
    public class Column
    {
        /// <summary>
        /// 实体类属性对应的数据库表里的列名
        /// </summary>
        private string _name;
        /// <summary>
        /// 值
        /// </summary>
        private object _value;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 值
        /// </summary>
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
    /// <summary>
    /// 搜索条件
    /// </summary>
    public class SearchCondition
    {
        /// <summary>
        /// 数据库字段
        /// </summary>
        private string _propertyName;
        /// <summary>
        /// 搜索参数值
        /// </summary>
        private object _value;
        /// <summary>
        /// 操作运算符
        /// </summary>
        private SearchOperationEnum _searchOperation;
        /// <summary>
        /// 数据库字段
        /// </summary>
        public string PropertyName
        {
            get { return this._propertyName; }
            set { this._propertyName = value; }
        }

        /// <summary>
        /// 搜索参数值
        /// </summary>
        public object Value
        {
            // Typed as object so that the In_int case can carry a List<int>.
            get { return this._value; }
            set { this._value = value; }
        }

        /// <summary>
        /// 操作运算符
        /// </summary>
        public SearchOperationEnum SearchOperation
        {
            get { return this._searchOperation; }
            set { this._searchOperation = value; }
        }

    }
}
