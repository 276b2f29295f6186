/*
 * In-memory model of a SQL Server database's tables, filled row by row by the schema reader.
 * DatabaseSchema owns the table list, and each TableSchema owns its columns, foreign keys and
 * indexes. Later passes find a table through its numeric Id. ColumnSchema works out a DbType from
 * its stored type name each time the property is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Common.CodeGeneration
{
    #region Model
    public class ForeignKeyMetadata
    {
        public string Column;
        public string Name;
        public string RefColumn;
        public string RefTable;
    }

    public class IndexMetadata
    {
        public string Column;
        public string Name;
        /// <summary>
        /// Filled from the index query's Pk column: "Y" for a primary-key index, otherwise an empty
        /// string.
        /// </summary>
        public string Type;
    }
    #endregion
    #region Model
    public class DatabaseSchema
    {
        public string Name;
        public List<TableSchema> Tables = new List<TableSchema>();

        /// <summary>
        /// 从TableList总获取指定id的元数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TableSchema GetTableMetadata(int id)
        {
            // A linear scan, so each lookup is one pass over Tables. With duplicate Ids the first
            // table added wins. An unknown id gives null, which the readers treat as "skip this
            // row".
            foreach (TableSchema s in Tables)
            {
                if (s.Id == id)
                {
                    return s;
                }
            }
            return null;
        }
    }

    public class TableSchema
    {
        public string Name;
        public string Description;
        /// <summary>
        /// Holds the catalog object id. Column, index and foreign-key rows are attached to the
        /// table whose Id equals their TableId.
        /// </summary>
        public int Id;

        public List<ColumnSchema> Columns = new List<ColumnSchema>();
        public List<ForeignKeyMetadata> ForeignKeys = new List<ForeignKeyMetadata>();
        public List<IndexMetadata> Indexes = new List<IndexMetadata>();
    }

    public class ColumnSchema
    {
        public bool AllowDbNull;

        /// <summary>
        /// Unlisted names are read as SqlDbType names, ignoring case, e.g. "bit" gives Boolean and
        /// "bigint" gives Int64. A name that is no SqlDbType member throws ArgumentException.
        /// </summary>
        public DbType DataType
        {
            get
            {
                //找到当前属性对应的数据类型
                string typeName = this.DataTypeName;

                // These comparisons are case-sensitive. "INT" misses here, but Enum.Parse still
                // maps it to SqlDbType.Int and so also gives Int32. "varchar" is set to String
                // directly, while a "char" column goes through SqlParameter and comes back as
                // AnsiStringFixedLength.
                if (typeName == "int")
                {
                    return DbType.Int32;
                }
                else if (typeName == "nvarchar")
                {
                    return DbType.String;
                }
                else if (typeName == "varchar")
                {
                    return DbType.String;
                }
                else if (typeName == "datetime")
                {
                    return DbType.DateTime;
                }
                else if (typeName == "decimal" || typeName == "numeric")
                {
                    return DbType.Decimal;
                }
                else if (typeName == "uniqueidentifier")
                {
                    return DbType.Guid;
                }
                else
                {
                    return new SqlParameter { SqlDbType = (SqlDbType)Enum.Parse(typeof(SqlDbType), typeName, true) }.DbType;
                }
            }
        }

        public string DataTypeName;
        public string Description;
        public bool IsKey;
        public string Name;
        public int Size;
    }
    #endregion
}
