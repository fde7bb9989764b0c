/*
 * Declares the spreadsheet workbook collection as an embedded COM interface that exposes only
 * Open. The TypeIdentifier attribute and the Guid let this local copy count as the same type as
 * the full definition at run time, and DefaultMember names _Default as its default member.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Microsoft.Office.Interop.Excel
{
    [DefaultMember("_Default"), TypeIdentifier, Guid("000208DB-0000-0000-C000-000000000046"), ComImport]
    public interface Workbooks : IEnumerable
    {
        /// <summary>
        /// Every argument after Filename is optional, so callers may leave it out.
        /// LCIDConversion(15) passes the locale ID as the sixteenth unmanaged argument, after all
        /// fifteen declared parameters.
        /// </summary>
        [DispId(0x783), LCIDConversion(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Open([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, MarshalAs(UnmanagedType.Struct), Optional] object UpdateLinks, [MarshalAs(UnmanagedType.Struct), In, Optional] object ReadOnly, [MarshalAs(UnmanagedType.Struct), Optional, In] object Format, [MarshalAs(UnmanagedType.Struct), Optional, In] object Password, [MarshalAs(UnmanagedType.Struct), Optional, In] object WriteResPassword, [MarshalAs(UnmanagedType.Struct), Optional, In] object IgnoreReadOnlyRecommended, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Origin, [Optional, MarshalAs(UnmanagedType.Struct), In] object Delimiter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Editable, [In, MarshalAs(UnmanagedType.Struct), Optional] object Notify, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Converter, [In, MarshalAs(UnmanagedType.Struct), Optional] object AddToMru, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Local, [MarshalAs(UnmanagedType.Struct), In, Optional] object CorruptLoad);
    }
}
