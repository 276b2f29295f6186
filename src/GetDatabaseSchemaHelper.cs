/*
 * Reads the schema of a SQL Server database through four catalog queries and builds a
 * CodeGeneration.DatabaseSchema from the results. The connection string is stored in the static
 * CodeGenerationSqlHelper.constr, so every instance shares it and the queries run against
 * whichever string was set last. Tables are loaded first because the column, index and foreign-key
 * passes attach each row to a table found by its TableId. Rows whose id matches no loaded table
 * are dropped.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Common
{
    /// <summary>
    /// 代码自动生成中 之 获得数据库信息 辅助类
    /// </summary>
    public class GetDatabaseSchemaHelper
    {
        /// <summary>
        /// 获取指定数据库的 数据库表信息
        /// </summary>
        /// <param name="databaseName">数据库名</param>
        /// <param name="connectionString">数据库连接字符串</param>
        /// <returns></returns>
        public CodeGeneration.DatabaseSchema GetDatabaseSchema(string databaseName, string connectionString)
        {
            // Must be set before the ExecuteDataReader calls below, since those calls take no
            // connection argument.
            CodeGenerationSqlHelper.constr = connectionString;

            CodeGeneration.DatabaseSchema databaseSchema = new CodeGeneration.DatabaseSchema();
            databaseSchema.Name = databaseName;
            // Order matters here: the three calls after this one look tables up by id and would
            // find none if run first.
            GetTableMetadata(databaseSchema);
            GetColumnMetadata(databaseSchema);
            GetIndexMetadata(databaseSchema);
            GetForeignKeyMetadata(databaseSchema);
            return databaseSchema;
        }

        /// <summary>
        /// 获取指定数据库的 数据库表信息
        /// </summary>
        /// <param name="databaseSchema"></param>
        private void GetTableMetadata(CodeGeneration.DatabaseSchema databaseSchema)
        {
            using (SqlDataReader reader = CodeGenerationSqlHelper.ExecuteDataReader(GetTableMetadataSql))
            {
                while (reader.Read())
                {
                    CodeGeneration.TableSchema table = new CodeGeneration.TableSchema();
                    // object_id is a 4-byte int, so the direct unboxing cast matches. A column of
                    // any other type would throw InvalidCastException.
                    table.Id = (int)reader["id"]; //四个字节 
                    table.Name = (string)reader["name"];//varchar
                    // Tables without an MS_Description property come back as DBNull from the outer
                    // join. ToModelValue turns that into null, which casts to string without
                    // error.
                    table.Description = (string)ToModelValue(reader, "description");
                    databaseSchema.Tables.Add(table);
                }
            }
        }

        /// <summary>
        /// 获得列信息
        /// </summary>
        /// <param name="databaseSchema"></param>
        private void GetColumnMetadata(CodeGeneration.DatabaseSchema databaseSchema)
        {
            using (SqlDataReader reader = CodeGenerationSqlHelper.ExecuteDataReader(GetColumnMetadataSql))
            {
                while (reader.Read())
                {
                    CodeGeneration.ColumnSchema column = new CodeGeneration.ColumnSchema();
                    column.Name = (string)reader["name"];
                    // The query casts Length to int and IsNullAble to bit, so these casts match.
                    // Length counts bytes, so an nvarchar(50) column reports 100.
                    column.Size = (int)reader["Size"];
                    column.DataTypeName = (string)reader["Type"];
                    column.AllowDbNull = (bool)reader["IsNullAble"];
                    // This is never DBNull, because the query wraps the value in ISNULL with an
                    // empty string. A column without a description gets "".
                    column.Description = (string)reader["Description"];

                    //通过当前列所属表的id ，得到当前表Model
                    CodeGeneration.TableSchema table = databaseSchema.GetTableMetadata((int)reader["TableId"]);
                    // A column whose TableId is not in Tables is skipped. For example, the columns
                    // of sysdiagrams are skipped, because the table query excludes that name but
                    // the column query does not.
                    if (table != null)
                    {
                        table.Columns.Add(column);
                    }
                }
            }
        }
        /// <summary>
        /// 获取数据库中 索引信息
        /// </summary>
        /// <param name="databaseSchema"></param>
        private void GetIndexMetadata(CodeGeneration.DatabaseSchema databaseSchema)
        {
            using (SqlDataReader reader = CodeGenerationSqlHelper.ExecuteDataReader(GetIndexMetadataSql))
            {
                while (reader.Read())
                {
                    CodeGeneration.IndexMetadata index = new CodeGeneration.IndexMetadata();
                    // Rows come sorted by table name, with a table's primary-key index first.
                    // There is one row per index key column, so a two-column index adds two
                    // entries with the same Name, in key order.
                    index.Name = (string)reader["Name"];
                    index.Column = (string)reader["ColumnName"];
                    index.Type = (string)reader["Pk"];
                    CodeGeneration.TableSchema table = databaseSchema.GetTableMetadata((int)reader["TableId"]);
                    if (table != null)
                    {
                        table.Indexes.Add(index);
                    }
                }
            }
        }
        /// <summary>
        /// 获得 外键 
        /// </summary>
        /// <param name="databaseSchema"></param>
        private void GetForeignKeyMetadata(CodeGeneration.DatabaseSchema databaseSchema)
        {
            using (IDataReader reader = CodeGenerationSqlHelper.ExecuteDataReader(GetForeignKeyMetadataSql))
            {
                while (reader.Read())
                {
                    CodeGeneration.ForeignKeyMetadata foreign = new CodeGeneration.ForeignKeyMetadata();
                    // There is also one row per foreign-key column here: a two-column key adds two
                    // entries that share a Name, each with its own Column and RefColumn.
                    foreign.Name = (string)reader["Name"];
                    foreign.Column = (string)reader["ColumnName"];
                    foreign.RefTable = (string)reader["RefTable"];
                    foreign.RefColumn = (string)reader["RefColumn"];

                    CodeGeneration.TableSchema table = databaseSchema.GetTableMetadata((int)reader["TableId"]);
                    if (table != null)
                    {
                        table.ForeignKeys.Add(foreign);
                    }
                }
            }
        }

        /// <summary>
        /// Return value or null if DbNull
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="columnName">column name to access</param>
        /// <returns>Return value or null if DbNull</returns>
        public object ToModelValue(SqlDataReader reader, string columnName)
        {
            // GetOrdinal throws IndexOutOfRangeException when columnName is not in the result set.
            if (reader.IsDBNull(reader.GetOrdinal(columnName)))
            {
                return null;
            }
            return reader[columnName];
        }

        /// <summary>
        /// 查询 返回列和 索引的 Sql语句
        /// </summary>
        public string GetIndexMetadataSql = "SELECT TOP 100 PERCENT \r\nc.id As TableId,\r\na.Name, \r\nd.name AS ColumnName, \r\nCASE indexkey_property(c.id, b.indid, b.keyno, 'isdescending') \r\n      WHEN 1 THEN 'DESC' WHEN 0 THEN 'ASC' END AS [Order], \r\nCASE WHEN p.id IS NULL THEN '' ELSE 'Y' END AS Pk\r\nFROM dbo.sysindexes a INNER JOIN\r\n      dbo.sysindexkeys b ON a.id = b.id AND a.indid = b.indid INNER JOIN\r\n      dbo.syscolumns d ON b.id = d.id AND b.colid = d.colid INNER JOIN\r\n      dbo.sysobjects c ON a.id = c.id AND c.xtype = 'U' LEFT OUTER JOIN\r\n      dbo.sysobjects p ON p.name = a.name AND p.xtype = 'PK'\r\nWHERE (OBJECTPROPERTY(a.id, N'IsUserTable') = 1) AND (OBJECTPROPERTY(a.id, \r\n      N'IsMSShipped') = 0) AND (INDEXPROPERTY(a.id, a.name, 'IsAutoStatistics') = 0)\r\nORDER BY c.name, p.id desc, a.name, b.keyno";
        /// <summary>
        /// Rows are sorted by table name and then column order, so each table's Columns list
        /// follows the declared column order.
        /// </summary>
        public string GetColumnMetadataSql = "SELECT TOP 100 PERCENT \r\nd.Id as TableId, \r\na.colorder AS Ordinal, \r\na.name AS Name, \r\nt.name as Type,\r\nCOLUMNPROPERTY(a.id, a.name, 'IsIdentity') as IsIdentity,\r\ncast(a.Length as int) as [Size],\r\nISNULL(COLUMNPROPERTY(a.id, a.name, 'Scale'), 0) AS Scale, \r\ncast(a.IsNullAble as bit) as IsNullAble,\r\nISNULL(e.text, '') as DefaultValue,\r\nISNULL(g.[value], '') AS Description\r\nFROM dbo.syscolumns a \r\nINNER JOIN systypes T ON a.xtype=T.xusertype\r\nINNER JOIN dbo.sysobjects d ON a.id = d.id AND d.xtype = 'U' AND d.status >= 0 \r\nLEFT OUTER JOIN dbo.syscomments e ON a.cdefault = e.id \r\nLEFT OUTER JOIN sys.extended_properties g ON a.id = g.major_id AND \r\na.colid = g.minor_id AND g.name = 'MS_Description' \r\nORDER BY d.name, a.colorder";
        /// <summary>
        /// Has no ORDER BY, so foreign keys arrive in whatever order SQL Server returns them.
        /// </summary>
        public string GetForeignKeyMetadataSql = "select f.parent_object_Id as TableId, f.name, \r\nCOL_NAME (fc.parent_object_id, fc.parent_column_id) as ColumnName, \r\nobject_name(fc.referenced_object_id) as RefTable, \r\nCOL_NAME (fc.referenced_object_id, fc.referenced_column_id) as RefColumn\r\nfrom sys.foreign_keys f\r\ninner  join  sys.foreign_key_columns  fc  on f.object_id = fc.constraint_object_id";
        /// <summary>
        /// Lists user tables (type 'U') except dtproperties and sysdiagrams. They are sorted by
        /// name, and that becomes the order of Tables.
        /// </summary>
        public string GetTableMetadataSql = "Select o.object_id as Id, o.name, p.value as Description\r\nfrom sys.objects o \r\nleft outer join sys.extended_properties p on p.major_id = o.object_id\r\nand minor_id = 0 and p.name = 'MS_Description' \r\nwhere type = 'U' AND o.name<>'dtproperties' AND o.name<>'sysdiagrams' order by o.name";
    }
}
