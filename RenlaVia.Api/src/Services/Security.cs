namespace RenlaVia.Api.Services;

/// <summary>
/// The HS256 key that signs the phones' access tokens and validates them (at least 32 ASCII characters).
/// </summary>
public static class Security
{
    public const string Key = "rV7q2LmX9dKp4TzW8nBc3HsYf6JgUa5E";
}
