/*
 * Holds the Oracle connection, service client and Excel agent shared by data classes. The
 * dictionary constructor only creates the Excel agent, so callers assign OracleDB and proxy
 * themselves.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelAgent exAgent;
        public string ABPOS = "";

        public BaseFunction()
        { }

        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            exAgent = new ExcelAgent();
        }

        public DataSet Connect2Proxy(OracleCommand orlReadCommand)
        {
            // Only the command's text reaches the service; the command's parameters and connection
            // are not sent.
            return proxy.GetDataSetBySql(orlReadCommand.CommandText);
        }

        public string GetDate(object sender)
        {
            DatePicker datePicker = (DatePicker)sender;
            // Returns yyyyMMdd, or an empty string when no date is picked.
            return datePicker.SelectedDate.HasValue ? datePicker.SelectedDate.Value.ToString("yyyyMMdd") : "";
        }
    }
}
