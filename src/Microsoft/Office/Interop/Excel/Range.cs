using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Late-bound Excel Range interface; each DispId must match the Excel dispatch ID, because
    /// calls go by that number and not by member name.
    /// </summary>
    [TypeIdentifier, Guid("00020846-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range : IEnumerable
    {
        Range Cells { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0xee)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        Range Columns { [DispId(0xf1), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        int Count { [DispId(0x76), MethodImpl(MethodImplOptions.PreserveSig)] get; }

        /// <summary>
        /// Deleting an EntireRow range moves the rows below up, whatever Shift says, and ranges
        /// that reach past the deleted rows shrink with them.
        /// </summary>
        [DispId(0x75), MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Delete([In, Optional, MarshalAs(UnmanagedType.Struct)] object Shift);

        Range EntireRow { [DispId(0xf7), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Default member with DispId 0; both indexes are optional, so range[row, col] reads or
        /// writes one cell. The cell comes back as dynamic, as the compiler declares it for embedded
        /// interop types, so range.Cells[row, col].Value2 binds at run time.
        /// </summary>
        [IndexerName("_Default")]
        dynamic this[[In, Optional, MarshalAs(UnmanagedType.Struct)] object RowIndex, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ColumnIndex] { [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] [param: In, Optional, MarshalAs(UnmanagedType.Struct)] set; [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        Range Rows { [DispId(0x102), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Value2 has no currency or date conversion, so dates come back as plain doubles.
        /// </summary>
        object Value2 { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x56c)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x56c)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }
}
