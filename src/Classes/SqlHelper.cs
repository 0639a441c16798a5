    /// <summary>
    /// Runs the stored procedures that the generated table classes call.
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// Builds a stored-procedure command on a new, unopened connection from the
        /// "connectionstring" config entry; each Execute method below opens it and ensures it is
        /// closed.
        /// </summary>
        static SqlCommand CreateCommand(string name, SqlParameter[] p)
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["connectionstring"].ConnectionString);
            SqlCommand cmd = new SqlCommand(name, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(p);
            return cmd;
        }

        public static int ExecuteNonQuery(string name, SqlParameter[] p)
        {
            SqlCommand cmd = CreateCommand(name, p);
            // The using block closes the connection even when the procedure throws; the result is
            // the affected-row count, which is -1 when the procedure sets NOCOUNT ON.
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        public static SqlDataReader ExecuteReader(string name)
        {
            return ExecuteReader(name, new SqlParameter[0]);
        }

        /// <summary>
        /// The reader is returned open; closing it closes its connection.
        /// </summary>
        public static SqlDataReader ExecuteReader(string name, SqlParameter[] p)
        {
            SqlCommand cmd = CreateCommand(name, p);
            // There is no using block here because the caller reads after this method returns; the
            // connection stays open until the reader is closed.
            cmd.Connection.Open();
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public static DataSet ExecuteDataSet(string name)
        {
            return ExecuteDataSet(name, new SqlParameter[0]);
        }

        public static DataSet ExecuteDataSet(string name, SqlParameter[] p)
        {
            SqlCommand cmd = CreateCommand(name, p);
            using (cmd.Connection)
            {
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and adds one table for each result set
                // the procedure returns.
                new SqlDataAdapter(cmd).Fill(ds);
                return ds;
            }
        }
    }
