/*
 * Runs SQL Server commands through ADO.NET, with every method building its own connection from the
 * static string constr, which must be set before the first call. ExecuteNonQuery, ExecuteScalar
 * and ExecuteDataTable open and close the connection within the call, while ExecuteDataReader
 * leaves it open for the returned reader. FromDbValue and ToDbValue map between DBNull.Value and
 * null for values read or sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Common
{
    public static class CodeGenerationSqlHelper
    {
        public static string constr = "";
        /// <summary>
        /// 执行语句
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="pms"></param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string sql, params SqlParameter[] pms)
        {
            using (SqlConnection con = new SqlConnection(constr))
            {
                using (SqlCommand com = new SqlCommand(sql, con))
                {
                    if (pms != null)
                    {
                        // The parameters stay attached to this command's collection, so the same
                        // SqlParameter instances cannot be passed to a later call.
                        com.Parameters.AddRange(pms);
                    }
                    con.Open();
                    return com.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 取单个值
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="pms"></param>
        /// <returns></returns>
        public static object ExecuteScalar(string sql, params SqlParameter[] pms)
        {
            using (SqlConnection con = new SqlConnection(constr))
            {
                using (SqlCommand com = new SqlCommand(sql, con))
                {
                    if (pms != null)
                    {
                        com.Parameters.AddRange(pms);
                    }
                    con.Open();
                    // Null when there are no rows, and DBNull.Value when the first cell is NULL;
                    // FromDbValue turns the latter into null.
                    return com.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// 读取数据集
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="pms"></param>
        /// <returns></returns>
        public static SqlDataReader ExecuteDataReader(string sql, params SqlParameter[] pms)
        {
            // Not in a using block, since the reader needs the connection open; CloseConnection
            // closes it once the caller closes or disposes the reader.
            SqlConnection con = new SqlConnection(constr);
            using (SqlCommand com = new SqlCommand(sql, con))
            {
                if (pms != null)
                {
                    com.Parameters.AddRange(pms);
                }
                try
                {
                    con.Open();
                    // dataReader在执行关闭方法时 也关闭它的关联对象 如：数据库连接
                    return com.ExecuteReader(CommandBehavior.CloseConnection);
                }
                catch (Exception ex)
                {
                    // Reached only when opening or executing fails, when no reader exists to close
                    // the connection.
                    con.Close();
                    con.Dispose();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 获取数据表
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="pms"></param>
        /// <returns></returns>
        public static DataTable ExecuteDataTable(string sql, params SqlParameter[] pms)
        {
            DataTable dt = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, constr))
            {
                if (pms!=null)
                {
                    adapter.SelectCommand.Parameters.AddRange(pms);
                }
                // 取dataTable的表结构
                adapter.FillSchema(dt, SchemaType.Source);
                // Sends the query a second time, after FillSchema has set up column types and key,
                // this time to load the rows.
                adapter.Fill(dt);
            }
            return dt;
        }

        public static object FromDbValue(object value)
        {
            if (value == DBNull.Value)
            {
                return null;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// A null argument becomes DBNull.Value, so a parameter built from it sends SQL NULL.
        /// </summary>
        public static object ToDbValue(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            else
            {
                return value;
            }
        }
    }
 
}
