/*
 * Example host: does the platform's part for the server plug-in and no more. It loads a JSON data
 * file of LPR units and plate reads into the stand-in engine, loads and starts the plug-in class
 * found in the server assembly, hands it a database configuration from the ALPR_PLUGIN_DATABASE
 * setting, issues one query from the command line (cancelling it when asked to), and prints the
 * rows that come back and the completion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Genetec.Sdk;
using Genetec.Sdk.Entities;
using Genetec.Sdk.Plugin;
using Genetec.Sdk.Queries;
using Newtonsoft.Json;
using QualaZo.Plugins.AlprAnalysisReports.Common.Globals;

namespace QualaZo.Plugins.AlprAnalysisReports.Example
{
    public static class Program
    {
        private const string Usage =
            "usage: QualaZo.Plugins.AlprAnalysisReports.Example.exe DATA.json cohort|speed|trails [--filter JSON] [--from TIME] [--to TIME] [--units GUID,GUID] [--cancel]";

        private const string DefaultDatabase = "Data Source=localhost;Initial Catalog=AlprAnalysisReports;Integrated Security=True;Connect Timeout=1";

        public static int Main(string[] args)
        {
            // Options start after the data file and the report kind. Only --cancel takes no value;
            // every other token takes the next one as its value, so "--from 10:00" gives
            // options["--from"] = "10:00".
            var options = new Dictionary<string, string>();
            for (var i = 2; i < args.Length; i++)
            {
                // A valued option in last place with no value after it is skipped here, and the
                // count check below then turns it into a usage error.
                if (args[i] == "--cancel" || i + 1 < args.Length)
                {
                    options[args[i]] = args[i] == "--cancel" ? "yes" : args[++i];
                }
            }

            // Each "--" token must have become exactly one key. A repeated option, a stray word, a
            // value that starts with "--" or a missing value makes the counts differ and prints
            // the usage. An unknown option that has a value still passes, and it is ignored.
            if (args.Length < 2 || options.Count != args.Skip(2).Count(arg => arg.StartsWith("--")))
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var data = JsonConvert.DeserializeObject<DataFile>(File.ReadAllText(args[0]));
            var engine = new Engine();
            // Each unit becomes an LPR unit entity in the engine, keyed by the guid from the file,
            // so --units and the report can find it.
            data.Units.ForEach(unit => engine.AddEntity(new LprUnit(unit.Guid, unit.Name)));
            data.Reads.ForEach(engine.AddRead);

            // The query is built before the plug-in is loaded, so an unknown report kind fails
            // without starting anything.
            var query = CreateQuery(engine, args[1], options, data);
            if (query == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var pluginGuid = Guid.NewGuid();
            var plugin = LoadPlugin();
            // The plug-in is initialized before it is given a database, so its database manager
            // exists when it is configured.
            plugin.Initialize(engine, pluginGuid);
            if (plugin is IPluginDatabaseSupport databaseSupport)
            {
                var connectionString = Environment.GetEnvironmentVariable("ALPR_PLUGIN_DATABASE");
                // A missing or empty setting falls back to the local default database.
                databaseSupport.DatabaseManager.SetDatabaseInformation(new DatabaseConfiguration(string.IsNullOrEmpty(connectionString) ? DefaultDatabase : connectionString));
            }

            var completed = new ManualResetEventSlim();
            // Both handlers are attached before the query is sent, so they receive whatever
            // results and completion come after it.
            engine.ReportManager.QueryResultsReceived += (_, e) => PrintRows(e.Results.Data);
            engine.ReportManager.QueryCompletionReceived += (_, e) =>
            {
                Console.WriteLine(e.Successful
                    ? "completed: successful"
                    : $"completed: not successful ({e.Error}: {e.ErrorDetail})");
                completed.Set();
            };

            var messageId = engine.ReportManager.SendQuery(query, Guid.NewGuid());
            if (options.ContainsKey("--cancel"))
            {
                // The cancel uses the message id that SendQuery returned, together with the same
                // query.
                engine.ReportManager.CancelQuery(messageId, query);
            }

            // Wait returns false if no completion arrives within a minute. That gives exit code 1,
            // a usage error gives 2 and an answer gives 0.
            var answered = completed.Wait(TimeSpan.FromMinutes(1));
            // Background work, such as the report's activity trail insert, gets a moment to log.
            Thread.Sleep(TimeSpan.FromSeconds(3));
            plugin.Dispose();
            if (!answered)
            {
                Console.WriteLine("no completion within a minute");
            }

            return answered ? 0 : 1;
        }

        private static ReportQuery CreateQuery(Engine engine, string kind, IDictionary<string, string> options, DataFile data)
        {
            ReportQuery query;
            switch (kind)
            {
                case "cohort":
                case "speed":
                    var customQuery = (CustomQuery)engine.ReportManager.CreateReportQuery(ReportType.Custom);
                    // The cohort and speed reports share the custom query type and differ only in
                    // this report type id and in the filter JSON.
                    customQuery.CustomReportId = kind == "cohort" ? PluginGlobals.CohortReportTypeGuid : PluginGlobals.SpeedReportTypeGuid;
                    customQuery.FilterData = options.TryGetValue("--filter", out var filter) ? filter : null;
                    // --units takes comma-separated guids, and Guid.Parse throws on a malformed
                    // one. Without it, every unit in the data file is queried.
                    customQuery.QueryEntities.AddRange(options.TryGetValue("--units", out var units)
                        ? units.Split(',').Select(Guid.Parse)
                        : data.Units.Select(unit => unit.Guid));
                    query = customQuery;
                    break;
                case "trails":
                    // Activity trails take no filter and no units, only the time range set below.
                    query = engine.ReportManager.CreateReportQuery(ReportType.ActivityTrails);
                    break;
                default:
                    return null;
            }

            // DefaultIfEmpty keeps Min and Max from throwing when the file has no reads. The range
            // then runs from now to one second later.
            var times = data.Reads.Select(read => read.TimestampUtc).DefaultIfEmpty(DateTime.UtcNow).ToList();
            // With reads at 10:00:00 and 10:05:00, the default range is 10:00:00 to 10:05:01, one
            // second past the latest read.
            query.TimeRange.SetTimeRange(
                options.TryGetValue("--from", out var from) ? ParseTime(from) : times.Min(),
                options.TryGetValue("--to", out var to) ? ParseTime(to) : times.Max().AddSeconds(1));
            query.QueryTimeout = 30_000;
            query.InitiatorId = Guid.NewGuid();
            query.InitiatorName = Environment.UserName;
            return query;
        }

        /// <summary>
        /// Text without a zone is taken as UTC. Text with an offset is shifted to UTC, so
        /// 12:00+02:00 becomes 10:00.
        /// </summary>
        private static DateTime ParseTime(string text) =>
            DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

        private static Plugin LoadPlugin()
        {
            var serverAssembly = Assembly.Load("QualaZo.Plugins.AlprAnalysisReports.Server");
            // Single throws unless the server assembly holds exactly one concrete Plugin type.
            var pluginType = serverAssembly.GetTypes().Single(type => typeof(Plugin).IsAssignableFrom(type) && !type.IsAbstract);
            return (Plugin)Activator.CreateInstance(pluginType);
        }

        private static void PrintRows(DataTable table)
        {
            Console.WriteLine($"rows: {table.Rows.Count}");
            foreach (DataRow row in table.Rows)
            {
                // Each row prints on one line as name=value pairs joined by " | ".
                Console.WriteLine(string.Join(" | ", table.Columns.Cast<DataColumn>().Select(column => $"{column.ColumnName}={Format(row[column])}")));
            }
        }

        /// <summary>
        /// Image bytes print as their length only, and null cells print empty. A time prints as it
        /// stands, with a literal Z and no conversion.
        /// </summary>
        private static string Format(object value) => value switch
        {
            byte[] bytes => $"<{bytes.Length} bytes>",
            DateTime time => time.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
            DBNull => "",
            _ => Convert.ToString(value, CultureInfo.InvariantCulture),
        };

        /// <summary>
        /// Both lists start empty, so a JSON file that leaves out a key still loads with no units
        /// or no reads.
        /// </summary>
        private sealed class DataFile
        {
            public List<UnitData> Units { get; set; } = new List<UnitData>();

            public List<PlateRead> Reads { get; set; } = new List<PlateRead>();
        }

        private sealed class UnitData
        {
            public Guid Guid { get; set; }

            public string Name { get; set; }
        }
    }
}
