using System;
using System.Net;
using System.Net.Sockets;

public class NetworkTime
{
    public static bool isServerTime = false;
    public static DateTime storedTime = DateTime.UtcNow;
    public static string server = "pool.ntp.org";
    public static int port = 123;

    public static DateTime GetUtcTime()
    {
        // Queries the server when the cached time falls in a different minute from the local
        // clock, or the last query failed. After a failure every call queries again. The
        // comparison mixes server and local clocks.
        if (storedTime.Date != DateTime.UtcNow.Date || storedTime.Hour != DateTime.UtcNow.Hour || storedTime.Minute != DateTime.UtcNow.Minute || isServerTime == false)
            GetServerTime();
        return storedTime;
    }

    public static void GetServerTime()
    {
        try
        {
            var ntpData = new byte[48];
            ntpData[0] = 0x1B; //LeapIndicator = 0 (no warning), VersionNum = 3 (IPv4 only), Mode = 3 (Client Mode)

            // DNS lookup and Receive block the calling thread, Receive for up to one second.
            var addresses = Dns.GetHostEntry(server).AddressList;

            var remoteEP = new IPEndPoint(addresses[0], port);
            //initiate a datagram client and connect it to the host
            using var socketForTime = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socketForTime.Connect(remoteEP);
            socketForTime.ReceiveTimeout = 1000;
            socketForTime.Send(ntpData);
            socketForTime.Receive(ntpData);
            socketForTime.Close();

            //transmit timestamp: seconds part at byte 40
            ulong intPart = BitConverter.ToUInt32(ntpData, 40);

            //transmit timestamp: fraction part at byte 44
            ulong fractionPart = BitConverter.ToUInt32(ntpData, 44);

            //network byte order, so need to swap
            intPart = SwapEndianness(intPart);
            fractionPart = SwapEndianness(fractionPart);

            //computing the date time with milliseconds resolution
            ulong milliseconds = (intPart * 1000) + (fractionPart * 1000) / 0x100000000L;

            //UTC Time
            DateTime networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);
            isServerTime = true;
            storedTime = networkDateTime;
        }
        catch (Exception)
        {
            // Any failure falls back to the local clock and forces a new query on the next call.
            isServerTime = false;
            storedTime = DateTime.UtcNow;
        }
    }

    private static uint SwapEndianness(ulong x)
    {
        // Reverses the four low bytes, so 0x11223344 becomes 0x44332211.
        return (uint)(((x & 0x000000ff) << 24) +
                       ((x & 0x0000ff00) << 8) +
                       ((x & 0x00ff0000) >> 8) +
                       ((x & 0xff000000) >> 24));
    }
}
