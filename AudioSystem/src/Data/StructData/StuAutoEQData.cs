/*
 * Holds the automatic-EQ working state for 4 input and 8 output channels, one StructAutoEQParam
 * per channel. The constructor fills each channel with default filter bands, gain and frequency
 * limits and band counts, and leaves every spectrum array null. init_spec_data_space must run
 * before clear_spec_data_data can do any work, because that method stops at the first channel
 * whose inport_source_data is still null. init_read_spectxt_space sizes the read buffers of only
 * the channel named in the current user state. clear_designeq_param resets the design bands of a
 * single channel.
 */
using System;

namespace AudioSystem.Data.StructData
{
    public class StuAutoEQData
    {
        /// <summary>
        /// One entry per input channel; every method here indexes it 0 to 3, so a longer array
        /// would not be filled or cleared past index 3.
        /// </summary>
        public StructAutoEQParam[] stInAutoEQParam;
        /// <summary>
        /// One entry per output channel, indexed 0 to 7 by every loop in this class.
        /// </summary>
        public StructAutoEQParam[] stOutAutoEQParam;

        /// <summary>
        /// Builds both channel arrays and writes defaults into each element in place. Input and
        /// output channels get the same defaults except for nEQnum.
        /// </summary>
        public StuAutoEQData()
        {
            stInAutoEQParam = new StructAutoEQParam[4];
            stOutAutoEQParam = new StructAutoEQParam[8];

            #region 4個Input Ch.
            for (int i = 0; i < 4; i++)
            {
                stInAutoEQParam[i].source_path = "";
                stInAutoEQParam[i].target_path = "";
                // The band array has 31 slots, but only the first 16 get a frequency and Q here.
                // Slots 16 to 30 stay at their default values until clear_spec_data_data writes
                // all 31 target slots.
                stInAutoEQParam[i].eqTargetParam = new StructEQParam[31];

                for (int j = 0; j < 16; j++)
                {
                    // Band frequencies rise geometrically, and each index multiplies the previous
                    // value by 2^0.5875, about 1.503. For example, j = 0 gives 19.7 × 1.503 ≈
                    // 29.6, and j = 15 gives 19.7 × 2^9.40 ≈ 13,310. Every band starts disabled
                    // with gain 0 and Q 2.
                    stInAutoEQParam[i].eqTargetParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stInAutoEQParam[i].eqTargetParam[j].gain = 0;
                    stInAutoEQParam[i].eqTargetParam[j].qval = 2;
                    stInAutoEQParam[i].eqTargetParam[j].enable = 0;
                }


                // The design bands get the same 16-slot defaults as the target bands. They are
                // kept as a separate array so that clear_designeq_param can reset them alone.
                stInAutoEQParam[i].eqDesignParam = new StructEQParam[31];

                for (int j = 0; j < 16; j++)
                {
                    stInAutoEQParam[i].eqDesignParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stInAutoEQParam[i].eqDesignParam[j].gain = 0;
                    stInAutoEQParam[i].eqDesignParam[j].qval = 2;
                    stInAutoEQParam[i].eqDesignParam[j].enable = 0;
                }

                stInAutoEQParam[i].OffsetGain = 0;
                // All eight spectrum arrays stay null until init_spec_data_space allocates them.
                // Code that indexes them before that call will throw.
                stInAutoEQParam[i].inport_source_data = null;
                stInAutoEQParam[i].base_source_data = null;
                stInAutoEQParam[i].inport_target_data = null;
                stInAutoEQParam[i].design_target_data = null;
                stInAutoEQParam[i].target_curve_data = null;

                stInAutoEQParam[i].autoeq_target_data = null;
                stInAutoEQParam[i].autoeq_design_data = null;
                stInAutoEQParam[i].final_autoeq_data = null;
                
                // The read buffers start with len 0 and null arrays. init_read_spectxt_space
                // allocates them later, and only for the channel currently selected.
                stInAutoEQParam[i].readSourceSpecData = new StructReadSpecData();
                stInAutoEQParam[i].readSourceSpecData.len = 0;
                stInAutoEQParam[i].readSourceSpecData.freq = null;
                stInAutoEQParam[i].readSourceSpecData.Spec = null;
                stInAutoEQParam[i].readSourceSpecData.phase = null; 
                
                stInAutoEQParam[i].readTargetSpecData = new StructReadSpecData(); 
                stInAutoEQParam[i].readTargetSpecData.len = 0;
                stInAutoEQParam[i].readTargetSpecData.freq = null;
                stInAutoEQParam[i].readTargetSpecData.Spec = null;
                stInAutoEQParam[i].readTargetSpecData.phase = null; 
                
                stInAutoEQParam[i].OffsetGain = 0;  
                // Default limits: gain from -12 to +12, frequency from 20 to 20000, and the bands
                // start at index 0.
                stInAutoEQParam[i].minGain = -12;    
                stInAutoEQParam[i].maxGain = 12;    
                stInAutoEQParam[i].minFreq = 20;    
                stInAutoEQParam[i].maxFreq = 20000; 
                stInAutoEQParam[i].startEqIdx = 0;
                // Input channels default to 7 bands, while output channels get 15 further down.
                stInAutoEQParam[i].nEQnum = 7;      
            }
            #endregion

            #region 8個OutputCh.
            for (int i = 0; i < 8; i++)
            {
                stOutAutoEQParam[i].source_path = "";
                stOutAutoEQParam[i].target_path = "";
                stOutAutoEQParam[i].eqTargetParam = new StructEQParam[31];

                for (int j = 0; j < 16; j++)
                {
                    stOutAutoEQParam[i].eqTargetParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stOutAutoEQParam[i].eqTargetParam[j].gain = 0;
                    stOutAutoEQParam[i].eqTargetParam[j].qval = 2;
                    stOutAutoEQParam[i].eqTargetParam[j].enable = 0;
                }


                stOutAutoEQParam[i].eqDesignParam = new StructEQParam[31];

                for (int j = 0; j < 16; j++)
                {
                    stOutAutoEQParam[i].eqDesignParam[j].freq = 19.7 * Math.Pow(2, (j + 1) * 0.5875052147058824);
                    stOutAutoEQParam[i].eqDesignParam[j].gain = 0;
                    stOutAutoEQParam[i].eqDesignParam[j].qval = 2;
                    stOutAutoEQParam[i].eqDesignParam[j].enable = 0;
                }

                stOutAutoEQParam[i].inport_source_data = null;
                stOutAutoEQParam[i].base_source_data = null;
                stOutAutoEQParam[i].inport_target_data = null;
                stOutAutoEQParam[i].design_target_data = null;
                stOutAutoEQParam[i].target_curve_data = null;
                stOutAutoEQParam[i].autoeq_target_data = null;
                stOutAutoEQParam[i].autoeq_design_data = null;
                stOutAutoEQParam[i].final_autoeq_data = null;
                stOutAutoEQParam[i].readSourceSpecData = new StructReadSpecData();
                stOutAutoEQParam[i].readSourceSpecData.len = 0;
                stOutAutoEQParam[i].readSourceSpecData.freq = null;
                stOutAutoEQParam[i].readSourceSpecData.Spec = null;
                stOutAutoEQParam[i].readSourceSpecData.phase = null;

                stOutAutoEQParam[i].readTargetSpecData = new StructReadSpecData();
                stOutAutoEQParam[i].readTargetSpecData.len = 0;
                stOutAutoEQParam[i].readTargetSpecData.freq = null;
                stOutAutoEQParam[i].readTargetSpecData.Spec = null;
                stOutAutoEQParam[i].readTargetSpecData.phase = null;

                stOutAutoEQParam[i].OffsetGain = 0;
                stOutAutoEQParam[i].minGain = -12;
                stOutAutoEQParam[i].maxGain = 12;
                stOutAutoEQParam[i].minFreq = 20;
                stOutAutoEQParam[i].maxFreq = 20000;
                stOutAutoEQParam[i].startEqIdx = 0;
                // Output channels default to 15 bands, against 7 for inputs.
                stOutAutoEQParam[i].nEQnum = 15;
            }
            #endregion
        }

        /// <summary>
        /// Gives all 12 channels eight new spectrum arrays of length size, each holding zeros.
        /// Earlier arrays are replaced, not resized, so any data they held is dropped. A size of 0
        /// gives empty arrays, and a negative size makes the array creation throw an
        /// OverflowException.
        /// </summary>
        public void init_spec_data_space(int size)
        {
            for (int i = 0; i < 4; ++i)
            {
                stInAutoEQParam[i].inport_source_data = new double[size];
                stInAutoEQParam[i].base_source_data = new double[size];
                stInAutoEQParam[i].inport_target_data = new double[size];
                stInAutoEQParam[i].design_target_data = new double[size];
                stInAutoEQParam[i].target_curve_data = new double[size];

                stInAutoEQParam[i].autoeq_target_data = new double[size];
                stInAutoEQParam[i].autoeq_design_data = new double[size];
                stInAutoEQParam[i].final_autoeq_data = new double[size];

                for (int j = 0; j < size; ++j)
                {
                    stInAutoEQParam[i].inport_source_data[j] = 0.0;
                    stInAutoEQParam[i].base_source_data[j] = 0.0;
                    stInAutoEQParam[i].inport_target_data[j] = 0.0;
                    stInAutoEQParam[i].design_target_data[j] = 0.0;
                    stInAutoEQParam[i].target_curve_data[j] = 0.0;

                    stInAutoEQParam[i].autoeq_target_data[j] = 0.0;
                    stInAutoEQParam[i].autoeq_design_data[j] = 0.0;
                    stInAutoEQParam[i].final_autoeq_data[j] = 0.0;
                }
            }

            for (int i = 0; i < 8; ++i)
            {
                stOutAutoEQParam[i].inport_source_data = new double[size];
                stOutAutoEQParam[i].base_source_data = new double[size];
                stOutAutoEQParam[i].inport_target_data = new double[size];
                stOutAutoEQParam[i].design_target_data = new double[size];
                stOutAutoEQParam[i].target_curve_data = new double[size];

                stOutAutoEQParam[i].autoeq_target_data = new double[size];
                stOutAutoEQParam[i].autoeq_design_data = new double[size];
                stOutAutoEQParam[i].final_autoeq_data = new double[size];

                for (int j = 0; j < size; ++j)
                {
                    stOutAutoEQParam[i].inport_source_data[j] = 0.0;
                    stOutAutoEQParam[i].base_source_data[j] = 0.0;
                    stOutAutoEQParam[i].inport_target_data[j] = 0.0;
                    stOutAutoEQParam[i].design_target_data[j] = 0.0;
                    stOutAutoEQParam[i].target_curve_data[j] = 0.0;

                    stOutAutoEQParam[i].autoeq_target_data[j] = 0.0;
                    stOutAutoEQParam[i].autoeq_design_data[j] = 0.0;
                    stOutAutoEQParam[i].final_autoeq_data[j] = 0.0;
                }
            }
        }

        /// <summary>
        /// Resets the first 16 design bands of one channel to the constructor defaults. Target
        /// bands, spectra, paths and limits are left as they are. The ch value must be 0 to 3 for
        /// inputs or 0 to 7 for outputs, or the indexing throws.
        /// </summary>
        public void clear_designeq_param(int type, int ch)
        {
            // Only type 0 selects an input channel; any other value, including 2 or 255, resets an
            // output channel.
            if (type == 0) //In
            {
                for (int i = 0; i < 16; ++i)
                {
                    stInAutoEQParam[ch].eqDesignParam[i].freq = 19.7 * Math.Pow(2, (i + 1) * 0.5875052147058824);
                    stInAutoEQParam[ch].eqDesignParam[i].gain = 0;
                    stInAutoEQParam[ch].eqDesignParam[i].qval = 2;
                    stInAutoEQParam[ch].eqDesignParam[i].enable = 0;
                }
            }
            else
            {
                for (int i = 0; i < 16; ++i)
                {
                    stOutAutoEQParam[ch].eqDesignParam[i].freq = 19.7 * Math.Pow(2, (i + 1) * 0.5875052147058824);
                    stOutAutoEQParam[ch].eqDesignParam[i].gain = 0;
                    stOutAutoEQParam[ch].eqDesignParam[i].qval = 2;
                    stOutAutoEQParam[ch].eqDesignParam[i].enable = 0;
                }
            }
        }


        /// <summary>
        /// Returns every channel to a blank state: all 31 target bands, the first 16 design bands,
        /// zeroed spectrum arrays and empty source and target paths. Read buffers, OffsetGain, the
        /// limits and nEQnum are not touched.
        /// </summary>
        public void clear_spec_data_data()
        {
            for (int k = 0; k < 4; ++k)
            {
                // This return leaves the whole method, not just the loop. A null array on any
                // input channel therefore also skips every later input channel and all 8 output
                // channels. Before init_spec_data_space, the method does nothing at all.
                if (stInAutoEQParam[k].inport_source_data == null) return;
                // Unlike the constructor, this loop writes all 31 target slots with the same
                // geometric formula, so slots 16 to 30 get frequencies above the 16th band.
                for (int i = 0; i < 31; ++i)
                {
                    stInAutoEQParam[k].eqTargetParam[i].freq = 19.7 * Math.Pow(2, (i + 1) * 0.5875052147058824);
                    stInAutoEQParam[k].eqTargetParam[i].gain = 0;
                    stInAutoEQParam[k].eqTargetParam[i].qval = 2;
                    stInAutoEQParam[k].eqTargetParam[i].enable = 0;
                }

                for (int i = 0; i < 16; ++i)
                {
                    stInAutoEQParam[k].eqDesignParam[i].freq = 19.7 * Math.Pow(2, (i + 1) * 0.5875052147058824);
                    stInAutoEQParam[k].eqDesignParam[i].gain = 0;
                    stInAutoEQParam[k].eqDesignParam[i].qval = 2;
                    stInAutoEQParam[k].eqDesignParam[i].enable = 0;
                }

                // The clearing length comes only from inport_source_data. The other seven arrays
                // must be at least as long, which holds when init_spec_data_space created them all
                // with one size.
                int spec_amount = stInAutoEQParam[k].inport_source_data.Length;
                for (int i = 0; i < spec_amount; ++i)
                {
                    stInAutoEQParam[k].inport_source_data[i] = 0.0;
                    stInAutoEQParam[k].base_source_data[i] = 0.0;
                    stInAutoEQParam[k].inport_target_data[i] = 0.0;
                    stInAutoEQParam[k].design_target_data[i] = 0.0;
                    stInAutoEQParam[k].target_curve_data[i] = 0.0;
                    stInAutoEQParam[k].autoeq_target_data[i] = 0.0;
                    stInAutoEQParam[k].autoeq_design_data[i] = 0.0;
                    stInAutoEQParam[k].final_autoeq_data[i] = 0.0;
                }

                // The paths are cleared last, after the arrays, and use "" rather than null, as
                // the constructor does.
                stInAutoEQParam[k].source_path = "";
                stInAutoEQParam[k].target_path = "";
            }


            for (int k = 0; k < 8; ++k)
            {
                // The same early return applies to output channels: the first output channel with
                // null spectra ends the method for every channel after it.
                if (stOutAutoEQParam[k].inport_source_data == null) return;
                for (int i = 0; i < 31; ++i)
                {
                    stOutAutoEQParam[k].eqTargetParam[i].freq = 19.7 * Math.Pow(2, (i + 1) * 0.5875052147058824);
                    stOutAutoEQParam[k].eqTargetParam[i].gain = 0;
                    stOutAutoEQParam[k].eqTargetParam[i].qval = 2;
                    stOutAutoEQParam[k].eqTargetParam[i].enable = 0;
                }

                for (int i = 0; i < 16; ++i)
                {
                    stOutAutoEQParam[k].eqDesignParam[i].freq = 19.7 * Math.Pow(2, (i + 1) * 0.5875052147058824);
                    stOutAutoEQParam[k].eqDesignParam[i].gain = 0;
                    stOutAutoEQParam[k].eqDesignParam[i].qval = 2;
                    stOutAutoEQParam[k].eqDesignParam[i].enable = 0;
                }

                // As with the inputs, the length comes from inport_source_data alone, so the other
                // seven output arrays must be at least as long.
                int spec_amount = stOutAutoEQParam[k].inport_source_data.Length;
                for (int i = 0; i < spec_amount; ++i)
                {
                    stOutAutoEQParam[k].inport_source_data[i] = 0.0;
                    stOutAutoEQParam[k].base_source_data[i] = 0.0;
                    stOutAutoEQParam[k].inport_target_data[i] = 0.0;
                    stOutAutoEQParam[k].design_target_data[i] = 0.0;
                    stOutAutoEQParam[k].target_curve_data[i] = 0.0;
                    stOutAutoEQParam[k].autoeq_target_data[i] = 0.0;
                    stOutAutoEQParam[k].autoeq_design_data[i] = 0.0;
                    stOutAutoEQParam[k].final_autoeq_data[i] = 0.0;
                }


                stOutAutoEQParam[k].source_path = "";
                stOutAutoEQParam[k].target_path = "";
            }
        }


        /// <summary>
        /// Prepares the read buffers of the channel chosen in the current user state. Type 0
        /// selects the source buffers and type 1 the target buffers; any other type changes
        /// nothing. The channel comes from the state, not from a parameter.
        /// </summary>
        public void init_read_spectxt_space(byte type, int size)
        {
            // A new User_State is built on each call from DataCollection's systemSate. Its
            // channel_Type picks the input or output array, and its channel_ID is the index, which
            // must fit that array's range.
            MyCommonFiles.MyModelClass.SystemAndUserState.User_State stUserState = new MyCommonFiles.MyModelClass.SystemAndUserState.User_State(DataCollection.GetInstance().systemSate);
            // No default case exists, so a type other than 0 or 1 returns without allocating or
            // resetting len.
            switch (type)
            {
                case 0:
                    if(stUserState.channel_Type == MyCommonFiles.MyModelClass.MyEnumClass.Channel_Type.CHANNEL_IN)
                    {
                        // New buffers are made when none exist or when the current length is not
                        // larger than size, so an equal length also reallocates. For example, with
                        // length 100, size 50 keeps the old arrays, while size 100 or 120 replaces
                        // them. Buffers that are kept still hold their old values.
                        if (stInAutoEQParam[stUserState.channel_ID].readSourceSpecData.freq == null || stInAutoEQParam[stUserState.channel_ID].readSourceSpecData.freq.Length <= size)
                        {
                            stInAutoEQParam[stUserState.channel_ID].readSourceSpecData.freq = new double[size];
                            stInAutoEQParam[stUserState.channel_ID].readSourceSpecData.Spec = new double[size];
                            stInAutoEQParam[stUserState.channel_ID].readSourceSpecData.phase = new double[size];
                        }
                        // len goes back to 0 whether or not the arrays were replaced. This marks
                        // the buffer as empty without clearing its contents.
                        stInAutoEQParam[stUserState.channel_ID].readSourceSpecData.len = 0;
                    }
                    else
                    {
                        // Any channel_Type other than CHANNEL_IN is treated as an output channel.
                        // The same allocation rule applies here.
                        if (stOutAutoEQParam[stUserState.channel_ID].readSourceSpecData.freq == null || stOutAutoEQParam[stUserState.channel_ID].readSourceSpecData.freq.Length <= size)
                        {
                            stOutAutoEQParam[stUserState.channel_ID].readSourceSpecData.freq = new double[size];
                            stOutAutoEQParam[stUserState.channel_ID].readSourceSpecData.Spec = new double[size];
                            stOutAutoEQParam[stUserState.channel_ID].readSourceSpecData.phase = new double[size];
                        }
                        stOutAutoEQParam[stUserState.channel_ID].readSourceSpecData.len = 0;
                    }

               
                    break;
                // The target path mirrors case 0, but on readTargetSpecData, with the same
                // reallocation rule and the same len reset.
                case 1:
                    if (stUserState.channel_Type == MyCommonFiles.MyModelClass.MyEnumClass.Channel_Type.CHANNEL_IN)
                    {
                        if (stInAutoEQParam[stUserState.channel_ID].readTargetSpecData.freq == null || stInAutoEQParam[stUserState.channel_ID].readTargetSpecData.freq.Length <= size)
                        {
                            stInAutoEQParam[stUserState.channel_ID].readTargetSpecData.freq = new double[size];
                            stInAutoEQParam[stUserState.channel_ID].readTargetSpecData.Spec = new double[size];
                            stInAutoEQParam[stUserState.channel_ID].readTargetSpecData.phase = new double[size];
                        }
                        stInAutoEQParam[stUserState.channel_ID].readTargetSpecData.len = 0;
                    }
                    else
                    {
                        if (stOutAutoEQParam[stUserState.channel_ID].readTargetSpecData.freq == null || stOutAutoEQParam[stUserState.channel_ID].readTargetSpecData.freq.Length <= size)
                        {
                            stOutAutoEQParam[stUserState.channel_ID].readTargetSpecData.freq = new double[size];
                            stOutAutoEQParam[stUserState.channel_ID].readTargetSpecData.Spec = new double[size];
                            stOutAutoEQParam[stUserState.channel_ID].readTargetSpecData.phase = new double[size];
                        }
                        stOutAutoEQParam[stUserState.channel_ID].readTargetSpecData.len = 0;
                    }
                break;
            }

        }
    }
}
