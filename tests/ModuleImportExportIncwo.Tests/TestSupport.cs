// Helpers shared by the tests: the two databases over TCP as root, the ERP stand-in on a free port,
// and the service started as its own process, the way its user starts it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MySql.Data.MySqlClient;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModuleImportExportIncwo.Tests
{
    internal static class Db
    {
        private const string ConnectionString = "Server=localhost;Port=3306;Database=ht-incwo;User Id=root;Password=;";

        public static string RepositoryFile(string relativePath)
        {
            string directory = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, relativePath))) directory = Path.GetDirectoryName(directory);
            return Path.Combine(directory, relativePath);
        }

        /// <summary>Runs sql with @p0, @p1... bound to values, and returns every row as text.</summary>
        public static List<string[]> Rows(string sql, params object[] values)
        {
            using var connection = new MySqlConnection(ConnectionString);
            connection.Open();
            using var command = new MySqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
            using var reader = command.ExecuteReader();
            var rows = new List<string[]>();
            while (reader.Read())
                rows.Add(Enumerable.Range(0, reader.FieldCount).Select(c => reader[c].ToString()).ToArray());
            return rows;
        }

        public static void Exec(string sql, params object[] values) => Rows(sql, values);

        public static List<string> Column(string sql, params object[] values) => Rows(sql, values).Select(r => r[0]).ToList();

        public static List<string> Logs() => Column("SELECT msg FROM `logs` ORDER BY id");

        /// <summary>Empties every table but config, then loads the web application's rows.</summary>
        public static void Reset()
        {
            foreach (string table in Column("SELECT CONCAT('`', table_schema, '`.`', table_name, '`') FROM information_schema.tables WHERE table_schema IN ('ht-incwo', 'dluo') AND table_name <> 'config'"))
                Exec("DELETE FROM " + table);
            Exec("UPDATE `config` SET `startImport` = 0, `updateModuleLocal` = 0");
            Exec(File.ReadAllText(RepositoryFile("stubs/webapp-seed.sql")));
        }

        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (var watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < seconds; Thread.Sleep(200))
                if (condition()) return true;
            return condition();
        }
    }

    internal static class Erp
    {
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Starts the ERP stand-in on a free port and points INCWO_URL at it.</summary>
        public static ErpStub Start()
        {
            int port = FreePort();
            var stub = new ErpStub(Path.Combine(AppContext.BaseDirectory, "seed.xml"), port);
            Environment.SetEnvironmentVariable("INCWO_URL", "http://localhost:" + port);
            return stub;
        }
    }

    /// <summary>The service as its own process, optionally under faketime "@date time".</summary>
    internal sealed class Service : IDisposable
    {
        private readonly Process process;

        public Service(string fakeTime = null)
        {
            var start = new ProcessStartInfo(fakeTime == null ? "dotnet" : "faketime");
            if (fakeTime != null)
            {
                start.ArgumentList.Add("-f");
                start.ArgumentList.Add(fakeTime);
                start.ArgumentList.Add("dotnet");
            }
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ModuleImportExportIncwo.dll"));
            process = Process.Start(start);
        }

        public bool HasExited => process.HasExited;

        public void Dispose()
        {
            if (!process.HasExited) process.Kill(true);
            process.WaitForExit();
        }
    }
}
