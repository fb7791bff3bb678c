namespace MyCommonFiles.MyModelClass.MyEnumClass
{
    /// <summary>
    /// FIR滤波器类型
    /// </summary>
    public enum FirType
    {
        /// <summary>
        /// The members have implicit values from 0, so this is 0 and WIN_ALL_PASS_TYPE is 4.
        /// </summary>
        WIN_LOW_PASS_TYPE,
        WIN_HIGH_PASS_TYPE,
        WIN_BAND_PASS_TYPE,
        WIN_BAND_STOP_TYPE,
        //利用FIR系数来实现该IIR滤波器
        WIN_ALL_PASS_TYPE,
    };
    /// <summary>
    ///  模块的类型
    /// </summary>
    public enum Module_Type
    {
        /// <summary>
        /// Every member after this one takes the previous value plus one, so adding, removing or
        /// reordering a member renumbers all later members.
        /// </summary>
        MUTE_BASIC_COEFS = 0,                                         //MUTE
        GAIN_BASIC_COEFS,                                             //加减                                                 
        POLAR_BASIC_COEFS,                                            //极性转换
        DELAY_BASIC_COEFS,                                            //延时

        /// <summary>
        /// The equalizer bands run in one unbroken block: EQ1 is 4 and EQ31 is 34, so EQ n equals
        /// EQ1 plus n minus 1.
        /// </summary>
        EQ1_PARAM_COEFS,                            // 均衡器1
        EQ2_PARAM_COEFS,                            //均衡器2
        EQ3_PARAM_COEFS,                            //均衡器3
        EQ4_PARAM_COEFS,                            //均衡器4
        EQ5_PARAM_COEFS,                            //均衡器5
        EQ6_PARAM_COEFS,                            //均衡器6
        EQ7_PARAM_COEFS,                            //均衡器7
        EQ8_PARAM_COEFS,                            //均衡器8
        EQ9_PARAM_COEFS,                            //均衡器9
        EQ10_PARAM_COEFS,                           //均衡器10
        EQ11_PARAM_COEFS,                           //均衡器11 
        EQ12_PARAM_COEFS,                           //均衡器12
        EQ13_PARAM_COEFS,                           //均衡器13
        EQ14_PARAM_COEFS,                           //均衡器14
        EQ15_PARAM_COEFS,                           //均衡器15
        EQ16_PARAM_COEFS,                           //均衡器16 
        EQ17_PARAM_COEFS,                           //均衡器17 
        EQ18_PARAM_COEFS,                           //均衡器18 
        EQ19_PARAM_COEFS,                           //均衡器19 
        EQ20_PARAM_COEFS,                           //均衡器20 
        EQ21_PARAM_COEFS,                           //均衡器21
        EQ22_PARAM_COEFS,                           //均衡器22
        EQ23_PARAM_COEFS,                           //均衡器23
        EQ24_PARAM_COEFS,                           //均衡器24
        EQ25_PARAM_COEFS,                           //均衡器25
        EQ26_PARAM_COEFS,                           //均衡器26 
        EQ27_PARAM_COEFS,                           //均衡器27 
        EQ28_PARAM_COEFS,                           //均衡器28 
        EQ29_PARAM_COEFS,                           //均衡器29 
        EQ30_PARAM_COEFS,                           //均衡器30 
        EQ31_PARAM_COEFS,                           //均衡器31

        /// <summary>
        /// This member follows EQ31 and is 35, so a new equalizer band added above shifts it and
        /// every member below it.
        /// </summary>
        DYNEQ1_PARAM_COEFS,                         //动态均衡器1
        DYNEQ2_PARAM_COEFS,                         //动态均衡器2
        DYNEQ3_PARAM_COEFS,                         //动态均衡器3
        HIGHPASS_PARAM_COEFS,                       //高通滤波器
        LOWPASS_PARAM_COEFS,                        //低通滤波器
        CMPS_PARAM_COEFS,                           //压缩器
        LIMIT_PARAM_COEFS,                          //限幅器
        EXPANDER_PARAM_COEFS,                      //扩展器

        INPUTSOURCE_PARAM_COEFS,                    //输入参量
        REVERB_PARAM_COEFS,                         //混响

        AGC_PARAM_COEFS,                            //自动增益 
        NS_PARAM_COEFS,                             //降噪
        NHS_PARAM_COEFS,                            //声反馈
        FREQSHILFT_PARAM_COEFS,                     //移频

        FIR_PARAM_COEFS,                            //FIR的参数
        FIR_INPORT_PARAM_COEFS,                     //FIR输入选择参数

        MODULEENABLE_PARAM_COEFS,

        MIXER_PARA_COEFS,                           //混音模块参数

        NHS_GAIN_COEFS,

        BASE_PARAM_COEFS,                           //反馈消除器

        //系统模块的参数
        SYSTEM_CONFIG_COEFS,                        //配置发送
        /// <summary>
        /// With the values counted from MUTE at 0, this member is 56 and AES_BASIC_COEFS after it
        /// is 57.
        /// </summary>
        SYSTEM_ESC,                                 //ESC

        AES_BASIC_COEFS,


    };
    /// <summary>
    /// 通道的类型，占帧头的一个字节
    /// </summary>
    public enum Channel_Type : byte
    {
        CHANNEL_IN = 0,                             //输入通道
        CHANNEL_OUT = 1,                            //输出通道
        CHANNEL_MCU_UPDATE = 2,                     //MCU升级
    };

    /// <summary>
    /// 数据帧的类型，占帧头的一个字节；设备回复时使用与请求相同的类型
    /// </summary>
    public enum DataFrame_Type : byte
    {
        /// <summary>
        /// A parameter write, from the PC or reported by the device: a switch, type, slope, mode or
        /// order as one byte, any other value as a little-endian float.
        /// </summary>
        PC_WRITE_MODULEID = 0x01,
        /// <summary>
        /// Analogue or AES input of a pair; the payload is one byte, 1 for AES.
        /// </summary>
        ABCD = 0x02,
        /// <summary>
        /// All EQ bands of a channel on or off; the payload is one byte.
        /// </summary>
        EQ_START = 0x03,
        /// <summary>
        /// Resets the EQ bands of a channel; no payload.
        /// </summary>
        EQ_RESET_TYPE = 0x04,
        /// <summary>
        /// One dynamic EQ band; the payload is its whole structure.
        /// </summary>
        DynEQ_TYPE = 0x05,
        /// <summary>
        /// Device search. From the PC the payload is the server's IPv4 address and big-endian port
        /// (6 bytes) or empty; the device answers with its model (the program's ProjectVersion
        /// number) and its firmware version, major then minor (3 bytes).
        /// </summary>
        LISTEN_TYPE = 0x06,
        /// <summary>
        /// Asks the device to enter its MCU update mode; the payload is one byte, 0x3E.
        /// </summary>
        MCU_UPDATE_TYPE = 0x07,
        /// <summary>
        /// Keeps the link alive; no payload either way.
        /// </summary>
        HANDSHAKE_TYPE = 0x08,
        /// <summary>
        /// Level meters from the device: for each channel of the header's channel type, its level
        /// in dB as a signed byte, then 1 when its compressor acts.
        /// </summary>
        LEVEL_TYPE = 0x09,
        /// <summary>
        /// Stores the device's current settings as user program n; the payload is n (one byte).
        /// </summary>
        PROGRAM_SAVE_TYPE = 0x0A,
        /// <summary>
        /// Loads user program n (one byte); the device then reports its settings as parameter
        /// writes and DynEQ_TYPE bands, and ends with this type.
        /// </summary>
        PROGRAM_LOAD_TYPE = 0x0B,
        /// <summary>
        /// Copies the settings of one channel of the header's channel type to another; the payload
        /// is the source and target channel (two bytes).
        /// </summary>
        CHANNEL_COPY_TYPE = 0x0C,
        /// <summary>
        /// Asks the device to report its current settings, as for PROGRAM_LOAD_TYPE; no payload.
        /// </summary>
        RECOVERY_TYPE = 0x0D,
        /// <summary>
        /// Puts the device back to factory settings; no payload.
        /// </summary>
        DEFAULT_TYPE = 0x0E,
        /// <summary>
        /// A block of FIR coefficients; the device answers with the same type and no payload.
        /// </summary>
        Set207 = 207,
        /// <summary>
        /// Starts a firmware transfer. From the PC the payload is the target, 0 for the MCU and 1
        /// for the DSP, then the image length in bytes as a little-endian UInt32 (5 bytes); the
        /// device answers with the same type and one status byte, 0 when it is ready.
        /// </summary>
        FIRMWARE_START_TYPE = 0x0F,
        /// <summary>
        /// One chunk of the image: its index from 0 as a little-endian UInt16, then the chunk,
        /// 1024 bytes except the last. The device answers with the same type, the index and one
        /// status byte: 0 taken, 1 index out of order, 2 wrong length.
        /// </summary>
        FIRMWARE_DATA_TYPE = 0x10,
        /// <summary>
        /// Ends a firmware transfer. From the PC the payload is the sum of all image bytes as a
        /// little-endian UInt32 (4 bytes); the device answers with the same type and one status
        /// byte, 0 when it has the whole image and the sum matches.
        /// </summary>
        FIRMWARE_END_TYPE = 0x11,
    };

    /// <summary>
    /// 输入通道的模块ID
    /// </summary>
    public enum Input_Control
    {
        EQ_START = Module_Type.EQ1_PARAM_COEFS,      //均衡器1，其后每段加1
        DYN_EQ_0 = Module_Type.DYNEQ1_PARAM_COEFS,   //动态均衡器1，其后每段加1
    };

    /// <summary>
    /// 高通、低通滤波器的模块ID
    /// </summary>
    public enum Output_Delay_Control
    {
        HPF = Module_Type.HIGHPASS_PARAM_COEFS,
        LPF = Module_Type.LOWPASS_PARAM_COEFS,
    };

    /// <summary>
    /// 高通、低通滤波器的参数ID
    /// </summary>
    public enum Output_Delay_Data_ID
    {
        EN = 39,
        TYPE = 40,
        SLOPE = 41,
        FREQ = 42,
    };

    /// <summary>
    /// 均衡器的参数ID
    /// </summary>
    public enum Equalizer_Data_ID
    {
        EN = 50,
        TYPE = 51,
        SLOPE = 52,
        QVAL = 53,
        GAIN = 54,
        FREQ = 55,
    };

    /// <summary>
    /// 动态均衡器的参数ID
    /// </summary>
    public enum Dynamic_EQ_Data_ID
    {
        EN = 56,
        TYPE = 57,
        SLOPE = 58,
        STARTUP_MODE = 59,
        QVAL = 60,
        GAIN = 61,
        FREQ = 62,
        START_TIME = 63,
        RELEASE_TIME = 64,
        COMPRESSION_RATIO = 65,
        START_LEVEL = 66,
    };

    /// <summary>
    /// FIR的参数ID（模块FIR_PARAM_COEFS）
    /// </summary>
    public enum FIR_Data_ID
    {
        EN = 43,
        TYPE = 44,
        WINDOW = 45,
        HP_FREQ = 46,
        LP_FREQ = 47,
        ATTENUATION = 48,
        ORDER = 49,
    };

    /// <summary>
    /// 频移器、压缩器、限幅器、扩展器的参数ID
    /// </summary>
    public enum Dynamics_Data_ID
    {
        FREQSHIFT_EN = 67,
        FREQSHIFT_LEVEL = 68,
        EN = 69,
        THRESHOLD = 70,
        RATIO = 71,
        START_TIME = 72,
        RELEASE_TIME = 73,
        DETECTION_TYPE = 74,
    };

    /// <summary>
    /// 高通、低通滤波器的类型，与IIR类型的序号相同
    /// </summary>
    public enum Filter_Type
    {
        BUTTERWORTH,
        BESSEL,
        LINKWITZ_RILEY,
    };

    /// <summary>
    /// 读写的类型
    /// </summary>
    public enum ReadAndWrite_Type
    {
        /// <summary>
        /// READ is 0, so a default or unset value of this type reads as READ, not WRITE.
        /// </summary>
        READ,
        WRITE,

    };

    /// <summary>
    /// 窗函数类型
    /// </summary>
    public enum WinType
    {
        /// <summary>
        /// The values count up from 0 in listed order: wtKAISER is 0, wtNONE is 14 and wtTEST is
        /// 15, so inserting a member shifts every later value.
        /// </summary>
        wtKAISER,
        wtHANNING,
        wtHAMMING,
        wtBLACKMAN,
        wtFLATTOP,
        wtBLACKMAN_HARRIS,
        wtBLACKMAN_NUTTALL,
        wtNUTTALL,
        wtKAISER_BESSEL,
        wtTRAPEZOID,
        wtGAUSS,
        wtSINE,
        wtSINC,
        wtFIRSTWINDOW,
        wtNONE,
        wtTEST,

    }
}
