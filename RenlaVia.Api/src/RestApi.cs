using System.Net;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.IdentityModel.Tokens;
using RenlaVia.Api.Services;
using RenlaVia.Shared.Services;

namespace RenlaVia.Api;

/// <summary>
/// Hosts the phones' REST API with Kestrel on all network interfaces; the server window starts and stops it.
/// </summary>
public static class RestApi
{
    private static IWebHost _host;

    public static IServiceProvider? Services => _host?.Services;

    /// <summary>Raised on start, stop and a failed start with the state as the window shows it.</summary>
    public static event EventHandler<(string state, bool isRunning)> OnStateChange;

    public static async Task StartAsync(int port)
    {
        IWebHost host = null;
        try
        {
            host = new WebHostBuilder()
                .UseKestrel(options => options.Listen(IPAddress.Any, port))
                .ConfigureServices(ConfigureServices)
                .Configure(app => app.UseAuthentication().UseMvc())
                .Build();
            await host.StartAsync();
            _host = host;

            Logger.Write($"Servis {port} portunda başlatıldı.");
            OnStateChange?.Invoke(null, ("Çalışıyor", true));
        }
        catch (Exception ex)
        {
            // the hosted cache service may already run when the port cannot be bound
            host?.Dispose();
            Logger.Write("Servis başlatılamadı: " + ex.Message);
            OnStateChange?.Invoke(null, ("Başlatılamadı", false));
        }
    }

    public static async Task StopAsync()
    {
        if (_host is IWebHost host)
        {
            _host = null;
            await host.StopAsync();
            host.Dispose();
            Logger.Write("Servis durduruldu.");
        }

        OnStateChange?.Invoke(null, ("Durduruldu", false));
    }

    private static void ConfigureServices(IServiceCollection services)
    {
        services.AddSingleton<CacheService>();
        services.AddSingleton<CacheUpdateService>();
        services.AddSingleton<IHostedService>(sp => sp.GetService<CacheUpdateService>());

        // The same key and claims AuthenticationController signs with; its tokens carry no issuer or audience.
        services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
            .AddJwtBearer(options =>
            {
                options.RequireHttpsMetadata = false;
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(Security.Key)),
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    NameClaimType = ClaimTypes.Name,
                };
            });

        services.AddMvc()
            .AddApplicationPart(typeof(RestApi).Assembly)
            .SetCompatibilityVersion(CompatibilityVersion.Version_2_1);
    }
}
