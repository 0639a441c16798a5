/*
 * Checks SqlHelper and CodeHelper against fixed column lists: SqlHelper writes a script of stored
 * procedures to SqlSettings.FileName, and CodeHelper writes table classes, plus SqlHelper.cs from
 * WriteSqlHelper, into CodeSettings.FolderName. Settings points both paths into a folder from
 * StandIn.NewFolder and makes each procedure suffix equal the matching method name, so procedures
 * are named usp_ plus table plus method, such as usp_OrdersGetByFK. The first two tests read the
 * files back for exact texts; the third compiles every written file together.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Xunit;

namespace CodeGenerator.Tests
{
    public class GeneratorTests
    {
        /// <summary>
        /// One key column, one foreign key column, and a varchar whose MaxLength of 40 is expected
        /// to appear as varchar(40) among the procedure parameters.
        /// </summary>
        static List<Column> Orders()
        {
            return new List<Column>
            {
                new Column { ColumnName = "OrderID", DataType = "int", ClrDataType = "int", IsPrimaryKey = true },
                new Column { ColumnName = "CustomerID", DataType = "int", ClrDataType = "int", IsForeignKey = true },
                new Column { ColumnName = "Note", DataType = "varchar", ClrDataType = "string", MaxLength = 40 }
            };
        }

        // A composite primary key whose columns are also two foreign keys.
        static List<Column> OrderLines()
        {
            // Note has no MaxLength, and the expected script declares it as nvarchar(max); Price's
            // Precision 10 and Scale 2 give decimal(10,2).
            return new List<Column>
            {
                new Column { ColumnName = "OrderID", DataType = "int", ClrDataType = "int", IsPrimaryKey = true, IsForeignKey = true },
                new Column { ColumnName = "ProductID", DataType = "int", ClrDataType = "int", IsPrimaryKey = true, IsForeignKey = true },
                new Column { ColumnName = "Price", DataType = "decimal", ClrDataType = "decimal", Precision = 10, Scale = 2 },
                new Column { ColumnName = "Note", DataType = "nvarchar", ClrDataType = "string" }
            };
        }

        static CodeGeneratorSettings Settings(string folder)
        {
            // The quotes in the password test how the connection string is escaped in
            // SqlHelper.cs: the last assert of Classes_and_SqlHelper_compile_together expects them
            // doubled inside a verbatim string.
            CodeGeneratorSettings settings = new CodeGeneratorSettings { ConnectionString = "Data Source=db;Password=\"p\"" };
            settings.SqlSettings.FileName = Path.Combine(folder, "script.sql");
            settings.SqlSettings.Prefix = "usp_";
            settings.SqlSettings.Suffixes = new[] { "Add", "Modify", "RemoveByPK", "GetAll", "GetByPK", "GetByFK", "RemoveByFK" };
            CodeSettings code = settings.CodeSettings;
            code.FolderName = folder;
            code.InsertMethodName = "Add";
            code.UpdateMethodName = "Modify";
            code.DeleteMethodName = "RemoveByPK";
            code.DeleteByFKMethodName = "RemoveByFK";
            code.SelectAllMethodName = "GetAll";
            code.SelectByPKMethodName = "GetByPK";
            code.SelectByFKMethodName = "GetByFK";
            code.Namespace = "Shop";
            return settings;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Script_and_class_follow_the_TSQL_options(bool on)
        {
            CodeGeneratorSettings settings = Settings(StandIn.NewFolder());
            // One flag switches all three script options together. The true case expects the key
            // in Add, a drop for each procedure and the foreign key procedures; the false case
            // expects none of them.
            settings.SqlSettings.GenerateDropStatements = on;
            settings.SqlSettings.IncludePrimaryKeyInInsert = on;
            settings.SqlSettings.GenerateScriptForFKProcedures = on;
            new SqlHelper("Orders", Orders(), settings).WriteTSQL();
            new CodeHelper("Orders", Orders(), settings).WriteCode();
            string script = File.ReadAllText(settings.SqlSettings.FileName);
            string code = File.ReadAllText(Path.Combine(settings.CodeSettings.FolderName, "Orders.cs"));

            Assert.Contains(on
                ? "create procedure usp_OrdersAdd(@OrderID int,@CustomerID int,@Note varchar(40)) As insert into Orders(OrderID,CustomerID,Note) values(@OrderID,@CustomerID,@Note)\r\nGo"
                : "create procedure usp_OrdersAdd(@CustomerID int,@Note varchar(40)) As insert into Orders(CustomerID,Note) values(@CustomerID,@Note)\r\nGo", script);
            // Add takes the same parameters as usp_OrdersAdd, and its SqlParameter array has one
            // slot for each: 3 with OrderID, 2 without.
            Assert.Contains(on ? "public static int Add(int OrderID,int CustomerID,string Note)" : "public static int Add(int CustomerID,string Note)", code);
            Assert.Contains(on ? "new SqlParameter[3]" : "new SqlParameter[2]", code);
            Assert.Contains("create procedure usp_OrdersModify(@OrderID int,@CustomerID int,@Note varchar(40)) As update Orders set CustomerID=@CustomerID,Note=@Note where OrderID=@OrderID\r\nGo", script);
            Assert.Contains("create procedure usp_OrdersRemoveByPK(@OrderID int) As delete from Orders where OrderID=@OrderID\r\nGo", script);
            Assert.Contains("create procedure usp_OrdersGetAll As select * from Orders\r\nGo", script);
            Assert.Contains("create procedure usp_OrdersGetByPK(@OrderID int) As select * from Orders where OrderID=@OrderID\r\nGo", script);
            // Splitting with StringSplitOptions.None gives one piece more than the marker occurs.
            // The marker is the end of an existence check on procedure types P and PC, followed by
            // its drop, so 7 means one drop for each of the seven procedures.
            Assert.Equal(on ? 7 : 0, script.Split(new[] { "') AND type in ('P', 'PC'))drop procedure usp_Orders" }, 0).Length - 1);
            Assert.Equal(on, script.Contains("create procedure usp_OrdersGetByFK(@CustomerID int) As select * from Orders where CustomerID=@CustomerID\r\nGo"));
            Assert.Equal(on, script.Contains("create procedure usp_OrdersRemoveByFK(@CustomerID int) As delete from Orders where CustomerID=@CustomerID\r\nGo"));
            Assert.Equal(on, code.Contains("GetByFK(int CustomerID)") && code.Contains("\"usp_OrdersGetByFK\""));
            Assert.Equal(on, code.Contains("RemoveByFK(int CustomerID)") && code.Contains("\"usp_OrdersRemoveByFK\""));
        }

        [Fact]
        public void Script_takes_every_key_column_once_with_its_length()
        {
            CodeGeneratorSettings settings = Settings(StandIn.NewFolder());
            settings.SqlSettings.GenerateScriptForFKProcedures = true;
            new SqlHelper("OrderLines", OrderLines(), settings).WriteTSQL();
            string script = File.ReadAllText(settings.SqlSettings.FileName);

            // IncludePrimaryKeyInInsert is not set here, and Add is expected to leave out both key
            // columns.
            Assert.Contains("create procedure usp_OrderLinesAdd(@Price decimal(10,2),@Note nvarchar(max)) As", script);
            Assert.Contains("create procedure usp_OrderLinesModify(@OrderID int,@ProductID int,@Price decimal(10,2),@Note nvarchar(max)) As update OrderLines set Price=@Price,Note=@Note where OrderID=@OrderID and ProductID=@ProductID\r\nGo", script);
            Assert.Contains("create procedure usp_OrderLinesRemoveByPK(@OrderID int,@ProductID int) As delete from OrderLines where OrderID=@OrderID and ProductID=@ProductID\r\nGo", script);
            Assert.Contains("create procedure usp_OrderLinesGetByPK(@OrderID int,@ProductID int) As select * from OrderLines where OrderID=@OrderID and ProductID=@ProductID\r\nGo", script);
            // Splitting by the whole procedure text and skipping the first piece leaves one piece
            // per occurrence. Single thus asserts that both key columns go into one GetByFK
            // procedure, written once, not one procedure per foreign key column.
            Assert.Single(script.Split(new[] { "create procedure usp_OrderLinesGetByFK(@OrderID int,@ProductID int) As select * from OrderLines where OrderID=@OrderID and ProductID=@ProductID\r\nGo" }, 0).Skip(1));
            Assert.Single(script.Split(new[] { "create procedure usp_OrderLinesRemoveByFK(@OrderID int,@ProductID int) As delete from OrderLines where OrderID=@OrderID and ProductID=@ProductID\r\nGo" }, 0).Skip(1));
        }

        [Theory]
        [InlineData("Shop", SelectMethodReturnType.SqlDataReader, true)]
        [InlineData("", SelectMethodReturnType.DataSet, false)]
        [InlineData("Shop", SelectMethodReturnType.DataTable, false)]
        [InlineData("", SelectMethodReturnType.DataView, true)]
        public void Classes_and_SqlHelper_compile_together(string ns, SelectMethodReturnType returnType, bool inConfig)
        {
            CodeGeneratorSettings settings = Settings(StandIn.NewFolder());
            settings.SqlSettings.GenerateScriptForFKProcedures = true;
            settings.CodeSettings.Namespace = ns;
            settings.CodeSettings.ClassPrefix = "Tbl";
            settings.CodeSettings.ClassSuffix = "Data";
            settings.CodeSettings.SelectMethodReturnType = returnType;
            settings.CodeSettings.ConnectionStringInConfig = inConfig;
            List<Column> customers = new List<Column>
            {
                new Column { ColumnName = "CustomerID", DataType = "int", ClrDataType = "int", IsPrimaryKey = true },
                new Column { ColumnName = "Name", DataType = "nvarchar", ClrDataType = "string" }
            };
            new CodeHelper("Customers", customers, settings).WriteCode();
            new CodeHelper("OrderLines", OrderLines(), settings).WriteCode();
            // AuditLog has neither a primary key nor a foreign key, yet its class is compiled
            // along with the others.
            new CodeHelper("AuditLog", new List<Column> { new Column { ColumnName = "Message", DataType = "nvarchar", ClrDataType = "string" } }, settings).WriteCode();
            CodeHelper orders = new CodeHelper("Orders", Orders(), settings);
            orders.WriteCode();
            // WriteSqlHelper adds SqlHelper.cs; with the four table classes this gives the five
            // files counted below.
            orders.WriteSqlHelper();
            string[] files = Directory.GetFiles(settings.CodeSettings.FolderName, "*.cs");
            // Single needs exactly one name ending in Orders.cs, so the file name ends with the
            // table name rather than the class name TblOrdersData.
            string code = File.ReadAllText(files.Single(f => f.EndsWith("Orders.cs")));
            string helper = File.ReadAllText(files.Single(f => f.EndsWith("SqlHelper.cs")));

            // All files go into one in-memory assembly. System.Configuration is referenced for
            // ConfigurationManager when the connection string comes from the config file, and any
            // error, including one between files, fails the test.
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromFile(new CompilerParameters(
                new[] { "System.dll", "System.Data.dll", "System.Xml.dll", "System.Configuration.dll" }) { GenerateInMemory = true }, files);
            Assert.Empty(results.Errors.Cast<CompilerError>().Select(e => e.ToString()));
            Assert.Equal(5, files.Length);
            Assert.Contains("public class TblOrdersData", code);
            // returnType concatenates as its enum member name, giving for example public static
            // DataView GetByFK(int CustomerID).
            Assert.Contains("public static " + returnType + " GetByFK(int CustomerID)", code);
            Assert.Equal(ns != "", code.Contains("namespace Shop") && helper.Contains("namespace Shop"));
            Assert.Equal(inConfig, helper.Contains("ConfigurationManager.ConnectionStrings[\"connectionstring\"].ConnectionString"));
            // Outside the config file, the connection string is a verbatim literal, where each
            // quote around p is doubled.
            Assert.Equal(!inConfig, helper.Contains("@\"Data Source=db;Password=\"\"p\"\"\""));
        }
    }
}
