// Stand-in for Microsoft.Data.SqlClient: hands each command to PostgreSQL through Npgsql.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Microsoft.Data.SqlClient;

public sealed class SqlConnection : DbConnection
{
    private string _connectionString = "";
    internal NpgsqlConnection Pg;

    public SqlConnection() { }
    public SqlConnection(string connectionString) { _connectionString = connectionString ?? ""; }

    public override string ConnectionString
    {
        get => _connectionString;
        set
        {
            if (State == ConnectionState.Open) throw new InvalidOperationException("Not allowed to change the 'ConnectionString' property. The connection's current state is open.");
            _connectionString = value ?? "";
        }
    }
    public override string Database => Pg != null && State == ConnectionState.Open ? Pg.Database : Get(Parse(_connectionString), "Database", "Initial Catalog") ?? "master";
    public override string DataSource => Get(Parse(_connectionString), "Server", "Data Source", "Address", "Addr") ?? "";
    /// <summary>
    /// This is a fixed string whether or not the connection is open. SqlClient's ServerVersion
    /// reports the version of the connected server and throws InvalidOperationException while the
    /// connection is closed.
    /// </summary>
    public override string ServerVersion => "15.00.0000";
    public override ConnectionState State => Pg != null && Pg.State != ConnectionState.Closed ? ConnectionState.Open : ConnectionState.Closed;

    public override void Open()
    {
        if (State == ConnectionState.Open) throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
        Pg?.Dispose();
        Pg = null;
        var pg = new NpgsqlConnection(ToPostgres(_connectionString));
        try { pg.Open(); }
        catch (Exception ex) { pg.Dispose(); throw new SqlException(ex.Message, ex); }
        Pg = pg;
    }

    public override void Close()
    {
        Pg?.Dispose();
        Pg = null;
    }

    public override void ChangeDatabase(string databaseName) => Pg.ChangeDatabase(databaseName);

    public new SqlTransaction BeginTransaction() => (SqlTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
    public new SqlTransaction BeginTransaction(IsolationLevel iso) => (SqlTransaction)BeginDbTransaction(iso);
    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
        if (State != ConnectionState.Open) throw new InvalidOperationException("Invalid operation. The connection is closed.");
        return new SqlTransaction(this, Pg.BeginTransaction(isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel));
    }

    public new SqlCommand CreateCommand() => new SqlCommand { Connection = this };
    protected override DbCommand CreateDbCommand() => CreateCommand();

    protected override void Dispose(bool disposing)
    {
        if (disposing) Close();
        base.Dispose(disposing);
    }

    private static DbConnectionStringBuilder Parse(string cs) => new() { ConnectionString = cs };
    private static string Get(DbConnectionStringBuilder b, params string[] keys)
    {
        foreach (var k in keys)
            if (b.TryGetValue(k, out var v)) return Convert.ToString(v);
        return null;
    }

    // SQL Server's connection string to the PostgreSQL that stands in for it on this machine:
    // only the local server is known; master is PostgreSQL's own database; a trusted login is the postgres role.
    private static string ToPostgres(string cs)
    {
        var b = Parse(cs);
        var server = (Get(b, "Server", "Data Source", "Address", "Addr") ?? "").Trim();
        if (server.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase)) server = server.Substring(4);
        server = server.Split('\\')[0].Split(',')[0].Trim().ToLowerInvariant();
        if (server != "." && server != "(local)" && server != "localhost" && server != "127.0.0.1")
            throw new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. (provider: TCP Provider, error: 0 - No such host is known.)", null);
        var db = Get(b, "Database", "Initial Catalog") ?? "master";
        var trusted = (Get(b, "Integrated Security", "Trusted_Connection") ?? "").ToLowerInvariant();
        var user = trusted is "true" or "yes" or "sspi" ? null : Get(b, "User Id", "UID", "User");
        var port = Environment.GetEnvironmentVariable("SQLSTANDIN_PORT");
        return new NpgsqlConnectionStringBuilder
        {
            Host = "127.0.0.1",
            Port = string.IsNullOrEmpty(port) ? 55433 : int.Parse(port),
            Database = db.Equals("master", StringComparison.OrdinalIgnoreCase) ? "postgres" : db,
            Username = string.IsNullOrEmpty(user) ? "postgres" : user,
            Timeout = 5,
        }.ConnectionString;
    }
}

/// <summary>
/// This exception carries only a message and an inner exception. It has no Number, Errors, Class,
/// State or LineNumber, which SqlClient's SqlException exposes.
/// </summary>
public sealed class SqlException : DbException
{
    internal SqlException(string message, Exception inner) : base(message, inner) { }
}
