/*
 * Writes a two-table CREATE TABLE script and hands what StandIn.Start returns for it to
 * SchemaHelper. It then checks the table list and the Orders columns with their SQL and CLR types,
 * lengths, decimal precision and scale, and key flags.
 */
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
            // Orders comes first in the script yet is expected after Customers. Its ShipTo foreign
            // key has no constraint name but is still expected to be flagged FK.
            File.WriteAllText(script, @"create table [Orders] (
    OrderID int identity(1,1) not null, CustomerID int not null, Note varchar(40) null, Code char(3),
    Title nvarchar(30), Total decimal(10,2), Placed datetime, Paid bit, Due date, Shipped datetime2, ShipTo int, Scan varbinary(16),
    constraint PK_Orders primary key (OrderID),
    constraint UQ_Orders_Code unique (Code),
    constraint FK_Orders_Customers foreign key (CustomerID) references [Customers](CustomerID),
    foreign key (ShipTo) references Customers(CustomerID));
create table Customers (CustomerID int primary key, Name nvarchar(50) not null)");
            SchemaHelper schema = new SchemaHelper(StandIn.Start(script));

            Assert.Equal(new[] { "Customers", "Orders" }, schema.GetTables());
            // Columns without a declared length, decimal included, are expected with MaxLength -1.
            Assert.Equal(new[]
            {
                "OrderID int int -1 PK", "CustomerID int int -1 FK", "Note varchar string 40", "Code char string 3",
                "Title nvarchar string 30", "Total decimal decimal -1 10,2", "Placed datetime DateTime -1", "Paid bit bool -1",
                "Due date DateTime -1", "Shipped datetime2 DateTime -1", "ShipTo int int -1 FK", "Scan varbinary byte[] 16"
            }, schema.GetColumns("Orders").Select(c => c.ColumnName + " " + c.DataType + " " + c.ClrDataType + " " + c.MaxLength
                + (c.DataType == "decimal" ? " " + c.Precision + "," + c.Scale : "") + (c.IsPrimaryKey ? " PK" : "") + (c.IsForeignKey ? " FK" : "")));
        }
    }
}
