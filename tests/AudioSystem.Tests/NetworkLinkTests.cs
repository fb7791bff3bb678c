using MyCommonFiles.MyCommunication.CommunicationMode;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace AudioSystem.Tests
{
    /// <summary>
    /// These run inside the test network namespace (README): the server binds its Ethernet
    /// adapter, never loopback.
    /// </summary>
    public class NetworkLinkTests
    {
        public NetworkLinkTests()
        {
            TestFrameSet.Start();
        }

        [Fact]
        public void UdpBroadcastArrivesOnItsPort()
        {
            TCPSocketServer tcpServer = new TCPSocketServer();
            Assert.True(tcpServer.StartServer(null));
            UDPSocketServer udpServer = new UDPSocketServer();
            Assert.True(udpServer.StartServer(tcpServer.TCPSourceIP));
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Any, 8087)))
            {
                device.Client.ReceiveTimeout = 2000;
                Assert.True(udpServer.Broadcast(new byte[] { 0x5A, 0x5A, 1 }));
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                Assert.Equal(new byte[] { 0x5A, 0x5A, 1 }, device.Receive(ref from));
                Assert.Equal(udpServer.UDPSourcePort, from.Port);
            }
        }
    }
}
