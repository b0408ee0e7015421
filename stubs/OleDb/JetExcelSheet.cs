// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: the Excel 8.0
// ISAM. "create table" makes the sheet with its header row, each "insert" adds a row from its
// parameters, and the workbook is written as an .xls file (through NPOI) when the connection
// closes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;

namespace System.Data.OleDb
{
    /// <summary>
    /// Collects one sheet for the Excel 8.0 ISAM and writes it only from Save, as a new .xls
    /// holding that sheet alone. Unlike Jet, it runs only CREATE TABLE and INSERT INTO, and
    /// anything else, SELECT included, throws NotSupportedException.
    /// </summary>
    internal sealed class JetExcelSheet
    {
        private static readonly Regex CreateTable = new Regex(@"^\s*create\s+table\s+\[?(\w+)\]?\s*\((.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex InsertInto = new Regex(@"^\s*insert\s+into\s", RegexOptions.IgnoreCase);
        private readonly string _path;
        private readonly List<object[]> _rows = new List<object[]>();
        private string _sheetName;
        private string[] _columns;

        internal JetExcelSheet(string path)
        {
            _path = path;
        }

        internal int Execute(string sql, OleDbParameterCollection parameters)
        {
            var create = CreateTable.Match(sql);
            if (create.Success)
            {
                _sheetName = create.Groups[1].Value;
                _columns = create.Groups[2].Value.Split(',').Select(c => c.Trim().Split(' ')[0].Trim('[', ']')).ToArray();
                return 0;
            }
            if (InsertInto.IsMatch(sql) && _sheetName != null)
            {
                // The INSERT's column list and VALUES are not read. The row is the parameters'
                // values in order, so an INSERT with literal values adds an empty row.
                _rows.Add(parameters.Cast<OleDbParameter>().Select(p => p.Value).ToArray());
                return 1;
            }
            throw new NotSupportedException("Excel sheet: " + sql);
        }

        internal void Save()
        {
            if (_sheetName == null)
                return;
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet(_sheetName);
            var dateStyle = workbook.CreateCellStyle();
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("dd/mm/yyyy hh:mm:ss");

            var header = sheet.CreateRow(0);
            for (var c = 0; c < _columns.Length; c++)
                header.CreateCell(c).SetCellValue(_columns[c]);

            for (var r = 0; r < _rows.Count; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (var c = 0; c < _rows[r].Length; c++)
                {
                    var value = _rows[r][c];
                    if (value == null || value is DBNull)
                        continue;
                    var cell = row.CreateCell(c);
                    if (value is DateTime date)
                    {
                        cell.SetCellValue(date);
                        cell.CellStyle = dateStyle;
                    }
                    else if (value is bool flag)
                        cell.SetCellValue(flag);
                    else if (value is string text)
                        cell.SetCellValue(text);
                    else if (value is IConvertible number && Type.GetTypeCode(value.GetType()) >= TypeCode.SByte && Type.GetTypeCode(value.GetType()) <= TypeCode.Decimal)
                        cell.SetCellValue(number.ToDouble(null));
                    else
                        cell.SetCellValue(Convert.ToString(value));
                }
            }

            using (var file = File.Create(_path))
                workbook.Write(file);
        }
    }
}
