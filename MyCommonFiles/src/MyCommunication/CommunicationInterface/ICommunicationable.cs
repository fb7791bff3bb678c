namespace MyCommonFiles.MyCommunication.CommunicationInterface
{
    /// <summary>
    /// 通信方式的公共接口：TCP、UDP、串口、USB-HID
    /// </summary>
    public interface ICommunicationable
    {
        /// <summary>
        /// 发送字节数组
        /// </summary>
        void Send(byte[] message);

        bool IsOpen();

        void SetOpenState(bool openFlag);
    }
}
