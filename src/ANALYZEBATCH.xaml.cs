/*
 * Hosts a query window: the date pickers and the lot text box fill fields that btnQuery_Click
 * copies into a detached parameter row. That row goes to ANALYZEBATCHData.BuildGBBEW, and the
 * result is merged into the shared INTEXDataSet resource, whose ANALYZEBATCH table the master grid
 * then shows. SetUp must run first, because it takes the Oracle connection and service proxy from
 * the parameter dictionary and creates the data helper that the date handlers and the query use.
 * The report button builds a separate data helper and an ANALYZEBATCHReport that share one Excel
 * agent, then writes the same merged dataset to a workbook, so a query should come before it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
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
using System.ServiceModel;
using Labs.Filtering;
using ReflectionStudio.Bootstrap;
using ExcelX.ExcelLib;
using System.Net.Security;




namespace WPFExcelReport
{
    public partial class ANALYZEBATCH : DocumentBase
    {
        /// <summary>
        /// Looked up by resource key on every access rather than cached; TryFindResource returns
        /// null when the key is absent, so every caller depends on the XAML defining it.
        /// </summary>
        public INTEXDataSet setUI
        {
            get { return (INTEXDataSet)TryFindResource("iNTEXDataSet"); }
        }


        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        /// <summary>
        /// Query helper created in SetUp and reused for every query and date conversion; before
        /// SetUp runs, the date handlers and btnQuery_Click hit a null reference, which is caught
        /// and logged.
        /// </summary>
        private ANALYZEBATCHData m_Data;
        /// <summary>
        /// Built fresh for each report, so each report run gets its own helper and Excel agent.
        /// </summary>
        private ANALYZEBATCHData m_DataX;
        public DataSet setResult;
        private DataRow dwUI;
        private ANALYZEBATCHReport m_rpt;
        private int ThreadCount = 0;
        private int finishedcount = 0;
        private int totalrecord = 0;
        private bool flagRegenerateLastMonthData = false;
        public OracleCommand orlReadCommand = new OracleCommand();
        private ExcelAgent m_exAgent;

        private DataSet setANINFOR = new DataSet();
        private string frominspectiondate = "";
        private string endinspectiondate = "";
        /// <summary>
        /// Schema source for dwUI: the row is created from this table but never added to it, so it
        /// only carries FROMDATE, ENDDATE and LOT by name to GetRawData.
        /// </summary>
        private DataTable tableUI;
        private string LASTINVDATE;


        public ANALYZEBATCH()
        {
            InitializeComponent();
            this.Name = "完缸分析表";
            this.Title = "完缸分析表";
        }

        /// <summary>
        /// A missing dictionary key or a wrong cast throws here, is logged, and leaves the later
        /// fields unset, so a failed SetUp shows up afterwards as null references in the query
        /// handlers.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {

            try
            {
                base.SetUp(dicParamater);
                this.InitializeComponent();
                this.dicParamater = dicParamater;
                this.OracleDB = (OracleConnection)dicParamater["OracleDB"];
                this.proxy = (IntexReptServBLClient)dicParamater["proxy"];
                this.orlReadCommand = this.OracleDB.CreateCommand();
                this.orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
                this.m_Data = new ANALYZEBATCHData();
                this.m_Data.OracleDB = this.OracleDB;
                this.m_Data.proxy = this.proxy;

                this.tableUI = new System.Data.DataTable("TableUI");
                this.tableUI.Columns.Add("FROMDATE", typeof(System.String));
                this.tableUI.Columns.Add("ENDDATE", typeof(System.String));
                this.tableUI.Columns.Add("LOT", typeof(System.String));

                this.dwUI = this.tableUI.NewRow();
                // Drops all tables from the shared dataset, so the ANALYZEBATCH table exists again
                // only after a query merges one in.
                this.setUI.Tables.Clear();
                this.flagRegenerateLastMonthData = false;
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }


        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.finishedcount = 0;
                // Empties the rows of earlier queries before merging, so results do not pile up
                // across clicks.
                this.setUI.Clear();
                this.setUI.AcceptChanges();
                // Copies the values last chosen in the date pickers; a picker that never changed
                // leaves its field at its initial value.
                this.dwUI["FROMDATE"] = frominspectiondate;
                this.dwUI["ENDDATE"] = endinspectiondate;
                this.dwUI["LOT"] = LOT.Text.Trim();
                using (LongOperation lo = new LongOperation(this, "读取符合条件的记录"))
                {
                    // BuildGBBEW catches its own failures and returns an empty DataSet, so a
                    // failed query merges nothing instead of throwing here.
                    setResult = m_Data.BuildGBBEW(dwUI);
                    this.setUI.Merge(setResult);


                    // Binds by table name, and that name comes from GetRawData renaming the first
                    // result table.
                    MasterDg.DataContext = this.setUI.Tables["ANALYZEBATCH"];

                }

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.dateChooser = (DatePicker)FindName("DateChooser");
                this.dwUI = this.tableUI.NewRow();

                if (this.setUI != null)
                {


                }


            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }





        public void ItemsControls_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            DataRowView dRow = null;
            try
            {
                System.Windows.Controls.ItemsControl focusedControl = sender as System.Windows.Controls.ItemsControl;
                System.ComponentModel.ICollectionView grp = System.Windows.Data.CollectionViewSource.GetDefaultView(focusedControl.ItemsSource);
                if (e.AddedItems.Count > 0)
                {
                    dRow = e.AddedItems[0] as DataRowView;
                }

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.GenerateReport("JustExcel");
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Runs synchronously inside a LongOperation; the report reads this.setUI directly, so it
        /// writes whatever the last query left there.
        /// </summary>
        public void GenerateReport(string PrintType)
        {
            Process[] processes = Process.GetProcessesByName("EXCEL");
            using (LongOperation lo = new LongOperation(this, "读取符合条件的记录"))
            {
                
                // The next line uses m_DataX.exAgent, so this constructor must leave it set; the
                // Excel application is hidden before the report opens its template.
                m_DataX = new ANALYZEBATCHData(this.dicParamater);
                m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = this.OracleDB;
                m_DataX.proxy = this.proxy;
                m_rpt = new ANALYZEBATCHReport(this.dicParamater);
                m_rpt.dsSource = this.setUI;
                m_rpt.PrintType = PrintType;
                // Report and data helper share one Excel agent, so every cell write goes through
                // the same application instance.
                m_rpt.exAgent = m_DataX.exAgent;
                m_rpt.WriteExcelReport("EXCEL");

            }
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;
        }














        private void FROM_INSPECTION_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

                // Cleared first so that, if GetDate throws, the field holds no stale date from an
                // earlier pick.
                frominspectiondate = "";
                frominspectiondate = m_Data.GetDate(sender);

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void END_INSPECTION_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

                // Same reset as for the start date, applied to the end of the range.
                endinspectiondate = "";
                endinspectiondate = m_Data.GetDate(sender);

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
            // The flag is true only while the synchronous query call runs and is reset right after
            // it; btnQuery_Click catches its own exceptions and ignores the null sender and event
            // arguments.
            this.flagRegenerateLastMonthData = true;
            this.btnQuery_Click(null, null);
            this.flagRegenerateLastMonthData = false;

        }
    }
}
