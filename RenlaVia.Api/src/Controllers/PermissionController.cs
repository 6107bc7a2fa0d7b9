/*
 * Returns the permissions of the signed-in user, looked up by identity name. The FlapDb field is
 * opened when the controller is constructed. A new MobilePermissionService is built on its
 * connection for each call to Get.
 */
using RenlaVia.Data.Connections;
using RenlaVia.Data.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;
using System.Threading.Tasks;

namespace RenlaVia.Api.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/permission")]
    public class PermissionController : BaseController
    {
        private readonly FlapDb _db = new();

        [HttpGet]
        public async Task<IActionResult> Get()
        {
            if (this.HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");

            var userName = identity.Name;
            // A claims identity without a name gets a 401 with no message, unlike the
            // missing-identity case above.
            if (userName == null)
                return Unauthorized();

            var service = new MobilePermissionService(_db.Connection);
            return Ok(await service.GetPermissionsAsync(userName));
        }

        public override void Dispose()
        {
            _db?.Dispose();
            System.GC.SuppressFinalize(this);
        }
    }
}
