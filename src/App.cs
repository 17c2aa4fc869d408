/*
 * Entry point. It fills a parameter dictionary with an Oracle connection, a report service client,
 * the company name and the template path. It then sets up an ANALYZEBATCH document with that
 * dictionary and shows the document as the content of a WPF window.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Windows;

namespace WPFExcelReport
{
    public static class App
    {
        [STAThread]
        public static void Main()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection();
            dicParamater["proxy"] = new IntexReptServBLClient();
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = @"ZENVAREL\ZENVARELSummaryReport.xls";
            ANALYZEBATCH document = new ANALYZEBATCH();
            // SetUp must run before the window is built, because the next line reads the window's
            // title from document.Title.
            document.SetUp(dicParamater);
            new Application().Run(new Window { Title = document.Title, Content = document });
        }
    }
}
