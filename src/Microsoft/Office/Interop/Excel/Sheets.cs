using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel Sheets collection, the type of Workbook.Worksheets. This program only enumerates it,
    /// so it declares no members of its own.
    /// </summary>
    [DefaultMember("_Default"), TypeIdentifier, Guid("000208D7-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Sheets : IEnumerable
    {
    }
}
