using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// Excel 文件的读写 for imports and exports, on the first sheet of a workbook (NPOI: .xls and
    /// .xlsx). Rows and columns count from 1, as in Excel; ranges are given by their first and
    /// last row and column.
    /// </summary>
    public class MSExcel
    {
        private IWorkbook workbook;
        private ISheet sheet;
        private ICellStyle captionStyle;

        public void OpenExcelFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
                workbook = WorkbookFactory.Create(stream);
            sheet = workbook.GetSheetAt(0);
        }

        public void CreateExceFile()
        {
            workbook = new XSSFWorkbook();
            sheet = workbook.CreateSheet("Sheet1");
        }

        /// <summary>
        /// The last row that holds a cell (0 for an empty sheet).
        /// </summary>
        public int RowCount
        {
            get { return sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1; }
        }

        /// <summary>
        /// The last column that any row holds a cell in.
        /// </summary>
        public int ColCount
        {
            get
            {
                int count = 0;
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row != null && row.LastCellNum > count)
                        count = row.LastCellNum;
                }
                return count;
            }
        }

        /// <summary>
        /// The value of one cell, or for a larger range an object[,] indexed from 1 like the sheet
        /// (Excel's Range.Value): an empty cell gives null, a number a double, a date cell a
        /// DateTime, a formula its cached value.
        /// </summary>
        public object GetExcelValue(int row1, int col1, int row2, int col2)
        {
            return RangeValue(row1, col1, row2, col2, true);
        }

        /// <summary>
        /// As GetExcelValue, with dates as their serial numbers (Excel's Range.Value2).
        /// </summary>
        public object GetExcelValue2(int row1, int col1, int row2, int col2)
        {
            return RangeValue(row1, col1, row2, col2, false);
        }

        private object RangeValue(int row1, int col1, int row2, int col2, bool dates)
        {
            if (row1 == row2 && col1 == col2)
                return CellValue(row1, col1, dates);
            object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { row2 - row1 + 1, col2 - col1 + 1 }, new[] { 1, 1 });
            for (int r = row1; r <= row2; r++)
                for (int c = col1; c <= col2; c++)
                    values[r - row1 + 1, c - col1 + 1] = CellValue(r, c, dates);
            return values;
        }

        /// <summary>
        /// Writes a caption over the range (merged when it is more than one cell); a style other
        /// than 0 sets it bold and centred.
        /// </summary>
        public void setValue(int row1, int col1, int row2, int col2, string value, int style)
        {
            ICell cell = Cell(row1, col1);
            cell.SetCellValue(value);
            if (row1 != row2 || col1 != col2)
                sheet.AddMergedRegion(new CellRangeAddress(row1 - 1, row2 - 1, col1 - 1, col2 - 1));
            if (style != 0)
            {
                if (captionStyle == null)
                {
                    captionStyle = workbook.CreateCellStyle();
                    IFont font = workbook.CreateFont();
                    font.IsBold = true;
                    captionStyle.SetFont(font);
                    captionStyle.Alignment = HorizontalAlignment.Center;
                }
                cell.CellStyle = captionStyle;
            }
        }

        public void setValue(int row, int col, string value)
        {
            Cell(row, col).SetCellValue(value);
        }

        /// <summary>
        /// Fills the range from a two-dimensional array, row by row (as Excel's Range.Formula does
        /// with an array); a null entry leaves its cell empty.
        /// </summary>
        public void Formula(int row1, int col1, int row2, int col2, Array values)
        {
            int rowBase = values.GetLowerBound(0), colBase = values.GetLowerBound(1);
            for (int r = 0; r <= row2 - row1 && r < values.GetLength(0); r++)
                for (int c = 0; c <= col2 - col1 && c < values.GetLength(1); c++)
                {
                    object value = values.GetValue(rowBase + r, colBase + c);
                    if (value != null)
                        Cell(row1 + r, col1 + c).SetCellValue(Convert.ToString(value));
                }
        }

        /// <summary>
        /// Sets the number format (Excel's, e.g. "@" for text, "0.0000") of every cell in the range.
        /// </summary>
        public void NumberFormat(int row1, int col1, int row2, int col2, string format)
        {
            ICellStyle style = workbook.CreateCellStyle();
            style.DataFormat = workbook.CreateDataFormat().GetFormat(format);
            for (int r = row1; r <= row2; r++)
                for (int c = col1; c <= col2; c++)
                    Cell(r, c).CellStyle = style;
        }

        /// <summary>
        /// The workbook's title (its document properties).
        /// </summary>
        public void SetCaption(string caption)
        {
            XSSFWorkbook xssf = workbook as XSSFWorkbook;
            if (xssf != null)
                xssf.GetProperties().CoreProperties.Title = caption;
            else
            {
                HSSFWorkbook hssf = (HSSFWorkbook)workbook;
                if (hssf.SummaryInformation == null)
                    hssf.CreateInformationProperties();
                hssf.SummaryInformation.Title = caption;
            }
        }

        public void SetSheetName(string name)
        {
            workbook.SetSheetName(0, WorkbookUtil.CreateSafeSheetName(name));
        }

        public void SaveAs(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                workbook.Write(stream, false);
        }

        public void ReleaseExcel()
        {
            if (workbook != null)
                workbook.Close();
            workbook = null;
            sheet = null;
            captionStyle = null;
        }

        private ICell Cell(int row, int col)
        {
            IRow sheetRow = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            return sheetRow.GetCell(col - 1) ?? sheetRow.CreateCell(col - 1);
        }

        private object CellValue(int row, int col, bool dates)
        {
            IRow sheetRow = sheet.GetRow(row - 1);
            ICell cell = sheetRow == null ? null : sheetRow.GetCell(col - 1);
            if (cell == null)
                return null;
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (dates && DateUtil.IsCellDateFormatted(cell))
                        return cell.DateCellValue;
                    return cell.NumericCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                case CellType.String:
                    return cell.StringCellValue;
                default:
                    return null;
            }
        }
    }
}
