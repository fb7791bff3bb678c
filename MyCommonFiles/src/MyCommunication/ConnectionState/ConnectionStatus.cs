namespace MyCommonFiles.MyCommunication.ConnectionState
{
    /// <summary>
    /// Shared static state read by the send thread without locking.
    /// </summary>
    public class ConnectionStatus
    {
        /// <summary>
        /// SendDeQueue paces by this value: 0/1 Ethernet, 2 serial, 3 USB.
        /// </summary>
        public static int ConnectionMode;//连接模式
        public static bool ConnectionStateFlag; //整机连接状态

        public static int SystemMode;//工作模式   0通信方向    1通信方向
    }
}
