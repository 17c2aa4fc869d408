/*
 * Checks the Excel output. GenerateReport writes a DataSet into the template through
 * ANALYZEBATCHReport in JustExcel mode, and ReadReport reopens the saved file with NPOI to check
 * its title and header rows. One test expects the data rows under them as text; the other expects
 * only the two template rows when the DataSet is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WPFExcelReport;
using Xunit;

namespace WPFExcelReport.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// The expected header texts, in sheet column order.
        /// </summary>
        private static readonly string[] Columns = { "FDPART", "FARTICLE", "FDAT", "FQTY", "GDAT", "GQTY" };

        [Fact]
        public void ReportWritesTheGridUnderTheTemplateRows()
        {
            DataSet dsSource = new DataSet();
            DataTable table = dsSource.Tables.Add("ANALYZEBATCH");
            foreach (string column in Columns)
                table.Columns.Add(column);
            table.Rows.Add("A001", "ART1-RED-001", "20261205", "1002.2", "20261125", "1500.5");
            table.Rows.Add("A002", "ART2-BLUE-002", "20261202", "100", "", "");

            ANALYZEBATCHData data = GenerateReport(dsSource);

            // Visible was cleared in GenerateReport, so true here shows that WriteExcelReport took
            // the JustExcel branch.
            Assert.True(data.exAgent._app.Visible);
            ISheet sheet = ReadReport();
            for (int row = 0; row < table.Rows.Count; row++)
                for (int column = 0; column < Columns.Length; column++)
                    Assert.Equal(table.Rows[row][column].ToString(), sheet.GetRow(row + 2).GetCell(column).StringCellValue);
            // The two data rows occupy sheet rows 2 and 3, so 3 is the last row index and nothing
            // is written below them.
            Assert.Equal(3, sheet.LastRowNum);
        }

        [Fact]
        public void ReportBeforeAnyQuerySavesOnlyTheTemplateRows()
        {
            GenerateReport(new DataSet());

            ISheet sheet = ReadReport();
            // With no table, only title row 0 and header row 1 exist, which gives LastRowNum 1.
            Assert.Equal(1, sheet.LastRowNum);
        }

        // As ANALYZEBATCH.GenerateReport makes it.
        private static ANALYZEBATCHData GenerateReport(DataSet setUI)
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>
            {
                { "OracleDB", new OracleConnection() },
                { "proxy", new IntexReptServBLClient() },
                { "Company", "ZENVAREL" },
                { "ExcelFile", @"ZENVAREL\ZENVARELSummaryReport.xls" },
            };
            ANALYZEBATCHData m_DataX = new ANALYZEBATCHData(dicParamater);
            // Cleared first, so the later Visible check can only pass if the report sets it.
            m_DataX.exAgent._app.Visible = false;
            ANALYZEBATCHReport m_rpt = new ANALYZEBATCHReport(dicParamater);
            m_rpt.dsSource = setUI;
            m_rpt.PrintType = "JustExcel";
            m_rpt.exAgent = m_DataX.exAgent;
            m_rpt.WriteExcelReport("EXCEL");
            return m_DataX;
        }

        // The saved report, with the template's title and header rows checked.
        private static ISheet ReadReport()
        {
            // The file name carries today's date, so the report must be read on the same day it
            // was written.
            string datecode = DateTime.Now.ToString("yyyyMMdd");
            // The path is relative to the working directory.
            using (FileStream stream = File.OpenRead(Path.Combine("Warehouse", "完缸分析表" + datecode + ".xls")))
            {
                ISheet sheet = new HSSFWorkbook(stream).GetSheet("ANALYZEBATCH");
                Assert.Equal("完缸分析表", sheet.GetRow(0).GetCell(0).StringCellValue);
                for (int column = 0; column < Columns.Length; column++)
                    Assert.Equal(Columns[column], sheet.GetRow(1).GetCell(column).StringCellValue);
                return sheet;
            }
        }
    }
}
