// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: the member of
// OleDbType that the project uses.
namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Date = 7
    }
}
