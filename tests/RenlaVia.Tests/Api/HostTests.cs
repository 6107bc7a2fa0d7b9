/*
 * Exercises the server toggle on the shared API: it stops the server, checks that calls then fail,
 * starts it again on the same port and then tries a start on Port + 1 while a TcpListener holds
 * that port. States are recorded through the static OnStateChange event, and the API is left
 * running on Port for the other tests of the collection.
 */
using System.Net;
using System.Net.Sockets;
using RenlaVia.Api;
using RenlaVia.Api.Services;

namespace RenlaVia.Tests.Api;

/// <summary>The server window's toggle: the API stops, starts again in the same process, and tells a failed start.</summary>
[Collection("Api")]
public class HostTests(ApiFixture api)
{
    [Fact]
    public async Task StopsStartsAgainAndReportsAFailedStart()
    {
        var states = new List<(string, bool)>();
        EventHandler<(string state, bool isRunning)> record = (_, e) => states.Add(e);
        RestApi.OnStateChange += record;
        try
        {
            await RestApi.StopAsync();
            Assert.Null(RestApi.Services);
            // With the server down the connection itself fails, so Call throws rather than
            // returning a status.
            await Assert.ThrowsAnyAsync<Exception>(() => api.Call("GET", "permission"));

            await RestApi.StartAsync(ApiFixture.Port);
            Assert.NotNull(RestApi.Services.GetService(typeof(CacheUpdateService)));
            // the waiter's token from before the restart still holds
            Assert.Equal(200, (await api.Call("GET", "permission")).Status);

            var taken = new TcpListener(IPAddress.Any, ApiFixture.Port + 1);
            taken.Start();
            try { await RestApi.StartAsync(ApiFixture.Port + 1); }
            finally { taken.Stop(); }
            // The failed start on Port + 1 leaves the server on Port still answering.
            Assert.Equal(200, (await api.Call("GET", "permission")).Status);

            // The stop, the restart and the failed start each raise exactly one event, in that
            // order.
            Assert.Equal([("Durduruldu", false), ("Çalışıyor", true), ("Başlatılamadı", false)], states);
        }
        finally
        {
            // Removing the handler in finally keeps a failed assertion from leaving it on the
            // static event.
            RestApi.OnStateChange -= record;
        }
    }
}
