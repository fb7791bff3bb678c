/*
 * Binds a UDP socket to a given local IPv4 address on a port the system picks, then receives
 * datagrams on a background thread into the shared ReceiveQueue. It sends either to the last
 * sender or as a subnet broadcast. StartServer must run first, because it creates the udpClient
 * that the receive loop, Send and Broadcast all use. Datagrams are dropped until
 * SetOpenState(true). Each accepted datagram replaces remoteEndPoint, so Send answers whichever
 * device spoke last. The queue and the chunkSenders map are written while holding a lock on
 * receive_Queue.
 */
using MyCommonFiles.MyCommunication.CommunicationInterface;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using ProjectHelpFiles.LogHelper;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace MyCommonFiles.MyCommunication.CommunicationMode
{
    /// <summary>
    /// UDP通信：广播搜索设备，连接模式1时作为数据链路
    /// </summary>
    public class UDPSocketServer : ICommunicationable
    {
        private string _udpSourceIP = null;
        private int _udpSourcePort = 0;
        /// <summary>
        /// Destination port for Broadcast only; change it through BroadcastPort before
        /// broadcasting.
        /// </summary>
        private int _broadcastPort = 8087;
        /// <summary>
        /// Gate for incoming data: while false, the receive loop still reads datagrams but discards
        /// them.
        /// </summary>
        private bool isOpen = false;

        public UdpClient udpClient = null;
        /// <summary>
        /// 最近一次发来数据的设备，发送的目标
        /// </summary>
        public IPEndPoint remoteEndPoint = null;
        public Thread threadReceive = null;

        public string UDPSourceIP
        {
            get
            {
                return _udpSourceIP;
            }
        }

        public int UDPSourcePort
        {
            get
            {
                return _udpSourcePort;
            }
        }

        public int BroadcastPort
        {
            get
            {
                return _broadcastPort;
            }
            set
            {
                _broadcastPort = value;
            }
        }

        public bool IsOpen()
        {
            return isOpen;
        }

        public void SetOpenState(bool openFlag)
        {
            isOpen = openFlag;
        }

        /// <summary>
        /// Binds a free UDP port on the given local IPv4 address and starts the receive thread.
        /// </summary>
        public bool StartServer(string sourceIP)
        {
            try
            {
                // Port 0 lets the system choose a free port. A malformed sourceIP makes Parse
                // throw, and that lands in the catch, which returns false.
                udpClient = new UdpClient(new IPEndPoint(IPAddress.Parse(sourceIP), 0));
                udpClient.EnableBroadcast = true;
                _udpSourceIP = sourceIP;
                // Reads back the port that was actually bound, since port 0 was only a request.
                _udpSourcePort = ((IPEndPoint)udpClient.Client.LocalEndPoint).Port;
                threadReceive = new Thread(ReceiveEnqueue);
                // A background thread does not keep the process alive when the application exits.
                threadReceive.IsBackground = true;
                threadReceive.Start();
                return true;
            }
            catch (Exception e)
            {
                LogHelp.WriteLog("UDPStartServer", "开启UDP:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 接收数据并放入队列
        /// </summary>
        private void ReceiveEnqueue()
        {
            // The loop never ends; each failure is logged and followed by a 500 ms pause, so a
            // persistent error does not spin the CPU.
            while (true)
            {
                try
                {
                    // Placeholder only; Receive overwrites it with the sender's address and port.
                    IPEndPoint ipEnd = new IPEndPoint(IPAddress.Any, 0);
                    byte[] receivedBytes = udpClient.Receive(ref ipEnd);
                    // Reading before this check drains the socket even while closed, so stale
                    // datagrams are not delivered after opening.
                    if (!isOpen || receivedBytes.Length == 0)
                    {
                        continue;
                    }
                    remoteEndPoint = ipEnd;

                    Monitor.Enter(ReceiveQueue.receive_Queue);
                    // Records the sender against this exact array instance, so whoever dequeues it
                    // can look up where it came from.
                    ReceiveQueue.chunkSenders[receivedBytes] = ipEnd;
                    ReceiveQueue.receive_Queue.Enqueue(receivedBytes);
                    Monitor.Exit(ReceiveQueue.receive_Queue);
                }
                catch (Exception e)
                {
                    LogHelp.WriteLog("UDPReceive", "接收消息出错:" + e.Message);
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// 发送给最近一次发来数据的设备
        /// </summary>
        public void Send(byte[] message)
        {
            // Before any device has sent data there is no target, so the message is silently
            // dropped.
            if (message == null || udpClient == null || remoteEndPoint == null)
            {
                return;
            }
            try
            {
                udpClient.Send(message, message.Length, remoteEndPoint);
            }
            catch (Exception e)
            {
                LogHelp.WriteLog("UDPSend", "UDP发送消息:" + e.Message);
            }
        }

        /// <summary>
        /// Sends the message to the broadcast address of the source address's network, on
        /// BroadcastPort. Returns false when the link is not started or the send fails.
        /// </summary>
        public bool Broadcast(byte[] message)
        {
            if (message == null || udpClient == null)
            {
                return false;
            }
            try
            {
                udpClient.Send(message, message.Length, new IPEndPoint(GetBroadcastAddress(), _broadcastPort));
                return true;
            }
            catch (Exception e)
            {
                LogHelp.WriteLog("UDPBroadcast", "UDP广播:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The directed broadcast address of the adapter that holds the source address, else
        /// 255.255.255.255.
        /// </summary>
        private IPAddress GetBroadcastAddress()
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
                {
                    // Matches the adapter address to the source IP by string comparison and skips
                    // addresses with no IPv4 mask.
                    if (address.Address.ToString() == _udpSourceIP && address.IPv4Mask != null)
                    {
                        byte[] ip = address.Address.GetAddressBytes();
                        byte[] mask = address.IPv4Mask.GetAddressBytes();
                        for (int i = 0; i < ip.Length; i++)
                        {
                            ip[i] = (byte)(ip[i] | ~mask[i]);
                        }
                        return new IPAddress(ip);
                    }
                }
            }
            return IPAddress.Broadcast;
        }
    }
}
