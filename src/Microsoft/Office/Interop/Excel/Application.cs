using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel.Stub;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel Application, declared with the two members this program calls under Excel's
    /// _Application interface ID. CoClass lets "new Application()" compile; it creates the
    /// in-process stand-in in stubs/Excel, since there is no Excel to start here.
    /// </summary>
    [TypeIdentifier, Guid("000208D5-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), CoClass(typeof(ApplicationStub))]
    public interface Application
    {
        /// <summary>
        /// The handle of Excel's main window, which GetWindowThreadProcessId turns into the Excel
        /// process ID.
        /// </summary>
        int Hwnd { [DispId(0x7e7), MethodImpl(MethodImplOptions.PreserveSig)] get; }

        Workbooks Workbooks { [DispId(0x23c), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
