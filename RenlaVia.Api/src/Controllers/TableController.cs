/*
 * Serves authorized HTTP endpoints that list, search and create restaurant tables. The list
 * endpoints read tables from the injected cache. Search and virtual-table creation go through a
 * TableService bound to this controller's restaurant database connection. Every list and search
 * result is filtered by the caller's mobile permissions, which are loaded from the system
 * database. Without the manage-all-tables permission, a user sees only unoccupied tables and
 * tables whose User equals their own name.
 */
using System.Security.Claims;
using RenlaVia.Api.Dtos;
using RenlaVia.Api.Services;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Dtos;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace RenlaVia.Api.Controllers;

[ApiController]
[Authorize]
[Route("api/table")]
public class TableController : BaseController
{
    private readonly CacheService _cache;
    private readonly RestaurantDb _db = new();
    private readonly FlapDb _sysDb = new();
    private readonly TableService _tables;

    public TableController(CacheService cache)
    {
        _cache = cache;
        // The service shares _db's connection, which Dispose releases.
        _tables = new TableService(_db.Connection);
    }

    [HttpGet("groups")]
    public async Task<TableGroupsResponse> GetGroups() => new() { Result = await _tables.GetGroupsAsync() };

    [HttpGet("by-group/{groupID}")]
    public async Task<IActionResult> GetTables(int groupID)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");

        // Keeps only cached tables whose GroupID matches the route value; for example, a request
        // for group 3 returns only tables with GroupID 3.
        var result = _cache.GetTables().Where(i => i.GroupID == groupID);

        var userName = identity.Name!;
        var service = new MobilePermissionService(_sysDb.Connection);
        var permissions = await service.GetPermissionsAsync(userName);

        // Example: a table occupied by user A is hidden from user B, unless B has
        // AllowManageAllTables.
        if (!permissions.AllowManageAllTables) result = result.Where(i => !i.Occupied || i.User == userName);

        return Ok(new TablesResponse { Result = result });
    }

    [HttpGet("open")]
    public async Task<IActionResult> GetOpen()
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");

        // Selects cached tables whose IsOpen flag is set, across all groups.
        var result = _cache.GetTables().Where(i => i.IsOpen);

        var userName = identity.Name!;
        var service = new MobilePermissionService(_sysDb.Connection);
        var permissions = await service.GetPermissionsAsync(userName);

        if (!permissions.AllowManageAllTables) result = result.Where(i => !i.Occupied || i.User == userName);

        return Ok(new TablesResponse { Result = result });
    }

    [HttpGet("available")]
    public TablesResponse GetAvailable()
    {
        // Only this endpoint orders its result, sorting by Name.
        IEnumerable<Table> result = _cache.GetTables().OrderBy(i => i.Name);

        var userName = HttpContext.User.Identity?.Name;
        var allowManageAllTables = false;
        // With no user name, the permission lookup is skipped and allowManageAllTables stays
        // false. The filter then passes unoccupied tables, plus any occupied table whose User is
        // also null.
        if (userName is not null)
        {
            var service = new MobilePermissionService(_sysDb.Connection);
            allowManageAllTables = service.GetPermissionsAsync(userName).GetAwaiter().GetResult().AllowManageAllTables;
        }

        if (!allowManageAllTables) result = result.Where(i => !i.Occupied || i.User == userName);

        return new TablesResponse { Result = result };
    }

    [HttpGet("virtual")]
    public async Task<IActionResult> GetVirtual()
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");

        // Selects cached tables whose Type is "S".
        var result = _cache.GetTables().Where(i => i.Type == "S");

        var userName = identity.Name!;
        var service = new MobilePermissionService(_sysDb.Connection);
        var permissions = await service.GetPermissionsAsync(userName);

        if (!permissions.AllowManageAllTables) result = result.Where(i => !i.Occupied || i.User == userName);

        return Ok(new TablesResponse { Result = result });
    }

    [HttpPost("create-virtual")]
    public async Task<IActionResult> CreateVirtual([FromBody] CreateVirtualTableRequest request)
    {
        try
        {
            // A missing name raises ArgumentException, which the catch below turns into a 400.
            // ArgumentExceptions thrown by CreateVirtualAsync become a 400 as well.
            var name = request.Name ?? throw new ArgumentException("Name");
            var id = await _tables.CreateVirtualAsync(name);
            // Update notification is sent on the restaurant connection after the insert. The new
            // id is returned only after both steps complete.
            await _db.Connection.NotifyUpdatesAsync();
            return Ok(id);
        }
        catch (ArgumentException)
        {
            return BadRequest();
        }
    }

    [HttpGet("search/{name}")]
    public async Task<IActionResult> Search(string name)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");

        // Unlike the other list endpoints, this one queries through TableService instead of the
        // cache.
        IEnumerable<Table> result = await _tables.SearchAsync(name);

        var userName = identity.Name!;
        var service = new MobilePermissionService(_sysDb.Connection);
        var permissions = await service.GetPermissionsAsync(userName);

        if (!permissions.AllowManageAllTables) result = result.Where(i => !i.Occupied || i.User == userName);

        return Ok(new TablesResponse { Result = result });
    }

    public override void Dispose()
    {
        // Disposing _db also releases the connection that _tables uses.
        _db.Dispose();
        GC.SuppressFinalize(this);
    }
}
