/*
 * Runs a TCP server for the ICommunicationable interface. StartServer picks a free port in the
 * dynamic range, chooses a local IPv4 address on an up network adapter, binds and listens, and
 * then starts a background Listen thread. Listen accepts clients only while the isOpen flag is
 * set. It files each socket in clientSocketList under its remote "ip:port" text and starts one
 * ReceiveEnqueue thread per client. Each receive thread pushes every chunk it reads onto the
 * shared ReceiveQueue with its sender, and cleans both client maps when the connection ends. Send
 * writes only to the client named by socketClientItem, and both maps are guarded by locking the
 * dictionaries themselves.
 */
using MyCommonFiles.MyCommunication.CommunicationInterface;
using MyCommonFiles.MyCommunication.CommunicationMode;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using ProjectHelpFiles.LogHelper;
using MyCommonFiles.MyCommunication.MyMessageQueue;


namespace MyCommonFiles.MyCommunication.CommunicationMode
{
     public class TCPSocketServer: ICommunicationable
    {
        /// <summary>
        /// Either set by the caller or overwritten by the endpoint searches with the name of the
        /// adapter they actually picked.
        /// </summary>
        private string _networkCardName = null;
        /// <summary>
        /// Shown by TCPSourceIP until StartServer builds an endpoint, at which point it becomes
        /// that endpoint's IPv4 address.
        /// </summary>
        private string _tcpSourceIP= "192.168.3.1";
        /// <summary>
        /// Starting value only. StartServer replaces it with the result of GetAvailablePort before
        /// any endpoint is built, and both endpoint searches copy it into the endpoint they return.
        /// </summary>
        private int _tcpSourcePort = Convert.ToInt32("8087");
        /// <summary>
        /// Read by the Listen and ReceiveEnqueue loops. While it is false they sleep 500 ms instead
        /// of accepting or reading, so a started server takes no client until SetOpenState(true) is
        /// called.
        /// </summary>
        private bool isOpen = false;

        public Socket socketListen = null; //监听客户端连接请求的socket
        public String socketClientItem = null;//客户端socket
        /// <summary>
        /// Filled by GetNetworkCardNames. StartServer looks a requested adapter name up here to
        /// learn its interface type.
        /// </summary>
        public Dictionary<string, NetworkInterfaceType> networkCardNames = new Dictionary<string, NetworkInterfaceType>();
        public Dictionary<string, Socket> clientSocketList = new Dictionary<string, Socket>();
        /// <summary>
        /// Maps each client socket to the thread reading it. The entry is added by Listen and taken
        /// out by that same thread when its connection ends.
        /// </summary>
        public Dictionary<Socket, Thread> clientReceiveThread = new Dictionary<Socket, Thread>();

        /// <summary>
        /// Runs Listen in the background and is replaced each time StartServer binds successfully.
        /// </summary>
        public Thread threadListen = null;//监听客户端连接的线程

        public string NetworkCardName
        {
            get
            {
                return _networkCardName;
            }
            set
            {
                _networkCardName = value;
            }
        }

        public string TCPSourceIP
        {
            get
            {
                return _tcpSourceIP;
            }
        }

        /// <summary>
        /// This is the port chosen by StartServer. If GetAvailablePort found no free port it is 0,
        /// and the bind then gets whatever port the system assigns, which this property does not
        /// show.
        /// </summary>
        public int TCPSourcePort
        {
            get
            {
                return _tcpSourcePort;
            }
        }

        #region 子函数

        /// <summary>
        /// 判断字符串needle是否为haystack的子串,返回haystack从子串首次出现位置开始的部分，未找到返回空串
        /// </summary>
        public static string strStr(string haystack, string needle)
        {
            // Brute-force scan: each start position i, up to the last one where needle still fits,
            // is compared character by character. For example, haystack "abcabd" and needle "abd"
            // fail at i=0 on the third character and match at i=3, returning "abd". An empty
            // haystack or needle returns the empty string, the same result as no match.
            if (haystack.Length == 0) return string.Empty;
            if (needle.Length == 0) return string.Empty;
            if (needle.Length > haystack.Length) return string.Empty;
            for (int i = 0; i <= haystack.Length - needle.Length; i++)
            {
                bool isSub = true;
                for (int j = 0; j < needle.Length; j++)
                {
                    if (haystack[i + j] != needle[j])
                    {
                        isSub = false;
                        break;
                    }
                }
                if (isSub) return haystack.Substring(i);
            }
            return string.Empty;
        }

        #endregion




        /// <summary>
        /// Reports the flag only, not whether a listening socket exists.
        /// </summary>
        public bool IsOpen()
        {
            return isOpen;
        }

        public void SetOpenState(bool openFlag)
        {
            isOpen = openFlag;
        }

        /// <summary>
        /// Collects every port held by a listening TCP endpoint or by the local end of an active
        /// TCP connection. It then returns the lowest port from 49152 upward that is not in that
        /// list; if 49152 and 49153 are busy, it returns 49154. UDP use is not considered, and 0 is
        /// returned when every port through 65534 is taken.
        /// </summary>
        private int GetAvailablePort()
        {
            IPGlobalProperties iPGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            //获取本地所有正在监听的TCP端口
            IPEndPoint[] tcpEndPoints = iPGlobalProperties.GetActiveTcpListeners();
            //获取本地所有TCP连接
            TcpConnectionInformation[] tcpConnections = iPGlobalProperties.GetActiveTcpConnections();
            // The list holds boxed ints, so Contains compares by value, and a port listed several
            // times does no harm.
            IList result = new ArrayList();
            foreach (IPEndPoint ipep in tcpEndPoints)
                result.Add(ipep.Port);
            foreach (TcpConnectionInformation tci in tcpConnections)
                result.Add(tci.LocalEndPoint.Port);

            bool isAvailablePort = false;
            int port = 0;
            //从节点49152（0xC000）到65535（0xFFFF）之间的节点是自由分配的
            for (int i = 49152; i < 65535; i++)
            {
                isAvailablePort = !result.Contains(i);
                if (isAvailablePort == true)
                {
                    port = i;
                    break;
                }

            }
            return port;
        }

        /// <summary>
        /// Walks the adapters in system order and finds the first one of the given type that is up
        /// and, when networkCardName is given, has exactly that name. Its last IPv4 unicast address
        /// outside 169.254.x.x becomes the endpoint, using the current port. That adapter's name is
        /// stored in _networkCardName, and null is returned if no adapter qualifies.
        /// </summary>
        private IPEndPoint GetEthernetUPIPEndPoint(NetworkInterfaceType networkCardType, string networkCardName)
        {
            IPEndPoint ipEndPoint = null;
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            for (int i = 0; i < adapters.Length; i++)
            {
                if (adapters[i].NetworkInterfaceType == networkCardType)
                {
                    if (adapters[i].OperationalStatus == OperationalStatus.Up) //该网卡启用
                    {
                        if (networkCardName != null)
                        {
                            if (adapters[i].Name != networkCardName)
                            {
                                continue;
                            }
                        }
                        else if (adapters[i].Name == null)
                        {
                            // When no name was requested, an up adapter of the right type with a
                            // null name ends the whole search with no endpoint.
                            break;
                        }

                        IPInterfaceProperties adapterProperties = adapters[i].GetIPProperties();
                        UnicastIPAddressInformationCollection addressCollection = adapterProperties.UnicastAddresses;
                        for (int j = 0; j < addressCollection.Count; j++)
                        {
                            //确保此IP地址为IPv4地址
                            if (addressCollection[j].Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                // Link-local 169.254 addresses are skipped. When several addresses
                                // remain, each later one overwrites the earlier.
                                if (addressCollection[j].Address.ToString().IndexOf("169.254.") == -1)//以太网WLAN网络
                                {
                                    ipEndPoint = new IPEndPoint(addressCollection[j].Address, _tcpSourcePort);

                                }
                            }

                        }
                    }
                    // This is checked for every adapter of the right type. An adapter that is
                    // down, or has only link-local addresses, leaves the endpoint null and the
                    // loop moves on.
                    if (ipEndPoint != null)
                    {
                        _networkCardName = adapters[i].Name;
                        break;
                    }
                }
            }
            return ipEndPoint;
        }

        /// <summary>
        /// Fallback search that classifies each adapter from its Windows registry Connection key. A
        /// PnpInstanceID beginning with PCI or USB marks it physical; otherwise MediaSubType 1
        /// means virtual and 2 means wireless, and an adapter with no key stays unknown. Only
        /// physical or wireless adapters of the given type that are up and report a non-empty
        /// hardware address qualify. Unlike the other search, this one accepts link-local
        /// addresses, and it takes the last IPv4 address.
        /// </summary>
        private IPEndPoint GetEthernetIPEndPoint( NetworkInterfaceType networkCardType)
        {
            IPEndPoint ipEndPoint = null;
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            int isPCIOrWLAN = 0;
            for (int i = 0; i < adapters.Length; i++)
            {
                string Status = "未知网卡";
                string connectionKeyPath = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + adapters[i].Id + "\\Connection";
                // The key is opened read-only under LocalMachine. A missing key returns null and
                // leaves the adapter unclassified, which excludes it.
                Microsoft.Win32.RegistryKey connectionKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(connectionKeyPath, false);
                if (connectionKey != null)
                {
                    string pnpInstanceId = connectionKey.GetValue("PnpInstanceID", "").ToString();

                    int mediaSubType = Convert.ToInt32(connectionKey.GetValue("MediaSubType", 0));

                    // Each prefix check needs more than three characters, so an ID of exactly
                    // "PCI" falls through to the MediaSubType tests.
                    if (pnpInstanceId.Length > 3 && pnpInstanceId.Substring(0, 3) == "PCI")
                        Status = "物理网卡";
                    else if (pnpInstanceId.Length > 3 && pnpInstanceId.Substring(0, 3) == "USB")
                        Status = "物理网卡";
                    else if (mediaSubType == 1)
                        Status = "虚拟网卡";
                    else if (mediaSubType == 2)
                        Status = "无线网卡";
                    connectionKey.Close();
                }
                // Only the first two hex characters are copied, and only to tell adapters with a
                // hardware address from those without one. Adapters reporting an empty address are
                // skipped.
                string physicalAddr = adapters[i].GetPhysicalAddress().ToString();
                string adapterAddr = null;
                if (physicalAddr != "" && physicalAddr != null)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        adapterAddr += physicalAddr[j];
                    }

                }
                else
                {
                    adapterAddr = null;
                }
                if (adapterAddr != null)
                {
                    if (adapters[i].NetworkInterfaceType == networkCardType)
                    {
                        isPCIOrWLAN = 0;
                        if (Status == "无线网卡" || Status == "物理网卡")
                        {
                            isPCIOrWLAN = 1;
                        }
                        if (isPCIOrWLAN == 1)
                        {
                            if (adapters[i].OperationalStatus == OperationalStatus.Up) //该网卡启用
                            {
                                IPInterfaceProperties adapterProperties = adapters[i].GetIPProperties();
                                UnicastIPAddressInformationCollection addressCollection = adapterProperties.UnicastAddresses;
                                for (int j = 0; j < addressCollection.Count; j++)
                                {
                                    //确保此IP地址为IPv4地址
                                    if (addressCollection[j].Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        ipEndPoint = new IPEndPoint(addressCollection[j].Address, _tcpSourcePort); //物理网络
                                    }
                                }
                            }
                        }
                    }
                }
                // Stops at the first adapter that produced an address and records that adapter's
                // name.
                if (ipEndPoint != null)
                {
                    _networkCardName = adapters[i].Name;
                    break;
                }
            }
            return ipEndPoint;
        }

        /// <summary>
        /// Lists adapters that are up and not loopback, mapping each name to its type for
        /// StartServer. It must run before StartServer is given a name, or the dictionary lookup
        /// there throws KeyNotFoundException.
        /// </summary>
        public void GetNetworkCardNames()
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            networkCardNames.Clear();
            for (int i = 0; i < adapters.Length; i++)
            {
                if (adapters[i].OperationalStatus != OperationalStatus.Up) //跳过未启用的网卡
                {
                    continue;
                }
                if (adapters[i].NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                // Throws if two adapters that are up share a name.
                networkCardNames.Add(adapters[i].Name, adapters[i].NetworkInterfaceType);
            }
        }

        /// <summary>
        /// Returns true once a socket is bound and listening and the Listen thread has started. A
        /// named adapter is looked up in networkCardNames. With null, the first up Ethernet adapter
        /// is tried, then Wi-Fi, then the registry-based Ethernet search. If that gives no endpoint
        /// or binding throws, one retry uses the registry search for a wireless adapter.
        /// </summary>
        public bool StartServer( string networkCardName )
        {
            IPEndPoint ipEndPoint = null;
            bool isSuccess = false;
            // The port is picked first because both search methods copy _tcpSourcePort into the
            // endpoint they build.
            _tcpSourcePort = GetAvailablePort();
            if (networkCardName != null)
            {
                ipEndPoint = GetEthernetUPIPEndPoint(networkCardNames[networkCardName], networkCardName);
            }
            else
            {
                //选取可用网卡
                ipEndPoint = GetEthernetUPIPEndPoint(NetworkInterfaceType.Ethernet, networkCardName);
                if (ipEndPoint == null)
                {
                    ipEndPoint = GetEthernetUPIPEndPoint(NetworkInterfaceType.Wireless80211, networkCardName);
                }
            }
            // Also reached when a named adapter gave nothing, so the registry search may bind an
            // adapter other than the one asked for.
            if (ipEndPoint == null)
            {
                ipEndPoint = GetEthernetIPEndPoint(NetworkInterfaceType.Ethernet);
            }
           
            //在选定网卡上开启TCP监听
            try
            {
                if (ipEndPoint == null)
                {
                    isSuccess = false;
                }
                if (ipEndPoint != null)
                {
                    _tcpSourceIP = ipEndPoint.Address.ToString();
                    socketListen = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    if (!socketListen.IsBound)
                    {
                        socketListen.Bind(ipEndPoint);
                    }
                    // Up to 50 pending connections can wait for Accept.
                    socketListen.Listen(50);

                    //起一条线程来监听客户端的连接请求
                    threadListen = new Thread(new ThreadStart(Listen));
                    // Being a background thread, the endless Listen loop does not keep the process
                    // alive.
                    threadListen.IsBackground = true;
                    threadListen.Start();
                    isSuccess = true;

                }
            }
            catch (Exception e)
            {
                // A bind or listen failure is swallowed here and leads to the wireless retry
                // below; the socket that failed is closed first.
                socketListen?.Close();
                isSuccess = false;
            }

            //失败时改用无线网卡开启TCP监听
            if (!isSuccess)
            {
                //选取可用网卡
                ipEndPoint = GetEthernetIPEndPoint(NetworkInterfaceType.Wireless80211);
                // Runs when the first attempt had no endpoint or threw. A new socket is created,
                // and _tcpSourceIP and threadListen are replaced again on success.
                try
                {
                    if (ipEndPoint == null)
                    {
                        isSuccess = false;
                    }
                    if (ipEndPoint != null)
                    {
                        _tcpSourceIP = ipEndPoint.Address.ToString();
                        socketListen = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        if (!socketListen.IsBound)
                        {
                            socketListen.Bind(ipEndPoint);
                        }
                        socketListen.Listen(50);

                        //起一条线程来监听客户端的连接请求
                        threadListen = new Thread(new ThreadStart(Listen));
                        threadListen.IsBackground = true;
                        threadListen.Start();
                        isSuccess = true;

                    }
                }
                catch (Exception e)
                {
                    socketListen?.Close();
                    isSuccess = false;
                }
            }
          
             return  isSuccess;
      
           
        }
      
        /// <summary>
        ///  监听客户端连接的方法
        /// </summary>
        private void Listen()
        {
            // The loop never exits. While closed it checks the flag every 500 ms; while open it
            // blocks in Accept and pauses 50 ms after each client or error.
            while (true)
            {
                if (isOpen)
                {
                    try
                    {
                        Socket socketClient = socketListen.Accept(); // 监听客户端连接请求，等待客户端连接，调用Accept方法后程序会停在这一行不再往下执行
                        IPEndPoint ipEnd = (IPEndPoint)socketClient.RemoteEndPoint;

                        // If a client connects from an ip:port that is still in the map, the older
                        // socket keeps the entry. The new socket still gets a receive thread.
                        Monitor.Enter(clientSocketList);
                        //加入字典
                        if (!clientSocketList.ContainsKey(ipEnd.ToString()))
                        {
                            clientSocketList.Add(ipEnd.ToString(), socketClient);
                        }
                        Monitor.Exit(clientSocketList);

                        //起一条线程来接收这个客户端发来的数据
                        Thread threadReceive = new Thread(new ParameterizedThreadStart(ReceiveEnqueue));
                        threadReceive.IsBackground = true;
                        // The thread map stays locked until the entry is added, so the receive
                        // thread can only remove it afterwards.
                        lock (clientReceiveThread)
                        {
                            threadReceive.Start(socketClient);
                            clientReceiveThread.Add(socketClient, threadReceive);
                        }
                    }
                    catch (Exception e)
                    {
                        // Accept errors, including those after the listening socket is closed, are
                        // logged and the loop carries on.
                        LogHelp.WriteLog("TCPLiten", "连接客户端开启接收线程:" + e.Message);
                    }
                    Thread.Sleep(50);
                }
                else
                {
                    Thread.Sleep(500);
                }

            }
        }

        /// <summary>
        /// 接受数据并放入队列
        /// </summary>
        /// <param name="socket"></param>
        private void ReceiveEnqueue(Object socket)
        {
            // Each client gets its own thread. Each non-null chunk is enqueued, and a null from
            // Receive (peer closed or receive error) ends the loop. Any exception is swallowed, so
            // every exit passes through the cleanup in finally.
            Socket socketClient = (Socket)socket;
            Thread thread = null;
            System.Net.IPEndPoint ipEnd = null;
            try
            {
                while (true)
                {
                    if (isOpen)
                    {
                        //拿到接收的数据
                        byte[] receivedBytes = Receive(socketClient);
                        if (receivedBytes != null)
                        {
                            // The sender is read per chunk and kept for the cleanup below.
                            ipEnd = (IPEndPoint)socketClient.RemoteEndPoint;

                            // Both updates happen under the queue's monitor, so the sender entry
                            // exists before the chunk becomes visible to code that locks the
                            // queue.
                            Monitor.Enter(ReceiveQueue.receive_Queue);
                            ReceiveQueue.chunkSenders[receivedBytes] = ipEnd;
                            ReceiveQueue.receive_Queue.Enqueue(receivedBytes);
                            Monitor.Exit(ReceiveQueue.receive_Queue);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                try
                {
                    // Read again because the loop may end before any chunk set ipEnd. If this
                    // throws, the error is logged and ipEnd keeps any earlier value.
                    ipEnd = (IPEndPoint)socketClient.RemoteEndPoint;
                }
                catch (Exception e)
                {
                    LogHelp.WriteLog("TCPReceiveEnqueue", "删除客户端:" + e.Message);
                }
                // With no endpoint at all, neither map is cleaned and the socket is not closed
                // here.
                if (ipEnd !=null)
                {
                    Monitor.Enter(clientSocketList);
                    if (clientSocketList.ContainsKey(ipEnd.ToString()))
                    {
                        clientSocketList.Remove(ipEnd.ToString());
                    }
                    Monitor.Exit(clientSocketList);

                    // Taking this lock waits until Listen has finished adding the entry, so the
                    // lookup finds it.
                    lock (clientReceiveThread)
                    {
                        if (clientReceiveThread.ContainsKey(socketClient))
                        {
                            thread = clientReceiveThread[socketClient];
                            clientReceiveThread.Remove(socketClient);
                        }
                    }
                    socketClient.Close();
                    if (thread != null)
                    {
                        if (thread.ThreadState != System.Threading.ThreadState.Aborted)
                        {
                            //关闭线程
                            if (thread.IsAlive)
                                thread.Abort();
                        }
                    }
                }
            }
          
        }

   
        #region 1、TcpSocket的信息接受和发送
        /// <summary>
        /// 接收消息
        /// </summary>
        /// <param name="socketClient"></param>
        /// <returns></returns>
        private byte[] Receive(System.Net.Sockets.Socket socketClient)
        {
            try
            {
                // A new 2 MiB buffer is allocated per call, and the data is copied into an
                // exact-size array; 300 received bytes give a 300-byte result. TCP keeps no
                // message boundaries, so one result can hold part of a message or several
                // messages.
                byte[] byterecMsg = new byte[2 * 1024 * 1024];
                int receivedLength = -1;
                receivedLength = socketClient.Receive(byterecMsg);  //阻塞直到接收到数据
                // Zero means the peer closed the connection. Null then tells ReceiveEnqueue to
                // stop.
                if (receivedLength == 0)
                {
                    return null;
                }
                else
                {

                    byte[] results = new byte[receivedLength];
                    System.Array.Copy(byterecMsg, results, receivedLength);
                    return results;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and also returned as null, which ends that client's receive
                // loop like a closed connection.
                LogHelp.WriteLog("TCPReceive", "接收消息出错:" + e.Message);
                return null;
            }


        }

        /// <summary>
        ///  发送字节数组
        /// </summary>
        /// <param name="message"></param>
        public void Send(byte[] message)
        {
            // socketClientItem must hold a key in the same ip:port form. If it is null or that
            // client has gone, the message is dropped without any error.
            if (message == null)
            {
                return;
            }
            try
            {
                Monitor.Enter(clientSocketList);
                try
                {
                    if (socketClientItem != null && clientSocketList.ContainsKey(socketClientItem))
                    {
                        // Socket.Send runs inside the lock, so a blocking send holds up Listen and
                        // the receive-thread cleanup until it returns.
                        clientSocketList[socketClientItem].Send(message);
                    }
                }
                finally
                {
                    Monitor.Exit(clientSocketList);
                }
            }
            catch (Exception e)
            {
                LogHelp.WriteLog("TCPSend", "TCP发送消息:" + e.Message);
            }

        }



        public void ClientSocketClear()
        {
            //客户端退出将客户端列表断开连接清空
            List<string> ipPort = new List<string>();
            // Keys are copied under the lock so the disconnect loop does not enumerate a map that
            // receive threads are changing. Each key is checked again because its client may have
            // left in the meantime.
            Monitor.Enter(clientSocketList);
            int count = clientSocketList.Count;
            foreach (var item in (clientSocketList))
            {
                ipPort.Add(item.Key);
            }
            Monitor.Exit(clientSocketList);
            for (int i = 0; i < count; i++)
            {
                // The lock is released even when Disconnect throws on a reset connection.
                lock (clientSocketList)
                {
                    if (clientSocketList.ContainsKey(ipPort[i]))
                    {

                        // The socket is disconnected with reuse allowed, but it is neither closed
                        // nor removed here; the entry leaves the map when that client's receive
                        // loop ends.
                        clientSocketList[ipPort[i]].Disconnect(true);

                    }
                }
            }
       
        }

        
        /// <summary>
        /// Disconnects one client by its ip:port key. An unknown key does nothing, and the entry
        /// itself is left for the receive thread to remove.
        /// </summary>
        public void ClientSocketClose(string clientIPAndPort)
        {
            lock (clientSocketList)
            {
                if (clientSocketList.ContainsKey(clientIPAndPort))
                {
                    clientSocketList[clientIPAndPort].Disconnect(true);

                }
            }
        }




        #endregion



    }
}
