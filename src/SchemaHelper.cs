using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace CodeGenerator {
  /// <summary>
  /// Helper class for obtaining schema related information.
  /// </summary>
  public class SchemaHelper {
    #region Private Variables
    /// <summary>
    /// Connection string used by SqlConnection class.
    /// </summary>
    private string strConn;
    #endregion
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="connstr">Connection string.</param>
    public SchemaHelper(string connstr) {
      strConn = connstr;
    }
    #endregion
    #region GetTables
    /// <summary>
    /// Obtains table information.
    /// </summary>
    /// <returns>Table information as a one dimensional array.</returns>
    public string[] GetTables() {
      SqlConnection sqlconn = new SqlConnection(strConn);
      sqlconn.Open();
      // Every row of the Tables collection is returned, without filtering on TABLE_TYPE.
      DataTable Table = sqlconn.GetSchema("Tables");
      sqlconn.Close();
      // Sorting affects only reads through DefaultView; Rows keeps its original order, which is
      // why the loop reads through the view.
      Table.DefaultView.Sort = "TABLE_NAME";
      string[] StrTables = new string[Table.Rows.Count];
      for (int i = 0; i < StrTables.Length; i++)
        StrTables[i] = Table.DefaultView[i]["TABLE_NAME"].ToString();
      return StrTables;
    }
    #endregion
    #region GetColumns
    /// <summary>
    /// Obtains column information.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    /// <returns>List of columns.</returns>
    public List<Column> GetColumns(string tableName) {
      SqlConnection sqlconn = new SqlConnection(strConn);
      // Restrictions are catalog, owner, table and column in that order. Only the table name is
      // set, so same-named tables in different schemas all contribute rows.
      string[] restrictions = new string[] { null, null, tableName, null };
      sqlconn.Open();
      DataTable Table = sqlconn.GetSchema("Columns", restrictions);
      sqlconn.Close();
      DataView Columns = Table.DefaultView;
      // Ordinal position keeps the declared column order, which becomes the parameter and column
      // order in the generated procedures.
      Columns.Sort = "ORDINAL_POSITION";
      string[] pkColumns = GetPrimaryKeys(tableName);
      string[] fkColumns = GetForeignKeys(tableName);
      List<Column> cols = new List<Column>();
      for (int i = 0; i < Columns.Count; i++) {
        Column c = new Column();
        c.ColumnName = Columns[i]["COLUMN_NAME"].ToString();
        c.DataType = Columns[i]["DATA_TYPE"].ToString();
        if (c.DataType == "varchar" || c.DataType == "char" || c.DataType == "nvarchar" || c.DataType == "nchar" || c.DataType == "varbinary" || c.DataType == "binary")
          c.MaxLength = int.Parse(Columns[i]["CHARACTER_MAXIMUM_LENGTH"].ToString());
        else
          c.MaxLength = -1;
        if (c.DataType == "decimal" || c.DataType == "numeric") {
          c.Precision = int.Parse(Columns[i]["NUMERIC_PRECISION"].ToString());
          c.Scale = int.Parse(Columns[i]["NUMERIC_SCALE"].ToString());
        }
        // Types not listed here keep ClrDataType as the empty default.
        switch (c.DataType) {
          case "binary":
          case "image":
          case "rowversion":
          case "varbinary":
            c.ClrDataType = "byte[]";
            break;
          case "char":
            c.ClrDataType = c.MaxLength == 1 ? "char" : "string";
            break;
          case "int":
            c.ClrDataType = "int";
            break;
          case "nchar":
          case "nvarchar":
          case "text":
          case "ntext":
          case "varchar":
          case "xml":
            c.ClrDataType = "string";
            break;
          case "date":
          case "datetime":
          case "datetime2":
          case "smalldatetime":
            c.ClrDataType = "DateTime";
            break;
          case "datetimeoffset":
            c.ClrDataType = "DateTimeOffset";
            break;
          case "time":
            c.ClrDataType = "TimeSpan";
            break;
          case "decimal":
          case "money":
          case "numeric":
          case "smallmoney":
            c.ClrDataType = "decimal";
            break;
          case "real":
            c.ClrDataType = "Single";
            break;
          case "float":
            c.ClrDataType = "double";
            break;
          case "uniqueidentifier":
            c.ClrDataType = "Guid";
            break;
          case "bit":
            c.ClrDataType = "bool";
            break;
          case "tinyint":
            c.ClrDataType = "byte";
            break;
          case "smallint":
            c.ClrDataType = "Int16";
            break;
          case "bigint":
            c.ClrDataType = "Int64";
            break;
          case "sql_variant":
            c.ClrDataType = "object";
            break;
        }
        // Matching is by exact, case-sensitive name comparison against the key lists.
        for (int j = 0; j < pkColumns.Length; j++)
          if (pkColumns[j] == c.ColumnName)
            c.IsPrimaryKey = true;
        for (int j = 0; j < fkColumns.Length; j++)
          if (fkColumns[j] == c.ColumnName)
            c.IsForeignKey = true;
        cols.Add(c);
      }
      return cols;
    }
    #endregion
    #region Private Methods
    #region GetPrimaryKeys
    /// <summary>
    /// Obtains primary keys of a table.
    /// </summary>
    /// <param name="tblName">Name of the table.</param>
    /// <returns>Primary key columns of a table.</returns>
    private string[] GetPrimaryKeys(string tblName) {
      SqlConnection sqlconn = new SqlConnection(strConn);
      string[] restrictions = new string[] { null, null, tblName, null };
      sqlconn.Open();
      // IndexColumns lists the columns of the table's indexes. The fourth restriction keeps those of
      // the primary key's index, which bears the constraint's name; without a primary key it is "",
      // which names no index.
      SqlCommand cmd = new SqlCommand("select CONSTRAINT_NAME from INFORMATION_SCHEMA.TABLE_CONSTRAINTS where TABLE_NAME = @Table and CONSTRAINT_TYPE = 'PRIMARY KEY'", sqlconn);
      cmd.Parameters.AddWithValue("@Table", tblName);
      restrictions[3] = Convert.ToString(cmd.ExecuteScalar());
      DataTable Table = sqlconn.GetSchema("IndexColumns", restrictions);
      sqlconn.Close();
      Table.DefaultView.Sort = "ORDINAL_POSITION";
      string[] pk = new string[Table.Rows.Count];
      for (int i = 0; i < pk.Length; i++)
        pk[i] = Table.DefaultView[i]["COLUMN_NAME"].ToString();
      return pk;
    }
    #endregion

    #region GetForeignKeys
    /// <summary>
    /// Obtains foreign key columns of a table.
    /// </summary>
    /// <param name="tblName">Name of the table.</param>
    /// <returns>Foreign key columns of a table.</returns>
    private string[] GetForeignKeys(string tblName) {
      SqlConnection sqlconn = new SqlConnection(strConn);
      string[] restrictions = new string[] { null, null, tblName, null };
      sqlconn.Open();
      DataTable Table = sqlconn.GetSchema("ForeignKeys", restrictions);
      string[] fk = new string[Table.Rows.Count];
      for (int i = 0; i < fk.Length; i++) {
        string name = Table.Rows[i]["CONSTRAINT_NAME"].ToString();
        // The constraint's first column, as KEY_COLUMN_USAGE lists it, is this table's foreign key
        // column.
        SqlCommand cmd = new SqlCommand("select COLUMN_NAME from INFORMATION_SCHEMA.KEY_COLUMN_USAGE where CONSTRAINT_NAME = @Name and TABLE_NAME = @Table order by ORDINAL_POSITION", sqlconn);
        cmd.Parameters.AddWithValue("@Name", name);
        cmd.Parameters.AddWithValue("@Table", tblName);
        fk[i] = cmd.ExecuteScalar().ToString();
      }
      sqlconn.Close();
      return fk;
    }
    #endregion
    #endregion
  }
}
