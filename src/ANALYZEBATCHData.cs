/*
 * Builds the finished-lot query from a parameter row and returns its rows as a DataSet holding one
 * table named ANALYZEBATCH. BuildGBBEW is the entry point the window calls: it raises start and
 * end status messages around GetRawData and turns any failure into an empty DataSet with a failure
 * status. GetRawData itself logs and rethrows. The query text is sent through Connect2Proxy from
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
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
using ExcelX.ExcelLib;
using System.ServiceModel;


namespace WPFExcelReport
{
    public class ANALYZEBATCHData : BaseFunction
    {

        public ANALYZEBATCHData()
        { }

        public ANALYZEBATCHData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {

        }
        public DataSet GetRawData(DataRow dwUI)
        {
            DataSet retSet = new DataSet();
            DataSet rawSet = new DataSet();
            // Each value has its single quotes doubled so it stays inside the SQL string literal
            // it is pasted into.
            string FROMDATE = dwUI["FROMDATE"].ToString().Trim().Replace("'", "''");
            string ENDDATE = dwUI["ENDDATE"].ToString().Trim().Replace("'", "''");
            string LOT = dwUI["LOT"].ToString().Trim().Replace("'", "''");
            try
            {
                OracleCommand orlReadCommand = OracleDB.CreateCommand();

                // Inner view Y sums the WBBWAKZ 'R' rows per lot and article, giving the latest
                // booking date and WBEWMTR times 0.001. The outer query does the same for 'F' rows
                // and outer-joins Y with (+), so an F group with no matching R group gets null
                // GDAT and GQTY. FQTY is also divided by 0.9144 and rounded to one decimal:
                // WBEWMTR 914400 gives 914.4, then 1000.0. Both levels drop lots listed in BABST
                // with a blank BMLEER and lots that have an R row with WBBVERSANDKZ 'N'. HAVING
                // keeps groups whose latest booking date lies within FROMDATE and ENDDATE
                // inclusive, and LOT matches as a prefix.
                orlReadCommand.CommandText =
               ( " SELECT trim(A.WBBDPART) AS FDPART,TRIM(A.WBBART)||'-'||TRIM(A.WBBFARBE)||'-'||A.WBBVAR AS FARTICLE,  MAX(B.WBEWBUCHDAT) AS FDAT,SUM(ROUND(B.WBEWMTR*0.001/0.9144,1)) AS FQTY,  Y.GDAT,Y.GQTY  FROM WBBST A,WBBEW B,  (SELECT trim(A.WBBDPART) AS GDPART,TRIM(A.WBBART)||'-'||TRIM(A.WBBFARBE)||'-'||A.WBBVAR AS GARTICLE,  MAX(B.WBEWBUCHDAT) AS GDAT,SUM(B.WBEWMTR*0.001) AS GQTY  FROM WBBST A,WBBEW B WHERE A.WBBMANDANT = B.WBEWMANDANT AND A.WBBRWKRS = B.WBEWRWKRS  AND A.WBBRWLFD = B.WBEWRWLFD AND A.WBBPOS = B.WBEWPOS AND A.WBBMANDANT = '00' AND B.WBEWLO = 'HL'  AND A.WBBWAKZ = 'R' AND A.WBBDPART like '" + LOT + "%'   AND ((B.WBEWBS = '13' AND B.WBEWFC = 'WB15    ')  OR B.WBEWBS IN ('01','10','11'))  AND NOT EXISTS (SELECT '1' FROM BABST A1  WHERE A1.BMMANDANT = A.WBBMANDANT   AND A1.BMLEER = ' ' AND TRIM(A1.BMBEM) = TRIM(A.WBBDPART))  AND NOT EXISTS (SELECT '1' FROM WBBST A2 WHERE A2.WBBMANDANT = A.WBBMANDANT  AND  TRIM(A2.WBBDPART) = TRIM(A.WBBDPART) AND A2.WBBWAKZ = 'R' AND A2.WBBVERSANDKZ = 'N')  GROUP BY A.WBBDPART,TRIM(A.WBBART)||'-'||TRIM(A.WBBFARBE)||'-'||A.WBBVAR ) Y  WHERE A.WBBMANDANT = B.WBEWMANDANT AND A.WBBRWKRS = B.WBEWRWKRS  AND A.WBBRWLFD = B.WBEWRWLFD AND A.WBBPOS = B.WBEWPOS AND A.WBBMANDANT = '00' AND B.WBEWLO = 'HL'  AND A.WBBWAKZ = 'F' AND A.WBBDPART like '" + LOT + "%'  AND TRIM(A.WBBDPART) = Y.GDPART(+)  AND TRIM(A.WBBART)||'-'||TRIM(A.WBBFARBE)||'-'||A.WBBVAR = Y.GARTICLE(+)  AND ((B.WBEWBS = '13' AND B.WBEWFC = 'WB16    ')     OR (B.WBEWBS IN ('01','10','11') AND B.WBEWLB <>'TH'))  AND NOT EXISTS (SELECT '1' FROM BABST A1 WHERE A1.BMMANDANT = A.WBBMANDANT   AND A1.BMLEER = ' ' AND TRIM(A1.BMBEM) = TRIM(A.WBBDPART)) AND NOT EXISTS (SELECT '1' FROM WBBST A2  WHERE A2.WBBMANDANT = A.WBBMANDANT AND  TRIM(A2.WBBDPART) = TRIM(A.WBBDPART) AND A2.WBBWAKZ = 'R'  AND A2.WBBVERSANDKZ = 'N' )  GROUP BY A.WBBDPART,TRIM(A.WBBART)||'-'||TRIM(A.WBBFARBE)||'-'||A.WBBVAR,Y.GDAT,Y.GQTY  HAVING MAX(B.WBEWBUCHDAT) >='" + FROMDATE + "' AND  MAX(B.WBEWBUCHDAT) <= '" + ENDDATE + "' ");


                rawSet = Connect2Proxy(orlReadCommand);
                // With no result table nothing is merged and the caller gets an empty DataSet; the
                // renaming matters because both the window and the report look the table up by
                // this name.
                if (rawSet.Tables.Count > 0)
                {
                    rawSet.Tables[0].TableName = "ANALYZEBATCH";
                    retSet.Merge(rawSet);
                }




            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                // Rethrown after logging so BuildGBBEW can report the failure status.
                throw;
            }
            return retSet;
        }

        public DataSet BuildGBBEW(DataRow dwUI)
        {
            DataSet retSet = new DataSet();
            DataSet rawSet = new DataSet();
            try
            {
                EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.Information);
                // Any exception from GetRawData ends up here: the returned set stays empty and the
                // status shows failure instead of completion.
                rawSet = GetRawData(dwUI);

                retSet.Merge(rawSet);
                EventDispatcher.Instance.RaiseStatus("查询完成", StatusEventType.Ready);
            }
            catch (Exception ex)
            {
                Tracer.Error(ABPOS + ex.StackTrace, ex);
                EventDispatcher.Instance.RaiseStatus("查询失败", StatusEventType.Ready);
            }
            return retSet;

        }



    }
}
