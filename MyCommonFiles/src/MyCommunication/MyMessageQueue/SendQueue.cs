/*
 * Builds outgoing protocol frames and drains a send queue on a background loop. SendFrame turns a
 * value into body bytes, GetDataFrame wraps them in the same 0x5A 0x5A header, little-endian
 * length, checksum and end byte that ReceiveQueue checks, and the frame goes to the first entry of
 * FrameTypeSetGenerator.frameList. Separately, SendDeQueue takes frames from send_Queue under a
 * lock on the queue, writes each through CommunicationExamples.communicationInterface and pauses
 * between sends according to the connection mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.MyEnumClass;
using System.Threading;
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyCommunication.CommunicationExample;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.FrameTypeBase;

namespace MyCommonFiles.MyCommunication.MyMessageQueue
{
    public class SendQueue
    {
        /// <summary>
        /// 消息队列出队列：线程轮询发送消息队列
        /// </summary>
        public static Queue<byte[]> send_Queue = new Queue<byte[]>();

        public static Thread thread_send = new Thread(SendDeQueue);

        public static bool send_Flag = true;
        /// <summary>
        /// 出队列（轮询发送队列的内容判断是否队列为空，不为空取队列进行发送）
        /// </summary>
        public static void SendDeQueue()
        {
            byte[] dequeueSendBuffer = null;
            while (true)
            {
                // Sending needs both send_Flag and an existing communication interface; otherwise
                // the loop polls every 200 ms.
                if (send_Flag && CommunicationExamples.communicationInterface != null)
                {
                    Monitor.Enter(send_Queue);
                    if (send_Queue.Count() > 0)
                    {
                        dequeueSendBuffer = send_Queue.Dequeue();
                        // The send happens while the queue lock is held, so any code enqueueing
                        // under the same lock waits until it finishes.
                        CommunicationExamples.communicationInterface.Send(dequeueSendBuffer);
                    }
                    Monitor.Exit(send_Queue);
                    #region 工作模式系统发送定时时间
                    // At most one frame is sent per pass, followed by a 90 ms pause for modes 0, 1
                    // and 2 and a 60 ms pause for mode 3.
                    if (ConnectionState.ConnectionStatus.ConnectionMode == 0 || ConnectionState.ConnectionStatus.ConnectionMode == 1)
                    {
                        Thread.Sleep(90); // 以太网
                    }
                    else if (ConnectionState.ConnectionStatus.ConnectionMode == 3)
                    {
                        Thread.Sleep(60); //USB 
                    }
                    else if (ConnectionState.ConnectionStatus.ConnectionMode == 2)
                        Thread.Sleep(90); // 串口  
                    #endregion
                }
                else
                {
                    Thread.Sleep(200);//发送线程被关闭或通信未建立，休息200ms；
                }
            }
        }
        /// <summary>
        /// 返回请求帧数据
        /// userState.version为2个字节，暂时借用一个字节
        /// 15个字节为数据帧协议长度
        /// </summary>
        /// <param name="dataBuffer">数据体</param>
        /// <param name="user_State">数据帧描述</param>
        /// <returns></returns>
        public static byte[] GetDataFrame(byte[] dataBuffer, User_State user_State)
        {
            int Length = 0;

            if (dataBuffer != null)
            {
                Length = dataBuffer.Length;
            }
            // The frame is the body length plus 15. For example, a 3-byte body gives an 18-byte
            // frame with the body at 13 to 15, the checksum at 16 and 0xAA at 17.
            byte[] frame = new byte[Length + 15];
            if (dataBuffer != null)
            {
                Array.Copy(dataBuffer, 0, frame, 13, Length);
            }
            frame[0] = 0x5A;
            frame[1] = 0x5A;
            frame[2] = user_State.Linkage;
            frame[3] = user_State.device_Number;
            frame[4] = user_State.version;
            frame[5] = (byte)user_State.dataFrame_Type;
            frame[6] = (byte)user_State.channel_Type;
            frame[7] = user_State.user_ID;
            frame[8] = user_State.channel_ID;
            frame[9] = user_State.module_ID;
            frame[10] = user_State.data_ID;
            // The body length is written low byte first, matching how ReceiveQueue reads bytes 11
            // and 12; only its low 16 bits are kept.
            frame[11] = (byte)(Length & 0xff);
            frame[12] = (byte)(Length >> 8);
            byte checkSum = 0x00;
            // The loop also covers the last two bytes, which are still 0 here, so the checksum is
            // the byte-wrapped sum of bytes 0 to length-3, the same range that ReceiveQueue.Verify
            // adds up.
            for (int i = 0; i < frame.Length; i++)
            {
                checkSum += frame[i];
            }
            frame[frame.Length - 2] = checkSum;
            frame[frame.Length - 1] = 0xAA;
            return frame;
        }

        /// <summary>
        /// 发送请求帧
        /// </summary>
        /// <param name="value">要发送的消息</param>
        /// <param name="user_State">数据帧描述对象</param>
        public static void SendFrame(object value, User_State user_State)
        {
            byte[] MessageBuffer = null;
            // A null value gives an empty body and a 15-byte frame.
            if (value == null)
            {
                MessageBuffer = null;
            }
            else
            {
                // Any value that is not a byte array is marshalled, so its type needs a layout
                // that Marshal.SizeOf accepts; a byte array is used as the body unchanged.
                if (value.GetType() != typeof(byte[]))//    !=结构体对象或者类对象
                {
                    MessageBuffer = SerializationTool.StructToBytes(value);
                }
                else if (value.GetType() == typeof(byte[]))//==字节数组
                {
                    MessageBuffer = (byte[])value;
                }
            }
            byte[] dataFrame = GetDataFrame(MessageBuffer, user_State);
            HandleSend(dataFrame, user_State);
        }
        private static void HandleSend(byte[] sendBuffer, User_State userState)
        {
            FrameTypeSetGenerator.frameList[0].HandleSend(sendBuffer, userState);
        }
    }
}
