/*
 * Records a payment against the bill of a table. Create checks the amount, loads the bill header,
 * resolves a customer, and loads the bill items. It then hands all of them, with the payment
 * details, to PaymentService and calls NotifyUpdatesAsync. Any exception on that path is logged
 * and returned as a 500 carrying the exception message. All three services share the one
 * connection opened in the constructor.
 */
using RenlaVia.Api.Dtos;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace RenlaVia.Api.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/payment")]
    public class PaymentController : BaseController
    {
        private readonly BaseDb _db;
        private readonly PaymentService _payments;
        private readonly BillService _bills;
        private readonly CustomerService _customers;

        public PaymentController()
        {
            _db = new RestaurantDb();
            _payments = new PaymentService(_db.Connection);
            _bills = new BillService(_db.Connection);
            _customers = new CustomerService(_db.Connection);
        }

        [HttpPost("create")]
        public async Task<IActionResult> Create([FromBody] PaymentRequest request)
        {
            // Zero and negative amounts are refused before any database call.
            if (request.Amount <= 0)
                return BadRequest("Ödeme tutarı geçersiz.");

            try
            {
                var billHeader = await _bills.GetHeaderAsync(request.TableID);
                if (billHeader == null)
                    return BadRequest("Adisyon bulunamadı.");

                // A header with no CustomerID looks up ID -1. If that lookup, or the lookup of the
                // real ID, gives null, the default customer is used instead. The request fails
                // only when both lookups return null.
                var customer = await _customers.GetAsync(billHeader.CustomerID ?? -1) ?? await _customers.GetDefaultAsync();
                if (customer == null)
                    return BadRequest("Müşteri bulunamadı.");

                var billItems = await _bills.GetItemsAsync(request.TableID);
                if (!billItems.Any())
                    return BadRequest("Adisyon boş.");

                // The header is stamped with the caller's name before saving. The value is null
                // when the identity has no name.
                billHeader.CreatedBy = this.User.Identity?.Name;
                var paymentInfo = new Data.Models.PaymentInfo()
                {
                    PaymentType = request.IsCash ? Data.Models.PaymentType.Cash : Data.Models.PaymentType.CreditCard,
                    Amount = request.Amount,
                    CreditCardID = request.CreditCardID,
                };

                await _payments.SavePaymentAsync(billHeader, customer, billItems, paymentInfo).ConfigureAwait(false);
                await _db.Connection.NotifyUpdatesAsync();

                return NoContent();
            }
            catch (Exception ex)
            {
                Shared.Services.Logger.WriteException(ex);
                return StatusCode(500, ex.Message);
            }
        }

        [HttpGet("get-credit-card-accounts")]
        public async Task<BankAccountsResponse> GetCreditCardAccounts()
        {
            return new BankAccountsResponse()
            {
                Result = await _payments.GetCreditCardAccountsAsync()
            };
        }

        public override void Dispose()
        {
            _db.Dispose();
            System.GC.SuppressFinalize(this);
        }
    }
}
