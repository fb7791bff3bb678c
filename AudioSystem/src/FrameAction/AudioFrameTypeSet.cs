/*
 * Routes each decoded device frame, by its frame type, to the handler that records it or wakes a
 * waiter. Search answers update the device list and are then reported through ReceivedAction.
 * Settings frames go to UserProgramData, level frames to the meters, handshake replies to the
 * handshake timer, and firmware replies to FirmwareUpdate. Frame types with no case are dropped.
 */
using AudioSystem.Data.UserData;
using AudioSystem.FrameAction.Action;
using AudioSystem.PartClass;
using MyCommonFiles.FrameTypeBase;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;

namespace AudioSystem.FrameAction
{
    /// <summary>
    /// 程序的数据帧集合：设备回复按帧类型分发
    /// </summary>
    public class AudioFrameTypeSet : FrameTypeSet
    {
        /// <summary>
        /// Told, on the receive thread, when the device has answered a search or finished
        /// reporting its settings (PROGRAM_LOAD_TYPE, RECOVERY_TYPE).
        /// </summary>
        public static System.Action<DataFrame_Type> ReceivedAction;

        public override void HandleReceive(byte[] frame, User_State userState)
        {
            switch (userState.dataFrame_Type)
            {
                case DataFrame_Type.LISTEN_TYPE:
                    ReadDeviceId.Action(frame, userState);
                    // Invoked after the device has been recorded, so a listener already sees it in
                    // the list.
                    ReceivedAction?.Invoke(userState.dataFrame_Type);
                    break;
                case DataFrame_Type.PC_WRITE_MODULEID:
                case DataFrame_Type.ABCD:
                case DataFrame_Type.DynEQ_TYPE:
                    // Module ID, ABCD and DynEQ frames all go to the stored program data.
                    UserProgramData.ReceiveFrame(frame, userState);
                    break;
                case DataFrame_Type.PROGRAM_LOAD_TYPE:
                case DataFrame_Type.RECOVERY_TYPE:
                    // Only the frame type is passed on; these frames carry no data that is stored
                    // here.
                    ReceivedAction?.Invoke(userState.dataFrame_Type);
                    break;
                case DataFrame_Type.Set207:
                    // Releases the sender waiting on the FIR coefficient acknowledgement.
                    WirteFIRCoefs.waitEvent.Set();
                    break;
                case DataFrame_Type.LEVEL_TYPE:
                    ReadLevel.Action(frame, userState);
                    break;
                case DataFrame_Type.HANDSHAKE_TYPE:
                    // Each handshake reply is reported to the single handshake timer.
                    HandShakeTimer.GetInstance().ReplyReceived();
                    break;
                case DataFrame_Type.FIRMWARE_START_TYPE:
                case DataFrame_Type.FIRMWARE_DATA_TYPE:
                case DataFrame_Type.FIRMWARE_END_TYPE:
                    // Start, data and end acknowledgements share one handler, which reads the
                    // frame type from userState.
                    FirmwareUpdate.Action(frame, userState);
                    break;
            }
        }
    }
}
