using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;

namespace MyCommonFiles.MyModelClass.SystemAndUserState
{
    /// <summary>
    /// Addressing header for a frame sent from the PC; the ranges given in the field comments are
    /// not checked here.
    /// </summary>
    public class User_State
    {
        /// <summary>
        /// PC->CF437发送数据帧类型
        /// </summary>
        public DataFrame_Type dataFrame_Type;
        /// <summary>
        /// PC->CF437 uart设备号 : 0-119
        /// </summary>
        public byte device_Number;

        /// <summary>
        /// PC->CF437 uart版本 : 0-15
        /// </summary>
        public byte version;

        /// <summary>
        /// PC->CF437 用户ID : 0-15
        /// </summary>
        public byte user_ID;
        /// <summary>
        /// PC->CF437 模块类别
        /// </summary>
        public Channel_Type channel_Type;

        /// <summary>
        /// PC->CF437 模块通道ID : 0x3f(64) 为全通道
        /// </summary>
        public byte channel_ID;
        /// <summary>
        /// PC->CF437 模块组件ID
        /// </summary>
        public byte module_ID;
        /// <summary>
        /// PC->CF437 组件参数 ID
        /// </summary>
        public byte data_ID;
        /// <summary>
        /// PC->CF437 预留
        /// </summary>
        public byte Linkage;
        /// <summary>
        /// 读写状态
        /// </summary>
        public ReadAndWrite_Type readAndWrite_Type;

        /// <summary>
        /// Copies the device, version, user and channel addressing from the system state, and
        /// resets the module, data and link ids to zero with a read request.
        /// </summary>
        public User_State(System_State system_State)
        {
            dataFrame_Type = DataFrame_Type.PC_WRITE_MODULEID;
            device_Number = system_State.device_Number;
            version = system_State.version;
            user_ID = system_State.user_ID;
            channel_Type = system_State.channel_Type;
            channel_ID = system_State.channel_ID;
            module_ID = 0;
            data_ID = 0;
            Linkage = 0;
            readAndWrite_Type = ReadAndWrite_Type.READ;
        }

        /// <summary>
        /// Unlike the other constructor, this one leaves version at zero through the field default
        /// instead of assigning it.
        /// </summary>
        public User_State()
        {
            dataFrame_Type = DataFrame_Type.PC_WRITE_MODULEID;
            device_Number = 0;
            user_ID = 0;
            channel_Type = Channel_Type.CHANNEL_IN;
            channel_ID = 0;
            module_ID = 0;
            data_ID = 0;
            Linkage = 0;
            readAndWrite_Type = ReadAndWrite_Type.READ;
        }

    }
}
