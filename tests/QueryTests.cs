/*
 * Runs the ANALYZEBATCH query end to end. A service host is started on a temporary SQLite file and
 * test rows are loaded into it. ANALYZEBATCHData.BuildGBBEW is then called through the WCF client
 * with a one-row UI table holding the date range and lot prefix. One test checks which lots come
 * back and their finished and greige columns; the other checks the result when no service listens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ReportServiceStub;
using WPFExcelReport;
using Xunit;

namespace WPFExcelReport.Tests
{
    public class QueryTests
    {
        // Lots: A001 finished in range with greige ('R') postings; A002 finished in range without greige;
        // A003 finished after the range; B001 outside the lot prefix; A004 with a BABST remark;
        // A005 with an 'R' row marked WBBVERSANDKZ 'N'.
        private const string Rows = @"
INSERT INTO WBBST VALUES ('00','01','000001','001','A001','ART1','RED','001','F',' ');
INSERT INTO WBBST VALUES ('00','01','000002','001','A001','ART1','RED','001','R',' ');
INSERT INTO WBBST VALUES ('00','01','000003','001','A002','ART2','BLUE','002','F',' ');
INSERT INTO WBBST VALUES ('00','01','000004','001','A003','ART1','RED','001','F',' ');
INSERT INTO WBBST VALUES ('00','01','000005','001','B001','ART1','RED','001','F',' ');
INSERT INTO WBBST VALUES ('00','01','000006','001','A004','ART1','RED','001','F',' ');
INSERT INTO WBBST VALUES ('00','01','000007','001','A005','ART1','RED','001','F',' ');
INSERT INTO WBBST VALUES ('00','01','000008','001','A005','ART1','RED','001','R','N');
INSERT INTO WBBEW VALUES ('00','01','000001','001','20261203',914400,'HL','01','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000001','001','20261204',1050,'HL','13','WB16    ','WH');
INSERT INTO WBBEW VALUES ('00','01','000001','001','20261205',1050,'HL','10','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000002','001','20261120',1200000,'HL','13','WB15    ','WH');
INSERT INTO WBBEW VALUES ('00','01','000002','001','20261125',300500,'HL','11','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000003','001','20261202',91440,'HL','01','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000004','001','20261215',91440,'HL','01','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000005','001','20261203',91440,'HL','01','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000006','001','20261203',91440,'HL','01','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000007','001','20261203',91440,'HL','01','        ','WH');
INSERT INTO WBBEW VALUES ('00','01','000008','001','20261120',91440,'HL','01','        ','WH');
INSERT INTO BABST VALUES ('00',' ','A004');
";

        [Fact]
        public void QueryReturnsFinishedLotsOfTheRangeWithTheirGreige()
        {
            // A fresh temporary file for each run keeps rows from earlier runs out of the result.
            string databaseFile = Path.GetTempFileName();
            // Start runs schema.sql on the file, then hosts the service at the address of the
            // client's configured endpoint, which is where Query's IntexReptServBLClient connects.
            ServiceHost host = ReportService.Start(databaseFile);
            try
            {
                // Rows is loaded only after Start, because the tables it inserts into exist only
                // once the schema has run.
                ReportService.Execute(databaseFile, Rows);

                DataTable result = Query("20261201", "20261210", "A").Tables["ANALYZEBATCH"];

                // Sorting makes the check independent of the query's row order, and requiring
                // exactly these two lots means each other lot in Rows must be filtered out.
                Assert.Equal(new[] { "A001", "A002" }, result.Rows.Cast<DataRow>().Select(r => r["FDPART"].ToString()).OrderBy(p => p));
                DataRow withGreige = result.Select("FDPART = 'A001'")[0];
                // The WBBST values ART1, RED and 001 are joined with dashes.
                Assert.Equal("ART1-RED-001", withGreige["FARTICLE"].ToString());
                // FDAT equals the latest of the three posting dates on A001's row 000001, not its
                // earliest.
                Assert.Equal("20261205", withGreige["FDAT"].ToString());
                // The quantity is compared to six decimal places, so tiny floating-point
                // differences don't fail the check.
                Assert.Equal(1002.2, Convert.ToDouble(withGreige["FQTY"]), 6);
                // Both postings on A001's 'R' row 000002 fall before the date range, yet they
                // still fill GDAT and GQTY. This shows the range limits only the finished lots,
                // not their greige postings.
                Assert.Equal("20261125", withGreige["GDAT"].ToString());
                Assert.Equal(1500.5, Convert.ToDouble(withGreige["GQTY"]), 6);
                DataRow withoutGreige = result.Select("FDPART = 'A002'")[0];
                Assert.Equal(100.0, Convert.ToDouble(withoutGreige["FQTY"]), 6);
                // A002 has no 'R' row, so its greige columns must be database nulls, not empty
                // strings or zero.
                Assert.Equal(DBNull.Value, withoutGreige["GDAT"]);
                Assert.Equal(DBNull.Value, withoutGreige["GQTY"]);
            }
            finally
            {
                // These run in finally even when an assertion fails, so neither the host nor the
                // temporary database outlives the test.
                host.Close();
                File.Delete(databaseFile);
            }
        }

        [Fact]
        public void QueryWithoutReportServiceGivesAnEmptyResult()
        {
            // No host is started here, so the client's call has nothing to reach; the test expects
            // a DataSet without tables instead of an exception.
            DataSet result = Query("20261201", "20261210", "A");

            Assert.Empty(result.Tables);
        }

        /// <summary>
        /// Builds the parameter dictionary and copies its connection and client into the data
        /// object's fields. It then passes a one-row UI table with FROMDATE, ENDDATE and LOT to
        /// BuildGBBEW and returns that DataSet unchanged.
        /// </summary>
        private static DataSet Query(string fromDate, string endDate, string lot)
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>
            {
                { "OracleDB", new OracleConnection() },
                { "proxy", new IntexReptServBLClient() },
            };
            ANALYZEBATCHData data = new ANALYZEBATCHData();
            data.OracleDB = (OracleConnection)dicParamater["OracleDB"];
            // proxy must be set before querying, because BaseFunction.Connect2Proxy calls it
            // directly.
            data.proxy = (IntexReptServBLClient)dicParamater["proxy"];

            DataTable tableUI = new DataTable("TableUI");
            tableUI.Columns.Add("FROMDATE", typeof(string));
            tableUI.Columns.Add("ENDDATE", typeof(string));
            tableUI.Columns.Add("LOT", typeof(string));
            // The row takes the table's columns but is never added to its Rows; only the row
            // itself is passed on.
            DataRow dwUI = tableUI.NewRow();
            dwUI["FROMDATE"] = fromDate;
            dwUI["ENDDATE"] = endDate;
            dwUI["LOT"] = lot;
            return data.BuildGBBEW(dwUI);
        }
    }
}
