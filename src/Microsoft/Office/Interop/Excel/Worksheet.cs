using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel Worksheet, declared with only the members this program calls under Excel's
    /// _Worksheet interface ID.
    /// </summary>
    [TypeIdentifier, Guid("000208D8-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Worksheet
    {
        string Name { [DispId(0x6e), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// The rectangle from the first to the last used cell; empty rows and columns inside it
        /// are part of it.
        /// </summary>
        Range UsedRange { [DispId(0x19c), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
