namespace CodeGenerator {
  /// <summary>
  /// Model class for storing column information.
  /// </summary>
  public class Column {
    #region Public Variables
    #region ColumnName
    /// <summary>
    /// Column name.
    /// </summary>
    public string ColumnName = "";
    #endregion
    #region DataType
    /// <summary>
    /// Database (SQL Server in this case) data type.
    /// </summary>
    public string DataType = "";
    #endregion
    #region ClrDataType
    /// <summary>
    /// .NET CLR data type.
    /// </summary>
    public string ClrDataType = "";
    #endregion
    #region MaxLength
    /// <summary>
    /// Applicable for char, varchar, nchar, nvarchar, binary, varbinary values; -1 stands for max.
    /// </summary>
    public int MaxLength = -1;
    #endregion
    #region Precision
    /// <summary>
    /// Applicable for decimal, numeric values.
    /// </summary>
    public int Precision = 18;
    #endregion
    #region Scale
    /// <summary>
    /// Applicable for decimal, numeric values.
    /// </summary>
    public int Scale = 0;
    #endregion
    #region IsPrimaryKey
    /// <summary>
    /// Primary key indicator.
    /// </summary>
    public bool IsPrimaryKey = false;
    #endregion
    #region IsForeignKey
    /// <summary>
    /// Foreign key indicator.
    /// </summary>
    public bool IsForeignKey = false;
    #endregion
    #endregion
  }
}
