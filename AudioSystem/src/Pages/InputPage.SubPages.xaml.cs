/*
 * Drives the input-channel page's sub-pages: a numeric index picks which hosted panel is visible,
 * the panel's control is built on first use, and the selected input channel's stored values are
 * loaded into it. User edits flow back through send callbacks that hand the changed field to
 * ChannelPageData with Channel_Type.CHANNEL_IN. EQ and filter edits also redraw the curve board.
 * The dynamics panels have their send callback removed while values load and set again afterwards.
 * Imported FIR coefficients and stored EQ and filter settings are pushed to the device. A helper
 * checks whether a file holds a JSON object or array.
 */
using AudioSystem.ControlModel;
using AudioSystem.ControlModel.AutoEQ;
using AudioSystem.ControlModel.AutoFIR;
using AudioSystem.ControlModel.Compressor;
using AudioSystem.ControlModel.Delayed;
using AudioSystem.ControlModel.DynamicEQ;
using AudioSystem.ControlModel.Equalizer;
using AudioSystem.ControlModel.Expander;
using AudioSystem.ControlModel.FIR;
using AudioSystem.ControlModel.FreqShifter;
using AudioSystem.ControlModel.IIR;
using AudioSystem.ControlModel.InXover;
using AudioSystem.ControlModel.Limiter;
using AudioSystem.ControlModel.ThreeDataLimiter;
using AudioSystem.ControlModel.Volume;
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.MyValueClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAEQDrawBoard;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.Pages
{
    /// <summary>
    /// 输入通道页：音量、均衡器曲线和各处理模块的子页面
    /// </summary>
    public partial class InputPage : Page
    {
        /// <summary>
        /// Created once in the constructor and hosted in VolumeContent; its send callback is
        /// VolumeSendValue.
        /// </summary>
        public VolumeControl volumeControl;
        /// <summary>
        /// Curve board hosted in EqDrawBoardContent; its band count comes from InMaxEqNum, the same
        /// limit the equalizer panel is built with.
        /// </summary>
        public UserAEQDrawBoardControl eqDrawBoardControl;
        /// <summary>
        /// 当前子页面：0 均衡器，1 动态均衡器，2 分频，3 延时，4 压缩器，5 扩展器，6 限幅器，7 三段限幅器，8 自动EQ，9 移频器，10 自动FIR
        /// </summary>
        public int selectIndex;

        public InputPage()
        {
            InitializeComponent();
            volumeControl = new VolumeControl();
            volumeControl.VolumeSendValueAction = VolumeSendValue;
            VolumeContent.Content = volumeControl;

            // The numeric arguments are passed as they stand; the flags set below turn on
            // high-pass and low-pass on the board as well as the EQ bands.
            eqDrawBoardControl = new UserAEQDrawBoardControl(20000, 10.0, 20, -20, 28, 0.4, 0, 0);
            eqDrawBoardControl.curCurveType = CurveDrawViewModelBase.UserCurveType.UserEQCurveModel;
            eqDrawBoardControl.EqNum = DataCollection.GetProjectInfo("InMaxEqNum");
            eqDrawBoardControl.WithOrWithoutHighPass = true;
            eqDrawBoardControl.WithOrWithoutLowPass = true;
            EqDrawBoardContent.Child = eqDrawBoardControl;
        }

        /// <summary>
        /// 标题显示当前输入通道
        /// </summary>
        public void TitleSwitching()
        {
            // Keys are counted from 1, so channel_ID 0 gives btnInput1; SetResourceReference ties
            // the text to that resource key, so the title updates when the resource is replaced.
            txtTitle.SetResourceReference(TextBlock.TextProperty, "btnInput" + (DataCollection.GetInstance().systemSate.channel_ID + 1));
        }

        private void PageButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the sub-page index: Convert.ToInt32 turns a string tag like
            // "4" into 4 and a null tag into 0, which is the equalizer, and it throws on a
            // non-numeric tag.
            ChangePageControl(Convert.ToInt32(((Button)sender).Tag));
        }

        /// <summary>
        /// Shows the chosen sub-page, creating its control the first time, and loads the selected
        /// channel's stored values into it.
        /// </summary>
        public void ChangePageControl(int selectedIndex)
        {
            selectIndex = selectedIndex;
            // Every child of subPages must be a ContentControl whose Tag is its index; only the
            // matching one is shown, so an index that no child carries leaves every panel
            // collapsed.
            foreach (ContentControl content in subPages.Children)
            {
                content.Visibility = Convert.ToInt32(content.Tag) == selectedIndex ? Visibility.Visible : Visibility.Collapsed;
            }
            // Each case builds its control only when its host is empty, so callbacks set inside
            // that check are wired once, while the load after the check runs on every visit and
            // refreshes from the current channel.
            switch (selectedIndex)
            {
                case 0:
                    if (EqualizerContent.Content == null)
                    {
                        EqualizerControl equalizer = new EqualizerControl(DataCollection.GetProjectInfo("InMaxEqNum"));
                        equalizer.EqualizerAllEnableAction = EqualizerAllEnableEvent;
                        equalizer.EqualizerAllResetAction = EqualizerAllResetEvent;
                        equalizer.EqualizerImportAction = EqualizerImportRewEvent;
                        equalizer.EqualizerSendValueAction = EqualizerSendValue;
                        EqualizerContent.Content = equalizer;
                    }
                    ChangeEqualizerData();
                    break;
                case 1:
                    if (DynamicEQContent.Content == null)
                    {
                        DynamicEQControl dynamicEQ = new DynamicEQControl(DataCollection.GetProjectInfo("InMaxDynEqNum"));
                        dynamicEQ.DynamicEQSendValueAction = DynamicEQSendValue;
                        DynamicEQContent.Content = dynamicEQ;
                    }
                    ChangeDynamicEQData();
                    break;
                case 2:
                    if (XoverContent.Content == null)
                    {
                        // The crossover holds both an IIR and an FIR control; the FIR lengths and
                        // window names come from ChannelPageData, and the other numbers are passed
                        // as they stand.
                        InXoverControl xover = new InXoverControl(20000, 10.0, 48, 6, ChannelPageData.FIRLengths(), ChannelPageData.WindowNames, 120, 21.0);
                        XoverContent.Content = xover;
                    }
                    // The IIR and FIR send callbacks are assigned on every visit, not only when
                    // the crossover is created.
                    InXoverControl inXover = XoverContent.Content as InXoverControl;
                    (inXover.IIRContent.Content as IIRControl).IIRSendValueAction = IIRSendValue;
                    (inXover.FIRContent.Content as FIRControl).FIRSendValueAction = FIRSendValue;
                    ChangeIIRData();
                    ChannelPageData.LoadFIR(inXover.FIRContent.Content as FIRControl, Channel_Type.CHANNEL_IN);
                    break;
                case 3:
                    if (delayedContent.Content == null)
                    {
                        // The second argument is 200 for Project_E713 and 1200 otherwise; the
                        // remaining numbers are passed as they stand.
                        DelayedControl delayed = new DelayedControl("In", DataCollection.Project_Version == (int)DataCollection.Project_VersionEnum.Project_E713 ? 200 : 1200, 0, 100, -100);
                        delayed.delayedViewModel.SendValueAction = DelaySendValue;
                        delayedContent.Content = delayed;
                    }
                    ChangeDelayData();
                    break;
                case 4:
                    if (CompressorContent.Content == null)
                    {
                        CompressorContent.Content = new CompressorControl();
                    }
                    CompressorControl compressor = CompressorContent.Content as CompressorControl;
                    // The callback is cleared before LoadDynamics writes the stored threshold,
                    // ratio, start time and release time into the model. Changes raised while
                    // loading then have no handler to send them back, and it is set again only
                    // after Refresh.
                    compressor.compressorViewModel.SendValueAction = null;
                    CompressorViewModel compressorVM = compressor.compressorViewModel;
                    ChannelPageData.LoadDynamics(compressorVM.CompressorDataModel, Channel_Type.CHANNEL_IN, Module_Type.CMPS_PARAM_COEFS,
                        compressorVM.NumericThresholdValueChange, compressorVM.NumericRatioValueChange, compressorVM.NumericStartTimeValueChange, compressorVM.NumericReleaseTimeValueChange);
                    compressor.Refresh();
                    compressor.compressorViewModel.SendValueAction = name => DynamicsSendValue(compressor.compressorViewModel.CompressorDataModel, Module_Type.CMPS_PARAM_COEFS, name);
                    break;
                case 5:
                    if (ExpanderContent.Content == null)
                    {
                        ExpanderContent.Content = new ExpanderControl();
                    }
                    ExpanderControl expander = ExpanderContent.Content as ExpanderControl;
                    // Same load pattern as the compressor, using the expander model and module id.
                    expander.expanderViewModel.SendValueAction = null;
                    ExpanderViewModel expanderVM = expander.expanderViewModel;
                    ChannelPageData.LoadDynamics(expanderVM.ExpanderDataModel, Channel_Type.CHANNEL_IN, Module_Type.EXPANDER_PARAM_COEFS,
                        expanderVM.NumericThresholdValueChange, expanderVM.NumericRatioValueChange, expanderVM.NumericStartTimeValueChange, expanderVM.NumericReleaseTimeValueChange);
                    expander.Refresh();
                    expander.expanderViewModel.SendValueAction = name => DynamicsSendValue(expander.expanderViewModel.ExpanderDataModel, Module_Type.EXPANDER_PARAM_COEFS, name);
                    break;
                case 6:
                case 7:
                    // Both indices share the limiter data. The limiter and TDLimiter controls are
                    // created together, the limiter model is loaded, and the TDLimiter picture
                    // takes the loaded threshold.
                    if (LimiterContent.Content == null)
                    {
                        LimiterContent.Content = new LimiterControl();
                        TDLimiterContent.Content = new TDLimiterControl();
                    }
                    LimiterControl limiter = LimiterContent.Content as LimiterControl;
                    limiter.limiterViewModel.SendValueAction = null;
                    LimiterViewModel limiterVM = limiter.limiterViewModel;
                    ChannelPageData.LoadDynamics(limiterVM.LimiterDataModel, Channel_Type.CHANNEL_IN, Module_Type.LIMIT_PARAM_COEFS,
                        limiterVM.NumericThresholdValueChange, limiterVM.NumericStartTimeValueChange, limiterVM.NumericReleaseTimeValueChange);
                    limiter.Refresh();
                    limiter.limiterViewModel.SendValueAction = name => DynamicsSendValue(limiter.limiterViewModel.LimiterDataModel, Module_Type.LIMIT_PARAM_COEFS, name);
                    (TDLimiterContent.Content as TDLimiterControl).picLimiter.Threshold = limiter.limiterViewModel.LimiterDataModel.ThresholdValue;
                    break;
                case 8:
                    if (AutoEqContent.Content == null)
                    {
                        AutoEqContent.Content = new AutoEqControl("In");
                    }
                    (AutoEqContent.Content as AutoEqControl).update_all_autoeq_data();
                    break;
                case 10:
                    if (AutoFIRContent.Content == null)
                    {
                        AutoFIRContent.Content = new AutoFIRControl("In");
                    }
                    (AutoFIRContent.Content as AutoFIRControl).update_all_autofir_data();
                    break;
                case 9:
                    if (FreqShifterContent.Content == null)
                    {
                        FreqShifterControl freqShifter = new FreqShifterControl();
                        freqShifter.FreqShifterSendValueAction = FreqShifterSendValue;
                        FreqShifterContent.Content = freqShifter;
                    }
                    ChangeFreqShifterData();
                    break;
            }
        }

        /// <summary>
        /// 均衡器数据显示到均衡器控件
        /// </summary>
        private void ChangeEqualizerData()
        {
            // The pattern match skips the load when the equalizer panel has not been built yet.
            if (EqualizerContent.Content is EqualizerControl equalizer)
            {
                ChannelPageData.LoadEqualizer(equalizer, Channel_Type.CHANNEL_IN, DataCollection.GetProjectInfo("InMaxEqNum"));
            }
        }

        /// <summary>
        /// 均衡器类型转换为画板的类型
        /// </summary>
        private byte GetEQTypeDrawValue(int eqType)
        {
            return ChannelPageData.EQTypeDrawValue(eqType);
        }

        /// <summary>
        /// 发送一段均衡器的参数
        /// </summary>
        private void EqualizerSendValue(int band, string valueType)
        {
            ChannelPageData.SendEqualizerValue(EqualizerContent.Content as EqualizerControl, Channel_Type.CHANNEL_IN, band, valueType);
            // After each band send, the curve board is redrawn so the curve follows the edit.
            ChangeEqDrawBoardData();
        }

        /// <summary>
        /// 发送导入的均衡器和高低通参数
        /// </summary>
        private void sendAutoEqToMcu(int eqCount)
        {
            // Bands beyond the input limit are not sent: with eqCount 40 and InMaxEqNum 31, only
            // bands 0 to 30 go out, and a zero or negative count sends no bands.
            int eqNum = Math.Min(eqCount, DataCollection.GetProjectInfo("InMaxEqNum"));
            Equalizer_Data_ID[] eqIds = { Equalizer_Data_ID.TYPE, Equalizer_Data_ID.SLOPE, Equalizer_Data_ID.FREQ, Equalizer_Data_ID.GAIN, Equalizer_Data_ID.QVAL, Equalizer_Data_ID.EN };
            // Each band's module id is EQ_START plus its index, and its six fields go out in eqIds
            // order. Then HPF and LPF each send four fields, so 10 bands make 6*10 + 8 = 68 sends.
            for (int i = 0; i < eqNum; i++)
            {
                foreach (Equalizer_Data_ID id in eqIds)
                {
                    ResendStored(DataCollection.GetInstance().handleEqualizerData, (byte)((int)Input_Control.EQ_START + i), (byte)id);
                }
            }
            Output_Delay_Data_ID[] iirIds = { Output_Delay_Data_ID.TYPE, Output_Delay_Data_ID.SLOPE, Output_Delay_Data_ID.FREQ, Output_Delay_Data_ID.EN };
            foreach (Output_Delay_Control filter in new[] { Output_Delay_Control.HPF, Output_Delay_Control.LPF })
            {
                foreach (Output_Delay_Data_ID id in iirIds)
                {
                    ResendStored(DataCollection.GetInstance().handleIIRData, (byte)filter, (byte)id);
                }
            }
        }

        private void ResendStored(Data.UserData.HandleData handler, byte module, byte dataId)
        {
            // Reads the value already stored for this channel, module and field and sends it
            // unchanged, so the device receives what the local data holds.
            ChannelPageData.Send(handler, Channel_Type.CHANNEL_IN, module, dataId, ChannelPageData.Read(handler, Channel_Type.CHANNEL_IN, module, dataId));
        }

        /// <summary>
        /// 发送高通(100)或低通(200)的参数
        /// </summary>
        private void IIRSendValue(int filter, string valueType)
        {
            ChannelPageData.SendIIRValue((XoverContent.Content as InXoverControl).IIRContent.Content as IIRControl, Channel_Type.CHANNEL_IN, filter, valueType);
            // Filter edits change the curve too, so the board is redrawn after the send; FIR sends
            // below do not redraw it.
            ChangeEqDrawBoardData();
        }

        /// <summary>
        /// 发送FIR的参数
        /// </summary>
        private void FIRSendValue(string valueType)
        {
            ChannelPageData.SendFIRValue(((XoverContent.Content as InXoverControl).FIRContent.Content as FIRControl).fIRViewModel.FIRDataModel, Channel_Type.CHANNEL_IN, valueType);
        }

        /// <summary>
        /// Puts imported FIR coefficients into the channel's FIR, sends them with Set207 and
        /// switches the FIR to custom coefficients.
        /// </summary>
        private void FIR_Imort_coefs(double[] coeffs, int tap)
        {
            // A null coefficient array ends the import with nothing changed.
            if (coeffs == null)
            {
                return;
            }
            // ChannelState gives the frame header for the current input channel and the FIR
            // module; its channel_ID picks which slot SetFIRCoefs fills.
            User_State user = ChannelPageData.ChannelState(Channel_Type.CHANNEL_IN, (byte)Module_Type.FIR_PARAM_COEFS, 0);
            StuDAModel.StructFIRCoefs? slot = StructUserData.GetModelData(DataCollection.Project_Version).SetFIRCoefs(Channel_Type.CHANNEL_IN, user.channel_ID, coeffs);
            // A null slot from SetFIRCoefs returns before any frame is sent.
            if (slot == null)
            {
                return;
            }
            user.readAndWrite_Type = ReadAndWrite_Type.WRITE;
            user.dataFrame_Type = DataFrame_Type.Set207;
            SendQueue.SendFrame(slot.Value, user);

            // Showing sub-page 2 builds the crossover if needed and loads the stored FIR state,
            // which the lines below then override; without this call XoverContent could still be
            // empty.
            ChangePageControl(2);
            FIRControl fir = (XoverContent.Content as InXoverControl).FIRContent.Content as FIRControl;
            // Type 5 and the enable switch are set on both the view model's data and the draw
            // board's data, then the enable and draw events refresh the control.
            fir.fIRViewModel.FIRDataModel.FirType = 5;
            fir.fIRViewModel.FIRDataModel.EnableSwitch = true;
            fir.firDrawBoard.fIRData.FirType = 5;
            fir.firDrawBoard.fIRData.EnableSwitch = true;
            fir.ChangeEnableEvent();
            fir.ChangeFIRDrawEvent();
            // The curve is drawn from the slot's stored coefficients, each converted to double.
            // Only Type and Enable are sent afterwards, because the coefficients already went out
            // in the Set207 frame.
            fir.firDrawBoard.ChangeDrawBoard(Array.ConvertAll(slot.Value.firCoefs, c => (double)c));
            FIRSendValue("Type");
            FIRSendValue("Enable");
        }

        /// <summary>
        /// 延时数据显示到延时控件
        /// </summary>
        private void ChangeDelayData()
        {
            ChannelPageData.LoadDelay(delayedContent.Content as DelayedControl, Channel_Type.CHANNEL_IN);
        }

        /// <summary>
        /// 发送延时(ms)
        /// </summary>
        private void DelaySendValue()
        {
            ChannelPageData.SendDelayValue(delayedContent.Content as DelayedControl, Channel_Type.CHANNEL_IN);
        }

        /// <summary>
        /// 发送音量("Volume")、静音("Mute")或极性("Phase")
        /// </summary>
        private void VolumeSendValue(string valueType)
        {
            ChannelPageData.SendVolumeValue(volumeControl, Channel_Type.CHANNEL_IN, valueType);
        }

        /// <summary>
        /// 发送移频器的开关("Enable")或档位("Level")
        /// </summary>
        private void FreqShifterSendValue(string valueType)
        {
            var model = (FreqShifterContent.Content as FreqShifterControl).freqShifterViewModel.FreqShifterDataModel;
            // Only "Enable" sends the switch; any other value type sends the level.
            if (valueType == "Enable")
            {
                ChannelPageData.Send(DataCollection.GetInstance().handleFreqShifterData, Channel_Type.CHANNEL_IN, (byte)Module_Type.FREQSHILFT_PARAM_COEFS, (byte)Dynamics_Data_ID.FREQSHIFT_EN, model.EnableSwitch);
            }
            else
            {
                ChannelPageData.Send(DataCollection.GetInstance().handleFreqShifterData, Channel_Type.CHANNEL_IN, (byte)Module_Type.FREQSHILFT_PARAM_COEFS, (byte)Dynamics_Data_ID.FREQSHIFT_LEVEL, model.FreqLevel);
            }
        }

        private void DynamicsSendValue(DynamicsDataModel model, Module_Type module, string name)
        {
            ChannelPageData.SendDynamicsValue(model, Channel_Type.CHANNEL_IN, module, name);
            // A limiter threshold change is mirrored to the TDLimiter picture, and only when that
            // control exists; other fields and modules are just sent.
            if (name == "Threshold" && module == Module_Type.LIMIT_PARAM_COEFS && TDLimiterContent.Content is TDLimiterControl tdLimiter)
            {
                tdLimiter.picLimiter.Threshold = model.ThresholdValue;
            }
        }

        /// <summary>
        /// 判断文件内容是否为JSON
        /// </summary>
        private bool IsValidJson(string path)
        {
            // Only the parse is guarded, so a read error from ReadAllText reaches the caller.
            string text = File.ReadAllText(path).Trim();
            // The text must start with an object or an array, so a file holding just 42 counts as
            // not JSON even though it would parse.
            if (!(text.StartsWith("{") || text.StartsWith("[")))
            {
                return false;
            }
            try
            {
                JToken.Parse(text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
