using System.Data;

namespace RenlaVia.Data.Connections;

/// <summary>
/// One connection to one database, created unopened (Dapper opens it per call) and closed with the owner.
/// </summary>
public abstract class BaseDb(IDbConnection connection) : IDisposable
{
    public IDbConnection Connection { get; } = connection;

    public void Dispose() => Connection.Dispose();
}

/// <summary>The restaurant database (Settings.DbSettings).</summary>
public class RestaurantDb() : BaseDb(Services.Connections.RestaurantDbConnection());

/// <summary>The system database FLAP: users, mobile permissions, licence (Settings.SysDbSettings).</summary>
public class FlapDb() : BaseDb(Services.Connections.FlapDbConnection());
