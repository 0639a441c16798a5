// Part of the SQL Server stand-in (see Program.cs): reads the CREATE TABLE statements of a script and
// computes from them the rows of the four schema queries that System.Data.SqlClient's GetSchema sends
// for Tables, Columns, IndexColumns and ForeignKeys, and of selects on TABLE_CONSTRAINTS and
// KEY_COLUMN_USAGE. It runs no other SQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public class Schema
    {
        const string Name = @"(\[[^\]]+\]|\w+)";
        const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        class Table
        {
            public string Name;
            public string PrimaryKeyName;
            public List<string> PrimaryKey = new List<string>();
            // name, type, declared length of a char or binary type (-1 for max) or null, nullable,
            // precision and scale of a decimal type or null
            public List<object[]> Columns = new List<object[]>();
            // name and columns of each unique and each foreign key constraint
            public List<KeyValuePair<string, string[]>> Uniques = new List<KeyValuePair<string, string[]>>();
            public List<KeyValuePair<string, string[]>> ForeignKeys = new List<KeyValuePair<string, string[]>>();
        }

        // The columns of each view or procedure, in the order that its rows hold them.
        static readonly Dictionary<string, string[]> Sources = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "INFORMATION_SCHEMA.TABLES", new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" } },
            { "INFORMATION_SCHEMA.TABLE_CONSTRAINTS", new[] { "CONSTRAINT_CATALOG", "CONSTRAINT_SCHEMA", "CONSTRAINT_NAME",
                "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "CONSTRAINT_TYPE", "IS_DEFERRABLE", "INITIALLY_DEFERRED" } },
            { "INFORMATION_SCHEMA.KEY_COLUMN_USAGE", new[] { "CONSTRAINT_CATALOG", "CONSTRAINT_SCHEMA", "CONSTRAINT_NAME",
                "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL_POSITION" } },
            { "sys.sp_columns_managed", new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME",
                "ORDINAL_POSITION", "IS_NULLABLE", "DATA_TYPE", "CHARACTER_MAXIMUM_LENGTH", "NUMERIC_PRECISION", "NUMERIC_SCALE" } },
            { "sys.sp_indexcolumns_managed", new[] { "table_catalog", "table_schema", "table_name", "constraint_name",
                "column_name", "ordinal_position" } }
        };

        readonly List<Table> tables = new List<Table>();

        /// <summary>
        /// Reads the script; a statement outside the subset throws a FormatException that names it.
        /// </summary>
        public Schema(string script)
        {
            foreach (string statement in Regex.Split(script, @";|^\s*go\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline))
            {
                string text = statement.Trim();
                if (text.Length == 0)
                    continue;
                Match m = Regex.Match(text, @"^create\s+table\s+" + Name + @"\s*\((.*)\)$", Options);
                if (!m.Success)
                    throw new FormatException("Statement outside the CREATE TABLE subset: " + text);
                Table t = new Table { Name = Unquote(m.Groups[1].Value) };
                // A primary key declared without a constraint name gets the name PK_ plus the
                // table name in this stub. SQL Server instead gives such a key a generated name
                // that ends in a hexadecimal number.
                t.PrimaryKeyName = "PK_" + t.Name;
                foreach (string item in Regex.Split(m.Groups[2].Value, @",(?![^()]*\))").Select(s => s.Trim()))
                {
                    Match pk = Regex.Match(item, @"^constraint\s+" + Name + @"\s+(primary\s+key|unique)\s*\(([^)]*)\)$", Options);
                    // A foreign key without a constraint name gets one made as SQL Server makes it.
                    Match fk = Regex.Match(item, @"^(?:constraint\s+" + Name + @"\s+)?foreign\s+key\s*\(\s*" + Name
                        + @"\s*\)\s*references\s+" + Name + @"\s*\(\s*" + Name + @"\s*\)$", Options);
                    Match column = Regex.Match(item, "^" + Name + @"\s+(\w+)\s*(?:\(\s*(\d+|max)\s*(?:,\s*(\d+)\s*)?\))?"
                        + @"((?:\s+(?:not\s+null|null|identity(?:\s*\(\s*\d+\s*,\s*\d+\s*\))?|primary\s+key))*)$", Options);
                    if (pk.Success)
                    {
                        string[] keyColumns = pk.Groups[3].Value.Split(',').Select(s => Unquote(s.Trim())).ToArray();
                        if (pk.Groups[2].Value.ToLowerInvariant() == "unique")
                            t.Uniques.Add(new KeyValuePair<string, string[]>(Unquote(pk.Groups[1].Value), keyColumns));
                        else
                        {
                            t.PrimaryKeyName = Unquote(pk.Groups[1].Value);
                            t.PrimaryKey.AddRange(keyColumns);
                        }
                    }
                    else if (fk.Success)
                    {
                        string fkColumn = Unquote(fk.Groups[2].Value);
                        string name = fk.Groups[1].Success ? Unquote(fk.Groups[1].Value) : string.Format("FK__{0}__{1}__{2:X8}",
                            Cut(t.Name, 9), Cut(fkColumn, 5), (t.Name + fkColumn).GetHashCode());
                        // The referenced table and column are matched but neither kept nor
                        // checked. A reference to a table that the script creates later, or never,
                        // is therefore accepted here, while SQL Server rejects it.
                        t.ForeignKeys.Add(new KeyValuePair<string, string[]>(name, new[] { fkColumn }));
                    }
                    else if (column.Success)
                    {
                        string name = Unquote(column.Groups[1].Value), type = column.Groups[2].Value.ToLowerInvariant();
                        string modifiers = column.Groups[5].Value.ToLowerInvariant();
                        object length = null, precision = null, scale = null;
                        if (type == "char" || type == "varchar" || type == "nchar" || type == "nvarchar" || type == "binary" || type == "varbinary")
                            length = !column.Groups[3].Success ? 1 : column.Groups[3].Value.ToLowerInvariant() == "max" ? -1 : int.Parse(column.Groups[3].Value);
                        // Only decimal and numeric columns get a precision and scale in this stub,
                        // so integer and money columns report null here where SQL Server reports a
                        // numeric precision.
                        if (type == "decimal" || type == "numeric")
                        {
                            precision = column.Groups[3].Success ? int.Parse(column.Groups[3].Value) : 18;
                            scale = column.Groups[4].Success ? int.Parse(column.Groups[4].Value) : 0;
                        }
                        if (modifiers.Contains("primary"))
                            t.PrimaryKey.Add(name);
                        t.Columns.Add(new object[] { name, type, length, !Regex.IsMatch(modifiers, @"not\s+null|primary"), precision, scale });
                    }
                    else
                        throw new FormatException("Statement outside the CREATE TABLE subset: " + text);
                }
                tables.Add(t);
            }
        }

        static string Unquote(string name)
        {
            return name.Trim('[', ']');
        }

        static string Cut(string name, int length)
        {
            return name.Length > length ? name.Substring(0, length) : name;
        }

        /// <summary>
        /// Answers one of the schema queries, "select COLUMNS from VIEW where COLUMN = @Param ..." or
        /// "EXEC PROCEDURE @Param, ...", with the rows of the script's tables that its parameters select;
        /// a parameter that is null selects all. Anything else throws.
        /// </summary>
        public List<object[]> Query(string statement, IDictionary<string, string> parameters, string catalog, out string[] columns)
        {
            // An order by clause is matched and then dropped. Rows come in the order of the
            // script's CREATE TABLE statements and column lists, not sorted as SQL Server would
            // return them.
            Match select = Regex.Match(statement.Trim(), @"^select\s+(.+?)\s+from\s+([\w.]+)(?:\s+where\s+(.*?))?(?:\s+order\s+by\s+.*)?$", Options);
            Match exec = Regex.Match(statement.Trim(), @"^exec\s+([\w.]+)\s+(.*)$", Options);
            string source = select.Success ? select.Groups[2].Value : exec.Groups[1].Value;
            if (!(select.Success || exec.Success) || !Sources.ContainsKey(source))
                throw new NotSupportedException("Only the schema queries of GetSchema are served here: " + statement);
            string[] all = Sources[source];
            // column name -> the value that it must have
            List<KeyValuePair<string, string>> filters = new List<KeyValuePair<string, string>>();
            if (select.Success)
            {
                columns = select.Groups[1].Value.Split(',').Select(s => s.Trim()).ToArray();
                foreach (Match m in Regex.Matches(select.Groups[3].Value, @"(\w+)\s*=\s*(@\w+|'[^']*')"))
                    filters.Add(new KeyValuePair<string, string>(m.Groups[1].Value, Value(m.Groups[2].Value, parameters)));
            }
            else
            {
                columns = all;
                string[] arguments = exec.Groups[2].Value.Split(',').Select(s => s.Trim()).ToArray();
                // A procedure's parameters select on its first columns, in their order.
                for (int i = 0; i < arguments.Length; i++)
                    if (arguments[i].StartsWith("@"))
                        filters.Add(new KeyValuePair<string, string>(all[i], Value(arguments[i], parameters)));
            }
            int[] picked = columns.Select(c => Index(all, c)).ToArray();
            List<object[]> rows = new List<object[]>();
            foreach (object[] row in Rows(source, catalog))
                if (filters.All(f => f.Value == null || string.Equals(Convert.ToString(row[Index(all, f.Key)]), f.Value, StringComparison.OrdinalIgnoreCase)))
                    rows.Add(picked.Select(i => row[i]).ToArray());
            return rows;
        }

        static string Value(string argument, IDictionary<string, string> parameters)
        {
            string value;
            if (argument.StartsWith("'"))
                return argument.Trim('\'');
            return parameters.TryGetValue(argument, out value) ? value : null;
        }

        static int Index(string[] columns, string name)
        {
            int i = Array.FindIndex(columns, c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new ArgumentException("Invalid column name '" + name + "'.");
            return i;
        }

        IEnumerable<object[]> Rows(string source, string catalog)
        {
            foreach (Table t in tables)
                switch (source.ToUpperInvariant())
                {
                    case "INFORMATION_SCHEMA.TABLES":
                        yield return new object[] { catalog, "dbo", t.Name, "BASE TABLE" };
                        break;
                    case "INFORMATION_SCHEMA.TABLE_CONSTRAINTS":
                        if (t.PrimaryKey.Count > 0)
                            yield return new object[] { catalog, "dbo", t.PrimaryKeyName, catalog, "dbo", t.Name, "PRIMARY KEY", "NO", "NO" };
                        foreach (KeyValuePair<string, string[]> u in t.Uniques)
                            yield return new object[] { catalog, "dbo", u.Key, catalog, "dbo", t.Name, "UNIQUE", "NO", "NO" };
                        foreach (KeyValuePair<string, string[]> fk in t.ForeignKeys)
                            yield return new object[] { catalog, "dbo", fk.Key, catalog, "dbo", t.Name, "FOREIGN KEY", "NO", "NO" };
                        break;
                    case "INFORMATION_SCHEMA.KEY_COLUMN_USAGE":
                        foreach (KeyValuePair<string, string[]> k in Keys(t).Concat(t.ForeignKeys))
                            for (int i = 0; i < k.Value.Length; i++)
                                yield return new object[] { catalog, "dbo", k.Key, catalog, "dbo", t.Name, k.Value[i], i + 1 };
                        break;
                    case "SYS.SP_COLUMNS_MANAGED":
                        for (int i = 0; i < t.Columns.Count; i++)
                        {
                            object[] c = t.Columns[i];
                            yield return new object[] { catalog, "dbo", t.Name, c[0], i + 1, (bool)c[3] ? "YES" : "NO", c[1], c[2], c[4], c[5] };
                        }
                        break;
                    case "SYS.SP_INDEXCOLUMNS_MANAGED":
                        // The primary key and each unique constraint have an index of the same name.
                        foreach (KeyValuePair<string, string[]> k in Keys(t))
                            for (int i = 0; i < k.Value.Length; i++)
                                yield return new object[] { catalog, "dbo", t.Name, k.Key, k.Value[i], i + 1 };
                        break;
                }
        }

        static IEnumerable<KeyValuePair<string, string[]>> Keys(Table t)
        {
            if (t.PrimaryKey.Count > 0)
                yield return new KeyValuePair<string, string[]>(t.PrimaryKeyName, t.PrimaryKey.ToArray());
            foreach (KeyValuePair<string, string[]> u in t.Uniques)
                yield return u;
        }
    }
}
