/*
 * Exercises the real sockets. It tests a UDP broadcast from the program's server, and two TCP
 * clients whose replies are queued together yet must each be recorded with their own endpoint.
 */
using AudioSystem.Data;
using MyCommonFiles.MyCommunication.CommunicationMode;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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
            // The UDP server binds the address the TCP server chose.
            Assert.True(udpServer.StartServer(tcpServer.TCPSourceIP));
            // Stands in for a device listening on port 8087, where the broadcast is expected; the
            // two-second timeout keeps Receive from blocking the run.
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Any, 8087)))
            {
                device.Client.ReceiveTimeout = 2000;
                Assert.True(udpServer.Broadcast(new byte[] { 0x5A, 0x5A, 1 }));
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                Assert.Equal(new byte[] { 0x5A, 0x5A, 1 }, device.Receive(ref from));
                // The datagram's source port must be the server's own UDP port.
                Assert.Equal(udpServer.UDPSourcePort, from.Port);
            }
        }

        [Fact]
        public void DeviceRepliesQueuedTogetherKeepTheirOwnSenders()
        {
            TCPSocketServer tcpServer = DeviceSimulatorTests.StartServer();
            byte[] reply = SendQueue.GetDataFrame(new byte[] { 1, 1, 0 }, new User_State { dataFrame_Type = DataFrame_Type.LISTEN_TYPE });
            using (TcpClient first = new TcpClient(), second = new TcpClient())
            {
                // Called with no chunks, Feed only clears the recorded frames.
                TestFrameSet.Feed();
                // With receive_Flag false, the test expects both replies to wait in receive_Queue,
                // so they are processed back to back once it is set again. finally restores the
                // flag even if the wait times out.
                ReceiveQueue.receive_Flag = false;
                try
                {
                    foreach (TcpClient device in new[] { first, second })
                    {
                        device.Connect(tcpServer.TCPSourceIP, tcpServer.TCPSourcePort);
                        device.GetStream().Write(reply, 0, reply.Length);
                    }
                    Assert.True(SpinWait.SpinUntil(() => ReceiveQueue.receive_Queue.Count == 2, 3000));
                }
                finally
                {
                    ReceiveQueue.receive_Flag = true;
                }
                Assert.Equal(2, TestFrameSet.WaitFor(2).Count);
                // Each device entry's ipAndPort must match the local endpoint of the client that
                // sent it.
                Assert.Equal(new[] { first, second }.Select(d => d.Client.LocalEndPoint.ToString()).OrderBy(a => a),
                    DataCollection.GetInstance().EquipmentInfomationData.Select(i => i.ipAndPort).OrderBy(a => a));
            }
            DeviceSimulatorTests.StopServer(tcpServer);
        }
    }
}
