using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Threading;

namespace MyCommonFiles.FrameTypeBase
{
    /// <summary>
    /// 数据帧类型集合：发送时入发送队列，接收时由程序按帧类型分发
    /// </summary>
    public abstract class FrameTypeSet
    {
        /// <summary>
        /// Puts a framed message on the send queue; the send thread hands it to the active link.
        /// </summary>
        public virtual void HandleSend(byte[] frame, User_State userState)
        {
            Monitor.Enter(SendQueue.send_Queue);
            SendQueue.send_Queue.Enqueue(frame);
            Monitor.Exit(SendQueue.send_Queue);
        }

        /// <summary>
        /// Receives one verified frame from the device; the payload starts at byte 13.
        /// </summary>
        public abstract void HandleReceive(byte[] frame, User_State userState);
    }
}
