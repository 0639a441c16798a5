/*
 * Builds a T-SQL script of stored procedures for one table from its Column list and appends it to
 * the file named in the SQL settings. The constructor opens that file for appending and creates an
 * empty StringBuilder. WriteTSQL then generates insert, update, delete, select-all and
 * select-by-primary-key procedures, plus the two foreign key procedures when they are enabled.
 * Each procedure goes through the same three steps: an optional drop statement, a create header
 * with parameters, and a body. All text collects in the shared builder and reaches the file only
 * at the end of WriteTSQL, which also closes the writer, so each instance serves a single
 * WriteTSQL call.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

namespace CodeGenerator {
  /// <summary>
  /// T-SQL Script Generation
  /// </summary>
  public class SqlHelper {
    #region Private Variables
    /// <summary>
    /// Name of the table.
    /// </summary>
    private string tableName;
    /// <summary>
    /// Stream writer for writing text to the file specified in the Code Generator settings.
    /// </summary>
    private StreamWriter writer;
    /// <summary>
    /// List of columns retrieved from the table.
    /// </summary>
    private List<Column> columns;
    /// <summary>
    /// String builder for storing text.
    /// </summary>
    private StringBuilder builder;
    /// <summary>
    /// SQL script generation settings.
    /// </summary>
    SqlSettings sqlsettings;
    #endregion
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="tblName">Name of the table.</param>
    /// <param name="columns">Columns of the table.</param>
    /// <param name="settings">Code Generator settings.</param>
    public SqlHelper(string tblName, List<Column> columns, CodeGeneratorSettings settings) {
      // Only the SQL part of the settings is kept. It supplies the file name, prefix, suffixes and
      // the flags that are read later.
      sqlsettings = settings.SqlSettings;
      tableName = tblName;
      this.columns = columns;
      // File.AppendText creates the file if it is absent and otherwise writes at its end, so
      // running the generator for several tables collects all their scripts in one file. The file
      // stays open until WriteTSQL closes it.
      writer = File.AppendText(sqlsettings.FileName);
      builder = new StringBuilder();
    }
    #endregion
    #region Public Methods
    #region WriteTSQL
    /// <summary>
    /// Writes T-SQL Scripts.
    /// </summary>
    public void WriteTSQL() {
      // The order of these calls is the order of the procedures in the script, because each call
      // appends to the shared builder after the previous one.
      WriteInsert();
      WriteUpdate();
      WriteDelete();
      WriteSelectAll();
      WriteSelectByPK();
      if (sqlsettings.GenerateScriptForFKProcedures) {
        // The pair of foreign key procedures is emitted once, at the first column flagged as a
        // foreign key, and lists every flagged column.
        foreach (Column c in columns)
          if (c.IsForeignKey) {
            WriteSelectByFK();
            WriteDeleteByFK();
            break;
          }
      }
      // The whole script is written in one call; nothing reaches the file before this point.
      writer.WriteLine(builder.ToString());
      // Closing flushes the writer and releases the file, so this instance cannot write again
      // afterwards.
      writer.Close();
    }
    #endregion
    #endregion
    #region Private Methods
    #region WriteInsert
    /// <summary>
    /// Writes insert procedure.
    /// </summary>
    private void WriteInsert() {
      // Every procedure uses these three steps in this order: the drop must come before the
      // create, and the header leaves the builder ending in " As " ready for the body.
      WriteDropStatement(ProcedureType.Insert);
      WriteProcedureHeader(ProcedureType.Insert);
      WriteProcedureBody(ProcedureType.Insert);
    }

    #endregion

    #region WriteUpdate
    /// <summary>
    /// Writes update procedure.
    /// </summary>
    private void WriteUpdate() {
      WriteDropStatement(ProcedureType.Update);
      WriteProcedureHeader(ProcedureType.Update);
      WriteProcedureBody(ProcedureType.Update);
    }
    #endregion

    #region WriteDelete
    /// <summary>
    /// Writes delete procedure.
    /// </summary>
    private void WriteDelete() {
      WriteDropStatement(ProcedureType.Delete);
      WriteProcedureHeader(ProcedureType.Delete);
      WriteProcedureBody(ProcedureType.Delete);
    }
    #endregion

    #region WriteSelectAll
    /// <summary>
    /// Writes select all procedure.
    /// </summary>
    private void WriteSelectAll() {
      WriteDropStatement(ProcedureType.SelectAll);
      WriteProcedureHeader(ProcedureType.SelectAll);
      WriteProcedureBody(ProcedureType.SelectAll);
    }
    #endregion

    #region WriteSelectByPK
    /// <summary>
    /// Writes select by primary key procedure.
    /// </summary>
    private void WriteSelectByPK() {
      WriteDropStatement(ProcedureType.SelectByPK);
      WriteProcedureHeader(ProcedureType.SelectByPK);
      WriteProcedureBody(ProcedureType.SelectByPK);
    }
    #endregion

    #region WriteSelectByFK
    /// <summary>
    /// Writes select by foreign key procedure.
    /// </summary>
    private void WriteSelectByFK() {
      WriteDropStatement(ProcedureType.SelectByFK);
      WriteProcedureHeader(ProcedureType.SelectByFK);
      WriteProcedureBody(ProcedureType.SelectByFK);
    }
    #endregion

    #region WriteDeleteByFK
    /// <summary>
    /// Writes delete by foreign key procedure.
    /// </summary>
    private void WriteDeleteByFK() {
      WriteDropStatement(ProcedureType.DeleteByFK);
      WriteProcedureHeader(ProcedureType.DeleteByFK);
      WriteProcedureBody(ProcedureType.DeleteByFK);
    }
    #endregion

    #region WriteDropStatement
    /// <summary>
    /// Writes procedure drop statement.
    /// </summary>
    private void WriteDropStatement(ProcedureType type) {
      if (sqlsettings.GenerateDropStatements) {
        // The name is built exactly as in WriteProcedureHeader, so the drop targets the procedure
        // that is created next. The Suffixes index for each type must stay the same in both
        // methods.
        string procedureName = sqlsettings.Prefix + tableName;
        switch (type) {
          // Suffixes is read by position: 0 insert, 1 update, 2 delete, 3 select all, 4 select by
          // primary key, 5 select by foreign key, 6 delete by foreign key. An index past the end
          // of the array throws when that type is generated.
          case ProcedureType.Insert: procedureName += sqlsettings.Suffixes[0]; break;
          case ProcedureType.Update: procedureName += sqlsettings.Suffixes[1]; break;
          case ProcedureType.Delete: procedureName += sqlsettings.Suffixes[2]; break;
          case ProcedureType.SelectAll: procedureName += sqlsettings.Suffixes[3]; break;
          case ProcedureType.SelectByPK: procedureName += sqlsettings.Suffixes[4]; break;
          case ProcedureType.SelectByFK: procedureName += sqlsettings.Suffixes[5]; break;
          case ProcedureType.DeleteByFK: procedureName += sqlsettings.Suffixes[6]; break;
        }
        // The check against sys.objects for types P and PC (SQL and CLR procedures) makes the drop
        // run only when the procedure exists. For example, prefix "usp_", table Customer and
        // suffix "_Insert" give usp_Customer_Insert.
        builder.Append("if exists(SELECT * FROM sys.objects WHERE object_id = OBJECT_ID('");
        builder.Append(procedureName);
        builder.Append("') AND type in ('P', 'PC'))");
        builder.Append("drop procedure ");
        builder.Append(procedureName);
        builder.Append("\r\n");
        // Go ends the batch, so the create procedure that follows starts a batch of its own, as
        // T-SQL requires.
        builder.Append("Go");
        builder.Append("\r\n\r\n");
      }
    }
    #endregion

    #region WriteProcedureHeader
    /// <summary>
    /// Writes procedure header.
    /// </summary>
    private void WriteProcedureHeader(ProcedureType type) {
      // The procedure name is the prefix, the table name and the type's suffix, the same name
      // WriteDropStatement drops.
      builder.Append("create procedure ");
      builder.Append(sqlsettings.Prefix);
      builder.Append(tableName);
      switch (type) {
        case ProcedureType.Insert: builder.Append(sqlsettings.Suffixes[0]); break;
        case ProcedureType.Update: builder.Append(sqlsettings.Suffixes[1]); break;
        case ProcedureType.Delete: builder.Append(sqlsettings.Suffixes[2]); break;
        case ProcedureType.SelectAll: builder.Append(sqlsettings.Suffixes[3]); break;
        case ProcedureType.SelectByPK: builder.Append(sqlsettings.Suffixes[4]); break;
        case ProcedureType.SelectByFK: builder.Append(sqlsettings.Suffixes[5]); break;
        case ProcedureType.DeleteByFK: builder.Append(sqlsettings.Suffixes[6]); break;
      }
      // Each case writes a parenthesized parameter list, naming each parameter "@" plus the column
      // name and adding a size where the type takes one. SelectAll has no case here, so it gets no
      // list.
      switch (type) {
        case ProcedureType.Insert:
          builder.Append("(");
          foreach (Column c in columns)
            if (c.IsPrimaryKey) {
              // Primary key columns become parameters only when the insert includes them. This
              // keeps the list in step with the column and values lists in WriteProcedureBody.
              if (sqlsettings.IncludePrimaryKeyInInsert) {
                builder.Append("@" + c.ColumnName + " ");
                builder.Append(c.DataType);
                // A length is written for char, varchar, nchar, nvarchar, binary and varbinary, max
                // where MaxLength is -1, and a precision and scale for decimal and numeric; other
                // types get their default size. For example, varchar with MaxLength 50 gives "@Name
                // varchar(50),".
                if (c.DataType == "char" || c.DataType == "varchar" || c.DataType == "nchar" || c.DataType == "nvarchar" || c.DataType == "binary" || c.DataType == "varbinary")
                  if (c.MaxLength != -1)
                    builder.Append("(" + c.MaxLength + ")");
                  else
                    builder.Append("(max)");
                if (c.DataType == "decimal" || c.DataType == "numeric")
                  builder.Append("(" + c.Precision + "," + c.Scale + ")");
                builder.Append(",");
              }
            }
            else {
              builder.Append("@" + c.ColumnName + " ");
              builder.Append(c.DataType);
              if (c.DataType == "char" || c.DataType == "varchar" || c.DataType == "nchar" || c.DataType == "nvarchar" || c.DataType == "binary" || c.DataType == "varbinary") {
                if (c.MaxLength != -1)
                  builder.Append("(" + c.MaxLength + ")");
                else
                  builder.Append("(max)");
              }
              if (c.DataType == "decimal" || c.DataType == "numeric")
                builder.Append("(" + c.Precision + "," + c.Scale + ")");
              builder.Append(",");
            }
          // Replace with a start index and a count looks only at the last character. It removes a
          // trailing comma, and leaves the text unchanged when no parameter was written, which
          // gives "()".
          builder.Replace(",", "", builder.Length - 1, 1);
          builder.Append(")");
          break;
        // Update takes every column, keys included: the keys feed the where clause and the other
        // columns feed the set list.
        case ProcedureType.Update:
          builder.Append("(");
          foreach (Column c in columns) {
            builder.Append("@" + c.ColumnName + " ");
            builder.Append(c.DataType);
            if (c.DataType == "char" || c.DataType == "varchar" || c.DataType == "nchar" || c.DataType == "nvarchar" || c.DataType == "binary" || c.DataType == "varbinary") {
              if (c.MaxLength != -1)
                builder.Append("(" + c.MaxLength + ")");
              else
                builder.Append("(max)");
            }
            if (c.DataType == "decimal" || c.DataType == "numeric")
              builder.Append("(" + c.Precision + "," + c.Scale + ")");
            builder.Append(",");
          }
          builder.Replace(",", "", builder.Length - 1, 1);
          builder.Append(")");
          break;
        // Delete and select by primary key share one list, made of the primary key columns only,
        // in the table's column order.
        case ProcedureType.Delete:
        case ProcedureType.SelectByPK:
          builder.Append("(");
          foreach (Column c in columns)
            if (c.IsPrimaryKey) {
              builder.Append("@" + c.ColumnName);
              builder.Append(" ");
              builder.Append(c.DataType);
              if (c.DataType == "char" || c.DataType == "varchar" || c.DataType == "nchar" || c.DataType == "nvarchar" || c.DataType == "binary" || c.DataType == "varbinary") {
                if (c.MaxLength != -1)
                  builder.Append("(" + c.MaxLength + ")");
                else
                  builder.Append("(max)");
              }
              if (c.DataType == "decimal" || c.DataType == "numeric")
                builder.Append("(" + c.Precision + "," + c.Scale + ")");
              builder.Append(",");
            }
          builder.Replace(",", "", builder.Length - 1, 1);
          builder.Append(")");
          break;
        // Both foreign key procedures take every column flagged as a foreign key, so one call
        // filters on all of those columns at once.
        case ProcedureType.DeleteByFK:
        case ProcedureType.SelectByFK:
          builder.Append("(");
          foreach (Column c in columns)
            if (c.IsForeignKey) {
              builder.Append("@" + c.ColumnName);
              builder.Append(" ");
              builder.Append(c.DataType);
              if (c.DataType == "char" || c.DataType == "varchar" || c.DataType == "nchar" || c.DataType == "nvarchar" || c.DataType == "binary" || c.DataType == "varbinary") {
                if (c.MaxLength != -1)
                  builder.Append("(" + c.MaxLength + ")");
                else
                  builder.Append("(max)");
              }
              if (c.DataType == "decimal" || c.DataType == "numeric")
                builder.Append("(" + c.Precision + "," + c.Scale + ")");
              builder.Append(",");
            }
          builder.Replace(",", "", builder.Length - 1, 1);
          builder.Append(")");
          break;
      }
      builder.Replace(",", "", builder.Length - 1, 1);
      // The body follows on the same line, for example "create procedure usp_Customer_Delete(@Id
      // int) As delete from Customer where Id=@Id".
      builder.Append(" As ");
    }
    #endregion

    #region WriteProcedureBody
    /// <summary>
    /// Writes procedure body.
    /// </summary>
    private void WriteProcedureBody(ProcedureType type) {
      // The body uses the bare table name; only procedure names carry the prefix and suffix.
      switch (type) {
        case ProcedureType.Insert:
          builder.Append("insert into ");
          builder.Append(tableName);
          builder.Append("(");
          // The column list and the values list apply the same filter, so their counts and their
          // order match position by position.
          foreach (Column c in columns)
            if (c.IsPrimaryKey) {
              if (sqlsettings.IncludePrimaryKeyInInsert) {
                builder.Append(c.ColumnName + ",");
              }
            }
            else {
              builder.Append(c.ColumnName + ",");
            }
          builder.Replace(",", "", builder.Length - 1, 1);
          builder.Append(") values(");
          foreach (Column c in columns)
            if (c.IsPrimaryKey) {
              if (sqlsettings.IncludePrimaryKeyInInsert) {
                builder.Append("@" + c.ColumnName + ",");
              }
            }
            else {
              builder.Append("@" + c.ColumnName + ",");
            }
          builder.Replace(",", "", builder.Length - 1, 1);
          builder.Append(")");
          break;
        case ProcedureType.Update:
          builder.Append("update ");
          builder.Append(tableName);
          builder.Append(" set ");
          // Primary key columns are left out of the set list and are used only to pick the row in
          // the where clause.
          foreach (Column c in columns)
            if (!c.IsPrimaryKey) {
              builder.Append(c.ColumnName);
              builder.Append("=");
              builder.Append("@" + c.ColumnName);
              builder.Append(",");
            }
          builder.Replace(",", "", builder.Length - 1, 1);
          builder.Append(" where ");
          // Conditions are joined with " and ". A composite key (Id, Code) yields "where Id=@Id
          // and Code=@Code".
          foreach (Column c in columns)
            if (c.IsPrimaryKey) {
              builder.Append(c.ColumnName);
              builder.Append("=");
              builder.Append("@");
              builder.Append(c.ColumnName);
              builder.Append(" and ");
            }
          // This strips the " and " after the last condition.
          builder.Replace(" and ", "", builder.Length - 5, 5);
          break;
        // Deletes by primary key, using the same where clause that update builds.
        case ProcedureType.Delete:
          builder.Append("delete from ");
          builder.Append(tableName);
          builder.Append(" where ");
          foreach (Column c in columns)
            if (c.IsPrimaryKey) {
              builder.Append(c.ColumnName);
              builder.Append("=");
              builder.Append("@");
              builder.Append(c.ColumnName);
              builder.Append(" and ");
            }
          builder.Replace(" and ", "", builder.Length - 5, 5);
          break;
        // Select all has no parameters and no filter, which matches the header that was written
        // without a list.
        case ProcedureType.SelectAll:
          builder.Append("select * from ");
          builder.Append(tableName);
          break;
        case ProcedureType.SelectByPK:
          builder.Append("select * from ");
          builder.Append(tableName);
          builder.Append(" where ");
          foreach (Column c in columns)
            if (c.IsPrimaryKey) {
              builder.Append(c.ColumnName);
              builder.Append("=");
              builder.Append("@");
              builder.Append(c.ColumnName);
              builder.Append(" and ");
            }
          builder.Replace(" and ", "", builder.Length - 5, 5);
          break;
        // Works like the primary key form but filters on the foreign key columns, for example
        // "where CustomerId=@CustomerId and RegionId=@RegionId" when two columns are flagged.
        case ProcedureType.SelectByFK:
          builder.Append("select * from ");
          builder.Append(tableName);
          builder.Append(" where ");
          foreach (Column c in columns)
            if (c.IsForeignKey) {
              builder.Append(c.ColumnName);
              builder.Append("=");
              builder.Append("@");
              builder.Append(c.ColumnName);
              builder.Append(" and ");
            }
          builder.Replace(" and ", "", builder.Length - 5, 5);
          break;
        case ProcedureType.DeleteByFK:
          builder.Append("delete from ");
          builder.Append(tableName);
          builder.Append(" where ");
          foreach (Column c in columns)
            if (c.IsForeignKey) {
              builder.Append(c.ColumnName);
              builder.Append("=");
              builder.Append("@");
              builder.Append(c.ColumnName);
              builder.Append(" and ");
            }
          builder.Replace(" and ", "", builder.Length - 5, 5);
          break;
      }
      // Each procedure is closed by Go on its own line, which ends its batch before the next drop
      // or create.
      builder.Append("\r\n");
      builder.Append("Go");
      builder.Append("\r\n\r\n");
    }
    #endregion
    #endregion
  }
}
