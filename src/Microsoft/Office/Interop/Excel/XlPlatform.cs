/*
 * Embedded platform enum with explicit values, so xlWindows is 2 even though it is listed last.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;


namespace Microsoft.Office.Interop.Excel
{
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlPlatform")]
    public enum XlPlatform
    {
        xlMacintosh = 1,
        xlMSDOS = 3,
        xlWindows = 2
    }
}
