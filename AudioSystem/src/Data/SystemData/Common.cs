/*
 * Static frame-type and channel-type values for system commands; they are writable fields, so a
 * change is seen by every reader.
 */
using MyCommonFiles.MyModelClass.MyEnumClass;

namespace AudioSystem.Data.SystemData
{
    /// <summary>
    /// 系统命令使用的帧类型和通道类型
    /// </summary>
    public class Common
    {
        public static DataFrame_Type listen = DataFrame_Type.LISTEN_TYPE;
        public static DataFrame_Type version = DataFrame_Type.MCU_UPDATE_TYPE;
        public static Channel_Type mcuUpdate = Channel_Type.CHANNEL_MCU_UPDATE;
    }
}
