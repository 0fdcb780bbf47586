// Stand-in for the ADO.NET part of the Visual FoxPro provider VfpEntityFrameworkProvider2, which
// is Windows only. Its connection keeps the tables in a SQLite file ("data source=<file>"), and
// hands the work to Mono's own Mono.Data.Sqlite.
using System.Data;
using System.Data.Common;

namespace VfpEntityFrameworkProvider2
{
    /// <summary>
    /// The provider factory, registered under the invariant name VfpEntityFrameworkProvider2 in
    /// the host's config (system.data/DbProviderFactories).
    /// </summary>
    public sealed class VfpProviderFactory : DbProviderFactory
    {
        public static readonly VfpProviderFactory Instance = new VfpProviderFactory();

        internal static readonly DbProviderFactory Sqlite = DbProviderFactories.GetFactory("Mono.Data.Sqlite");

        public override DbConnection CreateConnection() => new VfpConnection();

        public override DbParameter CreateParameter() => Sqlite.CreateParameter();
    }

    /// <summary>
    /// A connection to the SQLite file named by "data source="; opening a missing file fails.
    /// </summary>
    public sealed class VfpConnection : DbConnection
    {
        internal readonly DbConnection Inner = VfpProviderFactory.Sqlite.CreateConnection();
        string connectionString = "";

        public VfpConnection()
        {
            Inner.StateChange += (sender, e) => OnStateChange(e);
        }

        public override string ConnectionString
        {
            get => connectionString;
            set
            {
                connectionString = value ?? "";
                var given = new DbConnectionStringBuilder { ConnectionString = connectionString };
                DbConnectionStringBuilder sqlite = VfpProviderFactory.Sqlite.CreateConnectionStringBuilder();
                if (given.TryGetValue("data source", out object file))
                {
                    sqlite["Data Source"] = file;
                    sqlite["FailIfMissing"] = true;
                }
                Inner.ConnectionString = sqlite.ConnectionString;
            }
        }

        public override string Database => "";
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        protected override DbProviderFactory DbProviderFactory => VfpProviderFactory.Instance;

        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new VfpCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A command on a VfpConnection, run by the SQLite command inside it.
    /// </summary>
    public sealed class VfpCommand : DbCommand
    {
        readonly DbCommand inner = VfpProviderFactory.Sqlite.CreateCommand();
        VfpConnection connection;

        public override string CommandText { get => inner.CommandText; set => inner.CommandText = value; }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        public override bool DesignTimeVisible { get; set; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbTransaction DbTransaction { get => inner.Transaction; set => inner.Transaction = value; }

        protected override DbConnection DbConnection
        {
            get => connection;
            set
            {
                connection = (VfpConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        public override void Cancel() => inner.Cancel();
        public override void Prepare() => inner.Prepare();
        public override int ExecuteNonQuery() => inner.ExecuteNonQuery();
        public override object ExecuteScalar() => inner.ExecuteScalar();
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => inner.ExecuteReader(behavior);
    }
}
