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
        public override void HandleReceive(byte[] frame, User_State userState)
        {
            switch (userState.dataFrame_Type)
            {
                case DataFrame_Type.LISTEN_TYPE:
                    ReadDeviceId.Action(frame, userState);
                    break;
                case DataFrame_Type.Set207:
                    WirteFIRCoefs.waitEvent.Set();
                    break;
                case DataFrame_Type.LEVEL_TYPE:
                    ReadLevel.Action(frame, userState);
                    break;
                case DataFrame_Type.HANDSHAKE_TYPE:
                    HandShakeTimer.GetInstance().ReplyReceived();
                    break;
            }
        }
    }
}
