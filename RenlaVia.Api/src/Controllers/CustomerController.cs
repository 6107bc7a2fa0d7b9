/*
 * Serves customer data over HTTP to authenticated callers: the full list, the default customer,
 * and a balance lookup by customer code. Each controller instance opens its own RestaurantDb and
 * builds a CustomerService on that connection. Dispose releases that database when the controller
 * is torn down.
 */
using RenlaVia.Api.Dtos;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace RenlaVia.Api.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/customer")]
    public class CustomerController : BaseController
    {
        private readonly BaseDb _db;
        private readonly CustomerService _customers;

        public CustomerController()
        {
            _db = new RestaurantDb();
            _customers = new CustomerService(_db.Connection);
        }

        [HttpGet("list")]
        public async Task<CustomersResponse> GetList()
        {
            return new CustomersResponse
            {
                Result = await _customers.GetListAsync()
            };
        }

        [HttpGet("default")]
        public async Task<Customer> GetDefault()
        {
            return await _customers.GetDefaultAsync();
        }

        [HttpGet("balance/{customerCode}")]
        public async Task<IActionResult> FindBalance(string customerCode)
        {
            // The balance lookup is gated by the FlapCariBakiye licence flag. When the flag is
            // off, the call ends with a 403 and a plain message string before any database work.
            if (!Shared.Services.Settings.Instance.LicenseDetails.FlapCariBakiye)
                return StatusCode(403, "Bu işlem geçersiz lisans nedeniyle devre dışı bırakıldı!");

            var customer = await _customers.FindBalanceAsync(customerCode);
            if (customer == null)
                return NotFound();

            return Ok(customer);
        }

        public override void Dispose()
        {
            _db.Dispose();
            System.GC.SuppressFinalize(this);
        }
    }
}
