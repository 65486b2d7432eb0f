// Stand-in for a SQL Server LocalDB database reached through a LocalDB connection string: the
// AttachDBFilename file is opened as a SQLite database (Mono.Data.Sqlite), and the few statement
// shapes LINQ to SQL emits that SQLite rejects are rewritten before they run.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlLocalDb
{
    public class LocalDbConnection : DbConnection
    {
        private readonly SqliteConnection _inner;
        private string _connectionString;

        /// <summary>
        /// Takes the LocalDB connection string; only its AttachDBFilename is used, or without one
        /// the instance's master database (Database=master).
        /// </summary>
        public LocalDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object file;
            if (!builder.TryGetValue("AttachDBFilename", out file) || string.IsNullOrWhiteSpace((string)file))
                file = MasterDatabase.FileOf(builder);
            // The caller sees several readers allowed at once, which SQLite supports on one
            // connection.
            builder["MultipleActiveResultSets"] = "true";
            _connectionString = builder.ConnectionString;
            _inner = new SqliteConnection(string.Format("Data Source={0};FailIfMissing=True", LocalPath(((string)file).Trim())));
        }

        /// <summary>
        /// The program names a Windows path. Here backslashes separate folders too, and each part
        /// matches an existing entry whatever its case, as on Windows.
        /// </summary>
        private static string LocalPath(string path)
        {
            if (Path.DirectorySeparatorChar == '\\')
                return path;
            string result = Path.IsPathRooted(path.Replace('\\', '/')) ? "/" : ".";
            foreach (string part in path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] entries = Directory.Exists(result) ? Directory.GetFileSystemEntries(result) : new string[0];
                result = entries.FirstOrDefault(e => Path.GetFileName(e) == part)
                    ?? entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase))
                    ?? Path.Combine(result, part);
            }
            return result;
        }

        internal SqliteConnection Inner => _inner;

        public override string ConnectionString { get => _connectionString; set => _connectionString = value; }
        public override string Database => _inner.Database;
        public override string DataSource => _inner.DataSource;
        public override string ServerVersion => _inner.ServerVersion;
        public override ConnectionState State => _inner.State;

        /// <summary>
        /// SQLite enforces foreign keys, and so ON DELETE CASCADE, only when asked on each
        /// connection.
        /// </summary>
        public override void Open()
        {
            _inner.Open();
            using (var cmd = _inner.CreateCommand())
            {
                cmd.CommandText = "PRAGMA foreign_keys = ON";
                cmd.ExecuteNonQuery();
            }
            MasterDatabase.Attach(_connectionString, _inner);
        }

        public override void Close() => _inner.Close();

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        // Deferred (SQLite takes its write lock at the first write), as a SQL Server transaction
        // leaves other connections free to write until it touches their rows.
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => new LocalDbTransaction(this, _inner.BeginTransaction(IsolationLevel.ReadCommitted));

        protected override DbCommand CreateDbCommand() => new LocalDbCommand(this, _inner.CreateCommand());

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class LocalDbTransaction : DbTransaction
    {
        private readonly LocalDbConnection _connection;

        internal LocalDbTransaction(LocalDbConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; }

        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class LocalDbCommand : DbCommand
    {
        private static readonly Regex Top = new Regex(@"^SELECT TOP \((\d+)\) ", RegexOptions.Singleline);
        private static readonly Regex ScopeIdentity = new Regex(@"\s*SELECT CONVERT\(\w+,\s*SCOPE_IDENTITY\(\)\) AS \[value\]\s*$");
        private static readonly Regex OutputInsert = new Regex(
            @"^DECLARE @output TABLE\(\[(?<key>\w+)\][^)]*\)\s*INSERT INTO (?<table>\[\w+\])(?<columns>\([^)]*\))?\s*OUTPUT INSERTED\.\[\w+\] INTO @output\s*(?<values>VALUES \(.*\)|DEFAULT VALUES)\s*SELECT \[\w+\] FROM @output\s*$",
            RegexOptions.Singleline);

        private readonly SqliteCommand _inner;
        private LocalDbConnection _connection;
        private LocalDbTransaction _transaction;

        public LocalDbCommand(string commandText, LocalDbConnection connection) : this(connection, connection.Inner.CreateCommand()) => CommandText = commandText;

        public new SqliteParameterCollection Parameters => _inner.Parameters;

        internal LocalDbCommand(LocalDbConnection connection, SqliteCommand inner)
        {
            _connection = connection;
            _inner = inner;
        }

        /// <summary>
        /// TOP (n) becomes LIMIT n, the identity read after an insert becomes last_insert_rowid(),
        /// and an insert that outputs a generated key reads the key back from the new row.
        /// </summary>
        private static string Rewrite(string sql)
        {
            sql = MasterDatabase.Rewrite(sql);
            Match m = Top.Match(sql);
            if (m.Success)
                return "SELECT " + sql.Substring(m.Length) + " LIMIT " + m.Groups[1].Value;
            m = OutputInsert.Match(sql);
            if (m.Success)
                return string.Format("INSERT INTO {0}{1} {2};\nSELECT [{3}] FROM {0} WHERE rowid = last_insert_rowid()",
                    m.Groups["table"].Value, m.Groups["columns"].Value, m.Groups["values"].Value, m.Groups["key"].Value);
            return ScopeIdentity.Replace(sql, ";\nSELECT last_insert_rowid() AS [value]");
        }

        /// <summary>
        /// Date values are stored as text in one fixed form, so that a date read back and sent
        /// again compares equal to the stored one whatever its DateTimeKind.
        /// </summary>
        private void PrepareText()
        {
            _inner.CommandText = Rewrite(CommandText ?? string.Empty);
            foreach (SqliteParameter p in _inner.Parameters)
            {
                if (p.Value is DateTime)
                {
                    p.DbType = DbType.String;
                    p.Value = ((DateTime)p.Value).ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                }
            }
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override bool DesignTimeVisible { get => false; set { } }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;

        protected override DbConnection DbConnection
        {
            get => _connection;
            set
            {
                _connection = (LocalDbConnection)value;
                _inner.Connection = _connection?.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set
            {
                _transaction = (LocalDbTransaction)value;
                _inner.Transaction = _transaction?.Inner;
            }
        }

        public override void Cancel() => _inner.Cancel();
        public override void Prepare() => _inner.Prepare();
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            PrepareText();
            return _inner.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            PrepareText();
            return _inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            PrepareText();
            return _inner.ExecuteScalar();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
