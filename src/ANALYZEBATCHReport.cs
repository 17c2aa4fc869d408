/*
 * Writes the query results into an Excel workbook through the shared exAgent. The constructor sets
 * the six output columns in the order of the SQL aliases. WriteExcelReport opens the template,
 * creates a dated sheet, fills rows from the ANALYZEBATCH table of dsSource starting at row 3,
 * then hands over to the base report writer. The caller sets exAgent and dsSource before
 * WriteExcelReport runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Data.OleDb;
using System.Data.OracleClient;

using ReflectionStudio.Core;
using ReflectionStudio.Core.Controllers;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.GlobalData;
using ReflectionStudio.Core.Logging;
using ReflectionStudio.Core.Security;
using ReflectionStudio.Core.UserGroup;
using ReflectionStudio.Core.Helpers;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Components.Inputs;
using ReflectionStudio.Controls.Utilities;
using ReflectionStudio.Components;
using ReflectionStudio.Components.Outputs;
using ReflectionStudio.Components.QueryResults;
using ReflectionStudio.Components.Layouts;
using ReflectionStudio.Components.UserControls;

using AvalonDock;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using ReflectionStudio.Controls.Frameworks;
using ReflectionStudio.Components.Shell.Properties;
using System.Windows.Shell;
using ReflectionStudio.Bootstrap;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    public class ANALYZEBATCHReport : BaseReport
    {

        private string strCompany = "ZENVAREL";
        private string strExcelFile = "";
        private string sheetName = "";
        private string Standard = "ANALYZEBATCH";


        private string filePath = @"C:\intex.w\Report\ZENVAREL\ZENVARELStandard.xls";
        public ANALYZEBATCHReport()
        { }

        public ANALYZEBATCHReport(Dictionary<string, object> dicParamater): base(dicParamater)
        {
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            strExcelFile = @"ZENVAREL\ZENVARELStandard.xls";
            // This order is the column order in the sheet: FDPART lands in column 1 and GQTY in
            // column 6.
            this.columns.Add("FDPART");
            this.columns.Add("FARTICLE");
            this.columns.Add("FDAT");
            this.columns.Add("FQTY");
            this.columns.Add("GDAT");
            this.columns.Add("GQTY");
        }
        /// <summary>
        /// x counts rows and y counts columns, and y resets to yStart for each data row. With
        /// xStart 3 and yStart 1, the second data row fills row 4, columns 1 to 6. Values are
        /// written as text through ToString, so DBNull cells come out empty. If the table is
        /// missing, dt is null, the loop throws, and the error is only logged, leaving any cells
        /// already written in place.
        /// </summary>
        public void FillInExcelData(System.Collections.ArrayList columns, System.Data.DataSet setSoruce, int xStart = 2, int yStart = 1)
        {
            try
            {
                int x = xStart;
                int y = yStart;
                System.Data.DataTable dt = setSoruce.Tables["ANALYZEBATCH"];

                foreach (DataRow rw in dt.Rows)
                {
                    y = yStart;
                    foreach (string cln in columns)
                    {
                        exAgent.SetCellValue(x, y, rw[cln].ToString(), false);
                        y++;
                    }
                    x++;
                }
            }
            catch (Exception Ex)
            {
                Tracer.Error(Ex.StackTrace, Ex);
            }
        }
        private void HideNullRows()
        {
            int NoAdj, xstart, xEnd, AdjColumn, HideColumn;
            
            try
            {
                int x;


                NoAdj = 0;
                xstart = 1;
                xEnd = 1;
                 
                object curCell = exAgent.GetCellValue(1, 1);


                xstart = 5;
                xEnd = 26;
                AdjColumn = 6;
                HideColumn = 7;


                x = xstart;
               
               
               
                while (x <= xEnd)
               {


                    curCell = exAgent.GetRangeValue(x, x, AdjColumn, HideColumn).Trim();
                    if (curCell.ToString() == "0")
                    {
                        NoAdj = NoAdj + 1;
                        exAgent.HideRows(x, AdjColumn, x, HideColumn);
                    }

                    x += 1;
                }

            }
            catch (Exception Ex)
            {
                Tracer.Error(Ex.StackTrace, Ex);
            }

        }

        public override void WriteExcelReport(string fileType)
        {
            string strRealPath="";
            string strSheetName = "ANALYZEBATCH";
           

            // Overrides the path set in the constructor; the template opened is always this
            // summary workbook under the constant report folder.
            strExcelFile = @"ZENVAREL\ZENVARELSummaryReport.xls";
            string filePath = @"C:\intex.w\Report\" + strExcelFile;


            exAgent.Open(filePath);
            exAgent.Company = strCompany;           
            exAgent.strExcelFile = strExcelFile;

            string datecode = DateTime.Now.ToString("yyyyMMdd");


            // The output name is the constant prefix and title plus an eight-digit yyyyMMdd code,
            // so runs on the same day share one name.
            strRealPath = "Warehouse\\"+"完缸分析表"+datecode+".xls";
            
          
         // Short time with the colons removed, so 14:05 becomes 1405; the exact text follows the
         // current culture's time format.
         string   strTime = DateTime.Now.ToShortTimeString().Replace(":", "");

            exAgent.CreateNewSheet(strRealPath, strSheetName, strTime, "", "");

             FillInExcelData(columns, dsSource,3);




            // Called only after the sheet is filled, so the base writer works on the finished
            // data.
            base.WriteExcelReport(fileType);
        }


        }
}
