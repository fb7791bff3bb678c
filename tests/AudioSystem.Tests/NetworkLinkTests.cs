using MyCommonFiles.MyCommunication.CommunicationMode;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.SystemAndUserState;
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
        public void TcpServerQueuesClientFramesAndSendsToTheChosenClient()
        {
            TCPSocketServer server = new TCPSocketServer();
            Assert.True(server.StartServer(null));
            Assert.NotEqual(0, server.TCPSourcePort);
            server.SetOpenState(true);
            using (TcpClient client = new TcpClient())
            {
                client.Connect(server.TCPSourceIP, server.TCPSourcePort);
                byte[] frame = SendQueue.GetDataFrame(new byte[] { 9 }, new User_State());
                TestFrameSet.Feed();
                client.GetStream().Write(frame, 0, frame.Length);
                Assert.Equal(new[] { frame }, TestFrameSet.WaitFor(1));

                server.socketClientItem = ReceiveQueue.clientIp + ":" + ReceiveQueue.clientPort;
                server.Send(new byte[] { 1, 2, 3 });
                byte[] reply = new byte[3];
                client.ReceiveTimeout = 2000;
                Assert.Equal(3, client.GetStream().Read(reply, 0, 3));
                Assert.Equal(new byte[] { 1, 2, 3 }, reply);
            }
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
                udpServer.BroadcastPort = 8087;
                Assert.True(udpServer.Broadcast(new byte[] { 0x5A, 0x5A, 1 }));
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                Assert.Equal(new byte[] { 0x5A, 0x5A, 1 }, device.Receive(ref from));
                Assert.Equal(udpServer.UDPSourcePort, from.Port);
            }
        }
    }
}
