/*
 * Refreshes the input page's editing controls (dynamic EQ, input crossover IIR filters, volume, EQ
 * draw board and frequency shifter) from the DataCollection singleton. Each method builds a
 * User_State from the shared systemSate and exits unless the channel is an input; the frequency
 * shifter also runs when selectIndex is 9. It then switches to READ mode and calls the matching
 * handler's Data_handle once per parameter, setting module_ID and data_ID before each call. Most
 * values are written into view models between a CanExecuteFunc false/true pair, which blocks the
 * matching command while the value loads. Each method ends with refresh calls that run only after
 * every value is in place.
 */
using AudioSystem.Data;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAEQDrawBoard;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace AudioSystem.Pages
{
    /// <summary>
    /// Interaction logic for InputPage.xaml
    /// </summary>
    public partial class InputPage : Page
    {
        /// <summary>
        /// 修改动态均衡器的数据
        /// </summary>
        private void ChangeDynamicEQData()
        {
            // Every read below retargets this one user_State, so module_ID must be set before the
            // data_ID changes that follow, and it stays set until changed again.
            var user_State = new User_State(DataCollection.GetInstance().systemSate);
            // Dynamic EQ bands are only loaded for input channels; any other channel type leaves
            // the control unchanged.
            if (user_State.channel_Type != Channel_Type.CHANNEL_IN)
            {
                return;
            }

            // If no dynamic EQ control has been placed in the content host yet, there is nothing
            // to refresh.
            if (DynamicEQContent.Content == null)
                return;
            ControlModel.DynamicEQ.DynamicEQControl dynamicEQControl = DynamicEQContent.Content as ControlModel.DynamicEQ.DynamicEQControl;
            user_State.readAndWrite_Type = ReadAndWrite_Type.READ;
            // Band i is read from module DYN_EQ_0 + i, because module_ID is incremented once at
            // the end of each pass; band 2, for example, reads module DYN_EQ_0 + 2.
            user_State.module_ID = (byte)Input_Control.DYN_EQ_0;
            // The band count comes from the project setting InMaxDynEqNum, so dEqAssemblyList must
            // hold at least that many entries. If the setting is 0, the loop is skipped and only
            // JudgeAllEQEnableEvent runs.
            int bandCount = DataCollection.GetProjectInfo("InMaxDynEqNum");
            for (int i = 0; i < bandCount; i++)
            {
                // The ten parameters of one band are read from the same module by changing only
                // data_ID. Each result is unboxed with an exact cast, so the handler must return
                // the matching boxed type (int, double or bool) or the cast throws
                // InvalidCastException.
                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.TYPE;
                int selectType = (int)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);

                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.FREQ;
                double frequencyValue = (double)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);


                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.GAIN;
                double gainValue = (double)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);


                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.QVAL;
                double qValue = (double)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);


                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.SLOPE;
                int slopeValue = (int)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);


                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.EN;
                bool enableSwitch = (bool)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);


                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.STARTUP_MODE;
                int startupMode = (int)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);


                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.START_LEVEL;
                double startLevel = (double)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);

                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.START_TIME;
                double startTime = (double)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);

                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.RELEASE_TIME;
                double releaseTime = (double)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);

                user_State.data_ID = (byte)Dynamic_EQ_Data_ID.COMPRESSION_RATIO;
                double compressionRatio = (double)DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_State, null);

                //设置动态均衡器的数据
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ComboBoxTypeSelectionChange.CanExecuteFunc = o => false;
                // Each model assignment is wrapped in a CanExecuteFunc false/true pair. While the
                // value is set, the matching command reports that it cannot execute, and it is
                // re-enabled as soon as the new value is in place.
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.TypeSelectedIndex = selectType;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ComboBoxTypeSelectionChange.CanExecuteFunc = o => true;

                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.NumericUpDownFreqValueChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.Freq = frequencyValue;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.NumericUpDownFreqValueChange.CanExecuteFunc = o => true;

                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.NumericUpDownGainValueChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.Gain = gainValue;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.NumericUpDownGainValueChange.CanExecuteFunc = o => true;

                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.NumericUpDownQValueValueChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.QValue = qValue;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.NumericUpDownQValueValueChange.CanExecuteFunc = o => true;

                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ComboBoxSlopeSelectionChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.SlopeSelectedIndex = slopeValue;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ComboBoxSlopeSelectionChange.CanExecuteFunc = o => true;

                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ComboBoxStartupModeSelectionChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.StartupModeIndex = startupMode;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ComboBoxStartupModeSelectionChange.CanExecuteFunc = o => true;

                // Start level has two commands, a value box and a slider, so both are blocked
                // before the assignment. They are re-enabled in reverse order afterwards, and the
                // same pattern repeats for start time, release time and compression ratio.
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartLevelValueChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartLevelSliderValueChanged.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.StartLevel = startLevel;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartLevelSliderValueChanged.CanExecuteFunc = o => true;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartLevelValueChange.CanExecuteFunc = o => true;

                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartTimeValueChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartTimeSliderValueChanged.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.StartTime = startTime;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartTimeSliderValueChanged.CanExecuteFunc = o => true;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.StartTimeValueChange.CanExecuteFunc = o => true;

                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ReleaseTimeValueChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ReleaseTimeSliderValueChanged.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.ReleaseTime = releaseTime;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ReleaseTimeSliderValueChanged.CanExecuteFunc = o => true;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.ReleaseTimeValueChange.CanExecuteFunc = o => true;


                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.CompressionRatioValueChange.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.CompressionRatioSliderValueChanged.CanExecuteFunc = o => false;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.CompressionRatio = compressionRatio;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.CompressionRatioSliderValueChanged.CanExecuteFunc = o => true;
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.CompressionRatioValueChange.CanExecuteFunc = o => true;

                // The enable switch is set directly with no command guard around it.
                dynamicEQControl.dEqAssemblyList[i].dEQAssemblyViewModel.DEQAssemblyDataModel.EnabledSwitch = enableSwitch;

                // After all model values are set, these calls refresh the band for its type index
                // and its enable state, so they see the final values rather than partial ones.
                dynamicEQControl.dEqAssemblyList[i].TypeChangedEvent(selectType);
                dynamicEQControl.dEqAssemblyList[i].ChangeEnableEvent();

                // Moves the shared user_State on to the next band's module before the next pass
                // reads its parameters.
                user_State.module_ID += 1;
            }
            // Runs once after every band has been loaded, so the overall enable state reflects all
            // bands together.
            dynamicEQControl.JudgeAllEQEnableEvent();
        }
        /// <summary>
        /// 修改IIR数据
        /// </summary>
        private void ChangeIIRData()
        {
            var user_State = new User_State(DataCollection.GetInstance().systemSate);
            // The crossover filters are only loaded for input channels.
            if (user_State.channel_Type != Channel_Type.CHANNEL_IN)
            {
                return;
            }

            // Without a loaded crossover control in XoverContent, nothing is read or written.
            if (XoverContent.Content == null)
                return;

            ControlModel.InXover.InXoverControl inXoverControl = XoverContent.Content as ControlModel.InXover.InXoverControl;

            user_State.readAndWrite_Type = ReadAndWrite_Type.READ;
            // The high-pass values come from module HPF with four data IDs: type, slope, frequency
            // and enable. The module is then switched to LPF and the same four IDs are read again
            // for the low-pass filter.
            user_State.module_ID = (byte)Output_Delay_Control.HPF;
            user_State.data_ID = (byte)Output_Delay_Data_ID.TYPE;
            int hpSelectType = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            user_State.data_ID = (byte)Output_Delay_Data_ID.SLOPE;
            int hpSlopeValue = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            user_State.data_ID = (byte)Output_Delay_Data_ID.FREQ;
            double hpFreqValue = (double)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            user_State.data_ID = (byte)Output_Delay_Data_ID.EN;
            bool hpEnableSwitch = (bool)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            user_State.module_ID = (byte)Output_Delay_Control.LPF;
            user_State.data_ID = (byte)Output_Delay_Data_ID.TYPE;
            int lpSelectType = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            user_State.data_ID = (byte)Output_Delay_Data_ID.SLOPE;
            int lpSlopeValue = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            user_State.data_ID = (byte)Output_Delay_Data_ID.FREQ;
            double lpFreqValue = (double)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            user_State.data_ID = (byte)Output_Delay_Data_ID.EN;
            bool lpEnableSwitch = (bool)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

            //设置IIR的数据
            ControlModel.IIR.IIRControl iIRControl = inXoverControl.IIRContent.Content as ControlModel.IIR.IIRControl;

            // The type index is assigned without a command guard, unlike the frequency and slope
            // values that follow.
            iIRControl.iIRViewModel.IIRDataModel.HPTypeIndex = hpSelectType;

            iIRControl.iIRViewModel.NumericHPFreqValueChange.CanExecuteFunc = o => false;
            iIRControl.iIRViewModel.IIRDataModel.HPFreqValue = hpFreqValue;
            iIRControl.iIRViewModel.NumericHPFreqValueChange.CanExecuteFunc = o => true;

            iIRControl.iIRViewModel.NumericHPSlopeValueChange.CanExecuteFunc = o => false;
            iIRControl.iIRViewModel.IIRDataModel.HPSlopeValue = hpSlopeValue;
            iIRControl.iIRViewModel.NumericHPSlopeValueChange.CanExecuteFunc = o => true;

            iIRControl.iIRViewModel.IIRDataModel.HPEnableSwitch = hpEnableSwitch;

            // The low-pass values are written in the same order as the high-pass ones, with only
            // frequency and slope guarded.
            iIRControl.iIRViewModel.IIRDataModel.LPTypeIndex = lpSelectType;
            iIRControl.iIRViewModel.NumericLPFreqValueChange.CanExecuteFunc = o => false;
            iIRControl.iIRViewModel.IIRDataModel.LPFreqValue = lpFreqValue;
            iIRControl.iIRViewModel.NumericLPFreqValueChange.CanExecuteFunc = o => true;

            iIRControl.iIRViewModel.NumericLPSlopeValueChange.CanExecuteFunc = o => false;
            iIRControl.iIRViewModel.IIRDataModel.LPSlopeValue = lpSlopeValue;
            iIRControl.iIRViewModel.NumericLPSlopeValueChange.CanExecuteFunc = o => true;

            iIRControl.iIRViewModel.IIRDataModel.LPEnableSwitch = lpEnableSwitch;

            // These refresh calls run only after both the high-pass and low-pass models hold their
            // new values. Type changes come first, then the knob update for "All", then the two
            // enable updates, and finally the combined enable check.
            iIRControl.ChangeTypeEvent(100);
            iIRControl.ChangeTypeEvent(200);
            iIRControl.ChangeKnobValueEvent(0, "All");
            iIRControl.ChangeEnableEvent(100);
            iIRControl.ChangeEnableEvent(200);
            iIRControl.JudgeAllEnableEvent();
        }
        /// <summary>
        /// 修改音量数据
        /// </summary>
        public void ChangeVolumeData()
        {
            var user_State = new User_State(DataCollection.GetInstance().systemSate);
            // Volume, polarity and mute are only loaded for input channels.
            if (user_State.channel_Type != Channel_Type.CHANNEL_IN)
            {
                return;
            }

            // Volume data is skipped when the volume control has not been created.
            if (volumeControl == null) return;
            user_State.readAndWrite_Type = ReadAndWrite_Type.READ;
            // Each setting lives in its own module with a fixed data ID: gain uses data ID 1,
            // polarity uses 2 and mute uses 0. Because every read sets both IDs, the three reads
            // do not depend on one another's order.
            user_State.module_ID = (byte)Module_Type.GAIN_BASIC_COEFS;
            user_State.data_ID = 1;
            double volumeSliderValue = (double)DataCollection.GetInstance().handleBaseData.Data_handle(user_State, null);
            user_State.module_ID = (byte)Module_Type.POLAR_BASIC_COEFS;
            user_State.data_ID = 2;
            bool phaseState = (bool)DataCollection.GetInstance().handleBaseData.Data_handle(user_State, null);
            user_State.module_ID = (byte)Module_Type.MUTE_BASIC_COEFS;
            user_State.data_ID = 0;
            bool muteState = (bool)DataCollection.GetInstance().handleBaseData.Data_handle(user_State, null);
            // The numeric and slider volume commands are both blocked while the value is set, then
            // re-enabled in reverse order.
            volumeControl.volumeViewModel.NumVolumeValueChange.CanExecuteFunc = o => false;
            volumeControl.volumeViewModel.SliderVolumeValueChange.CanExecuteFunc = o => false;
            volumeControl.volumeViewModel.VolumeDataModel.VolumeValue = volumeSliderValue;
            volumeControl.volumeViewModel.SliderVolumeValueChange.CanExecuteFunc = o => true;
            volumeControl.volumeViewModel.NumVolumeValueChange.CanExecuteFunc = o => true;
            // Mute and polarity are assigned without guards. The two ChangeButton calls afterwards
            // refresh those buttons from the updated model.
            volumeControl.volumeViewModel.VolumeDataModel.IsMute = muteState;
            volumeControl.volumeViewModel.VolumeDataModel.PolarityValue = phaseState;
            volumeControl.ChangeButton("Mute");
            volumeControl.ChangeButton("Phase");
        }
        /// <summary>
        /// 用均衡器画板修改均衡器的数据
        /// </summary>
        public void ChangeEqDrawBoardData()
        {
            var user_State = new User_State(DataCollection.GetInstance().systemSate);
            // The draw board is only refreshed for input channels.
            if (user_State.channel_Type != Channel_Type.CHANNEL_IN)
            {
                return;
            }

            // If the EQ draw board control does not exist, the refresh is skipped entirely.
            if (eqDrawBoardControl == null)
                return;

            user_State.readAndWrite_Type = ReadAndWrite_Type.READ;
            // EQ band i is read from module EQ_START + i, because module_ID advances once per band
            // at the end of the loop.
            user_State.module_ID = (byte)Input_Control.EQ_START;
            int eqNum = DataCollection.GetProjectInfo("InMaxEqNum");
            // The sampling frequency is taken from the project setting SampleRate and assigned
            // before any band values.
            eqDrawBoardControl.SamplingFrequency = DataCollection.GetProjectInfo("SampleRate");


            // Runs InMaxEqNum times, so eqValue must hold at least that many entries.
            for (var i = 0; i < eqNum; i++)
            {
                user_State.data_ID = (byte)Equalizer_Data_ID.EN;
                bool eQEnableSwitch = (bool)DataCollection.GetInstance().handleEqualizerData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Equalizer_Data_ID.TYPE;
                int eQType = (int)DataCollection.GetInstance().handleEqualizerData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Equalizer_Data_ID.SLOPE;
                int slopSelect = (int)DataCollection.GetInstance().handleEqualizerData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Equalizer_Data_ID.QVAL;
                double qValue = (double)DataCollection.GetInstance().handleEqualizerData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Equalizer_Data_ID.GAIN;
                double gainValue = (double)DataCollection.GetInstance().handleEqualizerData.Data_handle(user_State, null);
                // For type index 5 the gain is capped at 0. A stored gain of 3.0 is drawn as 0,
                // while -4.5 is drawn unchanged.
                if (eQType == 5)
                    gainValue = gainValue > 0 ? 0 : gainValue;
                user_State.data_ID = (byte)Equalizer_Data_ID.FREQ;
                double frequencyValue = (double)DataCollection.GetInstance().handleEqualizerData.Data_handle(user_State, null);

                //设置均衡器画板的数据
                eqDrawBoardControl.eqValue[i].Enable = eQEnableSwitch;
                // The stored type index is passed through GetEQTypeDrawValue before it is assigned
                // to the board's Type property.
                eqDrawBoardControl.eqValue[i].Type = GetEQTypeDrawValue(eQType);
                eqDrawBoardControl.eqValue[i].Freq = frequencyValue;
                eqDrawBoardControl.eqValue[i].Gain = gainValue;
                eqDrawBoardControl.eqValue[i].QValue = qValue;
                // The slope selection index is narrowed to a byte for the board.
                eqDrawBoardControl.eqValue[i].Slope = (byte)slopSelect;

                user_State.module_ID += 1;
            }
            // High-pass values are only read when the draw board is configured with a high-pass
            // curve; otherwise highPassValue is left as it was.
            if (eqDrawBoardControl.WithOrWithoutHighPass)
            {
                user_State.module_ID = (byte)Output_Delay_Control.HPF;
                user_State.data_ID = (byte)Output_Delay_Data_ID.TYPE;
                int hpEQType = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Output_Delay_Data_ID.SLOPE;
                int hpEQSlope = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Output_Delay_Data_ID.FREQ;
                double hpEQFreq = (double)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Output_Delay_Data_ID.EN;
                bool hpEQEnabled = (bool)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);
                // FilterType is always set to 0 here. The other fields come from the HPF module's
                // type, enable and frequency reads.
                eqDrawBoardControl.highPassValue.FilterType = 0;
                eqDrawBoardControl.highPassValue.Enable = hpEQEnabled;
                eqDrawBoardControl.highPassValue.IIRModeType = (byte)hpEQType;
                eqDrawBoardControl.highPassValue.IIRFreq = hpEQFreq;
                // The stored slope is converted to the board's slope index by integer division by
                // 6 minus 1. For example, 24 gives 24 / 6 - 1 = 3, 12 gives 1, and 6 gives 0.
                eqDrawBoardControl.highPassValue.IIRSlope = (byte)((hpEQSlope / 6) - 1);
            }
            // The low-pass branch mirrors the high-pass one but reads module LPF and fills
            // lowPassValue.
            if (eqDrawBoardControl.WithOrWithoutLowPass)
            {
                user_State.module_ID = (byte)Output_Delay_Control.LPF;
                user_State.data_ID = (byte)Output_Delay_Data_ID.TYPE;
                int lpEQType = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Output_Delay_Data_ID.SLOPE;
                int lpEQSlope = (int)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Output_Delay_Data_ID.FREQ;
                double lpEQFreq = (double)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);
                user_State.data_ID = (byte)Output_Delay_Data_ID.EN;
                bool lpEQEnabled = (bool)DataCollection.GetInstance().handleIIRData.Data_handle(user_State, null);

                eqDrawBoardControl.lowPassValue.FilterType = 0;
                eqDrawBoardControl.lowPassValue.Enable = lpEQEnabled;
                eqDrawBoardControl.lowPassValue.IIRModeType = (byte)lpEQType;
                eqDrawBoardControl.lowPassValue.IIRFreq = lpEQFreq;
                // Uses the same slope conversion as the high-pass branch; for example, 48 gives 48
                // / 6 - 1 = 7.
                eqDrawBoardControl.lowPassValue.IIRSlope = (byte)((lpEQSlope / 6) - 1);
            }
            // Requests a redraw once, after every band and filter value has been updated.
            eqDrawBoardControl.InvalidateVisual();
        }
        /// <summary>
        /// 修改频移器的数据
        /// </summary>
        public void ChangeFreqShifterData()
        {
            var user_State = new User_State(DataCollection.GetInstance().systemSate);
            // Continues when the channel is an input or when selectIndex is 9, so this refresh can
            // also run for a non-input channel while selectIndex is 9.
            if (!(user_State.channel_Type == Channel_Type.CHANNEL_IN || selectIndex == 9))
            {
                return;
            }

            // Without a loaded frequency shifter control, nothing is read.
            if (FreqShifterContent.Content == null)
            {
                return;
            }
            //获取频移器控件界面
            ControlModel.FreqShifter.FreqShifterControl freqShifter = FreqShifterContent.Content as ControlModel.FreqShifter.FreqShifterControl;

            user_State.readAndWrite_Type = ReadAndWrite_Type.READ;
            // Both values come from module FREQSHILFT_PARAM_COEFS, read with data IDs from the
            // Dynamics_Data_ID enum: first the enable flag, then the level.
            user_State.module_ID = (byte)Module_Type.FREQSHILFT_PARAM_COEFS;
            user_State.data_ID = (byte)Dynamics_Data_ID.FREQSHIFT_EN;
            bool enableSwitch = (bool)DataCollection.GetInstance().handleFreqShifterData.Data_handle(user_State, null);

            user_State.data_ID = (byte)Dynamics_Data_ID.FREQSHIFT_LEVEL;
            int freqLev = (int)DataCollection.GetInstance().handleFreqShifterData.Data_handle(user_State, null);

            //设置频移器的数据
            freqShifter.freqShifterViewModel.FreqShifterDataModel.EnableSwitch = enableSwitch;
            freqShifter.freqShifterViewModel.FreqShifterDataModel.FreqLevel = freqLev;

            // ChangeEnable and ChangeFreqLevel run after both model values are set. The level name
            // is built as "lev" plus the level plus one, so a stored level of 0 becomes "lev1" and
            // 2 becomes "lev3".
            freqShifter.ChangeEnable();
            freqShifter.ChangeFreqLevel("lev" + (freqLev + 1).ToString());

        }
    }
}
