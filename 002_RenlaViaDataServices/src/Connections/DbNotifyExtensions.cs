using System.Data;

namespace RenlaVia.Data.Connections;

/// <summary>
/// Records that data changed, in this process, for the API's cache (CacheKeys.LatestUpdate) to see:
/// LatestUpdate moves forward and Updated is raised after every write the controllers make.
/// </summary>
public static class DbNotifyExtensions
{
    public static DateTime LatestUpdate { get; private set; } = DateTime.Now;

    public static event EventHandler<DateTime> Updated;

    public static Task NotifyUpdatesAsync(this IDbConnection connection)
    {
        LatestUpdate = DateTime.Now;
        Updated?.Invoke(connection, LatestUpdate);
        return Task.CompletedTask;
    }
}
