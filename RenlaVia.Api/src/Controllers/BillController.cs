/*
 * Serves the bill endpoints for a restaurant table, and every endpoint requires a valid bearer
 * token. Each controller instance opens one RestaurantDb connection and shares it between the
 * bill, table and customer services. Each write calls its BillService method first and then
 * NotifyUpdatesAsync on the same connection, so other clients are told only after the write
 * succeeded. The acting user comes from the token's Name claim, falling back to "-". Print
 * endpoints read the company code from the Sid claim. Failures are mostly logged and returned as a
 * 500 whose body is the exception message.
 */
using System.Data;
using System.Security.Claims;
using RenlaVia.Api.Dtos;
using RenlaVia.Api.Services;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;
using RenlaVia.Shared.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace RenlaVia.Api.Controllers;

/// <summary>
/// Requests without a valid JWT, such as the one issued by AuthenticationController.Login, are
/// refused before any action runs.
/// </summary>
[Authorize]
[ApiController]
[Route("api/bill")]
public class BillController : BaseController
{
    /// <summary>
    /// Shared cache service; within this controller it is read only by the cached branch of
    /// GetItems.
    /// </summary>
    private readonly CacheService _cache;
    /// <summary>
    /// One connection per request, shared by all three services below and released in Dispose.
    /// </summary>
    private readonly BaseDb _db;
    private readonly BillService _bills;
    private readonly TableService _tables;
    /// <summary>
    /// Used only by UpdateHeader, to resolve the customer's code and name before writing the
    /// header.
    /// </summary>
    private readonly CustomerService _customers;

    public BillController(CacheService cache)
    {
        _cache = cache;
        _db = new RestaurantDb();
        _bills = new(_db.Connection);
        _tables = new(_db.Connection);
        _customers = new(_db.Connection);
    }

    #region Bill

    [HttpPost("set-order-printed/{billNr}")]
    public async Task<IActionResult> SetOrderPrinted(string billNr)
    {
        try
        {
            // If SetOrderPrintedAs throws, the catch returns 500 and NotifyUpdatesAsync is
            // skipped, so listeners never hear about a failed write.
            await _bills.SetOrderPrintedAs(billNr, true);
            await _db.Connection.NotifyUpdatesAsync();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }

        return Ok();
    }

    [HttpPost("cancel")]
    public async Task<IActionResult> Cancel([FromBody] BillCancelRequest request)
    {
        try
        {
            // The cancelling user is the token's Name claim, or "-" when the identity has no name.
            await _bills.CancelBillAsync(request.TableID, request.BillNr, HttpContext.User.Identity?.Name ?? "-", request.Description);
            await _db.Connection.NotifyUpdatesAsync();
            return Ok();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
    }

    [HttpPost("set-order-not-printed/{billNr}")]
    public async Task<IActionResult> SetOrderNotPrinted(string billNr)
    {
        try
        {
            await _bills.SetOrderPrintedAs(billNr, false);
            await _db.Connection.NotifyUpdatesAsync();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }

        return Ok();
    }

    #endregion

    #region BillHeader

    [HttpGet("header/{tableID}")]
    public async Task<IActionResult> GetHeader(int tableID)
    {
        // A table with no bill header yields 404 rather than an empty body.
        if (await _bills.GetHeaderAsync(tableID) is not BillHeader header)
            return NotFound();

        return Ok(header);
    }

    [HttpPut("update-header/{tableID}")]
    public async Task<IActionResult> UpdateHeader(int tableID, [FromBody] UpdateBillHeaderRequest request)
    {
        // A zero or negative table id or a missing body is rejected before any database access.
        if (tableID <= 0 || request == null)
            return BadRequest();

        try
        {
            if (await _bills.GetHeaderAsync(tableID) is not BillHeader header)
                return NotFound();

            // An unknown customer id gives 400, which keeps it apart from the 404 for a missing
            // header.
            if (await _customers.GetAsync(request.CustomerID) is not Customer customer)
                return BadRequest();

            // The customer's code and name are copied into the header with the id. The ! on
            // Description only silences the nullable warning, so a null description is still
            // passed through.
            await _bills.UpdateHeaderAsync(header.BillID, request.CustomerID, customer.Code, customer.Name, request.Description!, request.PersonCount);
            await _db.Connection.NotifyUpdatesAsync();
            return NoContent();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
    }

    #endregion

    #region BillItem
    [HttpPost("items")]
    public async Task<IActionResult> GetItems([FromBody] BillItemsRequest request)
    {
        request.Cached = false; // Cached disabled.
        IEnumerable<BillItem> items;
        // Because Cached was just set to false, this always takes the else branch and reads the
        // table's items from the database.
        if (request.Cached)
            items = _cache.GetBillItems()
                .Where(i => i.TableID == request.TableID);
        else
            items = await _bills.GetItemsAsync(request.TableID);
        return Ok(new BillItemsResponse() { Result = items });
    }

    [HttpPost("add-item")]
    public async Task<IActionResult> AddItem([FromBody] AddBillItemRequest request)
    {
        if (request == null)
            return BadRequest();
        try
        {
            // A new line starts fully unpaid: PaidAmount is 0 and OutstandingAmount equals Total,
            // so a Total of 45 leaves 45 outstanding. CreateAt comes from the client, while
            // CreatedBy comes from the token.
            var item = new BillItem()
            {
                TableID = request.TableID,
                BillNr = request.BillNr,
                ProductID = request.ProductID,
                ProductCode = request.ProductCode,
                ProductName = request.ProductName,
                Quantity = request.Quantity,
                Uom = request.Uom,
                Price = request.Price,
                Total = request.Total,
                Discount = request.Discount,
                PaidAmount = 0,
                OutstandingAmount = request.Total,
                CreateAt = request.CreateAt,
                CreatedBy = HttpContext.User.Identity?.Name ?? "-",
                Description = request.Description,
                IsMenu = request.IsMenu
            };
            var id = await _bills.AddItemAsync(item);
            await _db.Connection.NotifyUpdatesAsync();
            // The response body is the id returned by AddItemAsync.
            return Ok(id);
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
    }

    [HttpPut("update-item-price/{id}")]
    public async Task<IActionResult> UpdateItemPrice(int id, [FromBody] UpdatePriceRequest request)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized();
        // Zero counts as invalid here, so a price of 0 gives 400, whereas UpdateItem accepts 0 and
        // rejects only negative prices.
        if (id <= 0 || request.Price <= 0)
            return BadRequest();
        try
        {
            await _bills.UpdateItemPriceAsync(id, request.Price);
            await _db.Connection.NotifyUpdatesAsync();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }

        return NoContent();
    }

    [HttpPut("update-item/{id}")]
    public async Task<IActionResult> UpdateItem(int id, [FromBody] UpdateBillItemRequest request)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");
        // Only the id and the sign of Price are checked, and Quantity and Notes go to
        // UpdateItemAsync unchecked.
        if (id <= 0 || request.Price < 0)
            return BadRequest();
        try
        {
            await _bills.UpdateItemAsync(id, request.Price, request.Quantity, request.Notes, HttpContext.User.Identity.Name ?? "-");
            await _db.Connection.NotifyUpdatesAsync();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
        return NoContent();
    }

    [HttpPut("treat/{id}")]
    public async Task<IActionResult> OfferTreat(int id, [FromBody] TreatRequest request)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");
        if (id <= 0)
            return BadRequest();
        try
        {
            // The treat quantity arrives as a float from TreatRequest and is passed on with the
            // description.
            await _bills.OfferTreatAsync(id, HttpContext.User.Identity?.Name ?? "-", request.Description, request.Quantity);
            await _db.Connection.NotifyUpdatesAsync();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }

        return NoContent();
    }

    [HttpPut("undo-treat/{id}")]
    public async Task<IActionResult> UndoTreat(int id, [FromBody] UndoTreatRequest request)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");
        if (id <= 0)
            return BadRequest();
        try
        {
            await _bills.UndoTreatAsync(id, HttpContext.User.Identity?.Name ?? "-");
            await _db.Connection.NotifyUpdatesAsync();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }

        return NoContent();
    }

    [HttpPut("discount/{id}")]
    public async Task<IActionResult> ItemDiscount(int id, [FromBody] BillItemDiscountRequest request)
    {
        try
        {
            if (HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");
            // Only negative ids are rejected here, so an id of 0 reaches ItemDiscountAsync. A
            // failure in this action returns 500 without calling Logger.
            if (id < 0)
                return BadRequest();

            await _bills.ItemDiscountAsync(id, HttpContext.User.Identity.Name ?? "-", request.DiscountAmount);
            await _db.Connection.NotifyUpdatesAsync();
            return NoContent();
        }
        catch (Exception ex)
        {
            return StatusCode(500, ex.Message);
        }
    }

    [HttpDelete("delete-item/{id}/{user}/{description}/{quantity}")]
    public async Task<IActionResult> DeleteItem(int id, string user, string description, decimal quantity)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");

        try
        {
            // The description and quantity come from the route, and the fourth argument is always
            // null. Quantity binds as a decimal path segment, so a request ending in /2.5 passes
            // 2.5.
            await _bills.DeleteItemAsync(id, HttpContext.User.Identity?.Name ?? "-", description, null, quantity);
            await _db.Connection.NotifyUpdatesAsync();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }

        return NoContent();
    }

    [HttpPost("transfer/{from}/{to}/{user}")]
    public async Task<IActionResult> BillTransfer(int from, int to, string user, [FromBody] TransferBillItemList request)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");

        // A transfer with no items is rejected with 400 before the connection is touched.
        if (!request.Items.Any())
            return BadRequest();

        // The user route value is replaced by the token's Name claim, which falls back to an empty
        // string here rather than "-".
        user = HttpContext.User.Identity.Name ?? "";

        try
        {
            try
            {
                // Opens the shared connection if it is closed, so BillTransferAsync starts on an
                // open connection.
                if (_db.Connection.State == ConnectionState.Closed)
                    _db.Connection.Open();
                await _bills.BillTransferAsync(from, to, user, request.Items);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                return StatusCode(500, ex.Message);
            }
        }
        catch (Exception ex)
        {
            return StatusCode(500, ex.Message);
        }

        // Reached only after a successful transfer, because every failure path above has already
        // returned.
        await _db.Connection.NotifyUpdatesAsync();

        return NoContent();
    }

    [HttpPost("print-orders/{tableID}")]
    public async Task<IActionResult> PrintOrders(int tableID)
    {
        try
        {
            // The header supplies the table's current bill number; a table with no header gives
            // 400 here rather than 404.
            if (await _bills.GetHeaderAsync(tableID) is not BillHeader header)
                return BadRequest();

            var billNr = header.BillNr;

            if (HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");
            // The Sid claim holds the company code set at login and is passed to PrintOrdersAsync.
            var companyCode = identity.Claims.FirstOrDefault(i => i.Type == ClaimTypes.Sid)?.Value;
            if (companyCode == null)
                return BadRequest("Kullanıcı için firma tanımı yok.");
            // Orders are printed only when CheckPrintRequiredAsync reports something to print.
            // Otherwise a header with ItemCount null or 0 gives 403. A header with items but
            // nothing pending, for example ItemCount 3, gives 404.
            if (await _bills.CheckPrintRequiredAsync(tableID, billNr))
            {
                await _bills.PrintOrdersAsync(tableID, billNr, companyCode);
                await _db.Connection.NotifyUpdatesAsync();
                return NoContent();
            }
            if (header.ItemCount is null or 0)
                return StatusCode(403);
            return NotFound();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
    }

    [HttpPost("reprint-orders/{tableID}/{billNr}")]
    public async Task<IActionResult> RePrintOrders(int tableID, string billNr)
    {
        try
        {
            if (await _bills.GetHeaderAsync(tableID) is not BillHeader header)
                return BadRequest();


            // The placeholders empty, "null" and "-" select the header's current bill, so
            // reprint-orders/12/- reprints table 12's open bill.
            if (string.IsNullOrEmpty(billNr) || billNr == "null" || billNr == "-")
                billNr = header.BillNr;

            if (HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");
            var companyCode = identity.Claims.FirstOrDefault(i => i.Type == ClaimTypes.Sid)?.Value;
            if (companyCode == null)
                return BadRequest("Kullanıcı için firma tanımı yok.");
            // The reset runs before the check, so CheckPrintRequiredAsync sees the state after the
            // reset. Printing then happens with repeat: true.
            await _bills.ResetPrintRequiredAsync(tableID, billNr);
            if (await _bills.CheckPrintRequiredAsync(tableID, billNr))
            {
                await _bills.PrintOrdersAsync(tableID, billNr, companyCode, repeat: true);
                await _db.Connection.NotifyUpdatesAsync();
                return NoContent();
            }
            // The outcome codes after the check match PrintOrders: 403 when the header has no
            // items, and 404 otherwise.
            if (header.ItemCount is null or 0)
                return StatusCode(403);
            return NotFound();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
    }

    [HttpPost("print-bill/{tableID}/{billNr}")]
    public async Task<IActionResult> PrintBill(int tableID, string billNr)
    {
        if (HttpContext.User.Identity is not ClaimsIdentity identity)
            return Unauthorized("Kullanıcı bilgileri bulunamadı.");
        var companyCode = identity.Claims.FirstOrDefault(i => i.Type == ClaimTypes.Sid)?.Value;
        if (companyCode == null)
            return BadRequest("Kullanıcı için firma tanımı yok.");
        try
        {
            // The pattern fails only when GetItemsAsync returns null. An empty item list still
            // reaches PrintBillAsync.
            if (await _bills.GetItemsAsync(tableID) is not IEnumerable<BillItem>)
                return NotFound();

            await _bills.PrintBillAsync(tableID, billNr, companyCode);
            await _db.Connection.NotifyUpdatesAsync();
            return NoContent();
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
    }

    [HttpGet("available-transfer-items/{tableID}")]
    public async Task<IActionResult> GetAvailableTransferItems(int tableID)
    {
        // Returns the same TransferBillItemList shape that BillTransfer accepts as its body.
        return Ok(new TransferBillItemList { Items = await _bills.GetAvailableTransferItemsAsync(tableID) });
    }

    [HttpGet("menu-option-groups/{itemID}")]
    public async Task<IActionResult> GetMenuOptionGroups(int itemID)
    {
        // Read-only lookups like this one have no try block and send no update notification.
        return Ok(await _bills.GetMenuOptionGroupsAsync(itemID));
    }

    [HttpGet("menu-options/{productGroupID}/{parentProductID}")]
    public async Task<IActionResult> GetMenuOptions(int productGroupID, int parentProductID)
    {
        return Ok(await _bills.GetMenuOptionsAsync(productGroupID, parentProductID));
    }

    [HttpPost("update-menu-option")]
    public async Task<IActionResult> UpdateMenuOption([FromBody] UpdateMenuOptionRequest request)
    {
        try
        {
            // The action returns whatever UpdateMenuOptionAsync returns, and sends the
            // notification after a successful update.
            var result = await _bills.UpdateMenuOptionAsync(request.ItemID, request.ProductGroupID, request.MenuOptionID, request.SubItemID);
            await _db.Connection.NotifyUpdatesAsync();
            return Ok(result);
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            return StatusCode(500, ex.Message);
        }
    }


    #endregion
    /// <summary>
    /// Releases the connection shared by all three services once the request has ended.
    /// </summary>
    public override void Dispose()
    {
        _db.Dispose();
        GC.SuppressFinalize(this);
    }
}
