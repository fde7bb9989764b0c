// Stand-in for Microsoft Excel: a workbook's worksheets, in the order the file lists them.

using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel.Stub
{
    public class SheetsStub : Sheets
    {
        private readonly List<WorksheetStub> _Sheets;

        public SheetsStub(List<WorksheetStub> sheets)
        {
            _Sheets = sheets;
        }

        public IEnumerator GetEnumerator()
        {
            return _Sheets.GetEnumerator();
        }
    }
}
