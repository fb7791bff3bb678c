/*
 * Plain data carriers for the audio model: one equalizer band, an imported spectrum, each
 * channel's auto EQ and auto FIR working data, and one dynamic EQ band laid out byte for byte as
 * the device receives it. Only StructDynamicEQ has a fixed layout; the others hold managed arrays
 * and strings and are just passed around in memory. Copying any of these structs copies the array
 * references, so a copy and its source share the same arrays.
 */
using System.Runtime.InteropServices;

namespace AudioSystem.Data.StructData
{
    /// <summary>
    /// 一段均衡器的参数
    /// </summary>
    public struct StructEQParam
    {
        public double freq;
        public double gain;
        public double qval;
        /// <summary>
        /// The switch is kept as an int, unlike the byte enable of StructDynamicEQ.
        /// </summary>
        public int enable;
    }

    /// <summary>
    /// 导入的频谱数据（频率、幅度、相位）
    /// </summary>
    public struct StructReadSpecData
    {
        /// <summary>
        /// The point count is kept beside the arrays; nothing here checks it against their lengths.
        /// </summary>
        public int len;
        public double[] freq;
        public double[] Spec;
        public double[] phase;
    }

    /// <summary>
    /// 一个通道的自动EQ数据
    /// </summary>
    public struct StructAutoEQParam
    {
        public string source_path;
        public string target_path;
        public StructEQParam[] eqTargetParam;
        public StructEQParam[] eqDesignParam;
        public double OffsetGain;
        public double minFreq;
        public double maxFreq;
        public double minGain;
        public double maxGain;
        public int startEqIdx;
        public int nEQnum;
        public double[] inport_source_data;
        public double[] base_source_data;
        public double[] inport_target_data;
        public double[] design_target_data;
        public double[] target_curve_data;
        public double[] autoeq_target_data;
        public double[] autoeq_design_data;
        public double[] final_autoeq_data;
        public StructReadSpecData readSourceSpecData;
        public StructReadSpecData readTargetSpecData;
    }

    /// <summary>
    /// 一个通道的自动FIR数据；相位曲线以度为单位
    /// </summary>
    public struct StructAutoFIRParam
    {
        public int FirOrder;
        public string source_path;
        public string target_path;
        public StructEQParam[] eqTargetParam;
        public double[] DesignFIRCoefs;
        public double OffsetGain;
        public double minFreq;
        public double maxFreq;
        public double minGain;
        public double maxGain;
        public double[] import_source_data;
        public double[] base_source_data;
        public double[] import_target_data;
        public double[] design_target_data;
        public double[] target_curve_data;
        public double[] autoFIR_target_data;
        public double[] autoFIR_design_data;
        public double[] final_autoFIR_data;
        public double[] base_phase_source_data;
        public double[] import_phase_source_data;
        public double[] import_phase_target_data;
        public double[] design_phase_target_data;
        public double[] target_phase_curve_data;
        public double[] autoFIR_phase_target_data;
        public double[] autoFIR_phase_design_data;
        public double[] final_phase_autoFIR_data;
        public StructReadSpecData readSourceSpecData;
        public StructReadSpecData readTargetSpecData;
    }

    /// <summary>
    /// 一段动态均衡器，按此布局整段发送给设备（DynEQ_TYPE）：
    /// 4 one-byte fields, then 7 little-endian doubles, 60 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StructDynamicEQ
    {
        /// <summary>
        /// Field order and Pack = 1 fix the wire layout: the four bytes fill offsets 0 to 3 and the
        /// doubles follow with no padding, so 4 + 7 × 8 = 60 bytes. Reordering or adding a field
        /// changes what the device reads.
        /// </summary>
        public byte enable;
        public byte type;
        public byte slope;
        public byte startupMode;
        /// <summary>
        /// The doubles sit at offsets 4, 12, 20, 28, 36, 44 and 52, in declaration order.
        /// </summary>
        public double qval;
        public double gain;
        public double freq;
        public double startTime;
        public double releaseTime;
        public double compressionRatio;
        public double startLevel;
    }
}
