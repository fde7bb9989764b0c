using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel Workbook, declared with only the member this program calls under Excel's _Workbook
    /// interface ID.
    /// </summary>
    [TypeIdentifier, Guid("000208DA-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Workbook
    {
        Sheets Worksheets { [DispId(0x1ee), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
