/*
 * Writes every row of a data reader into a new Excel 8.0 workbook through the Jet OLE DB provider
 * and returns the number of rows inserted. The reader's names, field types and schema sizes build
 * both a create table statement for the Export sheet and a single parameterized insert command.
 * That command is reused for each row: values are replaced, then it is executed.
 */
using System.Data;
using System.Data.OleDb;
using System.IO;
using Valnotec.HoReCa.Core.Extensions;
using Valnotec.HoReCa.Core.Utility;

namespace Valnotec.HoReCa.Core
{
    internal static class ExcelBuilder
    {
        internal static int CreateFile(IDataReader reader, string filePath)
        {
            // Deleting first means each call starts from a new workbook rather than adding to an
            // old one.
            if (File.Exists(filePath))
                File.Delete(filePath);

            var cmd = new OleDbCommand();

            var countColonne = reader.FieldCount;
            var schemaTable = reader.GetSchemaTable();
            var fields = new string[countColonne];
            var fieldsValues = new string[countColonne];
            var fieldsInserts = new string[countColonne];
            for (var i = 0; i < countColonne; i++)
            {
                var fieldName = reader.GetName(i);
                fields[i] = fieldName;
                // OLE DB binds the ? placeholders by position, so parameters are added in column
                // order; the @names serve only to look them up when row values are set.
                fieldsValues[i] = "?";
                var param = $"@{fieldName}";
                var paramDbType = DbTypeUtility.FromSystemType(reader.GetFieldType(i));
                // The size comes from the schema row whose ColumnName equals this field's name.
                int paramSize = (int) schemaTable.Select("ColumnName='" + fieldName + "'")[0]["ColumnSize"];
                cmd.AddParameter(param, paramDbType, ParameterDirection.Input, paramSize);
                var excelType = JetOleDbTypeUtility.FromSystemType(reader.GetFieldType(i));
                fieldsInserts[i] = fieldName + " " + excelType;
            }

            cmd.CommandText = "insert into Export(" + string.Join(",", fields) + ") values(" +
                              string.Join(",", fieldsValues) + ")";

            var result = 0;

            var provider = "Microsoft.Jet.OLEDB.4.0";
            using (var conn = new OleDbConnection("Provider=" + provider + ";" +
                                                  "Data Source=" + filePath + ";" +
                                                  "Extended Properties=\"Excel 8.0;HDR=YES;\";"))
            {
                conn.Open();
                // Create Excel spreadsheet
                using (var createCmd = conn.CreateCommand())
                {
                    createCmd.CommandText = "create table Export(" + string.Join(",", fieldsInserts) + ")";
                    createCmd.ExecuteNonQuery();
                }

                // cmd is bound to the open connection here and disposed once every row has been
                // inserted.
                using (cmd)
                {
                    cmd.Connection = conn;
                    var cmdParams = cmd.Parameters;
                    while (reader.Read())
                    {
                        for (var i = 0; i < countColonne; i++)
                        {
                            var param = $"@{reader.GetName(i)}";

                            cmdParams[param].Value = reader.GetValue(i);
                        }

                        cmd.ExecuteNonQuery();
                        // A reader with three rows returns 3; with no rows it returns 0 and the
                        // sheet holds only the header row written because of HDR=YES.
                        result++;
                    }
                }
            }

            return result;
        }
    }
}
