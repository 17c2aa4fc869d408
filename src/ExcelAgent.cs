/*
 * Edits an .xls template in memory through NPOI. Open reads the whole workbook, and CreateNewSheet
 * picks a sheet by name and records the save path. The cell methods work on that sheet with
 * 1-based numbers, and Save writes to the recorded path, so calls must follow this order.
 */
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExcelX.ExcelLib
{
    public class ExcelAgent
    {
        public Microsoft.Office.Interop.Excel.Application _app = new Microsoft.Office.Interop.Excel.Application();
        public string Company;
        public string strExcelFile;
        private HSSFWorkbook workbook;
        private ISheet sheet;
        private string savePath;

        public void Open(string filePath)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                workbook = new HSSFWorkbook(stream);
            }
        }

        public void CreateNewSheet(string realPath, string sheetName, string strTime, string para1, string para2)
        {
            savePath = realPath;
            sheet = workbook.GetSheet(sheetName);
        }

        public void SetCellValue(int row, int column, string value, bool isNumber)
        {
            // Converts to NPOI's 0-based indexes and creates a missing row or cell; for example,
            // row 3, column 1 becomes GetRow(2).GetCell(0).
            IRow sheetRow = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            ICell cell = sheetRow.GetCell(column - 1) ?? sheetRow.CreateCell(column - 1);
            // With isNumber set, double.Parse throws on empty or non-numeric text.
            if (isNumber)
                cell.SetCellValue(double.Parse(value));
            else
                cell.SetCellValue(value);
        }

        public object GetCellValue(int row, int column)
        {
            ICell cell = sheet.GetRow(row - 1)?.GetCell(column - 1);
            return cell == null ? "" : cell.ToString();
        }

        public string GetRangeValue(int startRow, int endRow, int startColumn, int endColumn)
        {
            // Returns only the text of the start cell.
            return GetCellValue(startRow, startColumn).ToString();
        }

        public void HideRows(int startRow, int startColumn, int endRow, int endColumn)
        {
            // Rows startRow to endRow inclusive get zero height; the column arguments don't affect
            // which rows are hidden.
            for (int row = startRow; row <= endRow; row++)
            {
                (sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1)).ZeroHeight = true;
            }
        }

        public void Save()
        {
            // File.Create overwrites any file already at the save path.
            using (FileStream stream = File.Create(savePath))
            {
                workbook.Write(stream);
            }
        }
    }
}
