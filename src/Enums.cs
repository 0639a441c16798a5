/*
 * Lists the four return types a generated select method can use and the seven kinds of stored
 * procedure.
 */
namespace CodeGenerator
{
    public enum SelectMethodReturnType
    {
        SqlDataReader,
        DataSet,
        DataTable,
        DataView
    }
    public enum ProcedureType
    {
        Insert,
        Update,
        Delete,
        DeleteByFK,
        SelectAll,
        SelectByPK,
        SelectByFK
    }
}
