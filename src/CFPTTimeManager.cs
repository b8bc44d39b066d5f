using UnityEngine;

using System;
using System.Net;
using System.Net.Sockets;

public class CFPTTimeManager : Singleton<CFPTTimeManagerImpl>
{

}

/// <summary>
/// Returns network time, asking an NTP server at most once every MinSecondsBetweenRequests seconds
/// and otherwise returning the cached value.
/// </summary>
public class CFPTTimeManagerImpl : Manager
{
    public double MinSecondsBetweenRequests;

    protected DateTime lastRequestTime;
    protected DateTime cachedTime;


    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);

        cachedTime = DateTime.Now.ToLocalTime();
        // Starting the request timer at midnight today means the first call usually sends a
        // request.
        lastRequestTime = DateTime.Today;

    }

    public System.DateTime GetNetworkTime()
    {
        if ((DateTime.Now - lastRequestTime).TotalSeconds >= MinSecondsBetweenRequests)
        {
            lastRequestTime = DateTime.Now;

            //default Windows time server
            const string ntpServer = "time.windows.com";

            // NTP message size - 16 bytes of the digest (RFC 2030)
            var ntpData = new byte[48];

            //Setting the Leap Indicator, Version Number and Mode values
            ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

            // The DNS lookup, send and receive all block the calling thread, and any failure
            // throws to the caller. The receive waits up to three seconds.
            var addresses = Dns.GetHostEntry(ntpServer).AddressList;

            //The UDP port number assigned to NTP is 123
            var ipEndPoint = new IPEndPoint(addresses[0], 123);
            //NTP uses UDP

            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Only the first resolved address is used, and the socket is IPv4 only.
                socket.Connect(ipEndPoint);

                //Stops code hang if NTP is blocked
                socket.ReceiveTimeout = 3000;

                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }

            //Offset to get to the "Transmit Timestamp" field (time at which the reply 
            //departed the server for the client, in 64-bit timestamp format."
            const byte serverReplyTime = 40;

            //Get the seconds part
            ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

            //Get the seconds fraction
            ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

            //Convert From big-endian to little-endian
            intPart = SwapEndianness(intPart);
            fractPart = SwapEndianness(fractPart);

            // The fraction is scaled by 1000/2^32. For example, a fraction of 0x80000000 gives 500
            // ms.
            var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);

            //**UTC** time
            var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);

            //convert to current local time
            cachedTime = networkDateTime.ToLocalTime();
        }
        return cachedTime;
    }

    /// <summary>
    /// Reverses the byte order of the low 32 bits. For example, 0x11223344 becomes 0x44332211.
    /// </summary>
    static uint SwapEndianness(ulong x)
    {
        return (uint)(((x & 0x000000ff) << 24) +
                       ((x & 0x0000ff00) << 8) +
                       ((x & 0x00ff0000) >> 8) +
                       ((x & 0xff000000) >> 24));
    }
}
