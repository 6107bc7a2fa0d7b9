/*
 * Sends print requests to a separate helper process over a named pipe, adopting an already running
 * helper or launching one when needed. PrintAsync first ensures the helper runs, then connects the
 * pipe, writes the serialized request as UTF-8 and returns the helper's reply as text. The
 * process, the pipe and the started flag are static state shared by every call, so both ensure
 * steps run before each write.
 */
using System.Diagnostics;
using System.IO.Pipes;
using System.Text;
using RenlaVia.External.Shared;
using RenlaVia.Shared.Services;

namespace RenlaVia.Data.Services;

public static class PrintServiceClient
{
    private static NamedPipeClientStream _client;
    private static bool _isServerStarted;
    private static Process _server;

    public static bool TestPrint { get; set; }
    
    public static async Task<string> PrintAsync(int tableID, string billNr, string companyCode, string designCode, bool repeat)
    {
        EnsureServerIsRunning();
        await EnsureClientIsConnected();

        var startTime = DateTime.Now;
        // Polls every 100 ms until both the pipe and the started flag are set, giving up with an
        // exception after five seconds.
        while (_client == null || !_isServerStarted)
        {
            if (DateTime.Now - startTime > TimeSpan.FromSeconds(5))
                throw new InvalidOperationException($"Yazdırma uygulaması başlatılamadı!");
            await Task.Delay(100);
        }
        
        var info = new PrintInfo
        {
            TableID = tableID,
            BillNr = billNr,
            CompanyCode = companyCode,
            DesignCode = designCode,
            ConnectionString = Settings.Instance.DbSettings.ConnectionString,
            Repeat = repeat,
            Test = TestPrint
        };
        var buffer = Encoding.UTF8.GetBytes(info.Serialize());
        await _client.WriteAsync(buffer, 0, buffer.Length);
        await _client.FlushAsync();

        // A single read of up to 512 bytes is made, so the returned text is whatever the helper
        // sent first, capped at that size.
        buffer = new byte[512];
        var n = await _client.ReadAsync(buffer, 0, buffer.Length);
        return Encoding.UTF8.GetString(buffer, 0, n);
    }

    private static void EnsureServerIsRunning()
    {
        // Once set, the flag skips the process check on later calls while that helper still runs;
        // a helper that has exited is launched again, and its dead pipe is dropped.
        if (_isServerStarted && !_server.HasExited) return;
        _client?.Dispose();
        _client = null;

        // A helper already running under the shared name is adopted instead of starting a second
        // one; the first match found is kept.
        var instances = Process.GetProcessesByName(SharedConsts.PrintingServiceName);
        if (instances.Length > 0)
        {
            _server = instances[0];
            _isServerStarted = true;
            return;
        }

        var startInfo = new ProcessStartInfo
        {
            FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenlaVia.Print.exe"),
            UseShellExecute = false,
            CreateNoWindow = TestPrint == false
        };

        try
        {
            _server = Process.Start(startInfo);
            _isServerStarted = true;
            Logger.Write("Yazdırma uygulaması yüklendi.");
        }
        catch (Exception ex)
        {
            Logger.WriteException(ex);
            // Rethrown after logging so PrintAsync fails with the launch error.
            throw;
        }
    }

    private static async Task EnsureClientIsConnected()
    {
        // A connected pipe is reused; a missing or broken one is disposed and replaced.
        if (_client != null && _client.IsConnected) return;

        _client?.Dispose();
        _client = new NamedPipeClientStream(
            ".",
            SharedConsts.PrintingPipeName,
            PipeDirection.InOut,
            PipeOptions.Asynchronous
        );
        
        // Waits up to five seconds for the helper's pipe server to accept the connection, then
        // throws a TimeoutException.
        await _client.ConnectAsync(5000);
    }
}
