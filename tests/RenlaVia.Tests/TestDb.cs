using Dapper;
using RenlaVia.Shared.Services;

namespace RenlaVia.Tests;

/// <summary>
/// The stand-in databases for the tests: points the server's settings at RESTAURANT and FLAP (as the window's
/// settings would) and runs a test's own SQL there, e.g. to insert its rows or read back what a call wrote.
/// </summary>
public static class TestDb
{
    public static void Use()
    {
        Settings.Instance.DbSettings = new DbSettings { Server = ".", Database = "RESTAURANT", Trusted = true };
        Settings.Instance.DbSettings.UpdateConnectionString();
        Settings.Instance.SysDbSettings = new DbSettings { Server = ".", Database = "FLAP", Trusted = true };
        Settings.Instance.SysDbSettings.UpdateConnectionString();
    }

    /// <summary>Runs sql on RESTAURANT and returns the first column of its first row (default when none).</summary>
    public static T Restaurant<T>(string sql, object args = null) => Run<T>(Settings.Instance.DbSettings, sql, args);

    public static void Restaurant(string sql, object args = null) => Run<object>(Settings.Instance.DbSettings, sql, args);

    /// <summary>Runs sql on FLAP, the system database.</summary>
    public static void Flap(string sql, object args = null) => Run<object>(Settings.Instance.SysDbSettings, sql, args);

    private static T Run<T>(DbSettings db, string sql, object args)
    {
        using var connection = new Microsoft.Data.SqlClient.SqlConnection(db.ConnectionString);
        return connection.ExecuteScalar<T>(sql, args);
    }
}
