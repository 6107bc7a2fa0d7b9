/*
 * Serves product catalogue queries: groups, sub-groups, per-user product lists, variants,
 * descriptions, text search and barcode lookup. ProductService is built on two connections, the
 * RestaurantDb and the FlapDb, which are opened in the constructor and disposed together. The
 * injected CacheService backs only the lookup by product ID. The list, by-group and find endpoints
 * share one pattern: each requires a claims identity and a Sid claim, then passes the user name
 * and that claim's value, as the company ID, to the service.
 */
using RenlaVia.Api.Dtos;
using RenlaVia.Api.Services;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Dtos;
using RenlaVia.Data.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace RenlaVia.Api.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/product")]
    public class ProductController : BaseController
    {
        private readonly CacheService _cache;
        private readonly FlapDb _sysDb;
        private readonly RestaurantDb _db;
        private readonly ProductService _products;

        public ProductController(CacheService cache)
        {
            _cache = cache;
            _sysDb = new FlapDb();
            _db = new RestaurantDb();
            _products = new ProductService(_db.Connection, _sysDb.Connection);
        }

        [HttpGet("groups")]
        public async Task<ProductGroupsResponse> GetGroups()
        {
            return new ProductGroupsResponse
            {
                Result = await _products.GetGroupsAsync()
            };
        }

        /// <summary>
        /// Sub-groups are requested by POST, with the parent group name carried in the body rather
        /// than the route.
        /// </summary>
        [HttpPost("sub-groups")]
        public async Task<ProductSubGroupsResponse> GetSubGroups([FromBody] ProductSubGroupsRequest request)
        {
            return new ProductSubGroupsResponse
            {
                Result = await _products.GetSubGroupsAsync(request.ParentName)
            };
        }

        [HttpGet("list")]
        public async Task<IActionResult> GetList()
        {
            if (this.HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");

            var userName = this.HttpContext.User.Identity.Name;
            // The company ID is the value of the first Sid claim. A user without one gets a 400,
            // and the service is not called.
            var companyID = identity.Claims.FirstOrDefault(i => i.Type == ClaimTypes.Sid)?.Value;
            if (companyID == null)
                return BadRequest("Kullanıcı için firma tanımı yok.");

            return Ok(new ProductsResponse()
            {
                Result = await _products.GetAllAsync(userName!, companyID!)
            });
        }

        [HttpGet("variants/{productID}")]
        public async Task<IActionResult> GetVariants(int productID)
        {
            // Both a null and an empty result map to 404, so this endpoint never returns an empty
            // variant list.
            var variants = await _products.GetVariantsAsync(productID);
            if (variants == null || !variants.Any())
                return NotFound();

            return Ok(new ProductVariantsResponse() { Result = variants, Count = variants.Count() });
        }

        [HttpGet("{productID}")]
        public IActionResult Get(int productID)
        {
            // This reads from the in-memory product cache rather than the database. It returns the
            // matching sequence, not a single product; an empty one gives 404.
            var products = _cache.GetProducts().Where(i => i.ProductID == productID);
            if (products == null || !products.Any())
                return NotFound();

            return Ok(products);
        }

        [HttpGet("by-group/{groupID}")]
        public async Task<IActionResult> GetByGroup(int groupID)
        {
            if (this.HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");

            var userName = this.HttpContext.User.Identity.Name;
            var companyID = identity.Claims.FirstOrDefault(i => i.Type == ClaimTypes.Sid)?.Value;
            if (companyID == null)
                return BadRequest("Kullanıcı için firma tanımı yok.");

            return Ok(new ProductsResponse() { Result = await _products.GetByGroupAsync(groupID, userName!, companyID!) });
        }

        /// <summary>
        /// A non-numeric route segment fails int binding, which ApiController turns into a 400
        /// before the action runs.
        /// </summary>
        [HttpGet("by-group/{groupCode}/descriptions")]
        public async Task<ProductDescriptionsResponse> GetDescriptionsByGroup(int groupCode)
        {
            return new ProductDescriptionsResponse() { Result = await _products.GetDescriptionsByGroupAsync(groupCode) };
        }

        /// <summary>
        /// The search text is a single route segment and is passed unchanged to FindAsync, along
        /// with the user name and company ID.
        /// </summary>
        [HttpGet("find/{search}")]
        public async Task<IActionResult> Find(string search)
        {
            if (this.HttpContext.User.Identity is not ClaimsIdentity identity)
                return Unauthorized("Kullanıcı bilgileri bulunamadı.");

            var userName = this.HttpContext.User.Identity.Name;
            var companyID = identity.Claims.FirstOrDefault(i => i.Type == ClaimTypes.Sid)?.Value;
            if (companyID == null)
                return BadRequest("Kullanıcı için firma tanımı yok.");

            return Ok(new ProductsResponse
            {
                Result = await _products.FindAsync(search, userName!, companyID!)
            });
        }

        [HttpGet("barcode/{barcode}")]
        public async Task<IActionResult> FindBarcode(string barcode)
        {
            // Barcode lookup depends on the FlapStokFiyat licence flag. Unlike the balance check
            // in the customer controller, the 403 body here is wrapped in a
            // GeneralResponse<string>.
            if (!Shared.Services.Settings.Instance.LicenseDetails.FlapStokFiyat)
                return new ObjectResult(new GeneralResponse<string>("Bu işlem geçersiz lisans nedeniyle devre dışı bırakıldı!")) { StatusCode = 403 };

            var product = await _products.FindBarcodeAsync(barcode);
            if (product == null)
                return NotFound();

            return Ok(product);
        }

        public override void Dispose()
        {
            // Both database objects are disposed, the FlapDb first. ProductService holds both of
            // their connections, so it must not be used after this point.
            _sysDb.Dispose();
            _db.Dispose();
            System.GC.SuppressFinalize(this);
        }
    }
}
