using MyCommonFiles.MyModelClass.MyEnumClass;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AudioSystem.Data.StructData
{
    /// <summary>
    /// 一种设备型号的用户数据：参数、动态均衡器和FIR系数。
    /// The structures here are the ones that are sent, and the data handlers write into them.
    /// </summary>
    public class StuDAModel
    {
        /// <summary>
        /// 一个通道的FIR系数，按此布局整块发送（Set207）：512 little-endian floats, 2048 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct StructFIRCoefs
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public float[] firCoefs;
        }

        public class StructFIRCoefsData
        {
            public StructFIRCoefs[] stInFIRCoefs;
            public StructFIRCoefs[] stOutFIRCoefs;
            /// <summary>
            /// Models with one FIR per output keep it here instead of in the two arrays above.
            /// </summary>
            public StructFIRCoefs[] stFIRCoefs;
        }

        public struct StructInChParam
        {
            public StructDynamicEQ[] stDynamicEQ;
        }

        public class StructUserParam
        {
            public StructInChParam[] stInChParam;
        }

        public StructFIRCoefsData structFIRCoefsData = new StructFIRCoefsData();

        public StructUserParam structUserData = new StructUserParam();

        /// <summary>
        /// Every other parameter, keyed by channel type, channel, module and data id (ParamKey).
        /// </summary>
        public Dictionary<int, object> parameters = new Dictionary<int, object>();

        /// <summary>
        /// A model with inChNum inputs, dynEqNum dynamic EQ bands per input, and FIR slots: inFirNum
        /// on the inputs and outFirNum on the outputs, or, when single, outFirNum slots in
        /// stFIRCoefs.
        /// </summary>
        public StuDAModel(int inChNum, int dynEqNum, int inFirNum, int outFirNum, bool single = false)
        {
            if (inFirNum > 0)
            {
                structFIRCoefsData.stInFIRCoefs = NewFIRCoefs(inFirNum);
            }
            if (single)
            {
                structFIRCoefsData.stFIRCoefs = NewFIRCoefs(outFirNum);
            }
            else
            {
                structFIRCoefsData.stOutFIRCoefs = NewFIRCoefs(outFirNum);
            }
            structUserData.stInChParam = new StructInChParam[inChNum];
            for (int ch = 0; ch < inChNum; ch++)
            {
                structUserData.stInChParam[ch].stDynamicEQ = new StructDynamicEQ[dynEqNum];
                for (int band = 0; band < dynEqNum; band++)
                {
                    structUserData.stInChParam[ch].stDynamicEQ[band].freq = 1000;
                    structUserData.stInChParam[ch].stDynamicEQ[band].qval = 2;
                    structUserData.stInChParam[ch].stDynamicEQ[band].startTime = 10;
                    structUserData.stInChParam[ch].stDynamicEQ[band].releaseTime = 100;
                    structUserData.stInChParam[ch].stDynamicEQ[band].compressionRatio = 1;
                }
            }
        }

        public static int ParamKey(int channelType, int channelId, int moduleId, int dataId)
        {
            return (channelType << 24) | (channelId << 16) | (moduleId << 8) | dataId;
        }

        private static StructFIRCoefs[] NewFIRCoefs(int chNum)
        {
            StructFIRCoefs[] coefs = new StructFIRCoefs[chNum];
            for (int ch = 0; ch < chNum; ch++)
            {
                coefs[ch].firCoefs = new float[512];
            }
            return coefs;
        }

        /// <summary>
        /// The FIR slots of one side: the input slots, or the output (else the single) slots; null
        /// when the model has none there.
        /// </summary>
        public StructFIRCoefs[] FIRSlots(Channel_Type channelType)
        {
            return channelType == Channel_Type.CHANNEL_IN ? structFIRCoefsData.stInFIRCoefs
                : structFIRCoefsData.stOutFIRCoefs ?? structFIRCoefsData.stFIRCoefs;
        }

        /// <summary>
        /// Puts coefficients into a channel's FIR slot (past their end the slot is zero) and
        /// returns the slot to send, or null when the model has no FIR on that side.
        /// </summary>
        public StructFIRCoefs? SetFIRCoefs(Channel_Type channelType, int ch, double[] coefs)
        {
            StructFIRCoefs[] slots = FIRSlots(channelType);
            if (slots == null || ch >= slots.Length)
            {
                return null;
            }
            for (int i = 0; i < 512; i++)
            {
                slots[ch].firCoefs[i] = i < coefs.Length ? Convert.ToSingle(coefs[i]) : 0;
            }
            return slots[ch];
        }

        /// <summary>
        /// 输入通道的均衡器恢复默认值
        /// </summary>
        public void InitInputEqualizerData(int ch)
        {
            for (int module = (int)Module_Type.EQ1_PARAM_COEFS; module <= (int)Module_Type.EQ31_PARAM_COEFS; module++)
            {
                for (int data = (int)Equalizer_Data_ID.EN; data <= (int)Equalizer_Data_ID.FREQ; data++)
                {
                    parameters.Remove(ParamKey((int)Channel_Type.CHANNEL_IN, ch, module, data));
                }
            }
        }
    }

    public class StuDA0408A : StuDAModel
    {
        public StuDA0408A() : base(4, 3, 4, 8)
        {
        }
    }

    public class StuDA0408 : StuDAModel
    {
        public StuDA0408() : base(4, 3, 0, 8)
        {
        }
    }

    public class StuDA0206 : StuDAModel
    {
        public StuDA0206() : base(2, 3, 0, 6, true)
        {
        }
    }

    public class StuDA0408F : StuDAModel
    {
        public StuDA0408F() : base(4, 0, 0, 8, true)
        {
        }
    }

    public class StuDA0206F : StuDAModel
    {
        public StuDA0206F() : base(2, 0, 0, 6, true)
        {
        }
    }

    public class StuDA0408B : StuDAModel
    {
        public StuDA0408B() : base(4, 3, 4, 8)
        {
        }
    }

    public class StuDA0408C : StuDAModel
    {
        public StuDA0408C() : base(4, 3, 4, 8)
        {
        }
    }

    public class StuDA0408X : StuDAModel
    {
        public StuDA0408X() : base(4, 3, 4, 8)
        {
        }
    }

    public class StuDA0404M : StuDAModel
    {
        public StuDA0404M() : base(4, 3, 4, 4)
        {
        }
    }

    public class StuDA0408M : StuDAModel
    {
        public StuDA0408M() : base(4, 3, 4, 8)
        {
        }
    }

    public class StuDA0408N : StuDAModel
    {
        public StuDA0408N() : base(4, 3, 4, 8)
        {
        }
    }
}
