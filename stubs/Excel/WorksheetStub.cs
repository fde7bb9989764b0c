// Stand-in for Microsoft Excel: one worksheet, its cells held in memory as read from the file.

using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel.Stub
{
    public class WorksheetStub : Worksheet
    {
        private readonly string _Name;
        // The cell at row r, column c (both from 1) is _Rows[r - 1][c - 1].
        private readonly List<object[]> _Rows;
        private readonly int _ColumnCount;

        public WorksheetStub(string name, List<object[]> rows)
        {
            _Name = name;
            _Rows = rows;
            foreach (object[] row in rows)
            {
                _ColumnCount = Math.Max(_ColumnCount, row.Length);
            }
        }

        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Starts at A1 and spans every row read. Its row count is taken anew on each use, so once
        /// rows are deleted it is smaller, as in Excel.
        /// </summary>
        public Range UsedRange
        {
            get { return new RangeStub(this, 1, 1, -1, _ColumnCount); }
        }

        internal int RowCount
        {
            get { return _Rows.Count; }
        }

        internal int ColumnCount
        {
            get { return _ColumnCount; }
        }

        /// <summary>
        /// A cell outside the rows and columns read is empty, so it reads null.
        /// </summary>
        internal object GetValue(int row, int column)
        {
            if (row > _Rows.Count || column > _Rows[row - 1].Length)
            {
                return null;
            }
            return _Rows[row - 1][column - 1];
        }

        /// <summary>
        /// Like Excel, an empty string leaves the cell empty.
        /// </summary>
        internal void SetValue(int row, int column, object value)
        {
            if (row > _Rows.Count || column > _Rows[row - 1].Length)
            {
                throw new NotSupportedException("The Excel stand-in writes only inside the used range.");
            }
            _Rows[row - 1][column - 1] = "".Equals(value) ? null : value;
        }

        /// <summary>
        /// Removes the rows from row on; the rows below move up.
        /// </summary>
        internal void DeleteRows(int row, int count)
        {
            int deleted = Math.Min(count, _Rows.Count - row + 1);
            if (deleted > 0)
            {
                _Rows.RemoveRange(row - 1, deleted);
            }
        }
    }
}
