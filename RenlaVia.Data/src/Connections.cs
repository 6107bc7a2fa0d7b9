/*
 * Builds a new, unopened SQL Server connection for either of two configured databases, reading
 * each connection string from the shared Settings instance; the caller owns and disposes it.
 */
using Microsoft.Data.SqlClient;
using RenlaVia.Shared.Services;
using System;
using System.Data;

namespace RenlaVia.Data.Services;
public static class Connections
{
    private static IDbConnection CreateConnection(string connectionString)
    {
        return new SqlConnection(
            connectionString: connectionString
        );
    }
    public static IDbConnection RestaurantDbConnection()
    {
        // A null connection string throws here on each call, not at startup.
        return CreateConnection(Settings.Instance.DbSettings.ConnectionString ?? throw new NullReferenceException("Bağlantı metni boş."));
    }
    public static IDbConnection FlapDbConnection()
    {
        return CreateConnection(Settings.Instance.SysDbSettings.ConnectionString ?? throw new NullReferenceException("Bağlantı metni boş."));
    }
}
