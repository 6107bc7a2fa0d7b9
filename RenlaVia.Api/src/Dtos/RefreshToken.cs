/*
 * Refresh token record that Login caches per user. Login sets only Token and Created, so the rest
 * keep their defaults.
 */
namespace RenlaVia.Api.Dtos;

public class RefreshToken
{
    public string Token { get; set; } = default!;
    public bool IsRevoked { get; set; } = default!;
    public bool IsUsed { get; set; } = default!;
    public DateTime Created { get; set; } = default!;
    public DateTime? Revoked { get; set; } = default!;
    public DateTime? Used { get; set; } = default!;
}
