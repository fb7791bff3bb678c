using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Threading;

namespace AudioSystem.FrameAction.Action
{
    /// <summary>
    /// 设备对固件升级帧的确认：开始、每个数据块和结束
    /// </summary>
    public class FirmwareUpdate
    {
        /// <summary>
        /// Set on every firmware acknowledgement; the sender then reads LastAck.
        /// </summary>
        public static EventWaitHandle waitEvent = new AutoResetEvent(false);

        /// <summary>
        /// The latest acknowledgement, replaced whole so a reader never sees half of one.
        /// </summary>
        public static Acknowledgement LastAck;

        /// <summary>
        /// One acknowledgement: its frame type, the chunk index (0 for start and end) and the
        /// device's status, 0 for success.
        /// </summary>
        public class Acknowledgement
        {
            public DataFrame_Type type;
            public int index;
            public byte status;
        }

        /// <summary>
        /// Start and end answers carry the status byte; a chunk answer carries the index
        /// (little-endian UInt16) and then the status. A missing status reads as a failure.
        /// </summary>
        public static void Action(byte[] frame, User_State userState)
        {
            int length = frame.Length - 15;
            Acknowledgement ack = new Acknowledgement { type = userState.dataFrame_Type, status = 0xFF };
            if (userState.dataFrame_Type == DataFrame_Type.FIRMWARE_DATA_TYPE)
            {
                if (length >= 3)
                {
                    ack.index = frame[13] | (frame[14] << 8);
                    ack.status = frame[15];
                }
            }
            else if (length >= 1)
            {
                ack.status = frame[13];
            }
            Volatile.Write(ref LastAck, ack);
            waitEvent.Set();
        }
    }
}
