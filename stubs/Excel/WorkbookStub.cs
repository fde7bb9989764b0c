// Stand-in for Microsoft Excel: a workbook read by WorkbooksStub.Open.

namespace Microsoft.Office.Interop.Excel.Stub
{
    public class WorkbookStub : Workbook
    {
        private readonly SheetsStub _Worksheets;

        public WorkbookStub(SheetsStub worksheets)
        {
            _Worksheets = worksheets;
        }

        public Sheets Worksheets
        {
            get { return _Worksheets; }
        }
    }
}
