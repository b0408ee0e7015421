/*
 * Contract for the local working store: open it, build an insert command, run summary and detail
 * readers or raw commands, reset it with ClearStore, and close it.
 */
using System;
using System.Data.Common;

namespace Valnotec.HoReCa.Core.Data
{
    interface ILocalStore : IDisposable
    {
        string ParameterNameFormat { get; }

        void Open();

        DbCommand CreateInsertCommand();

        DbDataReader ExecuteSummaryHeaderReader();

        DbDataReader ExecuteContentDetailsReader();

        DbDataReader ExecuteSummaryReader(bool dedicatedConnection = false);

        int ExecuteNonQuery(string commandText);

        int ExecuteNonQuery(DbCommand command);

        void ClearStore();

        void Close();
    }
}
