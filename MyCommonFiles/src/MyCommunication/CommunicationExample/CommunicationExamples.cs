using MyCommonFiles.MyCommunication.CommunicationInterface;
using MyCommonFiles.MyCommunication.CommunicationMode;

namespace MyCommonFiles.MyCommunication.CommunicationExample
{
    /// <summary>
    /// 各通信方式的实例；communicationInterface为当前使用的连接
    /// </summary>
    public class CommunicationExamples
    {
        public static ICommunicationable communicationInterface;

        public static TCPSocketServer tcpServer;

        public static UDPSocketServer udpServer;

        public static Uart uart;

        public static HidProc hidProc;
    }
}
