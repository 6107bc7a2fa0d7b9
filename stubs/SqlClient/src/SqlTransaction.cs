// Stand-in for Microsoft.Data.SqlClient: hands each command to PostgreSQL through Npgsql.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Microsoft.Data.SqlClient;

public sealed class SqlTransaction : DbTransaction
{
    private readonly SqlConnection _connection;
    internal readonly NpgsqlTransaction Pg;

    internal SqlTransaction(SqlConnection connection, NpgsqlTransaction pg) { _connection = connection; Pg = pg; }

    /// <summary>
    /// Still returns the connection after Commit or Rollback; SqlClient returns null then.
    /// </summary>
    public new SqlConnection Connection => _connection;
    protected override DbConnection DbConnection => _connection;
    public override IsolationLevel IsolationLevel => Pg.IsolationLevel;
    public override void Commit() => Pg.Commit();
    public override void Rollback() => Pg.Rollback();
    protected override void Dispose(bool disposing)
    {
        if (disposing) Pg.Dispose();
        base.Dispose(disposing);
    }
}
