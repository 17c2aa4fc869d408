/*
 * Base for report classes: it holds the Excel agent, the source DataSet and the print mode.
 * WriteExcelReport saves the workbook and shows Excel only when PrintType is exactly JustExcel,
 * and does nothing otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public ExcelAgent exAgent;
        public DataSet dsSource;
        public string PrintType;

        public BaseReport()
        { }

        public BaseReport(Dictionary<string, object> dicParamater)
        { }

        public virtual void WriteExcelReport(string fileType)
        {
            if (PrintType == "JustExcel")
            {
                exAgent.Save();
                exAgent._app.Visible = true;
            }
        }
    }
}
