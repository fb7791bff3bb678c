using MyCommonFiles.MyModelClass.MyEnumClass;

namespace MyCommonFiles.MyModelClass.SystemAndUserState
{
    /// <summary>
    /// 系统状态
    /// </summary>
    public struct System_State
    {
        /// <summary>
        /// 设备编码
        /// </summary>
        public byte device_Number;              
        /// <summary>
        /// 版本信息
        /// </summary>
        public byte version;                    
        /// <summary>
        /// 当前的账号ID
        /// </summary>
        public byte user_ID;
        /// <summary>
        /// 当前通道的类型
        /// </summary>
        public Channel_Type channel_Type;

        /// <summary>
        /// 当前通道号   0---14
        /// </summary>
        public byte channel_ID;

    }
}
