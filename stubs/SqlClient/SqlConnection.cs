// Stand-in for SQL Server's System.Data.SqlClient: SQL Server does not run on these machines, so this
// SqlConnection hands the same calls (commands, parameters, readers, stored procedures) to MariaDB
// through MySqlConnector. It is not SQL Server's client and speaks none of its protocol.
using System.Data.Common;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public class SqlConnection : DbConnection
    {
        private readonly MySqlConnection inner;

        public SqlConnection(string connectionString) => inner = new MySqlConnection(connectionString);

        public override string ConnectionString { get => inner.ConnectionString; set => inner.ConnectionString = value; }
        public override string Database => inner.Database;
        public override string DataSource => inner.DataSource;
        public override string ServerVersion => inner.ServerVersion;
        public override ConnectionState State => inner.State;
        public override void ChangeDatabase(string databaseName) => inner.ChangeDatabase(databaseName);
        public override void Open() => inner.Open();
        public override void Close() => inner.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new SqlCommand(inner.CreateCommand());

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// SQL Server lets a procedure parameter have a default; MariaDB does not, so every procedure
    /// parameter that the call leaves out is passed as NULL.
    /// </summary>
    public class SqlCommand : DbCommand
    {
        private readonly MySqlCommand inner;

        public SqlCommand(MySqlCommand command) => inner = command;

        public override string CommandText { get => inner.CommandText; set => inner.CommandText = value; }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get => inner.DesignTimeVisible; set => inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        /// <summary>
        /// Unlike the real SqlCommand, which accepts a new connection, this stub throws on set, so
        /// the command stays on the connection that created it.
        /// </summary>
        protected override DbConnection DbConnection { get => inner.Connection; set => throw new NotSupportedException(); }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbTransaction DbTransaction { get => inner.Transaction; set => inner.Transaction = (MySqlTransaction)value; }
        public override void Cancel() => inner.Cancel();
        public override void Prepare() => inner.Prepare();
        /// <summary>
        /// Gives a MySqlParameter, where the real client gives a SqlParameter.
        /// </summary>
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();

        private MySqlCommand WithMissingParameters()
        {
            if (inner.CommandType == CommandType.StoredProcedure)
            {
                using var procedure = new MySqlCommand(inner.CommandText, inner.Connection) { CommandType = CommandType.StoredProcedure };
                MySqlCommandBuilder.DeriveParameters(procedure);
                foreach (MySqlParameter parameter in procedure.Parameters)
                    if (!inner.Parameters.Contains(parameter.ParameterName))
                        inner.Parameters.AddWithValue(parameter.ParameterName, DBNull.Value);
            }
            return inner;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => WithMissingParameters().ExecuteReader(behavior);
        protected override async Task<DbDataReader> ExecuteDbDataReaderAsync(CommandBehavior behavior, CancellationToken cancellationToken) =>
            await WithMissingParameters().ExecuteReaderAsync(behavior, cancellationToken);
        public override int ExecuteNonQuery() => WithMissingParameters().ExecuteNonQuery();
        public override Task<int> ExecuteNonQueryAsync(CancellationToken cancellationToken) => WithMissingParameters().ExecuteNonQueryAsync(cancellationToken);
        public override object ExecuteScalar() => WithMissingParameters().ExecuteScalar();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
