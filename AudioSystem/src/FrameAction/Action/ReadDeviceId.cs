/*
 * Handles the device's reply to a search frame. It takes the reply's address from ReceiveQueue,
 * points the TCP server's client at that address, and stores the reported model and version in the
 * shared equipment list, one entry per address. It then signals waitEvent so a waiting sender can
 * continue.
 */
using AudioSystem.Data;
using MyCommonFiles.MyCommunication.CommunicationExample;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Threading;

namespace AudioSystem.FrameAction.Action
{
    /// <summary>
    /// 设备对搜索帧的回复：记录设备信息，之后TCP发送给该设备
    /// </summary>
    public class ReadDeviceId
    {
        /// <summary>
        /// AutoResetEvent: each Set releases one waiter, and a Set with no waiter stays signalled
        /// until the next wait.
        /// </summary>
        public static EventWaitHandle waitEvent = new AutoResetEvent(false);

        /// <summary>
        /// The payload is the device's model and its firmware version, major then minor.
        /// </summary>
        public static void Action(byte[] frame, User_State userState)
        {
            // The address and port come from ReceiveQueue's last client, and they key the device's
            // entry in the list.
            string ipAndPort = ReceiveQueue.clientIp + ":" + ReceiveQueue.clientPort;
            if (CommunicationExamples.tcpServer != null)
            {
                // Later TCP sends go to this device, as the type's summary says.
                CommunicationExamples.tcpServer.socketClientItem = ipAndPort;
            }
            // Payload bytes start at index 13; version bytes 2 and 5 give the string "2.5".
            DataCollection.EquipmentInfomation info = new DataCollection.EquipmentInfomation
            {
                ipAndPort = ipAndPort,
                deviceModel = frame[13],
                version = frame[14] + "." + frame[15],
            };
            // Other code that locks the same list sees the old entry or the new one, never both or
            // neither.
            lock (DataCollection.GetInstance().EquipmentInfomationData)
            {
                // A device that answers again replaces its entry instead of adding a second one.
                DataCollection.GetInstance().EquipmentInfomationData.RemoveAll(item => item.ipAndPort == ipAndPort);
                DataCollection.GetInstance().EquipmentInfomationData.Add(info);
            }
            waitEvent.Set();
        }
    }
}
