/*
 * Returns an access token with its user; either may be null.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class LoginResponse
{
    public string? AccessToken { get; set; } = default!;
    public User? User { get; set; } = default!;
}
