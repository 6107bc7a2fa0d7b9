// Stand-in for ASP.NET Core 8's LoginRequest: only the member the API reads (the phone sends its pin as "password").
namespace Microsoft.AspNetCore.Identity.Data;

public sealed class LoginRequest
{
    public string Password { get; set; }
}
