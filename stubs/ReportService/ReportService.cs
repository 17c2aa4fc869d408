// Stand-in for the ERP's report service and the Oracle database behind it (neither can be had here).
// It hosts the service's contract at the address that the client's config (src/App.config) gives,
// runs each command text it receives on a SQLite file through Mono.Data.Sqlite and returns the DataSet.
// Oracle's outer-join marker (+) is the one form SQLite lacks: the comma-joined inline view whose
// columns carry it becomes a LEFT JOIN on those conditions.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text.RegularExpressions;
using System.Threading;
using WPFExcelReport;

namespace ReportServiceStub
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ReportService : IIntexReptServBL
    {
        private static readonly DbProviderFactory Sqlite = DbProviderFactories.GetFactory("Mono.Data.Sqlite");
        private static readonly Regex OuterJoinCondition = new Regex(@"\s+AND\s+((?:(?!\sAND\s)[^=])+?)\s*=\s*(\w+)\.(\w+)\(\+\)");
        private readonly string databaseFile;

        public ReportService(string databaseFile)
        {
            this.databaseFile = databaseFile;
        }

        public static void Main(string[] args)
        {
            using (ServiceHost host = Start(args[0]))
            {
                Console.WriteLine("Report service stand-in at " + host.Description.Endpoints[0].Address + " on " + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public static ServiceHost Start(string databaseFile)
        {
            Execute(databaseFile, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            ServiceEndpoint client = new IntexReptServBLClient().Endpoint;
            ServiceHost host = new ServiceHost(new ReportService(databaseFile));
            host.AddServiceEndpoint(typeof(IIntexReptServBL), client.Binding, client.Address.Uri);
            host.Open();
            return host;
        }

        public static void Execute(string databaseFile, string script)
        {
            using (DbConnection connection = Open(databaseFile))
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = script;
                command.ExecuteNonQuery();
            }
        }

        public DataSet GetDataSetBySql(string sql)
        {
            DataSet result = new DataSet();
            using (DbConnection connection = Open(databaseFile))
            using (DbDataAdapter adapter = Sqlite.CreateDataAdapter())
            {
                adapter.SelectCommand = connection.CreateCommand();
                adapter.SelectCommand.CommandText = ToLeftJoin(sql);
                adapter.Fill(result);
            }
            return result;
        }

        // FROM A, B, (SELECT ...) Y WHERE ... AND x = Y.c(+) ...  ->  FROM A, B LEFT JOIN (SELECT ...) Y ON x = Y.c WHERE ...
        public static string ToLeftJoin(string sql)
        {
            Match[] conditions = OuterJoinCondition.Matches(sql).Cast<Match>().ToArray();
            if (conditions.Length == 0)
                return sql;
            string alias = conditions[0].Groups[2].Value;
            string on = string.Join(" AND ", conditions.Select(c => c.Groups[1].Value + " = " + alias + "." + c.Groups[3].Value));
            sql = OuterJoinCondition.Replace(sql, "");

            Match viewEnd = Regex.Match(sql, @"\)\s*" + alias + @"\b(?!\.)");
            int open = viewEnd.Index;
            for (int depth = 0; ; open--)
            {
                depth += sql[open] == ')' ? 1 : sql[open] == '(' ? -1 : 0;
                if (depth == 0)
                    break;
            }
            int comma = sql.LastIndexOf(',', open);
            int end = viewEnd.Index + viewEnd.Length;
            return sql.Substring(0, comma) + " LEFT JOIN " + sql.Substring(open, end - open) + " ON " + on + sql.Substring(end);
        }

        private static DbConnection Open(string databaseFile)
        {
            DbConnection connection = Sqlite.CreateConnection();
            connection.ConnectionString = "Data Source=" + databaseFile;
            connection.Open();
            return connection;
        }
    }
}
