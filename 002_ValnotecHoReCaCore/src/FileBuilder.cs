/*
 * Appends a semicolon-separated block to a file. The block holds one summary line from
 * FileSummaryHeader, an optional line of column names, then one line per reader row, each starting
 * with the warehouse code and name. The second WriteCsvValue argument is true for every value
 * except the last on a line. CreateInstance hands out the builder as IFileBuilder.
 */
using System;
using System.Data.Common;
using System.IO;
using Valnotec.HoReCa.Core.Extensions;

namespace Valnotec.HoReCa.Core
{
    internal class FileBuilder : IFileBuilder
    {
        internal static IFileBuilder CreateInstance()
        {
            return new FileBuilder();
        }

        public void WriteToFile(FileSummaryHeader summaryHeader, DbDataReader reader, string filePath, bool writeFieldNames = false)
        {
            using (var fs = File.OpenWrite(filePath))
            using (var writer = new StreamWriter(fs))
            {
                // File.OpenWrite neither truncates nor seeks to the end, so moving to the length
                // makes each call append after earlier blocks.
                fs.Position = fs.Length; // Append

                // Scrivi summary
                writer.WriteCsvValue(summaryHeader.DataEstrazione, true);
                writer.WriteCsvValue(summaryHeader.MeseAnnoDa, true);
                writer.WriteCsvValue(summaryHeader.MeseAnnoA, true);
                writer.WriteCsvValue(summaryHeader.NomeFile, true);
                writer.WriteCsvValue(summaryHeader.NumeroRighe, true);
                writer.WriteCsvValue(summaryHeader.RigheProducer, true);
                writer.WriteCsvValue(summaryHeader.RigheCompetitor, true);
                writer.WriteCsvValue(summaryHeader.DataDa, true);
                writer.WriteCsvValue(summaryHeader.DataA, true);
                writer.WriteCsvValue(summaryHeader.CodiceWHS, true);
                writer.WriteCsvValue(summaryHeader.RagioneSocialeWHS, true);
                writer.WriteCsvValue(summaryHeader.TipoWHS, false);

                writer.Write(Environment.NewLine);

                var columnsCount = reader.FieldCount;
                if (writeFieldNames)
                {
                    for (int i = 0; i < columnsCount; i++)
                    {
                        // Column names are written with plain Write, and this line has two fewer
                        // leading columns than the data rows, which also carry the warehouse code
                        // and name.
                        writer.Write(reader.GetName(i));
                        if ((i + 1) < columnsCount)
                        {
                            writer.Write(";");
                        }
                    }
                    writer.Write(Environment.NewLine);
                }

                while (reader.Read())
                {
                    writer.WriteCsvValue(summaryHeader.CodiceWHS, true);
                    writer.WriteCsvValue(summaryHeader.RagioneSocialeWHS, true);
                    for (int i = 0; i < columnsCount; i++)
                    {
                        // The last column passes false, so no separator trails the line.
                        writer.WriteCsvValue(reader.GetValue(i), (i + 1) < columnsCount);
                    }
                    writer.Write(Environment.NewLine);
                }

                writer.Flush();
                writer.Close();
            }
        }
    }
}
