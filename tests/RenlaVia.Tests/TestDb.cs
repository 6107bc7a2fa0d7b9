using Dapper;
using RenlaVia.Shared.Services;

namespace RenlaVia.Tests;

/// <summary>
/// The stand-in databases for the tests: points the server's settings at RESTAURANT and FLAP (as the window's
/// settings would) and runs a test's own SQL there, e.g. to insert its rows or read back what a call wrote.
/// </summary>
public static class TestDb
{
    public const string RestaurantConnection = "Server=.;Database=RESTAURANT;Integrated Security=True";
    public const string FlapConnection = "Server=.;Database=FLAP;Integrated Security=True";

    public static void Use()
    {
        Settings.Instance.DbSettings = new DbSettings { Server = ".", Database = "RESTAURANT", Trusted = true };
        Settings.Instance.DbSettings.UpdateConnectionString();
        Settings.Instance.SysDbSettings = new DbSettings { Server = ".", Database = "FLAP", Trusted = true };
        Settings.Instance.SysDbSettings.UpdateConnectionString();
    }

    /// <summary>Runs sql on RESTAURANT and returns the first column of its first row (default when none).</summary>
    public static T Restaurant<T>(string sql, object args = null) => Run<T>(RestaurantConnection, sql, args);

    public static void Restaurant(string sql, object args = null) => Run<object>(RestaurantConnection, sql, args);

    /// <summary>Runs sql on FLAP, the system database.</summary>
    public static void Flap(string sql, object args = null) => Run<object>(FlapConnection, sql, args);

    /// <summary>Adds a free table of the restaurant (in group when given) and returns its ID.</summary>
    public static int Table(string name, int? group = null) =>
        Restaurant<int>("INSERT INTO RestaurantMasalar (MasaAdi, GrupKodID) VALUES (@name, @group) RETURNING ID", new { name, group });

    private static T Run<T>(string connectionString, string sql, object args)
    {
        using var connection = new Microsoft.Data.SqlClient.SqlConnection(connectionString);
        return connection.ExecuteScalar<T>(sql, args);
    }
}
