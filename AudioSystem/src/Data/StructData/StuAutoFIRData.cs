/*
 * Holds the working state for automatic FIR design on four input and eight output channels. Each
 * channel gets one parameter record with a coefficient buffer of FirOrder (512) doubles, a table
 * of EQ target points, gain and frequency limits, two read-spectrum buffers and sixteen magnitude
 * and phase curve arrays. The constructor sets defaults but leaves every curve array null.
 * init_spec_data_space must run before clear_spec_data_data can do anything, because clearing
 * stops at the first channel whose import_source_data is still null. init_read_spectxt_space
 * touches only the single channel picked from the current user state, and sizes that channel's
 * source or target read buffers.
 */
using System;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;

namespace AudioSystem.Data.StructData
{
    /// <summary>
    /// Both arrays are fixed at four and eight entries, and every method uses those literal bounds
    /// (4, 8) in its loops. Changing a channel count therefore means editing the constructor, both
    /// allocation loops and both clearing loops together.
    /// </summary>
    public class StuAutoFIRData
    {
        //处理后的频谱数据结构（每个进行处理的通道存储一个自动FIR需要的完整数据）
        public StructAutoFIRParam[] stInAutoFIRParam;  //4个输入通道进入自动处理FIR的数据结构
        /// <summary>
        /// The constructor writes fields straight into the elements of both arrays without
        /// constructing them first. That only works if StructAutoFIRParam is a value type, so each
        /// record lives inline in the array and is changed in place through its index.
        /// </summary>
        public StructAutoFIRParam[] stOutAutoFIRParam;//8个输出通道进入自动处理FIR的数据结构

        /// <summary>
        /// Sets defaults for all twelve channels but allocates no curve data. Callers must run
        /// init_spec_data_space before any code reads or zeroes those arrays, or they will meet
        /// null references.
        /// </summary>
        public StuAutoFIRData()
        {
            //初始化变量
            stInAutoFIRParam = new StructAutoFIRParam[4];
            stOutAutoFIRParam = new StructAutoFIRParam[8];
            for (int i = 0; i < 4; i++)
            {
                stInAutoFIRParam[i].FirOrder = 512;
                stInAutoFIRParam[i].source_path = "";
                stInAutoFIRParam[i].target_path = "";
                // The EQ table has 31 slots, and the loop below fills slots 0 to 15 with a
                // geometric frequency series, gain 0, Q of 2.0 and enable 0. Slots 16 to 30 keep
                // the all-zero default values of StructEQParam.
                stInAutoFIRParam[i].eqTargetParam = new StructEQParam[31];
                for (int j = 0; j < 16; j++)
                {
                    // Each step of j multiplies the frequency by 2^0.5875, about 1.503. So j = 0
                    // gives 19.7 × 1.503 ≈ 29.6, j = 1 gives about 44.5, and j = 15 gives 19.7 ×
                    // 2^9.40 ≈ 13,310.
                    stInAutoFIRParam[i].eqTargetParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stInAutoFIRParam[i].eqTargetParam[j].gain = 0;
                    stInAutoFIRParam[i].eqTargetParam[j].qval = 2.0;
                    stInAutoFIRParam[i].eqTargetParam[j].enable = 0;
                }
                // The buffer length is read from FirOrder, so FirOrder must be assigned before
                // this line. With 512, this gives 512 doubles that start at zero.
                stInAutoFIRParam[i].DesignFIRCoefs = new double[stInAutoFIRParam[i].FirOrder];
                                                                                              //光谱数组置0操作
                stInAutoFIRParam[i].OffsetGain = 0;
                // The curve arrays start as null. clear_spec_data_data treats a null
                // import_source_data as meaning nothing has been allocated yet, and returns.
                stInAutoFIRParam[i].import_source_data = null;
                stInAutoFIRParam[i].base_source_data = null;
                stInAutoFIRParam[i].import_target_data = null;
                stInAutoFIRParam[i].design_target_data = null;
                stInAutoFIRParam[i].target_curve_data = null;
                stInAutoFIRParam[i].autoFIR_target_data = null;
                stInAutoFIRParam[i].autoFIR_design_data = null;
                stInAutoFIRParam[i].final_autoFIR_data = null;
                // Both read buffers get a fresh default value with len 0 and null freq, Spec and
                // phase. When init_read_spectxt_space first sees the null freq, it allocates these
                // arrays.
                stInAutoFIRParam[i].readSourceSpecData = new StructReadSpecData();
                stInAutoFIRParam[i].readSourceSpecData.len = 0;
                stInAutoFIRParam[i].readSourceSpecData.freq = null;
                stInAutoFIRParam[i].readSourceSpecData.Spec = null;
                stInAutoFIRParam[i].readSourceSpecData.phase = null;
                stInAutoFIRParam[i].readTargetSpecData = new StructReadSpecData();
                stInAutoFIRParam[i].readTargetSpecData.len = 0;
                stInAutoFIRParam[i].readTargetSpecData.freq = null;
                stInAutoFIRParam[i].readTargetSpecData.Spec = null;
                stInAutoFIRParam[i].readTargetSpecData.phase = null;
                stInAutoFIRParam[i].OffsetGain = 0;
                // Every channel starts with gain bounds of -12 to 12 and frequency bounds of 20 to
                // 20000. No method in this class changes them again, clear_spec_data_data
                // included.
                stInAutoFIRParam[i].minGain = -12;
                stInAutoFIRParam[i].maxGain = 12;
                stInAutoFIRParam[i].minFreq = 20;
                stInAutoFIRParam[i].maxFreq = 20000;

                stInAutoFIRParam[i].base_phase_source_data = null;
                stInAutoFIRParam[i].import_phase_source_data = null;
                stInAutoFIRParam[i].import_phase_target_data = null;
                stInAutoFIRParam[i].design_phase_target_data = null;
                stInAutoFIRParam[i].target_phase_curve_data = null;
                stInAutoFIRParam[i].autoFIR_phase_target_data = null;
                stInAutoFIRParam[i].autoFIR_phase_design_data = null;
                stInAutoFIRParam[i].final_phase_autoFIR_data = null;
            }

            //重置OUT FIR数据
            for (int i = 0; i < 8; i++)
            {
                // Output channels receive the same default values as the input channels above,
                // including the same 16-point EQ series and the 512-entry coefficient buffer.
                stOutAutoFIRParam[i].FirOrder = 512;
                stOutAutoFIRParam[i].source_path = "";
                stOutAutoFIRParam[i].target_path = "";
                stOutAutoFIRParam[i].eqTargetParam = new StructEQParam[31];
                for (int j = 0; j < 16; j++)
                {
                    stOutAutoFIRParam[i].eqTargetParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stOutAutoFIRParam[i].eqTargetParam[j].gain = 0;
                    stOutAutoFIRParam[i].eqTargetParam[j].qval = 2.0;
                    stOutAutoFIRParam[i].eqTargetParam[j].enable = 0;

                }
                stOutAutoFIRParam[i].DesignFIRCoefs = new double[stOutAutoFIRParam[i].FirOrder];
                                                                                                //光谱数组置0操作
                stOutAutoFIRParam[i].import_source_data = null;
                stOutAutoFIRParam[i].base_source_data = null;
                stOutAutoFIRParam[i].import_target_data = null;
                stOutAutoFIRParam[i].design_target_data = null;
                stOutAutoFIRParam[i].target_curve_data = null;
                stOutAutoFIRParam[i].autoFIR_target_data = null;
                stOutAutoFIRParam[i].autoFIR_design_data = null;
                stOutAutoFIRParam[i].final_autoFIR_data = null;
                stOutAutoFIRParam[i].readSourceSpecData = new StructReadSpecData();
                stOutAutoFIRParam[i].readSourceSpecData.len = 0;
                stOutAutoFIRParam[i].readSourceSpecData.freq = null;
                stOutAutoFIRParam[i].readSourceSpecData.Spec = null;
                stOutAutoFIRParam[i].readSourceSpecData.phase = null;

                stOutAutoFIRParam[i].readTargetSpecData = new StructReadSpecData();
                stOutAutoFIRParam[i].readTargetSpecData.len = 0;
                stOutAutoFIRParam[i].readTargetSpecData.freq = null;
                stOutAutoFIRParam[i].readTargetSpecData.Spec = null;
                stOutAutoFIRParam[i].readTargetSpecData.phase = null;

                stOutAutoFIRParam[i].base_phase_source_data = null;
                stOutAutoFIRParam[i].import_phase_source_data = null;
                stOutAutoFIRParam[i].import_phase_target_data = null;
                stOutAutoFIRParam[i].design_phase_target_data = null;
                stOutAutoFIRParam[i].target_phase_curve_data = null;
                stOutAutoFIRParam[i].autoFIR_phase_target_data = null;
                stOutAutoFIRParam[i].autoFIR_phase_design_data = null;
                stOutAutoFIRParam[i].final_phase_autoFIR_data = null;

                stOutAutoFIRParam[i].OffsetGain = 0;
                stOutAutoFIRParam[i].minGain = -12;
                stOutAutoFIRParam[i].maxGain = 12;
                stOutAutoFIRParam[i].minFreq = 20;
                stOutAutoFIRParam[i].maxFreq = 20000;
            }
        }
        /// <summary>
        /// 初始化频谱数据空间
        /// </summary>
        /// <param name="size"></param>
        public void init_spec_data_space(int size)
        {
            // Each call replaces all sixteen curve arrays on all twelve channels with new arrays
            // of length size. Any earlier curve data is dropped from these records, though other
            // holders of the old arrays keep them. A negative size throws OverflowException at the
            // first allocation. A size of 0 gives empty arrays, and clear_spec_data_data then
            // treats those as allocated.
            for (int i = 0; i < 4; i++)
            {
                stInAutoFIRParam[i].import_source_data = new double[size];
                stInAutoFIRParam[i].base_source_data = new double[size];
                stInAutoFIRParam[i].import_target_data = new double[size];
                stInAutoFIRParam[i].design_target_data = new double[size];
                stInAutoFIRParam[i].target_curve_data = new double[size];
                stInAutoFIRParam[i].autoFIR_target_data = new double[size];
                stInAutoFIRParam[i].autoFIR_design_data = new double[size];
                stInAutoFIRParam[i].final_autoFIR_data = new double[size];

                // The phase arrays get the same length as the magnitude arrays.
                // clear_spec_data_data takes its loop bound from import_source_data alone and
                // indexes all sixteen arrays with it, so every array of a channel must keep this
                // shared size.
                stInAutoFIRParam[i].base_phase_source_data = new double[size];
                stInAutoFIRParam[i].import_phase_source_data = new double[size];
                stInAutoFIRParam[i].import_phase_target_data = new double[size];
                stInAutoFIRParam[i].design_phase_target_data = new double[size];
                stInAutoFIRParam[i].target_phase_curve_data = new double[size];
                stInAutoFIRParam[i].autoFIR_phase_target_data = new double[size];
                stInAutoFIRParam[i].autoFIR_phase_design_data = new double[size];
                stInAutoFIRParam[i].final_phase_autoFIR_data = new double[size];
                for (int j = 0; j < size; j++)
                {
                    stInAutoFIRParam[i].import_source_data[j] = 0d;
                    stInAutoFIRParam[i].base_source_data[j] = 0d;
                    stInAutoFIRParam[i].import_target_data[j] = 0d;
                    stInAutoFIRParam[i].design_target_data[j] = 0d;
                    stInAutoFIRParam[i].target_curve_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_target_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_design_data[j] = 0d;
                    stInAutoFIRParam[i].final_autoFIR_data[j] = 0d;

                    stInAutoFIRParam[i].base_phase_source_data[j] = 0d;
                    stInAutoFIRParam[i].import_phase_source_data[j] = 0d;
                    stInAutoFIRParam[i].import_phase_target_data[j] = 0d;
                    stInAutoFIRParam[i].design_phase_target_data[j] = 0d;
                    stInAutoFIRParam[i].target_phase_curve_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_phase_target_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_phase_design_data[j] = 0d;
                    stInAutoFIRParam[i].final_phase_autoFIR_data[j] = 0d;
                }
            }
            // Output channels are allocated with the same size, so all twelve channels and all
            // their curve arrays end up the same length.
            for (int i = 0; i < 8; i++)
            {
                stOutAutoFIRParam[i].import_source_data = new double[size];
                stOutAutoFIRParam[i].base_source_data = new double[size];
                stOutAutoFIRParam[i].import_target_data = new double[size];
                stOutAutoFIRParam[i].design_target_data = new double[size];
                stOutAutoFIRParam[i].target_curve_data = new double[size];
                stOutAutoFIRParam[i].autoFIR_target_data = new double[size];
                stOutAutoFIRParam[i].autoFIR_design_data = new double[size];
                stOutAutoFIRParam[i].final_autoFIR_data = new double[size];

                stOutAutoFIRParam[i].base_phase_source_data = new double[size];
                stOutAutoFIRParam[i].import_phase_source_data = new double[size];
                stOutAutoFIRParam[i].import_phase_target_data = new double[size];
                stOutAutoFIRParam[i].design_phase_target_data = new double[size];
                stOutAutoFIRParam[i].target_phase_curve_data = new double[size];
                stOutAutoFIRParam[i].autoFIR_phase_target_data = new double[size];
                stOutAutoFIRParam[i].autoFIR_phase_design_data = new double[size];
                stOutAutoFIRParam[i].final_phase_autoFIR_data = new double[size];
                for (int j = 0; j < size; j++)
                {
                    stOutAutoFIRParam[i].import_source_data[j] = 0d;
                    stOutAutoFIRParam[i].base_source_data[j] = 0d;
                    stOutAutoFIRParam[i].import_target_data[j] = 0d;
                    stOutAutoFIRParam[i].design_target_data[j] = 0d;
                    stOutAutoFIRParam[i].target_curve_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_target_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_design_data[j] = 0d;
                    stOutAutoFIRParam[i].final_autoFIR_data[j] = 0d;

                    stOutAutoFIRParam[i].base_phase_source_data[j] = 0d;
                    stOutAutoFIRParam[i].import_phase_source_data[j] = 0d;
                    stOutAutoFIRParam[i].import_phase_target_data[j] = 0d;
                    stOutAutoFIRParam[i].design_phase_target_data[j] = 0d;
                    stOutAutoFIRParam[i].target_phase_curve_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_phase_target_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_phase_design_data[j] = 0d;
                    stOutAutoFIRParam[i].final_phase_autoFIR_data[j] = 0d;
                }
            }
        }
        /// <summary>
        /// 清除频谱数据
        /// </summary>
        public void clear_spec_data_data()
        {
            // For each channel, inputs first and then outputs, this resets the EQ points, zeroes
            // the sixteen curve arrays in place and blanks both paths. It leaves DesignFIRCoefs,
            // OffsetGain, the gain and frequency limits and both read-spectrum buffers as they
            // are. The arrays are not replaced, so other code holding them sees the zeros.
            for (int i = 0; i < 4; i++)
            {
                // The return leaves the whole method, not just this channel. If input channel 0
                // was never allocated, nothing is cleared at all. The output channels are reached
                // only after all four inputs pass this check.
                if (stInAutoFIRParam[i].import_source_data == null)
                {
                    return;
                }
                // Puts EQ points 0 to 15 back to the constructor's values. For example, point 0
                // returns to about 29.6 with gain 0, Q 2.0 and enable 0.
                for (int j = 0; j < 16; j++)
                {
                    stInAutoFIRParam[i].eqTargetParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stInAutoFIRParam[i].eqTargetParam[j].gain = 0;
                    stInAutoFIRParam[i].eqTargetParam[j].qval = 2.0;
                    stInAutoFIRParam[i].eqTargetParam[j].enable = 0;
                }
                // The length of import_source_data bounds the loop for all sixteen arrays. Any
                // shorter sibling array would throw IndexOutOfRangeException. That cannot happen
                // while every array comes from the same init_spec_data_space call.
                int size = stInAutoFIRParam[i].import_source_data.Length;
                for (int j = 0; j < size; j++)
                {
                    stInAutoFIRParam[i].import_source_data[j] = 0d;
                    stInAutoFIRParam[i].base_source_data[j] = 0d;
                    stInAutoFIRParam[i].import_target_data[j] = 0d;
                    stInAutoFIRParam[i].design_target_data[j] = 0d;
                    stInAutoFIRParam[i].target_curve_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_target_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_design_data[j] = 0d;
                    stInAutoFIRParam[i].final_autoFIR_data[j] = 0d;

                    stInAutoFIRParam[i].base_phase_source_data[j] = 0d;
                    stInAutoFIRParam[i].import_phase_source_data[j] = 0d;
                    stInAutoFIRParam[i].import_phase_target_data[j] = 0d;
                    stInAutoFIRParam[i].design_phase_target_data[j] = 0d;
                    stInAutoFIRParam[i].target_phase_curve_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_phase_target_data[j] = 0d;
                    stInAutoFIRParam[i].autoFIR_phase_design_data[j] = 0d;
                    stInAutoFIRParam[i].final_phase_autoFIR_data[j] = 0d;
                }
                // Paths go back to the empty string, the same state the constructor leaves them
                // in, rather than to null.
                stInAutoFIRParam[i].source_path = "";
                stInAutoFIRParam[i].target_path = "";
            }
            for (int i = 0; i < 8; i++)
            {
                // The same early return applies here: one unallocated output channel stops the
                // clearing of every output channel after it.
                if (stOutAutoFIRParam[i].import_source_data == null)
                {
                    return;
                }
                for (int j = 0; j < 31; j++)
                {
                    stOutAutoFIRParam[i].eqTargetParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stOutAutoFIRParam[i].eqTargetParam[j].gain = 0;
                    stOutAutoFIRParam[i].eqTargetParam[j].qval = 2.0;
                    stOutAutoFIRParam[i].eqTargetParam[j].enable = 0;
                }

                int size = stOutAutoFIRParam[i].import_source_data.Length;
                for (int j = 0; j < size; j++)
                {
                    stOutAutoFIRParam[i].import_source_data[j] = 0d;
                    stOutAutoFIRParam[i].base_source_data[j] = 0d;
                    stOutAutoFIRParam[i].import_target_data[j] = 0d;
                    stOutAutoFIRParam[i].design_target_data[j] = 0d;
                    stOutAutoFIRParam[i].target_curve_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_target_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_design_data[j] = 0d;
                    stOutAutoFIRParam[i].final_autoFIR_data[j] = 0d;

                    stOutAutoFIRParam[i].base_phase_source_data[j] = 0d;
                    stOutAutoFIRParam[i].import_phase_source_data[j] = 0d;
                    stOutAutoFIRParam[i].import_phase_target_data[j] = 0d;
                    stOutAutoFIRParam[i].design_phase_target_data[j] = 0d;
                    stOutAutoFIRParam[i].target_phase_curve_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_phase_target_data[j] = 0d;
                    stOutAutoFIRParam[i].autoFIR_phase_design_data[j] = 0d;
                    stOutAutoFIRParam[i].final_phase_autoFIR_data[j] = 0d;
                }
                stOutAutoFIRParam[i].source_path = "";
                stOutAutoFIRParam[i].target_path = "";
            }
        }

        /// <summary>
        /// Prepares the read buffers of the channel currently chosen in the user state. Type 0
        /// targets readSourceSpecData, type 1 targets readTargetSpecData, and any other value falls
        /// out of the switch with no change. size is the capacity the three arrays must be able to
        /// hold.
        /// </summary>
        public void init_read_spectxt_space(byte type, int size)
        {
            // The channel comes from a User_State built on the DataCollection singleton's
            // systemSate. channel_ID must be 0 to 3 for inputs or 0 to 7 for outputs; any other
            // value makes the array index throw IndexOutOfRangeException.
            User_State user_State = new User_State(DataCollection.GetInstance().systemSate);
            switch (type)
            {
                //原频谱数据
                case 0:
                    // Any channel type other than CHANNEL_IN goes to the output array.
                    if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        // The old arrays are kept only when freq is strictly longer than size;
                        // otherwise freq, Spec and phase are all replaced with arrays of exactly
                        // size. With freq of length 1000, size 800 keeps the old arrays, while
                        // size 1000 or 1200 allocates new ones. Only freq is checked, which works
                        // because the three arrays are always allocated together here.
                        if (stInAutoFIRParam[user_State.channel_ID].readSourceSpecData.freq == null ||
                            !(stInAutoFIRParam[user_State.channel_ID].readSourceSpecData.freq.Length > size))  //导入频谱数据，需要Data图形开辟新的readSpecDate数据
                        {
                            stInAutoFIRParam[user_State.channel_ID].readSourceSpecData.freq = new double[size];   //将DATA图形的XY点数设置为输入光谱文件点数
                            stInAutoFIRParam[user_State.channel_ID].readSourceSpecData.Spec = new double[size];   //将DATA图形的XY点数设置为输入光谱文件单位
                            stInAutoFIRParam[user_State.channel_ID].readSourceSpecData.phase = new double[size]; //将DATA图形的XY点数设置为输入相位文件点数
                        }
                        // len is reset whether or not the arrays were reused. A reused buffer
                        // therefore starts at count 0, while its earlier values remain in freq,
                        // Spec and phase beyond the reset count.
                        stInAutoFIRParam[user_State.channel_ID].readSourceSpecData.len = 0;                      //始终重置len  为原始文件读取提供支持

                    }
                    else
                    {
                        // The output-channel branch applies the same rule: reuse only when freq is
                        // strictly longer than size, then always reset len.
                        if (stOutAutoFIRParam[user_State.channel_ID].readSourceSpecData.freq == null ||
                            !(stOutAutoFIRParam[user_State.channel_ID].readSourceSpecData.freq.Length > size))//导入频谱数据，需要Data图形开辟新的readSpecDate数据
                        {
                            stOutAutoFIRParam[user_State.channel_ID].readSourceSpecData.freq = new double[size];   //将DATA图形的XY点数设置为输入文件点数
                            stOutAutoFIRParam[user_State.channel_ID].readSourceSpecData.Spec = new double[size];   //将DATA图形的XY点数设置为输入光谱文件单位
                            stOutAutoFIRParam[user_State.channel_ID].readSourceSpecData.phase = new double[size]; //将DATA图形的XY点数设置为输入相位文件点数
                        }
                        stOutAutoFIRParam[user_State.channel_ID].readSourceSpecData.len = 0;                     //始终重置len  为原始文件读取提供支持

                    }
                    break;
                //目标频谱数据
                case 1:
                    // The target buffers follow the same reuse-or-allocate rule and len reset as
                    // the source buffers in case 0, but act on readTargetSpecData of the same
                    // selected channel. The source buffers are left untouched.
                    if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        if (stInAutoFIRParam[user_State.channel_ID].readTargetSpecData.freq == null ||
                            !(stInAutoFIRParam[user_State.channel_ID].readTargetSpecData.freq.Length > size))  //导入频谱数据，需要Data图形开辟新的readSpecDate数据
                        {
                            stInAutoFIRParam[user_State.channel_ID].readTargetSpecData.freq = new double[size];   //将DATA图形的XY点数设置为输入光谱文件点数
                            stInAutoFIRParam[user_State.channel_ID].readTargetSpecData.Spec = new double[size];   //将DATA图形的XY点数设置为输入光谱文件单位
                            stInAutoFIRParam[user_State.channel_ID].readTargetSpecData.phase = new double[size]; //将DATA图形的XY点数设置为输入相位文件点数
                        }
                        stInAutoFIRParam[user_State.channel_ID].readTargetSpecData.len = 0;                      //始终重置len  为原始文件读取提供支持

                    }
                    else
                    {
                        if (stOutAutoFIRParam[user_State.channel_ID].readTargetSpecData.freq == null ||
                            !(stOutAutoFIRParam[user_State.channel_ID].readTargetSpecData.freq.Length > size))//导入频谱数据，需要Data图形开辟新的readSpecDate数据
                        {
                            stOutAutoFIRParam[user_State.channel_ID].readTargetSpecData.freq = new double[size];   //将DATA图形的XY点数设置为输入文件点数
                            stOutAutoFIRParam[user_State.channel_ID].readTargetSpecData.Spec = new double[size];   //将DATA图形的XY点数设置为输入光谱文件单位
                            stOutAutoFIRParam[user_State.channel_ID].readTargetSpecData.phase = new double[size]; //将DATA图形的XY点数设置为输入相位文件点数
                        }
                        stOutAutoFIRParam[user_State.channel_ID].readTargetSpecData.len = 0;                     //始终重置len  为原始文件读取提供支持

                    }
                    break;
            }
        }
    }
}
