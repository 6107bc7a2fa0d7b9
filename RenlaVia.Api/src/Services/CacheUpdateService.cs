using Microsoft.Extensions.Hosting;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Services;
using RenlaVia.Shared.Services;

namespace RenlaVia.Api.Services;

/// <summary>
/// Loads the tables and products into CacheService when it starts, and again soon after
/// NotifyUpdatesAsync records a change (DbNotifyExtensions.LatestUpdate moves), polling every 500 ms.
/// </summary>
public class CacheUpdateService(CacheService cache) : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        DateTime? loaded = null;
        while (!stoppingToken.IsCancellationRequested)
        {
            var latest = DbNotifyExtensions.LatestUpdate;
            if (latest != loaded)
            {
                // A failed load is logged and tried again at the next change (or restart).
                loaded = latest;
                try
                {
                    await LoadAsync();
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex);
                }
            }

            try
            {
                await Task.Delay(500, stoppingToken);
            }
            catch (OperationCanceledException)
            {
            }
        }
    }

    private async Task LoadAsync()
    {
        using var db = new RestaurantDb();
        using var sysDb = new FlapDb();
        cache.Set(CacheKeys.Tables, await new TableService(db.Connection).GetAllAsync());
        // Shared by every user, so no user's quantity permission applies.
        cache.Set(CacheKeys.Products, await new ProductService(db.Connection, sysDb.Connection).GetAllAsync("", ""));
    }
}
