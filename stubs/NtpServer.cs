// Stand-in for an NTP time server: a UDP responder on 127.0.0.1 that answers each request with
// this machine's clock as the transmit timestamp (seconds and fraction since 1900, big-endian).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class NtpServer
{
    /// <summary>Starts the responder on a free port of 127.0.0.1 and returns the port.</summary>
    public static int Start()
    {
        var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        new Thread(() =>
        {
            var client = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                socket.Receive(ref client);
                var reply = new byte[48];
                reply[0] = 0x1C;
                reply[1] = 1;
                var since1900 = DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                uint seconds = (uint)since1900.TotalSeconds;
                uint fraction = (uint)((since1900.TotalSeconds - seconds) * 0x100000000L);
                BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)seconds)).CopyTo(reply, 40);
                BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)fraction)).CopyTo(reply, 44);
                socket.Send(reply, reply.Length, client);
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)socket.Client.LocalEndPoint).Port;
    }
}
