// Stand-in for Microsoft Excel: the application object that "new Excel.Application()" creates
// (CoClass on Application). It runs inside this process and has no window.

namespace Microsoft.Office.Interop.Excel.Stub
{
    public class ApplicationStub : Application
    {
        private readonly WorkbooksStub _Workbooks = new WorkbooksStub();

        /// <summary>
        /// There is no window, so the handle is 0, for which GetWindowThreadProcessId reports
        /// process ID 0.
        /// </summary>
        public int Hwnd
        {
            get { return 0; }
        }

        public Workbooks Workbooks
        {
            get { return _Workbooks; }
        }
    }
}
