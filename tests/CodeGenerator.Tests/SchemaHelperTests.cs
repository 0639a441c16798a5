using System.IO;
using System.Linq;
using Xunit;

namespace CodeGenerator.Tests
{
    public class SchemaHelperTests
    {
        [Fact]
        public void Reads_tables_sorted_and_columns_in_order_with_types_lengths_and_keys()
        {
            string script = Path.Combine(StandIn.NewFolder(), "schema.sql");
            File.WriteAllText(script, @"create table [Orders] (
    OrderID int identity(1,1) not null, CustomerID int not null, Note varchar(40) null, Code char(3),
    Title nvarchar(30), Total decimal(10,2), Placed datetime, Paid bit,
    constraint PK_Orders primary key (OrderID),
    constraint FK_Orders_Customers foreign key (CustomerID) references [Customers](CustomerID));
create table Customers (CustomerID int primary key, Name nvarchar(50) not null)");
            SchemaHelper schema = new SchemaHelper(StandIn.Start(script));

            Assert.Equal(new[] { "Customers", "Orders" }, schema.GetTables());
            Assert.Equal(new[]
            {
                "OrderID int int -1 PK", "CustomerID int int -1 FK", "Note varchar string 40", "Code char char 3",
                "Title nvarchar string -1", "Total decimal decimal -1", "Placed datetime DateTime -1", "Paid bit bool -1"
            }, schema.GetColumns("Orders").Select(c => c.ColumnName + " " + c.DataType + " " + c.ClrDataType + " " + c.MaxLength
                + (c.IsPrimaryKey ? " PK" : "") + (c.IsForeignKey ? " FK" : "")));
        }
    }
}
