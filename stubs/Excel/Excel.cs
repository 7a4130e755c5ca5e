// Stand-in for Microsoft.Office.Interop.Excel: Excel and its COM automation are not on this
// machine. Only the members that RawWaves.ExportAsExcel and FormMCA.ExportExcel use are here.
// A workbook keeps the cells it is given and Workbook.SaveAs writes them to an .xlsx file
// through the MiniExcel package.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Quit does nothing in this stub, whereas Excel's Application.Quit closes the Excel
    /// application.
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool Visible { get; set; }

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object Template = null)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        public Sheets Sheets { get; } = new Sheets();

        /// <summary>
        /// Only Filename is used here: every other argument is ignored, and an existing file is
        /// overwritten.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null,
            object Local = null)
        {
            var book = new Dictionary<string, object>();
            foreach (Worksheet ws in Sheets.List)
                book[ws.Name] = ws.Rows();
            MiniExcelLibs.MiniExcel.SaveAs((string)Filename, book, printHeader: false, overwriteFile: true);
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> List = new List<Worksheet> { new Worksheet("Sheet1") };

        // Excel counts sheets from 1.
        public Worksheet this[object index]
        {
            // Only a number works as the index in this stub; Excel also accepts a sheet name,
            // which Convert.ToInt32 rejects.
            get { return List[Convert.ToInt32(index) - 1]; }
        }

        /// <summary>
        /// With neither Before nor After, the new sheet goes last here, while Excel inserts it
        /// before the active sheet; Count and Type are ignored.
        /// </summary>
        public Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            var ws = new Worksheet("Sheet" + (List.Count + 1));
            int at = List.Count;
            if (Before is Worksheet)
                at = List.IndexOf((Worksheet)Before);
            else if (After is Worksheet)
                at = List.IndexOf((Worksheet)After) + 1;
            List.Insert(at, ws);
            return ws;
        }
    }

    public interface _Worksheet
    {
        void Select(object Replace = null);
    }

    public class Worksheet : _Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, object> CellValues = new Dictionary<Tuple<int, int>, object>();

        internal Worksheet(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public Range Cells
        {
            get { return new Range(this, 1, 1, int.MaxValue, int.MaxValue); }
        }

        // ws.Range[cell1, cell2]: the rectangle between two cells.
        public RangeByCells Range
        {
            get { return new RangeByCells(this); }
        }

        public void Select(object Replace = null)
        {
        }

        // One dictionary per row, keyed by column, rows and columns from A1 to the last cell set.
        internal List<Dictionary<string, object>> Rows()
        {
            int rows = CellValues.Keys.Select(k => k.Item1).DefaultIfEmpty(0).Max();
            int cols = CellValues.Keys.Select(k => k.Item2).DefaultIfEmpty(0).Max();
            var list = new List<Dictionary<string, object>>();
            for (int r = 1; r <= rows; r++)
            {
                var row = new Dictionary<string, object>();
                for (int c = 1; c <= cols; c++)
                {
                    object v;
                    CellValues.TryGetValue(Tuple.Create(r, c), out v);
                    row["C" + c] = v;
                }
                list.Add(row);
            }
            return list;
        }
    }

    public class RangeByCells
    {
        private readonly Worksheet sheet;

        internal RangeByCells(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Range this[object Cell1, object Cell2]
        {
            get
            {
                var a = (Range)Cell1;
                var b = (Range)Cell2;
                return new Range(sheet, a.Row, a.Column, b.Row, b.Column);
            }
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        internal readonly int Row, Column, LastRow, LastColumn;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        // cells[row, column], counted from the range's top-left cell, from 1.
        public Range this[object row, object column]
        {
            get
            {
                int r = Row + Convert.ToInt32(row) - 1;
                int c = Column + Convert.ToInt32(column) - 1;
                return new Range(sheet, r, c, r, c);
            }
        }

        /// <summary>
        /// Value2 and Value have no getter in this stub, whereas Excel lets both be read.
        /// </summary>
        public object Value2
        {
            set { SetValues(value); }
        }

        public object Value
        {
            set { SetValues(value); }
        }

        public void set_Value(object RangeValueDataType, object value)
        {
            SetValues(value);
        }

        // A two-dimensional array fills the range from its top-left cell; any other value fills every cell.
        private void SetValues(object value)
        {
            var array = value as object[,];
            for (int r = Row; r <= LastRow; r++)
                for (int c = Column; c <= LastColumn; c++)
                    sheet.CellValues[Tuple.Create(r, c)] = array != null ? array[r - Row, c - Column] : value;
        }
    }
}
