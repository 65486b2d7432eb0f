// Stand-in for the master database of a LocalDB / SQL Server instance, as far as the programs use
// it: the databases attached to the instance. Each instance's master is a SQLite file beside the
// instance records. Opening a database file through AttachDBFilename with a Database name attaches
// it under that name (a file opened without one, as the program opens its own, is left out);
// "exec sys.sp_detach_db" detaches it again and fails, as on the server, when no database of that
// name is attached.
using System;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using MartinCostello.SqlLocalDb;
using Mono.Data.Sqlite;

namespace SqlLocalDb
{
    internal static class MasterDatabase
    {
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS sysdatabases (name TEXT NOT NULL PRIMARY KEY COLLATE NOCASE, filename TEXT NOT NULL);
CREATE VIEW IF NOT EXISTS sp_detach_db AS SELECT name AS dbname FROM sysdatabases;
CREATE TRIGGER IF NOT EXISTS sp_detach_db_run INSTEAD OF INSERT ON sp_detach_db
BEGIN
    SELECT RAISE(ABORT, 'The database does not exist. Supply a valid database name.')
        WHERE NOT EXISTS (SELECT 1 FROM sysdatabases WHERE name = NEW.dbname);
    DELETE FROM sysdatabases WHERE name = NEW.dbname;
END;";

        private static readonly Regex Detach = new Regex(@"^\s*exec sys\.sp_detach_db (@\w+)\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// "exec sys.sp_detach_db @name" becomes an insert into the master's detach view, whose
        /// trigger does the work.
        /// </summary>
        internal static string Rewrite(string sql)
        {
            return Detach.Replace(sql, "INSERT INTO sp_detach_db (dbname) VALUES ($1)");
        }

        /// <summary>
        /// The instance named by Data Source or Server: "(LocalDb)\NAME", ".\NAME" or "NAME".
        /// </summary>
        private static string InstanceName(DbConnectionStringBuilder builder)
        {
            object server;
            if (!builder.TryGetValue("Data Source", out server) && !builder.TryGetValue("Server", out server))
                return null;
            string name = ((string)server).Trim();
            return name.Substring(name.LastIndexOf('\\') + 1);
        }

        private static string FilePath(string instance)
        {
            return Path.Combine(Path.GetDirectoryName(SqlLocalDbApi.RecordsFile), instance + ".master");
        }

        /// <summary>
        /// The master file of the instance a connection string names with Database=master, made
        /// on first use; an instance that does not exist cannot be reached.
        /// </summary>
        internal static string FileOf(DbConnectionStringBuilder builder)
        {
            object database;
            if (!builder.TryGetValue("Database", out database) || string.Compare(((string)database).Trim(), "master", true) != 0)
                throw new ArgumentException("The connection string names no AttachDBFilename.");
            string instance = InstanceName(builder);
            using (var api = new SqlLocalDbApi())
            {
                if (instance == null || !api.InstanceExists(instance))
                    throw new InvalidOperationException(string.Format("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. (instance '{0}')", instance));
            }
            string file = FilePath(instance);
            using (var master = new SqliteConnection(string.Format("Data Source={0}", file)))
            {
                master.Open();
                using (var cmd = master.CreateCommand())
                {
                    cmd.CommandText = Schema;
                    cmd.ExecuteNonQuery();
                }
            }
            return file;
        }

        /// <summary>
        /// Records the database file just opened as attached to the instance under the connection's
        /// Database name, when both are named and the instance exists.
        /// </summary>
        internal static void Attach(string connectionString, SqliteConnection database)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string instance = InstanceName(builder);
            object name;
            if (!builder.ContainsKey("AttachDBFilename") || instance == null || (!builder.TryGetValue("Database", out name) && !builder.TryGetValue("Initial Catalog", out name)))
                return;
            using (var api = new SqlLocalDbApi())
            {
                if (!api.InstanceExists(instance))
                    return;
            }
            string file = new SqliteConnectionStringBuilder(database.ConnectionString).DataSource;
            using (var master = new SqliteConnection(string.Format("Data Source={0}", FileOf(new DbConnectionStringBuilder { ["Data Source"] = instance, ["Database"] = "master" }))))
            {
                master.Open();
                using (var cmd = master.CreateCommand())
                {
                    cmd.CommandText = "INSERT OR REPLACE INTO sysdatabases (name, filename) VALUES (@name, @file)";
                    cmd.Parameters.AddWithValue("@name", ((string)name).Trim());
                    cmd.Parameters.AddWithValue("@file", file);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
