/*
 * Keeps program-wide data in two places: static fields and one shared instance. The static fields
 * hold the selected device model, the password, language, level meters and compression indicators.
 * The instance, reached through GetInstance, holds system state, link groups, device search
 * replies and the HandleData stores. GetProjectInfo derives channel, EQ and dynamic EQ counts from
 * Project_Version each time it is called.
 */
using AudioSystem.Data.UserData;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System.Collections.Generic;

namespace AudioSystem.Data
{
    /// <summary>
    /// 程序的数据集合（单例）：系统状态、设备型号、电平和各模块数据的读写
    /// </summary>
    public class DataCollection
    {
        /// <summary>
        /// 设备型号，数值即Project_Version
        /// </summary>
        public enum ProjectVersion
        {
            DA0408A = 0,
            DA0408 = 1,
            DA0206 = 2,
            DA0408F = 3,
            DA0206F = 4,
            DA0408B = 5,
            DA0408C = 6,
            DA0408X = 7,
            DA0404M = 8,
            DA0408M = 9,
            DA0408N = 10,
        }

        public enum Project_VersionEnum
        {
            /// <summary>
            /// The model with the short delay range, DA0408C.
            /// </summary>
            Project_E713 = ProjectVersion.DA0408C,
        }

        /// <summary>
        /// 设备搜索时回复的设备信息
        /// </summary>
        public class EquipmentInfomation
        {
            public string ipAndPort;
            public byte deviceModel;
            public string version;
        }

        private static DataCollection instance;

        /// <summary>
        /// GetProjectInfo reads this value on every call, so changing it changes the reported
        /// counts at once.
        /// </summary>
        public static int Project_Version = (int)ProjectVersion.DA0408;
        /// <summary>
        /// 1 after the model changed, until the FIR panel has been rebuilt for it.
        /// </summary>
        public static int VersionChange;
        /// <summary>
        /// 配置文件中的设备型号
        /// </summary>
        public static int deviceInfo;
        /// <summary>
        /// 通讯密码，放在搜索帧的模块、通道和参数ID中
        /// </summary>
        public static byte[] pcode = new byte[8];
        public static int func_view;
        public static byte sysvol_view;
        public static string LanguageType = "Chinese";

        /// <summary>
        /// 设备上报的电平 (dB) 和压缩指示
        /// </summary>
        public static double[] levelIn = new double[4];
        /// <summary>
        /// The array sizes 4 and 8 equal the largest input and output channel counts that
        /// GetProjectInfo returns for any model.
        /// </summary>
        public static double[] levelOut = new double[8];
        public static bool[] cprsledIn = new bool[4];
        public static bool[] cprsledOut = new bool[8];

        public System_State systemSate;
        public bool[] linkInGroup = new bool[8];
        public bool[] linkOutGroup = new bool[8];
        public List<EquipmentInfomation> EquipmentInfomationData = new List<EquipmentInfomation>();

        public HandleData handleBaseData = new HandleData();
        public HandleData handleEqualizerData = new HandleData();
        /// <summary>
        /// This field holds a HandleDynamicEQData object but is typed as HandleData.
        /// </summary>
        public HandleData handleDynamicEQData = new HandleDynamicEQData();
        public HandleData handleIIRData = new HandleData();
        public HandleData handleFreqShifterData = new HandleData();
        public HandleData handleFIRData = new HandleData();

        public static DataCollection GetInstance()
        {
            // The instance is created on the first call and never replaced; InitData resets its
            // contents instead.
            if (instance == null)
            {
                instance = new DataCollection();
            }
            return instance;
        }

        /// <summary>
        /// 初始状态：输入通道0，没有链接，没有设备
        /// </summary>
        public void InitData()
        {
            systemSate = new System_State { version = 1, channel_Type = Channel_Type.CHANNEL_IN };
            // New arrays replace the old ones, so any code still holding the previous arrays no
            // longer sees the current link state.
            linkInGroup = new bool[8];
            linkOutGroup = new bool[8];
            EquipmentInfomationData.Clear();
        }

        /// <summary>
        /// 当前型号的参数：InMaxChNum, OutMaxChNum, InMaxEqNum, OutMaxEqNum, InMaxDynEqNum, SampleRate
        /// </summary>
        public static int GetProjectInfo(string key)
        {
            // These defaults apply to every model not listed below, and also to a Project_Version
            // value outside the enum. For example, DA0408C gets 4 inputs, 8 outputs, 15 and 31 EQ
            // bands and 3 dynamic EQs.
            int inCh = 4, outCh = 8, inEq = 15, outEq = 31, dynEq = 3;
            switch ((ProjectVersion)Project_Version)
            {
                case ProjectVersion.DA0206:
                    inCh = 2; outCh = 6; inEq = 10; outEq = 15;
                    break;
                case ProjectVersion.DA0206F:
                    // DA0206F has the DA0206 counts but no dynamic EQ.
                    inCh = 2; outCh = 6; inEq = 10; outEq = 15; dynEq = 0;
                    break;
                case ProjectVersion.DA0408F:
                    dynEq = 0;
                    break;
                case ProjectVersion.DA0404M:
                    // DA0404M keeps 4 inputs but has 4 outputs with 15 EQ bands each.
                    outCh = 4; outEq = 15;
                    break;
            }
            switch (key)
            {
                case "InMaxChNum": return inCh;
                case "OutMaxChNum": return outCh;
                case "InMaxEqNum": return inEq;
                case "OutMaxEqNum": return outEq;
                case "InMaxDynEqNum": return dynEq;
                // The sample rate is 96000 for every model.
                case "SampleRate": return 96000;
                // Keys must match exactly, including case; any other key throws.
                default: throw new KeyNotFoundException(key);
            }
        }
    }
}
