/*
 * Stores and fetches the current model's parameters on the PC side and sends changes to the
 * device. The base handler keeps each value in the model's parameter dictionary under its packed
 * key, with DefaultValue deciding both the value of an unwritten key and the type a written value
 * is converted to. SendValue writes through Data_handle to the chosen channel and its linked ones,
 * then queues one frame encoded by Payload. The dynamic EQ handler keeps its bands in the
 * StructDynamicEQ array instead, and uses the dictionary only for modules outside that range.
 */
using AudioSystem.Data.StructData;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;

namespace AudioSystem.Data.UserData
{
    /// <summary>
    /// 读写当前型号的一个参数：读时value为null，返回调用者拆箱的类型（int、double或bool）；写时保存value
    /// </summary>
    public class HandleData
    {
        /// <summary>
        /// The model is looked up on every call, so a model change or a reset by ChangeUserData
        /// takes effect at once.
        /// </summary>
        public virtual object Data_handle(User_State userState, object value)
        {
            StuDAModel model = StructUserData.GetModelData(DataCollection.Project_Version);
            int key = StuDAModel.ParamKey((int)userState.channel_Type, userState.channel_ID, userState.module_ID, userState.data_ID);
            object defaultValue = DefaultValue(userState.module_ID, userState.data_ID);
            if (userState.readAndWrite_Type == ReadAndWrite_Type.WRITE)
            {
                // The stored type follows the default, not the caller: writing int 1 to an EN id
                // stores true, and writing 5 to QVAL stores 5.0. A value that cannot convert, null
                // included, since every default is a value type, throws before anything is stored.
                model.parameters[key] = Convert.ChangeType(value, defaultValue.GetType());
                return model.parameters[key];
            }
            object stored;
            // An unwritten key yields its default without adding it to the dictionary.
            return model.parameters.TryGetValue(key, out stored) ? stored : defaultValue;
        }

        /// <summary>
        /// Writes a value to the channel in userState and to every linked channel of that side,
        /// then sends it once for the channel in userState, with the linked channels' mask in
        /// Linkage (see Payload).
        /// </summary>
        public void SendValue(User_State userState, object value)
        {
            DataCollection dataCollection = DataCollection.GetInstance();
            bool[] linkGroup = userState.channel_Type == Channel_Type.CHANNEL_IN ? dataCollection.linkInGroup : dataCollection.linkOutGroup;
            byte selected = userState.channel_ID;
            // The state is forced to a write so that each Data_handle call below stores the value.
            userState.readAndWrite_Type = ReadAndWrite_Type.WRITE;
            userState.dataFrame_Type = DataFrame_Type.PC_WRITE_MODULEID;
            for (int ch = 0; ch < linkGroup.Length; ch++)
            {
                if (linkGroup[ch])
                {
                    // The bits are ORed onto whatever Linkage already holds: with channels 0 and 2
                    // linked, it gains 0b101, that is 5.
                    userState.Linkage |= (byte)(1 << ch);
                    userState.channel_ID = (byte)ch;
                    Data_handle(userState, value);
                }
            }
            // The selected channel is put back so that the last store and the one frame are for
            // it, whether or not it is linked.
            userState.channel_ID = selected;
            // The frame carries the converted value that Data_handle returns, not the caller's raw
            // value.
            SendQueue.SendFrame(Payload(Data_handle(userState, value)), userState);
        }

        /// <summary>
        /// A stored value as a parameter frame carries it: a double as a float, anything else as
        /// one byte.
        /// </summary>
        public static object Payload(object value)
        {
            // For example, 5.5 becomes 5.5f, true becomes 1 and int 3 becomes 3, while an int
            // above 255 or below 0 throws OverflowException.
            return value is double ? (object)(float)(double)value : Convert.ToByte(value);
        }

        /// <summary>
        /// The value of a parameter never written, which also fixes its type by data id: switches
        /// are bool, types, slopes, modes and orders int, the rest double.
        /// </summary>
        public static object DefaultValue(byte moduleId, byte dataId)
        {
            // Only the data id picks the case, so one id number has the same type in every module;
            // only the FREQ and THRESHOLD cases also use the module id.
            switch (dataId)
            {
                case 0:
                case 2:
                case (byte)Output_Delay_Data_ID.EN:
                case (byte)FIR_Data_ID.EN:
                case (byte)Equalizer_Data_ID.EN:
                case (byte)Dynamic_EQ_Data_ID.EN:
                case (byte)Dynamics_Data_ID.FREQSHIFT_EN:
                case (byte)Dynamics_Data_ID.EN:
                    return false;
                case (byte)Output_Delay_Data_ID.TYPE:
                case (byte)FIR_Data_ID.TYPE:
                case (byte)FIR_Data_ID.WINDOW:
                case (byte)Equalizer_Data_ID.TYPE:
                case (byte)Equalizer_Data_ID.SLOPE:
                case (byte)Dynamic_EQ_Data_ID.TYPE:
                case (byte)Dynamic_EQ_Data_ID.SLOPE:
                case (byte)Dynamic_EQ_Data_ID.STARTUP_MODE:
                case (byte)Dynamics_Data_ID.FREQSHIFT_LEVEL:
                    return 0;
                case (byte)Output_Delay_Data_ID.SLOPE:
                    return 12;
                case (byte)FIR_Data_ID.ORDER:
                case (byte)Dynamics_Data_ID.DETECTION_TYPE:
                    return 1;
                case (byte)Output_Delay_Data_ID.FREQ:
                    return moduleId == (byte)Output_Delay_Control.LPF ? 20000.0 : 20.0;
                case (byte)FIR_Data_ID.HP_FREQ:
                    return 20.0;
                case (byte)FIR_Data_ID.LP_FREQ:
                    return 20000.0;
                case (byte)FIR_Data_ID.ATTENUATION:
                    return 80.0;
                case (byte)Dynamics_Data_ID.THRESHOLD:
                    // A compressor gives -20, an expander -60, and any other module 0.
                    return moduleId == (byte)Module_Type.CMPS_PARAM_COEFS ? -20.0 : moduleId == (byte)Module_Type.EXPANDER_PARAM_COEFS ? -60.0 : 0.0;
                case (byte)Dynamics_Data_ID.RATIO:
                    return 2.0;
                case (byte)Dynamics_Data_ID.START_TIME:
                    return 10.0;
                case (byte)Dynamics_Data_ID.RELEASE_TIME:
                    return 100.0;
                case (byte)Equalizer_Data_ID.QVAL:
                case (byte)Dynamic_EQ_Data_ID.QVAL:
                    return 2.0;
                // With n = moduleId - EQ_START: n = 0 gives 20 Hz, n = 15 gives 20 × 1000^0.5 ≈
                // 632 Hz, and n = 30 gives 20000 Hz.
                case (byte)Equalizer_Data_ID.FREQ:
                    // Band n of 31 from 20 Hz to 20 kHz on a log scale.
                    return 20 * Math.Pow(1000, (moduleId - (int)Input_Control.EQ_START) / 30.0);
                case (byte)Dynamic_EQ_Data_ID.FREQ:
                    return 1000.0;
                case (byte)Dynamic_EQ_Data_ID.START_TIME:
                    return 10.0;
                case (byte)Dynamic_EQ_Data_ID.RELEASE_TIME:
                    return 100.0;
                case (byte)Dynamic_EQ_Data_ID.COMPRESSION_RATIO:
                    return 1.0;
                // Unlisted ids are doubles, so Payload sends them as floats.
                default:
                    return 0.0;
            }
        }
    }

    /// <summary>
    /// 动态均衡器：读写发送给设备的StructDynamicEQ
    /// </summary>
    public class HandleDynamicEQData : HandleData
    {
        public override object Data_handle(User_State userState, object value)
        {
            // channel_ID indexes the input channels directly, so an id past the model's inputs
            // throws before the band check.
            StructDynamicEQ[] bands = StructUserData.GetModelData(DataCollection.Project_Version).structUserData.stInChParam[userState.channel_ID].stDynamicEQ;
            // Module DYN_EQ_0 + 2 gives band 2; a module below DYN_EQ_0 gives a negative band.
            int band = userState.module_ID - (int)Input_Control.DYN_EQ_0;
            if (band < 0 || band >= bands.Length)
            {
                // Modules outside the model's bands, including every module on a model built with
                // no dynamic EQ, use the dictionary store.
                return base.Data_handle(userState, value);
            }
            if (userState.readAndWrite_Type == ReadAndWrite_Type.WRITE)
            {
                switch ((Dynamic_EQ_Data_ID)userState.data_ID)
                {
                    // The byte fields use Convert.ToByte, so true stores 1 and a value over 255
                    // throws OverflowException.
                    case Dynamic_EQ_Data_ID.EN: bands[band].enable = Convert.ToByte(value); break;
                    case Dynamic_EQ_Data_ID.TYPE: bands[band].type = Convert.ToByte(value); break;
                    case Dynamic_EQ_Data_ID.SLOPE: bands[band].slope = Convert.ToByte(value); break;
                    case Dynamic_EQ_Data_ID.STARTUP_MODE: bands[band].startupMode = Convert.ToByte(value); break;
                    case Dynamic_EQ_Data_ID.QVAL: bands[band].qval = Convert.ToDouble(value); break;
                    case Dynamic_EQ_Data_ID.GAIN: bands[band].gain = Convert.ToDouble(value); break;
                    case Dynamic_EQ_Data_ID.FREQ: bands[band].freq = Convert.ToDouble(value); break;
                    case Dynamic_EQ_Data_ID.START_TIME: bands[band].startTime = Convert.ToDouble(value); break;
                    case Dynamic_EQ_Data_ID.RELEASE_TIME: bands[band].releaseTime = Convert.ToDouble(value); break;
                    case Dynamic_EQ_Data_ID.COMPRESSION_RATIO: bands[band].compressionRatio = Convert.ToDouble(value); break;
                    case Dynamic_EQ_Data_ID.START_LEVEL: bands[band].startLevel = Convert.ToDouble(value); break;
                }
            }
            // Reads and writes both end here, so a write returns the stored band field; switch,
            // type, slope and mode come back as bool and int.
            switch ((Dynamic_EQ_Data_ID)userState.data_ID)
            {
                case Dynamic_EQ_Data_ID.EN: return bands[band].enable != 0;
                case Dynamic_EQ_Data_ID.TYPE: return (int)bands[band].type;
                case Dynamic_EQ_Data_ID.SLOPE: return (int)bands[band].slope;
                case Dynamic_EQ_Data_ID.STARTUP_MODE: return (int)bands[band].startupMode;
                case Dynamic_EQ_Data_ID.QVAL: return bands[band].qval;
                case Dynamic_EQ_Data_ID.GAIN: return bands[band].gain;
                case Dynamic_EQ_Data_ID.FREQ: return bands[band].freq;
                case Dynamic_EQ_Data_ID.START_TIME: return bands[band].startTime;
                case Dynamic_EQ_Data_ID.RELEASE_TIME: return bands[band].releaseTime;
                case Dynamic_EQ_Data_ID.COMPRESSION_RATIO: return bands[band].compressionRatio;
                // START_LEVEL and any id not listed above read the start level.
                default: return bands[band].startLevel;
            }
        }
    }
}
