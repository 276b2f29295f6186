/*
 * Runs the SQL helper and the schema reader against a stub SQL Server process, which each test
 * starts new and Dispose stops, so tables made in one test are absent from the next. The
 * constructor points the helper's static connection string at that test's port before any test
 * code runs. The tests check parameterized writes and typed reads through each execute method,
 * that server errors reach the caller as SqlException, and the table, column, index and foreign
 * key details the schema reader returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Common.CodeGeneration;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// Jobs 20 and 21: SQL and schema reading against the SQL Server stand-in (stubs/sql_server.py),
    /// one fresh stand-in for each test.
    /// </summary>
    public class SqlTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the port is known when the
        /// connection string is built.
        /// </summary>
        private readonly Stub stub = new Stub("sql_server.py");
        private readonly string connectionString;

        public SqlTests()
        {
            connectionString = "Data Source=127.0.0.1," + stub.Port + ";Initial Catalog=shop;User ID=sa;Password=sa";
            // constr is static and used by every helper call, so each constructor must reset it
            // for its own server.
            CodeGenerationSqlHelper.constr = connectionString;
        }

        public void Dispose()
        {
            stub.Dispose();
        }

        [Fact]
        public void CodeGenerationSqlHelper_writes_and_reads_rows()
        {
            CodeGenerationSqlHelper.ExecuteNonQuery("create table Goods (Id int primary key, Name nvarchar(50) not null, Note nvarchar(200), Price decimal(18,2), Added datetime, OnSale bit)");
            DateTime added = new DateTime(2026, 12, 13, 8, 30, 0);
            // ExecuteNonQuery returns rows affected, one for this insert; ToDbValue(null) stores
            // Note as null, which is read back through FromDbValue below.
            Assert.Equal(1, CodeGenerationSqlHelper.ExecuteNonQuery("insert into Goods values (@Id, @Name, @Note, @Price, @Added, @OnSale)",
                new SqlParameter("@Id", 1), new SqlParameter("@Name", "茶叶"), new SqlParameter("@Note", CodeGenerationSqlHelper.ToDbValue(null)),
                new SqlParameter("@Price", 12.5m), new SqlParameter("@Added", added), new SqlParameter("@OnSale", true)));
            // A literal insert alongside the parameterized one, so both kinds of write are read
            // back.
            CodeGenerationSqlHelper.ExecuteNonQuery("insert into Goods values (2, N'瓷器', N'易碎', 99.90, '2026-01-02 03:04:05', 0)");

            // count(*) comes back boxed as an int, which equals the expected 2.
            Assert.Equal(2, CodeGenerationSqlHelper.ExecuteScalar("select count(*) from Goods"));
            Assert.Null(CodeGenerationSqlHelper.FromDbValue(CodeGenerationSqlHelper.ExecuteScalar("select Note from Goods where Id = @Id", new SqlParameter("@Id", 1))));

            // Rows are read after the helper returns, so the reader's connection is still open;
            // the using block disposes the reader.
            using (SqlDataReader reader = CodeGenerationSqlHelper.ExecuteDataReader("select Id, Name, Price, Added, OnSale from Goods where Name like @Name", new SqlParameter("@Name", "%茶%")))
            {
                Assert.True(reader.Read());
                // Each cast checks the .NET type read from its column: int, nvarchar to string,
                // decimal, datetime to DateTime and bit to bool.
                Assert.Equal(1, (int)reader["Id"]);
                Assert.Equal("茶叶", (string)reader["Name"]);
                Assert.Equal(12.5m, (decimal)reader["Price"]);
                Assert.Equal(added, (DateTime)reader["Added"]);
                Assert.True((bool)reader["OnSale"]);
                // The pattern matches only the first row.
                Assert.False(reader.Read());
            }

            // Both prices, 12.5 and 99.90, exceed 10, and order by Id makes Rows[1] the literal
            // insert.
            DataTable table = CodeGenerationSqlHelper.ExecuteDataTable("select * from Goods where Price > @Price order by Id", new SqlParameter("@Price", 10m));
            Assert.Equal(2, table.Rows.Count);
            // The DataTable column keeps the int type of the SQL column.
            Assert.Equal(typeof(int), table.Columns["Id"].DataType);
            Assert.Equal("易碎", table.Rows[1]["Note"]);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), table.Rows[1]["Added"]);
        }

        [Fact]
        public void CodeGenerationSqlHelper_throws_SqlException_for_a_bad_statement()
        {
            // A statement on a table that does not exist fails at the server, and the exception
            // reaches the test unwrapped.
            Assert.Throws<SqlException>(() => CodeGenerationSqlHelper.ExecuteNonQuery("insert into Missing values (1)"));
            Assert.Throws<SqlException>(() => CodeGenerationSqlHelper.ExecuteDataReader("select * from Missing where Id = @Id", new SqlParameter("@Id", 1)));
        }

        [Fact]
        public void GetDatabaseSchema_reads_tables_columns_indexes_and_foreign_keys()
        {
            CodeGenerationSqlHelper.ExecuteNonQuery("create table Dept (Id int primary key, Name nvarchar(50) not null)");
            CodeGenerationSqlHelper.ExecuteNonQuery("create table Emp (Id int primary key, DeptId int references Dept(Id), Name nvarchar(20), Hired datetime, Active bit)");
            CodeGenerationSqlHelper.ExecuteNonQuery("create index IX_Emp_Name on Emp(Name)");

            // The database name and connection string are passed in directly instead of being read
            // from constr.
            DatabaseSchema schema = new GetDatabaseSchemaHelper().GetDatabaseSchema("shop", connectionString);
            Assert.Equal("shop", schema.Name);
            Assert.Equal(new[] { "Dept", "Emp" }, schema.Tables.Select(t => t.Name));

            TableSchema emp = schema.Tables[1];
            // Size is in bytes, so nvarchar(20) reports 40 (two per character), int 4, datetime 8
            // and bit 1; only the primary key column disallows nulls.
            Assert.Equal(new[] { "Id int 4 False", "DeptId int 4 True", "Name nvarchar 40 True", "Hired datetime 8 True", "Active bit 1 True" },
                emp.Columns.Select(c => c.Name + " " + c.DataTypeName + " " + c.Size + " " + c.AllowDbNull));
            Assert.Equal(DbType.Int32, emp.Columns[0].DataType);
            Assert.Equal(DbType.String, emp.Columns[2].DataType);
            Assert.Equal(DbType.Boolean, emp.Columns[4].DataType);
            // The primary key index has type "Y"; an ordinary index has an empty type, hence the
            // trailing space in the expected text.
            Assert.Equal(new[] { "PK_Emp Id Y", "IX_Emp_Name Name " }, emp.Indexes.Select(i => i.Name + " " + i.Column + " " + i.Type));
            ForeignKeyMetadata foreignKey = emp.ForeignKeys.Single();
            // The references clause gives exactly one foreign key, from DeptId to Dept.Id.
            Assert.Equal("DeptId Dept Id", foreignKey.Column + " " + foreignKey.RefTable + " " + foreignKey.RefColumn);
            // Skip(1) passes over Dept.Id; nvarchar(50) reports 100 bytes and not null gives
            // AllowDbNull false.
            Assert.Equal("Name nvarchar 100 False", string.Join(" ", schema.Tables[0].Columns.Skip(1).Select(c => c.Name + " " + c.DataTypeName + " " + c.Size + " " + c.AllowDbNull)));
            Assert.Empty(schema.Tables[0].ForeignKeys);
        }
    }
}
