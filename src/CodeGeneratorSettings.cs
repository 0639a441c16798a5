/*
 * Plain settings objects, with public fields and no logic, that hold the tables to generate for,
 * the connection string, and separate options for the SQL scripts and the C# classes.
 * CodeGeneratorSettings creates one of each sub-settings object up front, so those two fields
 * start non-null.
 */
namespace CodeGenerator
{
    public class CodeGeneratorSettings
    {

        public CodeGeneratorSettings(){}
        public string[] TableNames;
        public string ConnectionString="";
        public SqlSettings SqlSettings=new SqlSettings();
        public CodeSettings CodeSettings=new CodeSettings();
    }
    public class SqlSettings
    {
        public SqlSettings()
        {
        }
        public string FileName;
        public string Prefix;
        /// <summary>
        /// CodeHelper reads this array by position: 0 insert, 1 update, 2 delete, 3 select all, 4
        /// select by key, 5 select by foreign key, 6 delete by foreign key. Entries 5 and 6 are
        /// read only when foreign-key methods are generated.
        /// </summary>
        public string[] Suffixes;
        public bool GenerateDropStatements;
        public bool DeleteExistingFile;
        public bool IncludePrimaryKeyInInsert;
        public bool GenerateScriptForFKProcedures;
    }
    public class CodeSettings
    {
        public CodeSettings()
        {
        }
        public string FolderName;
        public bool DeleteExistingFiles;
        public string InsertMethodName;
        public string UpdateMethodName;
        public string DeleteMethodName;
        public string DeleteByFKMethodName;
        public string SelectAllMethodName;
        public string SelectByPKMethodName;
        public string SelectByFKMethodName;
        public string Namespace;
        public string ClassPrefix;
        public string ClassSuffix;
        public bool IncludePrimaryKeyInInsert;
        public bool ConnectionStringInConfig;
        public SelectMethodReturnType SelectMethodReturnType;
    }
}
