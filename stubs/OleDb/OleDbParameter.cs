// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: a parameter,
// bound by its position in the command.
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Any OleDbType but Date becomes DbType.Object here; the real class maps each type to its own,
    /// such as Integer to Int32.
    /// </summary>
    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter()
        {
        }

        public OleDbParameter(string name, OleDbType dataType)
        {
            ParameterName = name;
            DbType = dataType == OleDbType.Date ? DbType.Date : DbType.Object;
        }

        public override DbType DbType { get; set; } = DbType.Object;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override int Size { get; set; }
        public new byte Precision { get; set; }
        public new byte Scale { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.Object;
        }
    }
}
