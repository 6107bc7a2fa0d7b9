using System.Data;

namespace RenlaVia.Data.Connections;

/// <summary>
/// Records that data changed, in this process: LatestUpdate moves forward after every write the controllers
/// make, and the API's CacheUpdateService reloads its cache when it sees that.
/// </summary>
public static class DbNotifyExtensions
{
    public static DateTime LatestUpdate { get; private set; } = DateTime.Now;

    public static Task NotifyUpdatesAsync(this IDbConnection connection)
    {
        LatestUpdate = DateTime.Now;
        return Task.CompletedTask;
    }
}
