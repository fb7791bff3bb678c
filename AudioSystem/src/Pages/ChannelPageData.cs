/*
 * Moves one channel's parameters between the stored data handlers and the page controls. Every
 * read and write builds a User_State from the system state, which also supplies the selected
 * channel, sets side, module and data ID, and goes through a HandleData: Data_handle with a null
 * value reads, and SendValue writes. Load methods turn off the controls' numeric edit commands
 * while they assign values, so a load is not taken for an edit, and then turn them back on. Send
 * methods map a control's value name to a data ID and send that one value.
 */
using AudioSystem.ControlModel;
using AudioSystem.ControlModel.Delayed;
using AudioSystem.ControlModel.Equalizer;
using AudioSystem.ControlModel.FIR;
using AudioSystem.ControlModel.IIR;
using AudioSystem.ControlModel.Volume;
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.Data.UserData;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAEQDrawBoard;
using ProjectHelpFiles.MVVMHelper;
using System;
using System.Collections.Generic;

namespace AudioSystem.Pages
{
    /// <summary>
    /// What the input and output pages both do with a channel's stored data: read it into their
    /// controls and send the controls' edits, for the side given.
    /// </summary>
    public static class ChannelPageData
    {
        public static readonly List<string> WindowNames = new List<string>() { "KAISER", "HANNING", "HAMMING", "BLACKMAN", "FLATTOP", "BLACKMAN_HARRIS", "BLACKMAN_NUTTALL", "NUTTALL", "KAISER_BESSEL", "TRAPEZOID", "GAUSS", "SINE" };

        /// <summary>
        /// The FIR lengths each model offers.
        /// </summary>
        public static List<string> FIRLengths()
        {
            // Project_Version is compared as an int with the enum values cast to int.
            switch (DataCollection.Project_Version)
            {
                case (int)DataCollection.ProjectVersion.DA0408:
                    return new List<string>() { "256", "512", "1024" };
                case (int)DataCollection.ProjectVersion.DA0206:
                case (int)DataCollection.ProjectVersion.DA0408F:
                case (int)DataCollection.ProjectVersion.DA0206F:
                    return new List<string>() { "512" };
                default:
                    // Any model not listed above offers 256 and 512.
                    return new List<string>() { "256", "512" };
            }
        }

        /// <summary>
        /// The selected channel of the given side, addressing one parameter.
        /// </summary>
        public static User_State ChannelState(Channel_Type channelType, byte module, byte dataId)
        {
            // The channel ID comes from the system state, so the caller addresses only side,
            // module and parameter.
            User_State user = new User_State(DataCollection.GetInstance().systemSate);
            user.channel_Type = channelType;
            user.module_ID = module;
            user.data_ID = dataId;
            return user;
        }

        public static object Read(HandleData handler, Channel_Type channelType, byte module, byte dataId)
        {
            // With a null value, Data_handle returns the stored value; callers cast it to the
            // parameter's type, so a type mismatch throws InvalidCastException.
            return handler.Data_handle(ChannelState(channelType, module, dataId), null);
        }

        public static void Send(HandleData handler, Channel_Type channelType, byte module, byte dataId, object value)
        {
            // SendValue receives the value boxed, with its type as the caller set it.
            handler.SendValue(ChannelState(channelType, module, dataId), value);
        }

        /// <summary>
        /// Stored EQ type (0 peak, 1 low shelf, 2 high shelf, 3 band pass, 4 band stop, 5 notch)
        /// to the draw board's type (0 peak, 1 high shelf, 2 low shelf, 3 band pass, 4 band stop,
        /// 7 notch).
        /// </summary>
        public static byte EQTypeDrawValue(int eqType)
        {
            // Low and high shelf swap places; for example, a stored 1 (low shelf) becomes 2, and 3
            // and 4 pass through unchanged.
            switch (eqType)
            {
                case 1:
                    return 2;
                case 2:
                    return 1;
                case 5:
                    return 7;
                default:
                    return (byte)eqType;
            }
        }

        /// <summary>
        /// The stored EQ bands and high and low pass of the selected channel on the draw board.
        /// </summary>
        public static void LoadEqDrawBoard(UserAEQDrawBoardControl board, Channel_Type channelType, int eqNum)
        {
            HandleData eq = DataCollection.GetInstance().handleEqualizerData;
            // Stops at the smaller of eqNum and the board's band count.
            for (int i = 0; i < eqNum && i < board.eqValue.Length; i++)
            {
                // Band i is the module EQ_START + i, so band 2 is EQ_START + 2.
                byte module = (byte)((int)Input_Control.EQ_START + i);
                int type = (int)Read(eq, channelType, module, (byte)Equalizer_Data_ID.TYPE);
                double gain = (double)Read(eq, channelType, module, (byte)Equalizer_Data_ID.GAIN);
                board.eqValue[i].Enable = (bool)Read(eq, channelType, module, (byte)Equalizer_Data_ID.EN);
                board.eqValue[i].Type = EQTypeDrawValue(type);
                board.eqValue[i].Freq = (double)Read(eq, channelType, module, (byte)Equalizer_Data_ID.FREQ);
                // A notch with a positive stored gain is drawn at 0 dB; negative gains are drawn
                // as stored.
                board.eqValue[i].Gain = type == 5 && gain > 0 ? 0 : gain;
                board.eqValue[i].QValue = (double)Read(eq, channelType, module, (byte)Equalizer_Data_ID.QVAL);
                // The stored slope is an int, so it is unboxed as int before it is narrowed to
                // byte.
                board.eqValue[i].Slope = (byte)(int)Read(eq, channelType, module, (byte)Equalizer_Data_ID.SLOPE);
            }
            HandleData iir = DataCollection.GetInstance().handleIIRData;
            // The high-pass and low-pass loops differ only in the module and the board object they
            // fill.
            foreach (Output_Delay_Control filter in new[] { Output_Delay_Control.HPF, Output_Delay_Control.LPF })
            {
                var pass = filter == Output_Delay_Control.HPF ? board.highPassValue : board.lowPassValue;
                pass.FilterType = 0;
                pass.Enable = (bool)Read(iir, channelType, (byte)filter, (byte)Output_Delay_Data_ID.EN);
                pass.IIRModeType = (byte)(int)Read(iir, channelType, (byte)filter, (byte)Output_Delay_Data_ID.TYPE);
                pass.IIRFreq = (double)Read(iir, channelType, (byte)filter, (byte)Output_Delay_Data_ID.FREQ);
                // The stored slope is divided by 6, minus 1, to give the board's index: 12 gives 1
                // and 24 gives 3.
                pass.IIRSlope = (byte)(((int)Read(iir, channelType, (byte)filter, (byte)Output_Delay_Data_ID.SLOPE) / 6) - 1);
            }
            // The board is redrawn once, after all bands and both filters are set.
            board.InvalidateVisual();
        }

        /// <summary>
        /// The stored EQ bands of the selected channel on the equalizer control.
        /// </summary>
        public static void LoadEqualizer(EqualizerControl equalizer, Channel_Type channelType, int eqNum)
        {
            HandleData eq = DataCollection.GetInstance().handleEqualizerData;
            // Stops at the smaller of eqNum and the control's band count.
            for (int i = 0; i < eqNum && i < equalizer.eqAssemblyList.Count; i++)
            {
                byte module = (byte)((int)Input_Control.EQ_START + i);
                // Arguments go in the order enable, type, slope, frequency, gain, Q, each read
                // from band i's module.
                equalizer.SetBand(i, (bool)Read(eq, channelType, module, (byte)Equalizer_Data_ID.EN), (int)Read(eq, channelType, module, (byte)Equalizer_Data_ID.TYPE),
                    (int)Read(eq, channelType, module, (byte)Equalizer_Data_ID.SLOPE), (double)Read(eq, channelType, module, (byte)Equalizer_Data_ID.FREQ),
                    (double)Read(eq, channelType, module, (byte)Equalizer_Data_ID.GAIN), (double)Read(eq, channelType, module, (byte)Equalizer_Data_ID.QVAL));
            }
        }

        /// <summary>
        /// 发送一段均衡器的参数
        /// </summary>
        public static void SendEqualizerValue(EqualizerControl equalizer, Channel_Type channelType, int band, string valueType)
        {
            var model = equalizer.eqAssemblyList[band].eQAssemblyViewModel.EQAssemblyDataModel;
            // Any valueType not in the list, including a misspelt one, maps to QVAL.
            Equalizer_Data_ID id = valueType == "Enable" ? Equalizer_Data_ID.EN : valueType == "Type" ? Equalizer_Data_ID.TYPE
                : valueType == "Slope" ? Equalizer_Data_ID.SLOPE : valueType == "Freq" ? Equalizer_Data_ID.FREQ
                : valueType == "Gain" ? Equalizer_Data_ID.GAIN : Equalizer_Data_ID.QVAL;
            // The (object) cast gives the whole conditional chain one type, so bool, int and
            // double values can all be boxed.
            object value = id == Equalizer_Data_ID.EN ? model.EnabledSwitch : id == Equalizer_Data_ID.TYPE ? model.TypeIndex
                : id == Equalizer_Data_ID.SLOPE ? model.SlopeIndex : id == Equalizer_Data_ID.FREQ ? model.Freq
                : id == Equalizer_Data_ID.GAIN ? (object)model.Gain : model.QValue;
            // The module is EQ_START + band, which matches the one LoadEqualizer reads for that
            // band.
            Send(DataCollection.GetInstance().handleEqualizerData, channelType, (byte)((int)Input_Control.EQ_START + band), (byte)id, value);
        }

        /// <summary>
        /// 高通、低通数据显示到IIR控件
        /// </summary>
        public static void LoadIIR(IIRControl iir, Channel_Type channelType)
        {
            HandleData handler = DataCollection.GetInstance().handleIIRData;
            var viewModel = iir.iIRViewModel;
            byte hp = (byte)Output_Delay_Control.HPF, lp = (byte)Output_Delay_Control.LPF;
            // Filter types are set while the numeric commands are still active; only frequencies
            // and slopes are set with them off.
            viewModel.IIRDataModel.HPTypeIndex = (int)Read(handler, channelType, hp, (byte)Output_Delay_Data_ID.TYPE);
            viewModel.IIRDataModel.LPTypeIndex = (int)Read(handler, channelType, lp, (byte)Output_Delay_Data_ID.TYPE);
            // With these commands off, the frequency and slope assignments below are not sent back
            // as edits.
            viewModel.NumericHPFreqValueChange.CanExecuteFunc = o => false;
            viewModel.NumericHPSlopeValueChange.CanExecuteFunc = o => false;
            viewModel.NumericLPFreqValueChange.CanExecuteFunc = o => false;
            viewModel.NumericLPSlopeValueChange.CanExecuteFunc = o => false;
            viewModel.IIRDataModel.HPFreqValue = (double)Read(handler, channelType, hp, (byte)Output_Delay_Data_ID.FREQ);
            viewModel.IIRDataModel.HPSlopeValue = (int)Read(handler, channelType, hp, (byte)Output_Delay_Data_ID.SLOPE);
            viewModel.IIRDataModel.LPFreqValue = (double)Read(handler, channelType, lp, (byte)Output_Delay_Data_ID.FREQ);
            viewModel.IIRDataModel.LPSlopeValue = (int)Read(handler, channelType, lp, (byte)Output_Delay_Data_ID.SLOPE);
            viewModel.NumericHPFreqValueChange.CanExecuteFunc = o => true;
            viewModel.NumericHPSlopeValueChange.CanExecuteFunc = o => true;
            viewModel.NumericLPFreqValueChange.CanExecuteFunc = o => true;
            viewModel.NumericLPSlopeValueChange.CanExecuteFunc = o => true;
            // Enable switches are set after the commands are back on.
            viewModel.IIRDataModel.HPEnableSwitch = (bool)Read(handler, channelType, hp, (byte)Output_Delay_Data_ID.EN);
            viewModel.IIRDataModel.LPEnableSwitch = (bool)Read(handler, channelType, lp, (byte)Output_Delay_Data_ID.EN);
            // 100 and 200 stand for high and low pass, as in SendIIRValue.
            iir.ChangeTypeEvent(100);
            iir.ChangeTypeEvent(200);
            iir.ChangeKnobValueEvent(0, "All");
            iir.ChangeEnableEvent(100);
            iir.ChangeEnableEvent(200);
            iir.JudgeAllEnableEvent();
        }

        /// <summary>
        /// 发送高通(100)或低通(200)的参数
        /// </summary>
        public static void SendIIRValue(IIRControl iir, Channel_Type channelType, int filter, string valueType)
        {
            var model = iir.iIRViewModel.IIRDataModel;
            // Any filter value other than 100 is treated as low pass.
            bool highPass = filter == 100;
            // An unknown valueType maps to EN, so the enable switch is sent.
            Output_Delay_Data_ID id = valueType == "Type" ? Output_Delay_Data_ID.TYPE : valueType == "Slope" ? Output_Delay_Data_ID.SLOPE
                : valueType == "Freq" ? Output_Delay_Data_ID.FREQ : Output_Delay_Data_ID.EN;
            object value = id == Output_Delay_Data_ID.TYPE ? (highPass ? model.HPTypeIndex : model.LPTypeIndex)
                : id == Output_Delay_Data_ID.SLOPE ? (highPass ? model.HPSlopeValue : model.LPSlopeValue)
                : id == Output_Delay_Data_ID.FREQ ? (highPass ? model.HPFreqValue : model.LPFreqValue)
                : (object)(highPass ? model.HPEnableSwitch : model.LPEnableSwitch);
            Send(DataCollection.GetInstance().handleIIRData, channelType, (byte)(highPass ? Output_Delay_Control.HPF : Output_Delay_Control.LPF), (byte)id, value);
        }

        /// <summary>
        /// FIR数据显示到FIR控件，自定义系数(FirType 5)时画出通道的系数
        /// </summary>
        public static void LoadFIR(FIRControl fir, Channel_Type channelType)
        {
            HandleData handler = DataCollection.GetInstance().handleFIRData;
            FIRViewModel viewModel = fir.fIRViewModel;
            FIRDataModel model = viewModel.FIRDataModel;
            byte module = (byte)Module_Type.FIR_PARAM_COEFS;
            // Frequency and attenuation edits stay off until all stored values are assigned.
            viewModel.NumericHPFreqValueChange.CanExecuteFunc = o => false;
            viewModel.NumericLPFreqValueChange.CanExecuteFunc = o => false;
            viewModel.NumericAttenuationValueChange.CanExecuteFunc = o => false;
            // Every FIR parameter is read from the single FIR_PARAM_COEFS module.
            model.EnableSwitch = (bool)Read(handler, channelType, module, (byte)FIR_Data_ID.EN);
            model.FirType = (int)Read(handler, channelType, module, (byte)FIR_Data_ID.TYPE);
            model.WindowTypeSelectedIndex = (int)Read(handler, channelType, module, (byte)FIR_Data_ID.WINDOW);
            model.HPFreq = (double)Read(handler, channelType, module, (byte)FIR_Data_ID.HP_FREQ);
            model.LPFreq = (double)Read(handler, channelType, module, (byte)FIR_Data_ID.LP_FREQ);
            model.AttenuationValue = (double)Read(handler, channelType, module, (byte)FIR_Data_ID.ATTENUATION);
            // Stored as SendFIRValue sends it: 0 is 256 taps, 1 is 512, 2 is 1024.
            model.OrderSelectedIndex = model.FirLengths.IndexOf((256 << (int)Read(handler, channelType, module, (byte)FIR_Data_ID.ORDER)).ToString());
            // IndexOf gives -1 when the length is not in this model's FirLengths.
            viewModel.NumericHPFreqValueChange.CanExecuteFunc = o => true;
            viewModel.NumericLPFreqValueChange.CanExecuteFunc = o => true;
            viewModel.NumericAttenuationValueChange.CanExecuteFunc = o => true;
            fir.ChangeEnableEvent();
            fir.ChangeFIRDrawEvent();
            // The coefficient slots for this side come from the current model's stored data.
            StuDAModel.StructFIRCoefs[] slots = StructUserData.GetModelData(DataCollection.Project_Version).FIRSlots(channelType);
            int ch = DataCollection.GetInstance().systemSate.channel_ID;
            // Coefficients are drawn only for FirType 5, and only when the selected channel has a
            // slot.
            if (model.FirType == 5 && slots != null && ch < slots.Length)
            {
                // Each stored coefficient is converted to double for the draw board.
                fir.firDrawBoard.ChangeDrawBoard(Array.ConvertAll(slots[ch].firCoefs, c => (double)c));
            }
        }

        /// <summary>
        /// 发送FIR的参数
        /// </summary>
        public static void SendFIRValue(FIRDataModel model, Channel_Type channelType, string valueType)
        {
            HandleData handler = DataCollection.GetInstance().handleFIRData;
            byte module = (byte)Module_Type.FIR_PARAM_COEFS;
            // An unknown valueType sends nothing.
            switch (valueType)
            {
                case "Enable":
                    Send(handler, channelType, module, (byte)FIR_Data_ID.EN, model.EnableSwitch);
                    break;
                case "Type":
                    Send(handler, channelType, module, (byte)FIR_Data_ID.TYPE, model.FirType);
                    break;
                case "Order":
                    // Sent as the board numbers it: 0 is 256 taps, 1 is 512, 2 is 1024.
                    Send(handler, channelType, module, (byte)FIR_Data_ID.ORDER, (int)Math.Round(Math.Log(model.Taps / 256.0, 2)));
                    break;
                case "Window":
                    Send(handler, channelType, module, (byte)FIR_Data_ID.WINDOW, model.WindowTypeSelectedIndex);
                    break;
                case "Freq":
                    // "Freq" always sends both edges, high-pass first.
                    Send(handler, channelType, module, (byte)FIR_Data_ID.HP_FREQ, model.HPFreq);
                    Send(handler, channelType, module, (byte)FIR_Data_ID.LP_FREQ, model.LPFreq);
                    break;
                case "Attenuation":
                    Send(handler, channelType, module, (byte)FIR_Data_ID.ATTENUATION, model.AttenuationValue);
                    break;
            }
        }

        /// <summary>
        /// 延时数据(ms)显示到延时控件
        /// </summary>
        public static void LoadDelay(DelayedControl delayed, Channel_Type channelType)
        {
            // Without a delay control there is nothing to fill, and nothing is read.
            if (delayed == null)
            {
                return;
            }
            // Data ID 3 under DELAY_BASIC_COEFS holds the delay in ms, the same ID that
            // SendDelayValue writes.
            double delayMs = (double)Read(DataCollection.GetInstance().handleBaseData, channelType, (byte)Module_Type.DELAY_BASIC_COEFS, 3);
            // The stored ms value is converted to the control's scale before it is applied; the
            // number box and knob are updated after it.
            delayed.ChangeDelayValue(delayed.delayedViewModel.DelayedDataModel.DisplayValueToScaleValue_Ms(delayMs));
            delayed.ChangeNumericUpDown();
            delayed.ChangeKnobValue();
        }

        /// <summary>
        /// 发送延时(ms)
        /// </summary>
        public static void SendDelayValue(DelayedControl delayed, Channel_Type channelType)
        {
            // Sends DelayValueMs under the same module and data ID that LoadDelay reads.
            Send(DataCollection.GetInstance().handleBaseData, channelType, (byte)Module_Type.DELAY_BASIC_COEFS, 3, delayed.delayedViewModel.DelayedDataModel.DelayValueMs);
        }

        /// <summary>
        /// 发送音量("Volume")、静音("Mute")或极性("Phase")
        /// </summary>
        public static void SendVolumeValue(VolumeControl volume, Channel_Type channelType, string valueType)
        {
            var model = volume.volumeViewModel.VolumeDataModel;
            HandleData handler = DataCollection.GetInstance().handleBaseData;
            // Volume, mute and polarity sit in separate modules with data IDs 1, 0 and 2; any
            // other valueType sends nothing.
            if (valueType == "Volume")
            {
                Send(handler, channelType, (byte)Module_Type.GAIN_BASIC_COEFS, 1, model.VolumeValue);
            }
            else if (valueType == "Mute")
            {
                Send(handler, channelType, (byte)Module_Type.MUTE_BASIC_COEFS, 0, model.IsMute);
            }
            else if (valueType == "Phase")
            {
                Send(handler, channelType, (byte)Module_Type.POLAR_BASIC_COEFS, 2, model.PolarityValue);
            }
        }

        /// <summary>
        /// 音量、静音和极性显示到音量控件
        /// </summary>
        public static void LoadVolume(VolumeControl volume, Channel_Type channelType)
        {
            HandleData handler = DataCollection.GetInstance().handleBaseData;
            // Only the volume edit commands are turned off, and only while VolumeValue is
            // assigned.
            volume.volumeViewModel.NumVolumeValueChange.CanExecuteFunc = o => false;
            volume.volumeViewModel.SliderVolumeValueChange.CanExecuteFunc = o => false;
            volume.volumeViewModel.VolumeDataModel.VolumeValue = (double)Read(handler, channelType, (byte)Module_Type.GAIN_BASIC_COEFS, 1);
            volume.volumeViewModel.SliderVolumeValueChange.CanExecuteFunc = o => true;
            volume.volumeViewModel.NumVolumeValueChange.CanExecuteFunc = o => true;
            // Mute and polarity are assigned with no commands turned off, and ChangeButton is
            // called for each after them.
            volume.volumeViewModel.VolumeDataModel.IsMute = (bool)Read(handler, channelType, (byte)Module_Type.MUTE_BASIC_COEFS, 0);
            volume.volumeViewModel.VolumeDataModel.PolarityValue = (bool)Read(handler, channelType, (byte)Module_Type.POLAR_BASIC_COEFS, 2);
            volume.ChangeButton("Mute");
            volume.ChangeButton("Phase");
        }

        /// <summary>
        /// 压缩器、扩展器、限幅器的数据显示到控件, with the number boxes' edit commands off, so
        /// that the load is not taken for an edit.
        /// </summary>
        public static void LoadDynamics(DynamicsDataModel model, Channel_Type channelType, Module_Type module, params CommandBase[] numericCommands)
        {
            // Every command passed in is turned off before the first value is assigned.
            foreach (CommandBase command in numericCommands)
            {
                command.CanExecuteFunc = o => false;
            }
            foreach (string name in model.ValueNames)
            {
                // Each value name maps to its own data ID, and the value is assigned through the
                // model's indexer.
                model[name] = Read(DataCollection.GetInstance().handleBaseData, channelType, (byte)module, DynamicsDataModel.DataId(name));
            }
            foreach (CommandBase command in numericCommands)
            {
                // The commands are turned back on only after every value in ValueNames is loaded.
                command.CanExecuteFunc = o => true;
            }
        }

        public static void SendDynamicsValue(DynamicsDataModel model, Channel_Type channelType, Module_Type module, string name)
        {
            // Sends only the one named value, under the same module and data ID that LoadDynamics
            // reads.
            Send(DataCollection.GetInstance().handleBaseData, channelType, (byte)module, DynamicsDataModel.DataId(name), model[name]);
        }
    }
}
