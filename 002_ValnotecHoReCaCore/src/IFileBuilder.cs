/*
 * Contract for writing a summary header and reader rows to a file.
 */
using System.Data.Common;

namespace Valnotec.HoReCa.Core
{
    internal interface IFileBuilder
    {
        void WriteToFile(FileSummaryHeader summaryHeader, DbDataReader reader, string filePath, bool writeFieldNames = false);
    }
}
