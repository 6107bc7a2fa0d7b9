using System.Collections.Concurrent;
using RenlaVia.Api.Dtos;
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Services;

/// <summary>
/// In-memory data the controllers read instead of the database, filled by CacheUpdateService.
/// </summary>
public class CacheService
{
    private readonly ConcurrentDictionary<string, object> _entries = new();

    public ConcurrentDictionary<int, RefreshToken> RefreshTokens { get; } = new();

    public IEnumerable<Table> GetTables() => Get<Table>(CacheKeys.Tables);

    public IEnumerable<Product> GetProducts() => Get<Product>(CacheKeys.Products);

    // Read only when a bill items request asks for the cache, which BillController has disabled, so nothing fills it.
    public IEnumerable<BillItem> GetBillItems() => Get<BillItem>(CacheKeys.BillItems);

    public void Set<T>(string key, IEnumerable<T> value) => _entries[key] = value;

    private IEnumerable<T> Get<T>(string key) => _entries.TryGetValue(key, out var value) ? (IEnumerable<T>)value : [];
}
