/*
 * Reads and posts chat-style messages tied to a table ID and a bill number. Reading returns the
 * messages for that table and bill together with their count. Sending builds a Message from the
 * request, the caller's identity name and a server-local timestamp, stores it through
 * MessageService, and then calls NotifyUpdatesAsync on the same connection. The RestaurantDb
 * opened in the constructor backs both operations and is disposed with the controller.
 */
using RenlaVia.Api.Dtos;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace RenlaVia.Api.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/message")]
    public class MessageController : BaseController
    {
        private readonly BaseDb _db;
        private readonly MessageService _service;

        public MessageController()
        {
            _db = new RestaurantDb();
            _service = new MessageService(_db.Connection);
        }

        [HttpGet("{tableID}/{billNr}")]
        public async Task<MessagesResponse> Get(int tableID, string billNr)
        {
            var messages = await _service.GetAsync(tableID, billNr);

            return new MessagesResponse
            {
                List = messages,
                Count = messages.Count(),
            };
        }

        [HttpPost("send")]
        public async Task<IActionResult> Send([FromBody] MessageSendRequest request)
        {
            // Send needs the caller's name for UserName, so a request with no claims identity gets
            // a 401 before the body is checked.
            if (HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");

            if (string.IsNullOrEmpty(request.Content))
                return BadRequest();

            try
            {
                var message = new Message()
                {
                    Timestamp = DateTime.Now,
                    Content = request.Content,
                    TableID = request.TableID,
                    BillNr = request.BillNr,
                    UserName = identity.Name,
                };

                await _service.SendAsync(message);
                // This runs only after SendAsync has returned. If it throws, the catch still
                // answers 400 even though the send has already completed.
                await _db.Connection.NotifyUpdatesAsync();
            }
            catch (Exception ex)
            {
                Shared.Services.Logger.WriteException(ex);
                return BadRequest();
            }

            return NoContent();
        }

        public override void Dispose()
        {
            _db.Dispose();
            System.GC.SuppressFinalize(this);
        }
    }
}
