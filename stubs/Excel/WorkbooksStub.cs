// Stand-in for Microsoft Excel: Workbooks.Open reads the file with ExcelDataReader and keeps each
// sheet's cells in memory. Nothing is ever written back to the file.

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel.Stub
{
    public class WorkbooksStub : Workbooks
    {
        /// <summary>
        /// Only Filename is used. Cells come back as Value2 would give them: numbers as double,
        /// dates as their serial number, text as string and empty cells as null.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            List<WorksheetStub> sheets = new List<WorksheetStub>();
            using (FileStream stream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int colIdx = 0; colIdx < row.Length; colIdx++)
                        {
                            object value = reader.GetValue(colIdx);
                            row[colIdx] = value is DateTime ? ((DateTime)value).ToOADate() : value;
                        }
                        rows.Add(row);
                    }
                    sheets.Add(new WorksheetStub(reader.Name, rows));
                } while (reader.NextResult());
            }
            return new WorkbookStub(new SheetsStub(sheets));
        }

        public IEnumerator GetEnumerator()
        {
            throw new NotSupportedException("The Excel stand-in does not list its workbooks.");
        }
    }
}
