/*
 * Issues tokens for the mobile app. Login looks up a user by the PIN sent in the Password field.
 * It then requires a mobile permission record with IsMobileUser set, and returns a signed JWT
 * along with the user. A fresh random refresh token is stored in the shared cache under the user's
 * Uid. The token's Name and Sid claims later give BillController its acting user name and company
 * code. Each controller instance opens its own FlapDb connection and releases it in Dispose.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using RenlaVia.Api.Dtos;
using RenlaVia.Api.Services;
using RenlaVia.Data.Connections;
using RenlaVia.Data.Models;
using RenlaVia.Data.Services;
using Microsoft.AspNetCore.Identity.Data;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;

namespace RenlaVia.Api.Controllers;

[ApiController]
[Route("api/auth")]
public class AuthenticationController(CacheService cache) : BaseController
{
    /// <summary>
    /// The shared cache that holds refresh tokens across requests, keyed by user Uid.
    /// </summary>
    private CacheService _cache = cache;
    /// <summary>
    /// Created once per controller instance, so each request gets its own database object, which
    /// Dispose releases.
    /// </summary>
    private readonly BaseDb _db = new FlapDb();

    private static string GenerateRefreshToken()
    {
        // 32 random bytes always encode to a 44-character Base64 string ending in a single '='.
        var randomNumber = new byte[32];
        using var rng = RandomNumberGenerator.Create();
        rng.GetBytes(randomNumber);
        return Convert.ToBase64String(randomNumber);
    }

    [HttpPost("login")]
    public async Task<IActionResult> Login([FromBody] LoginRequest request)
    {
        // An empty or whitespace-only PIN is rejected before any database lookup.
        if (string.IsNullOrWhiteSpace(request.Password))
            return BadRequest("Pin kodu boş olamaz!");

        var authService = new AuthService(_db.Connection);
        var user = await authService.GetUserByPassword(request.Password);

        // UserName must be present because it keys the permission lookup and is asserted non-null
        // in the Name claim.
        if (user == null || user.UserName == null)
            return Unauthorized("Hatalı pin kodu!");

        var mobilePermissionService = new MobilePermissionService(_db.Connection);
        var permissions = await mobilePermissionService.GetPermissionsAsync(user.UserName);
        // A missing permission record is rejected the same way as an explicit IsMobileUser of
        // false.
        if (permissions == null || permissions.IsMobileUser == false)
            return Unauthorized("Mobil uygulama izni yok!");

        var accessToken = GenerateAccessToken(user);

        var refreshToken = new RefreshToken()
        {
            Token = GenerateRefreshToken(),
            Created = DateTime.Now
        };

        // TryAdd fails when the Uid already has an entry, and the indexer then overwrites it, so
        // each user keeps only the latest refresh token.
        if (!_cache.RefreshTokens.TryAdd(user.Uid, refreshToken))
            _cache.RefreshTokens[user.Uid] = refreshToken;

        var response = new LoginResponse()
        {
            AccessToken = accessToken,
            User = user
        };


        return Ok(response);
    }

    private static string GenerateAccessToken(User user)
    {
        // The Name claim set here becomes HttpContext.User.Identity.Name in BillController, where
        // it is recorded as the acting user.
        var tokenHandler = new JwtSecurityTokenHandler();
        // The signing key is the ASCII bytes of Security.Key, used for HMAC-SHA256, so token
        // validation must use the same bytes.
        var key = Encoding.ASCII.GetBytes(Security.Key);
        var tokenDescriptor = new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(
            [
                new(ClaimTypes.NameIdentifier, user.Uid.ToString()),
                new(ClaimTypes.Name, user.UserName!),
                new(ClaimTypes.GivenName, user.FirstName ?? ""),
                new(ClaimTypes.Surname, user.LastName ?? ""),
                new(ClaimTypes.Sid, user.CompanyCode ?? ""),
            ]),
            Expires = DateTime.Now.AddYears(1),
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature)
        };
        var token = tokenHandler.CreateToken(tokenDescriptor);
        return tokenHandler.WriteToken(token);
    }

    /// <summary>
    /// ASP.NET Core disposes IDisposable controllers when the request ends, which releases the
    /// connection opened in the field initializer.
    /// </summary>
    public override void Dispose()
    {
        _db.Dispose();
        GC.SuppressFinalize(this);
    }
}
