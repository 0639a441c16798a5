/*
 * Builds, as text, a C# class for one table with one static method per stored procedure. Each
 * method wraps its column values in a SqlParameter array and passes it to SqlHelper. The
 * constructor opens the output file at once. WriteCode then appends the imports, optional
 * namespace, class header, each method and the closing braces to one StringBuilder in a fixed
 * order, writes it to the file in one go and closes the writer. Procedure names are Prefix + table
 * name + a Suffixes entry picked by position. WriteSqlHelper separately copies an embedded
 * SqlHelper template next to the generated classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;

namespace CodeGenerator
{
    public class CodeHelper
    {
        /// <summary>
        /// Opens TableName.cs inside FolderName, joined with a backslash, before any code is built.
        /// The file is created or truncated by CreateText, or opened for appending by AppendText,
        /// as soon as an instance exists. When appending, each run's text goes after whatever the
        /// file already holds.
        /// </summary>
        public CodeHelper(string tblName, List<Column> columns, CodeGeneratorSettings settings)
        {
            tableName = tblName;
            this.columns = columns;
            codesettings = settings.CodeSettings;
            sqlsettings = settings.SqlSettings;
            builder = new StringBuilder();
            if (codesettings.DeleteExistingFiles)
            {
                writer = File.CreateText(codesettings.FolderName + "\\" + tableName + ".cs");
            }
            else
            {
                writer = File.AppendText(codesettings.FolderName + "\\" + tableName + ".cs");
            }
            // Only WriteSqlHelper reads this value, when it puts the connection string straight
            // into the helper.
            strConn = settings.ConnectionString;
        }

        string tableName;
        List<Column> columns;
        CodeSettings codesettings;
        SqlSettings sqlsettings;
        /// <summary>
        /// Collects the whole generated file. Every Write* method appends to it, and nothing
        /// reaches disk until the end of WriteCode.
        /// </summary>
        StringBuilder builder;
        /// <summary>
        /// Opened by the constructor and closed at the end of WriteCode. WriteSqlHelper uses its
        /// own writer instead.
        /// </summary>
        StreamWriter writer;
        string strConn;
        /// <summary>
        /// The order of these calls is the order of the output text, since each Write* appends to
        /// the same builder. The start and end pairs for class and namespace must stay matched, and
        /// both namespace checks test the same field for that reason.
        /// </summary>
        public void WriteCode()
        {
            WriteImports();
            if (codesettings.Namespace!="")
            {
                WriteStartNamespace();
            }
            WriteStartClass();
            WriteInsertMethod();
            WriteUpdateMethod();
            WriteDeleteMethod();
            WriteSelectAllMethod();
            WriteSelectByPKMethod();
            // Runs once, at the first foreign-key column, and writes methods that take every
            // foreign key.
            if (sqlsettings.GenerateScriptForFKProcedures)
            {
                foreach (Column c in columns)
                {
                    if (c.IsForeignKey)
                    {
                        WriteSelectByFKMethod();
                        WriteDeleteByFKMethod();
                        break;
                    }
                }
            }
            WriteEndClass();
            if (codesettings.Namespace!="")
            {
                WriteEndNamespace();
            }
            // WriteLine adds one line break after the builder's text. Closing flushes and releases
            // the file, so calling WriteCode a second time on this instance throws on the closed
            // writer.
            writer.WriteLine(builder.ToString());
            writer.Close();
        }

        /// <summary>
        /// Writes the using lines the generated methods rely on: SqlParameter and SqlDataReader
        /// come from System.Data.SqlClient, and DataSet, DataTable and DataView from System.Data. A
        /// blank line follows.
        /// </summary>
        void WriteImports()
        {
            builder.Append("using System;");
            builder.Append("\r\n"); //insert a new line
            builder.Append("using System.Data;");
            builder.Append("\r\n"); //insert a new line
            builder.Append("using System.Data.SqlClient;");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\r\n"); //insert a new line
        }

        /// <summary>
        /// Writes the namespace line and its opening brace. Code inside is not indented an extra
        /// level, because WriteStartClass always starts at one tab.
        /// </summary>
        void WriteStartNamespace()
        {
            builder.Append("namespace");
            builder.Append(" ");
            builder.Append(codesettings.Namespace);
            builder.Append("\r\n"); //insert a new line
            builder.Append("{"); 
            builder.Append("\r\n"); //insert a new line
        }

        /// <summary>
        /// Closes the brace opened by WriteStartNamespace. WriteCode calls it only under the same
        /// Namespace test.
        /// </summary>
        void WriteEndNamespace()
        {
            builder.Append("\r\n"); //insert a new line
            builder.Append("}"); 
        }

        /// <summary>
        /// The class name is ClassPrefix + table name + ClassSuffix. For example, prefix "My" and
        /// suffix "Data" on table Orders give MyOrdersData.
        /// </summary>
        void WriteStartClass()
        {
            builder.Append("\t");
            builder.Append("public class");
            builder.Append(" ");
            builder.Append(codesettings.ClassPrefix);
            builder.Append(tableName);
            builder.Append(codesettings.ClassSuffix);
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t");
            builder.Append("{"); 
            builder.Append("\r\n"); //insert a new line
        }
        void WriteEndClass()
        {
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t");
            builder.Append("}"); 
        }

        /// <summary>
        /// The generated insert takes every non-key column, plus the key columns when
        /// SqlSettings.IncludePrimaryKeyInInsert is set. The same test picks the signature
        /// parameters, the array size and the array entries, so all three agree.
        /// </summary>
        void WriteInsertMethod()
        {
            builder.Append("\t\t");
            builder.Append("public static int");
            builder.Append(" ");
            builder.Append(codesettings.InsertMethodName);
            builder.Append("(");
            foreach (Column c in columns)
            {
                if (c.IsPrimaryKey)
                {
                    if (sqlsettings.IncludePrimaryKeyInInsert)
                    {
                        builder.Append(c.ClrDataType);
                        builder.Append(" ");
                        builder.Append(c.ColumnName);
                        builder.Append(",");
                    }
                }
                else
                {
                    builder.Append(c.ClrDataType);
                    builder.Append(" ");
                    builder.Append(c.ColumnName);
                    builder.Append(",");
                }
                
            }
            //this will remove the last ","
            builder.Replace(",", "", builder.Length - 1, 1);
            // The Replace above looks only at the final character. If no column qualified, that
            // character is "(" and nothing changes, which gives an empty parameter list.
            builder.Append(")");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t"); 
            builder.Append("{"); 
            // For example, Prefix "usp_", table Orders and Suffixes[0] "_Insert" give the
            // procedure name usp_Orders_Insert. Suffixes must hold at least one entry here.
            string insertSPName = sqlsettings.Prefix + tableName + sqlsettings.Suffixes[0];
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            {
                // Counted with the same condition as the loop below, so the array length written
                // equals the number of p[j] lines that follow.
                int paramCount = 0;
                foreach (Column c in columns)
                {
                    if (!c.IsPrimaryKey || sqlsettings.IncludePrimaryKeyInInsert)
                    {
                        paramCount++;
                    }
                }
                builder.Append("SqlParameter[] p=new SqlParameter[");
                builder.Append(paramCount);
                builder.Append("];");
                // j numbers only the entries actually written, while i walks every column. With
                // columns Id (key), Name and Age and the flag off, Name becomes p[0] and Age
                // becomes p[1].
                int j = 0;
                for (int i = 0; i < columns.Count; i++)
                {
                    if (columns[i].IsPrimaryKey)
                    {
                        if (sqlsettings.IncludePrimaryKeyInInsert)
                        {
                            builder.Append("\r\n"); //insert a new line
                            builder.Append("\t\t\t");
                            builder.Append("p[");
                            builder.Append(j);
                            builder.Append("]=");
                            builder.Append("new SqlParameter(");
                            builder.Append("\"");
                            builder.Append("@");
                            builder.Append(columns[i].ColumnName);
                            builder.Append("\"");
                            builder.Append(",");
                            // Each generated SqlParameter is named @ plus the column name and
                            // takes the method parameter of the same name as its value. The output
                            // therefore compiles only when column names are valid C# identifiers.
                            builder.Append(columns[i].ColumnName);
                            builder.Append(");");
                            j++;
                        }
                    }
                    else
                    {
                        builder.Append("\r\n"); //insert a new line
                        builder.Append("\t\t\t");
                        builder.Append("p[");
                        builder.Append(j);
                        builder.Append("]=");
                        builder.Append("new SqlParameter(");
                        builder.Append("\"");
                        builder.Append("@");
                        builder.Append(columns[i].ColumnName);
                        builder.Append("\"");
                        builder.Append(",");
                        builder.Append(columns[i].ColumnName);
                        builder.Append(");");
                        j++;
                    }
                }
                builder.Append("\r\n"); //insert a new line
                builder.Append("\t\t\t");
                // The generated method returns whatever SqlHelper.ExecuteNonQuery gives back for
                // the procedure name and p.
                builder.Append("return SqlHelper.ExecuteNonQuery(");
                builder.Append("\"");
                builder.Append(insertSPName);
                builder.Append("\"");
                builder.Append(",p);");
                builder.Append("\r\n"); //insert a new line
                builder.Append("\t\t");
                builder.Append("}"); 
                builder.Append("\r\n"); //insert a new line
                builder.Append("\r\n"); //insert a new line
            }
        }

        /// <summary>
        /// Unlike insert, every column, key or not, becomes both a method parameter and an array
        /// entry. So the array size is columns.Count and j always equals i. The procedure name uses
        /// Suffixes[1].
        /// </summary>
        void WriteUpdateMethod()
        {
            builder.Append("\t\t");
            builder.Append("public static int");
            builder.Append(" ");
            builder.Append(codesettings.UpdateMethodName);
            builder.Append("(");
            foreach (Column c in columns)
            {
                builder.Append(c.ClrDataType);
                builder.Append(" ");
                builder.Append(c.ColumnName);
                builder.Append(",");
            }
            //this will remove the last ","
            builder.Replace(",", "", builder.Length - 1, 1);
            builder.Append(")");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("{");
            string updateSPName = sqlsettings.Prefix + tableName + sqlsettings.Suffixes[1];
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            {
                builder.Append("SqlParameter[] p=new SqlParameter[");
                builder.Append(columns.Count);
                builder.Append("];");
                int j = 0;
                for (int i = 0; i < columns.Count; i++)
                {
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("p[");
                    builder.Append(j);
                    builder.Append("]=");
                    builder.Append("new SqlParameter(");
                    builder.Append("\"");
                    builder.Append("@");
                    builder.Append(columns[i].ColumnName);
                    builder.Append("\"");
                    builder.Append(",");
                    builder.Append(columns[i].ColumnName);
                    builder.Append(");");
                    j++;
                }
                builder.Append("\r\n"); //insert a new line
                builder.Append("\t\t\t");
                builder.Append("return SqlHelper.ExecuteNonQuery(");
                builder.Append("\"");
                builder.Append(updateSPName);
                builder.Append("\"");
                builder.Append(",p);");
                builder.Append("\r\n"); //insert a new line
                builder.Append("\t\t");
                builder.Append("}"); 
                builder.Append("\r\n"); //insert a new line
                builder.Append("\r\n"); //insert a new line
            }
        }

        /// <summary>
        /// Takes one parameter for each primary-key column, and none when the table has no
        /// primary key.
        /// </summary>
        void WriteDeleteMethod()
        {
            builder.Append("\t\t");
            builder.Append("public static int");
            builder.Append(" ");
            builder.Append(codesettings.DeleteMethodName);
            builder.Append("(");
            foreach (Column c in columns)
            {
                if (c.IsPrimaryKey)
                {
                    builder.Append(c.ClrDataType);
                    builder.Append(" ");
                    builder.Append(c.ColumnName);
                    builder.Append(",");
                }
            }
            // Removes the trailing comma only when at least one key column was written. Otherwise
            // the last character is "(" and is left as is.
            builder.Replace(",", "", builder.Length - 1, 1);
            builder.Append(")");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("{");
            // The delete procedure name is built from Suffixes[2].
            string deleteSPName = sqlsettings.Prefix + tableName + sqlsettings.Suffixes[2];
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // The array holds one entry for each key column that the delete procedure takes.
            builder.Append("SqlParameter[] p=new SqlParameter[" + columns.Count(c => c.IsPrimaryKey) + "];");
            int j = 0;
            foreach (Column c in columns)
            {
                if (c.IsPrimaryKey)
                {
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    // j++ inside the concatenation writes the current index and then advances it.
                    // Key columns therefore get p[0], p[1] and so on, in column order.
                    builder.Append("p[" + j++ + "]=new SqlParameter(");
                    builder.Append("\"");
                    builder.Append("@"+c.ColumnName);
                    builder.Append("\"");
                    builder.Append(",");
                    builder.Append(c.ColumnName);
                    builder.Append(");");
                }
            }
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            builder.Append("return SqlHelper.ExecuteNonQuery(");
            builder.Append("\"");
            builder.Append(deleteSPName);
            builder.Append("\"");
            builder.Append(",p);");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("}"); 
            builder.Append("\r\n"); //insert a new line
            builder.Append("\r\n"); //insert a new line
        }

        /// <summary>
        /// Writes a parameterless select. The first switch picks the declared return type and the
        /// second picks the body. Both test the same setting, so the declared type and the returned
        /// value match.
        /// </summary>
        void WriteSelectAllMethod()
        {
            builder.Append("\t\t");
            switch (codesettings.SelectMethodReturnType)
            {
                case SelectMethodReturnType.SqlDataReader:
                    builder.Append("public static SqlDataReader ");
                    break;
                case SelectMethodReturnType.DataSet:
                    builder.Append("public static DataSet ");
                    break;
                case SelectMethodReturnType.DataTable:
                    builder.Append("public static DataTable ");
                    break;
                case SelectMethodReturnType.DataView:
                    builder.Append("public static DataView ");
                    break;
            }
           
            builder.Append(codesettings.SelectAllMethodName);
            builder.Append("()");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("{");
            // The name uses Suffixes[3]. No parameter array is written or passed, because this
            // method has no parameters.
            string selectSPName = sqlsettings.Prefix + tableName + sqlsettings.Suffixes[3];
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // For SqlDataReader the generated code returns ExecuteReader's result directly. The
            // other three all call ExecuteDataSet and return the set itself, its first table, or
            // that table's DefaultView.
            switch (codesettings.SelectMethodReturnType)
            {
                case SelectMethodReturnType.SqlDataReader:
                    builder.Append("SqlDataReader reader=SqlHelper.ExecuteReader(");
                    builder.Append("\"");
                    builder.Append(selectSPName);
                    builder.Append("\"");
                    builder.Append(");");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return reader;");
                    break;
                case SelectMethodReturnType.DataSet:
                    builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectSPName);
                    builder.Append("\"");
                    builder.Append(");");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds;");
                    break;
                case SelectMethodReturnType.DataTable:
                    builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectSPName);
                    builder.Append("\"");
                    builder.Append(");");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds.Tables[0];");
                    break;
                case SelectMethodReturnType.DataView:
                     builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectSPName);
                    builder.Append("\"");
                    builder.Append(");");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds.Tables[0].DefaultView;");
                    break;
            }
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("}"); 
            builder.Append("\r\n"); //insert a new line
            builder.Append("\r\n"); //insert a new line
        }

        /// <summary>
        /// Like the delete method, the signature and p[] are built from whichever columns are
        /// flagged as keys.
        /// </summary>
        void WriteSelectByPKMethod()
        {
            builder.Append("\t\t");
            switch (codesettings.SelectMethodReturnType)
            {
                case SelectMethodReturnType.SqlDataReader:
                    builder.Append("public static SqlDataReader ");
                    break;
                case SelectMethodReturnType.DataSet:
                    builder.Append("public static DataSet ");
                    break;
                case SelectMethodReturnType.DataTable:
                    builder.Append("public static DataTable ");
                    break;
                case SelectMethodReturnType.DataView:
                    builder.Append("public static DataView ");
                    break;
            }
            
            builder.Append(codesettings.SelectByPKMethodName);
            builder.Append("(");
            foreach (Column c in columns)
            {
                if (c.IsPrimaryKey)
                {
                    builder.Append(c.ClrDataType);
                    builder.Append(" ");
                    builder.Append(c.ColumnName);
                    builder.Append(",");
                }
            }
            builder.Replace(",", "", builder.Length - 1, 1);
            builder.Append(")");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("{");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // Suffixes[4] names the procedure. Unlike select all, each SqlHelper call in the
            // switch below passes p after the name.
            string selectByPkSPName = sqlsettings.Prefix + tableName + sqlsettings.Suffixes[4];
            // Sized by the same IsPrimaryKey test as the loop below, so the number of entries
            // always matches the signature.
            builder.Append("SqlParameter[] p=new SqlParameter[" + columns.Count(c => c.IsPrimaryKey) + "];");
            int j = 0;
            foreach (Column c in columns)
            {
                if (c.IsPrimaryKey)
                {
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("p[" + j++ + "]=new SqlParameter(");
                    builder.Append("\"");
                    builder.Append("@"+c.ColumnName);
                    builder.Append("\"");
                    builder.Append(",");
                    builder.Append(c.ColumnName);
                    builder.Append(");");
                }
            }
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // Same four return shapes as select all, chosen again from SelectMethodReturnType so
            // the body matches the declared type.
            switch (codesettings.SelectMethodReturnType)
            {
                case SelectMethodReturnType.SqlDataReader:
                    builder.Append("SqlDataReader reader=SqlHelper.ExecuteReader(");
                    builder.Append("\"");
                    builder.Append(selectByPkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return reader;");
                    break;
                case SelectMethodReturnType.DataSet:
                    builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectByPkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds;");
                    break;
                case SelectMethodReturnType.DataTable:
                    builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectByPkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds.Tables[0];");
                    break;
                case SelectMethodReturnType.DataView:
                     builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectByPkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds.Tables[0].DefaultView;");
                    break;
            }
            // Leaves a line holding only two tabs before the closing brace. This only changes the
            // layout.
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("}"); 
            builder.Append("\r\n"); //insert a new line
            builder.Append("\r\n"); //insert a new line
        }
        /// <summary>
        /// Every foreign-key column is written into one signature and p[], one entry each.
        /// </summary>
        void WriteSelectByFKMethod()
        {
            builder.Append("\t\t");
            switch (codesettings.SelectMethodReturnType)
            {
                case SelectMethodReturnType.SqlDataReader:
                    builder.Append("public static SqlDataReader ");
                    break;
                case SelectMethodReturnType.DataSet:
                    builder.Append("public static DataSet ");
                    break;
                case SelectMethodReturnType.DataTable:
                    builder.Append("public static DataTable ");
                    break;
                case SelectMethodReturnType.DataView:
                    builder.Append("public static DataView ");
                    break;
            }

            builder.Append(codesettings.SelectByFKMethodName);
            builder.Append("(");
            // For example, a table with foreign keys OrderId and ProductId gives a method taking
            // OrderId and ProductId, with p[0]=@OrderId and p[1]=@ProductId.
            foreach (Column c in columns)
            {
                if (c.IsForeignKey)
                {
                    builder.Append(c.ClrDataType);
                    builder.Append(" ");
                    builder.Append(c.ColumnName);
                    builder.Append(",");
                }
            }
            builder.Replace(",", "", builder.Length - 1, 1);
            builder.Append(")");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("{");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // Suffixes[5] is read only when WriteCode found a foreign-key column with FK
            // procedures enabled.
            string selectByFkSPName = sqlsettings.Prefix + tableName + sqlsettings.Suffixes[5];
            // Counted with the same IsForeignKey test as the loop below, so the array and its
            // entries agree.
            builder.Append("SqlParameter[] p=new SqlParameter[" + columns.Count(c => c.IsForeignKey) + "];");
            int j = 0;
            foreach (Column c in columns)
            {
                if (c.IsForeignKey)
                {
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("p[" + j++ + "]=new SqlParameter(");
                    builder.Append("\"");
                    builder.Append("@"+c.ColumnName);
                    builder.Append("\"");
                    builder.Append(",");
                    builder.Append(c.ColumnName);
                    builder.Append(");");
                }
            }
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // Same return-type choice as the other selects. Every branch passes p.
            switch (codesettings.SelectMethodReturnType)
            {
                case SelectMethodReturnType.SqlDataReader:
                    builder.Append("SqlDataReader reader=SqlHelper.ExecuteReader(");
                    builder.Append("\"");
                    builder.Append(selectByFkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return reader;");
                    break;
                case SelectMethodReturnType.DataSet:
                    builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectByFkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds;");
                    break;
                case SelectMethodReturnType.DataTable:
                     builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectByFkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds.Tables[0];");
                    break;
                case SelectMethodReturnType.DataView:
                     builder.Append("DataSet ds=SqlHelper.ExecuteDataSet(");
                    builder.Append("\"");
                    builder.Append(selectByFkSPName);
                    builder.Append("\"");
                    builder.Append(",p);");
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("return ds.Tables[0].DefaultView;");
                    break;
            }
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("}"); 
            builder.Append("\r\n"); //insert a new line
            builder.Append("\r\n"); //insert a new line
        }
        /// <summary>
        /// Returns the row count from ExecuteNonQuery. Like the select, it takes every foreign key.
        /// </summary>
        void WriteDeleteByFKMethod()
        {
            builder.Append("\t\t");
            builder.Append("public static int");
            builder.Append(" ");
            builder.Append(codesettings.DeleteByFKMethodName);
            builder.Append("(");
            foreach (Column c in columns)
            {
                if (c.IsForeignKey)
                {
                    builder.Append(c.ClrDataType);
                    builder.Append(" ");
                    builder.Append(c.ColumnName);
                    builder.Append(",");
                }
            }
            builder.Replace(",", "", builder.Length - 1, 1);
            builder.Append(")");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("{");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // Suffixes[6] names this procedure. Like index 5, it is read only when foreign-key
            // methods are written.
            string deleteByFkSPName = sqlsettings.Prefix + tableName + sqlsettings.Suffixes[6];
            builder.Append("SqlParameter[] p=new SqlParameter[" + columns.Count(c => c.IsForeignKey) + "];");
            int j = 0;
            foreach (Column c in columns)
            {
                if (c.IsForeignKey)
                {
                    builder.Append("\r\n"); //insert a new line
                    builder.Append("\t\t\t");
                    builder.Append("p[" + j++ + "]=new SqlParameter(");
                    builder.Append("\"");
                    builder.Append("@"+c.ColumnName);
                    builder.Append("\"");
                    builder.Append(",");
                    builder.Append(c.ColumnName);
                    builder.Append(");");
                }
            }
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            // The result is held in a local named i and then returned by the generated code.
            builder.Append("int i=SqlHelper.ExecuteNonQuery(");
            builder.Append("\"");
            builder.Append(deleteByFkSPName);
            builder.Append("\"");
            builder.Append(",p);");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t\t");
            builder.Append("return i;");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("\r\n"); //insert a new line
            builder.Append("\t\t");
            builder.Append("}"); 
            builder.Append("\r\n"); //insert a new line
            builder.Append("\r\n"); //insert a new line
        }

        /// <summary>
        /// Writes SqlHelper.cs into FolderName and replaces any file already there. It works from a
        /// template embedded in this assembly and runs apart from WriteCode, using only the code
        /// settings and the connection string.
        /// </summary>
        public void WriteSqlHelper()
        {
            Assembly a = Assembly.GetExecutingAssembly(); //returns this exe.
            // The name must match the embedded resource's manifest name exactly. Otherwise the
            // call returns null and the reads below fail.
            Stream s = a.GetManifestResourceStream("CodeGenerator.Classes.SqlHelper.cs");
            byte[] buf = new byte[s.Length];
            s.Read(buf, 0, (int)s.Length);
            s.Seek(0, SeekOrigin.Begin);
            StreamWriter w = File.CreateText(codesettings.FolderName + "\\SqlHelper.cs");
            // These using lines are written here, ahead of the template text, rather than taken
            // from the template. System.Configuration is added only when the template's
            // ConfigurationManager lookup is kept.
            w.Write("using System;\r\n");
            w.Write("using System.Data;\r\n");
            w.Write("using System.Data.SqlClient;\r\n");
            if(codesettings.ConnectionStringInConfig)
            {
                w.Write("using System.Configuration;\r\n");
            }
            w.Write("\r\n");
            if (codesettings.Namespace!="")
            {
                w.Write("namespace " + codesettings.Namespace + "\r\n");
                w.Write("{\r\n");
            }
            string template = Encoding.ASCII.GetString(buf);
            
            if (!codesettings.ConnectionStringInConfig)
            {
                // When the connection string is not read from config, the ConfigurationManager
                // lookup is replaced by a verbatim string literal of strConn, with each quote
                // doubled as verbatim strings require. For example, Server=a;App="x" becomes
                // @"Server=a;App=""x""". A null strConn is treated as an empty string.
                template = template.Replace("ConfigurationManager.ConnectionStrings[\"connectionstring\"].ConnectionString", "@\"" + (strConn ?? "").Replace("\"", "\"\"") + "\"");
            }
            w.Write(template);
            // The namespace braces wrap the template text only; the using lines written above stay
            // outside them.
            if (codesettings.Namespace!="")
            {
                w.Write("}\r\n");
            }
            w.Close();
            s.Close();
        }
    }
}
