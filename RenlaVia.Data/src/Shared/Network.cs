using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace RenlaVia.Shared.Services;

public static class Network
{
    /// <summary>
    /// The address the phones reach the API at, up to the port, e.g. "http://192.168.1.20:": the first
    /// IPv4 address of a running network interface other than loopback; null when there is none.
    /// </summary>
    public static string BaseAddress
    {
        get
        {
            var address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a));
            return address == null ? null : $"http://{address}:";
        }
    }
}
