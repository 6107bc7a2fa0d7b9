// Stand-in for Microsoft.Data.SqlClient: hands each command to PostgreSQL through Npgsql.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Microsoft.Data.SqlClient;

public sealed class SqlCommand : DbCommand
{
    public SqlCommand() { }
    public SqlCommand(string cmdText) { CommandText = cmdText; }
    public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText) { Connection = connection; }
    public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

    public override string CommandText { get; set; } = "";
    public override int CommandTimeout { get; set; } = 30;
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public new SqlConnection Connection { get; set; }
    public new SqlParameterCollection Parameters { get; } = new();
    public new SqlTransaction Transaction { get; set; }
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }
    protected override DbConnection DbConnection { get => Connection; set => Connection = (SqlConnection)value; }
    protected override DbParameterCollection DbParameterCollection => Parameters;
    protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (SqlTransaction)value; }

    /// <summary>
    /// Cancel and Prepare do nothing in this stub. In SqlClient, Cancel asks the server to stop a
    /// running command, and Prepare creates a prepared version of the command on the server.
    /// </summary>
    public override void Cancel() { }
    public override void Prepare() { }
    protected override DbParameter CreateDbParameter() => new SqlParameter();

    public new SqlDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);
    public new SqlDataReader ExecuteReader(CommandBehavior behavior) => (SqlDataReader)ExecuteDbDataReader(behavior);

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
        var pg = ToPostgres("ExecuteReader");
        var names = TSql.SchemaNames(Connection.Pg);
        try
        {
            // Npgsql gets neither flag: the stand-in reader reads columns in any order and closes the connection itself.
            var reader = pg.ExecuteReader(behavior & ~(CommandBehavior.SequentialAccess | CommandBehavior.CloseConnection));
            return new SqlDataReader(pg, reader, CommandText, names, (behavior & CommandBehavior.CloseConnection) != 0 ? Connection : null);
        }
        catch { pg.Dispose(); throw; }
    }

    public override int ExecuteNonQuery()
    {
        using var pg = ToPostgres("ExecuteNonQuery");
        return pg.ExecuteNonQuery();
    }

    public override object ExecuteScalar()
    {
        using var pg = ToPostgres("ExecuteScalar");
        return SqlDataReader.Narrow(pg.ExecuteScalar());
    }

    // The Npgsql command for this one: the T-SQL rewritten (an IF EXISTS test runs here), the parameters converted.
    private NpgsqlCommand ToPostgres(string method)
    {
        if (Connection == null) throw new InvalidOperationException(method + ": Connection property has not been initialized.");
        if (Connection.State != ConnectionState.Open) throw new InvalidOperationException(method + " requires an open and available Connection. The connection's current state is closed.");
        var procedure = CommandType == CommandType.StoredProcedure;
        var sql = procedure
            ? TSql.Procedure(CommandText, Parameters.Items)
            : TSql.Rewrite(CommandText, test =>
            {
                using var t = Command("SELECT EXISTS (" + test + ")", false);
                return (bool)t.ExecuteScalar();
            });
        return Command(sql, procedure);
    }

    private NpgsqlCommand Command(string sql, bool procedure)
    {
        var pg = new NpgsqlCommand(sql, Connection.Pg) { CommandTimeout = CommandTimeout };
        foreach (var p in Parameters.Items)
            if (!(procedure && p.Value == null))
                pg.Parameters.Add(p.ToPostgres());
        return pg;
    }
}
