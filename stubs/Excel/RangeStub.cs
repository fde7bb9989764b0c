// Stand-in for Microsoft Excel: a rectangle of cells on a WorksheetStub. Its members are public
// because MainForm reaches some of them through dynamic calls.

using System;
using System.Collections;

namespace Microsoft.Office.Interop.Excel.Stub
{
    public class RangeStub : Range
    {
        // What Count counts: Rows and Columns give the same cells, counted by row or by column.
        private enum CountBy { Cells, Rows, Columns }

        private readonly WorksheetStub _Sheet;
        // Sheet row and column of the top-left cell, both from 1.
        private readonly int _Row;
        private readonly int _Column;
        // -1 means down to the sheet's last row, so that deleted rows drop out at once.
        private readonly int _RowCount;
        private readonly int _ColumnCount;
        private readonly CountBy _CountBy;

        internal RangeStub(WorksheetStub sheet, int row, int column, int rowCount, int columnCount)
            : this(sheet, row, column, rowCount, columnCount, CountBy.Cells)
        {
        }

        private RangeStub(WorksheetStub sheet, int row, int column, int rowCount, int columnCount, CountBy countBy)
        {
            _Sheet = sheet;
            _Row = row;
            _Column = column;
            _RowCount = rowCount;
            _ColumnCount = columnCount;
            _CountBy = countBy;
        }

        private int RowCount
        {
            get { return _RowCount < 0 ? _Sheet.RowCount - _Row + 1 : _RowCount; }
        }

        public Range Cells
        {
            get { return new RangeStub(_Sheet, _Row, _Column, _RowCount, _ColumnCount, CountBy.Cells); }
        }

        public Range Columns
        {
            get { return new RangeStub(_Sheet, _Row, _Column, _RowCount, _ColumnCount, CountBy.Columns); }
        }

        public int Count
        {
            get
            {
                switch (_CountBy)
                {
                    case CountBy.Rows:
                        return RowCount;
                    case CountBy.Columns:
                        return _ColumnCount;
                    default:
                        return RowCount * _ColumnCount;
                }
            }
        }

        /// <summary>
        /// Only whole rows can be deleted (an EntireRow range, or one as wide as the used range).
        /// </summary>
        public object Delete(object Shift)
        {
            if (_Column != 1 || _ColumnCount < _Sheet.ColumnCount)
            {
                throw new NotSupportedException("The Excel stand-in deletes only entire rows.");
            }
            _Sheet.DeleteRows(_Row, RowCount);
            return true;
        }

        public Range EntireRow
        {
            get { return new RangeStub(_Sheet, _Row, 1, _RowCount, _Sheet.ColumnCount); }
        }

        /// <summary>
        /// The cell at RowIndex, ColumnIndex counted from this range's top-left cell; it may lie
        /// outside the range. Setting it sets that cell's value.
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get { return new RangeStub(_Sheet, _Row + Convert.ToInt32(RowIndex) - 1, _Column + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
            set { _Sheet.SetValue(_Row + Convert.ToInt32(RowIndex) - 1, _Column + Convert.ToInt32(ColumnIndex) - 1, (object)value); }
        }

        public Range Rows
        {
            get { return new RangeStub(_Sheet, _Row, _Column, _RowCount, _ColumnCount, CountBy.Rows); }
        }

        /// <summary>
        /// Read and written on single cells only.
        /// </summary>
        public object Value2
        {
            get
            {
                CheckOneCell();
                return _Sheet.GetValue(_Row, _Column);
            }
            set
            {
                CheckOneCell();
                _Sheet.SetValue(_Row, _Column, value);
            }
        }

        public IEnumerator GetEnumerator()
        {
            throw new NotSupportedException("The Excel stand-in does not enumerate cells.");
        }

        private void CheckOneCell()
        {
            if (RowCount != 1 || _ColumnCount != 1)
            {
                throw new NotSupportedException("The Excel stand-in reads and writes Value2 of single cells only.");
            }
        }
    }
}
