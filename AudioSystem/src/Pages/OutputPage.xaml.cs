/*
 * Runs the output-channel page: a numeric index shows one hosted panel, builds its control on
 * first use, and loads the selected output channel's stored values into it. Edits are sent through
 * ChannelPageData with Channel_Type.CHANNEL_OUT. The send callbacks are lambdas that capture the
 * control or model they serve. The EQ band count comes from OutMaxEqNum, and when it changes the
 * equalizer and crossover panels are dropped so the next visit rebuilds them. The all-bands switch
 * writes the enable state into every linked output channel before one frame is sent.
 */
using AudioSystem.ControlModel;
using AudioSystem.ControlModel.AutoEQ;
using AudioSystem.ControlModel.AutoFIR;
using AudioSystem.ControlModel.Compressor;
using AudioSystem.ControlModel.Delayed;
using AudioSystem.ControlModel.Equalizer;
using AudioSystem.ControlModel.FIR;
using AudioSystem.ControlModel.IIR;
using AudioSystem.ControlModel.Limiter;
using AudioSystem.ControlModel.OutXover;
using AudioSystem.ControlModel.ThreeDataLimiter;
using AudioSystem.ControlModel.Volume;
using AudioSystem.Data;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.HandleAllData;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.MyValueClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAEQDrawBoard;
using System;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.Pages
{
    /// <summary>
    /// 输出通道页：音量、均衡器曲线和各处理模块的子页面
    /// </summary>
    public partial class OutputPage : Page
    {
        /// <summary>
        /// Created in the constructor; its callback sends volume fields for CHANNEL_OUT straight to
        /// ChannelPageData.
        /// </summary>
        public VolumeControl volumeControl;
        /// <summary>
        /// Its band count is set by SwitchProgramVersionSpecialCase, not by the constructor.
        /// </summary>
        public UserAEQDrawBoardControl eqDrawBoardControl;
        /// <summary>
        /// 当前子页面，见ChangePageControl
        /// </summary>
        public int selectIndex;

        public OutputPage()
        {
            InitializeComponent();
            volumeControl = new VolumeControl();
            volumeControl.VolumeSendValueAction = valueType => ChannelPageData.SendVolumeValue(volumeControl, Channel_Type.CHANNEL_OUT, valueType);
            VolumeContent.Content = volumeControl;
            eqDrawBoardControl = new UserAEQDrawBoardControl(20000, 10.0, 20, -20, 28, 0.4, 0, 0);
            eqDrawBoardControl.curCurveType = CurveDrawViewModelBase.UserCurveType.UserEQCurveModel;
            eqDrawBoardControl.WithOrWithoutHighPass = true;
            eqDrawBoardControl.WithOrWithoutLowPass = true;
            EqDrawBoardContent.Child = eqDrawBoardControl;
            // Runs last, so eqDrawBoardControl already exists when its band count is compared.
            SwitchProgramVersionSpecialCase();
        }

        /// <summary>
        /// 标题显示当前输出通道
        /// </summary>
        public void TitleSwitching()
        {
            txtTitle.SetResourceReference(TextBlock.TextProperty, "btnOutput" + (DataCollection.GetInstance().systemSate.channel_ID + 1));
        }

        /// <summary>
        /// Fits the page to the device model: its EQ band count, and the panels built for another
        /// model are built again when next shown.
        /// </summary>
        public void SwitchProgramVersionSpecialCase()
        {
            int eqNum = DataCollection.GetProjectInfo("OutMaxEqNum");
            // Only a changed count clears the panels. Going from 8 to 16 bands, for example,
            // empties both hosts, so the next ChangePageControl(0) or ChangePageControl(2) builds
            // them with 16.
            if (eqDrawBoardControl.EqNum != eqNum)
            {
                eqDrawBoardControl.EqNum = eqNum;
                EqualizerContent.Content = null;
                XoverContent.Content = null;
            }
        }

        private void PageButton_Click(object sender, RoutedEventArgs e)
        {
            ChangePageControl(Convert.ToInt32(((Button)sender).Tag));
        }

        /// <summary>
        /// Shows the chosen sub-page (0 equalizer, 2 crossover, 3 delay, 4 compressor, 6 limiter,
        /// 7 three-point limiter, 8 AutoEQ, 10 AutoFIR), creating its control the first time, and loads the selected
        /// channel's stored values into it.
        /// </summary>
        public void ChangePageControl(int selectedIndex)
        {
            selectIndex = selectedIndex;
            // Every child must be a ContentControl, and the one whose Tag matches is shown.
            // Indices 1, 5 and 9 have no case here, so choosing them only changes visibility.
            foreach (ContentControl content in subPages.Children)
            {
                content.Visibility = Convert.ToInt32(content.Tag) == selectedIndex ? Visibility.Visible : Visibility.Collapsed;
            }
            switch (selectedIndex)
            {
                case 0:
                    if (EqualizerContent.Content == null)
                    {
                        EqualizerControl equalizer = new EqualizerControl(DataCollection.GetProjectInfo("OutMaxEqNum"));
                        equalizer.EqualizerAllEnableAction = EqualizerAllEnableEvent;
                        // Reset and import are the input EQ's only.
                        equalizer.btnReset.Visibility = Visibility.Collapsed;
                        equalizer.btnImport.Visibility = Visibility.Collapsed;
                        // The lambda captures this equalizer, so sends always read from the
                        // control it was built with; a rebuilt equalizer gets its own lambda.
                        equalizer.EqualizerSendValueAction = (band, valueType) =>
                        {
                            ChannelPageData.SendEqualizerValue(equalizer, Channel_Type.CHANNEL_OUT, band, valueType);
                            ChangeEqDrawBoardData();
                        };
                        EqualizerContent.Content = equalizer;
                    }
                    // Runs on every visit, after the build check, so the panel shows the current
                    // channel.
                    ChannelPageData.LoadEqualizer(EqualizerContent.Content as EqualizerControl, Channel_Type.CHANNEL_OUT, DataCollection.GetProjectInfo("OutMaxEqNum"));
                    break;
                case 2:
                    if (XoverContent.Content == null)
                    {
                        XoverContent.Content = new OutXoverControl(20000, 10.0, 48, 6, ChannelPageData.FIRLengths(), ChannelPageData.WindowNames, 120, 21.0);
                    }
                    OutXoverControl xover = XoverContent.Content as OutXoverControl;
                    IIRControl iir = xover.IIRContent.Content as IIRControl;
                    FIRControl fir = xover.FIRContent.Content as FIRControl;
                    // Both callbacks are reassigned on every visit and capture iir and fir; IIR
                    // edits also redraw the curve board, while FIR edits do not.
                    iir.IIRSendValueAction = (filter, valueType) =>
                    {
                        ChannelPageData.SendIIRValue(iir, Channel_Type.CHANNEL_OUT, filter, valueType);
                        ChangeEqDrawBoardData();
                    };
                    fir.FIRSendValueAction = valueType => ChannelPageData.SendFIRValue(fir.fIRViewModel.FIRDataModel, Channel_Type.CHANNEL_OUT, valueType);
                    ChannelPageData.LoadIIR(iir, Channel_Type.CHANNEL_OUT);
                    ChannelPageData.LoadFIR(fir, Channel_Type.CHANNEL_OUT);
                    break;
                case 3:
                    if (delayedContent.Content == null)
                    {
                        DelayedControl delayed = new DelayedControl("Out", DataCollection.Project_Version == (int)DataCollection.Project_VersionEnum.Project_E713 ? 200 : 1200, 0, 100, -100);
                        // The second argument is 200 for Project_E713 and 1200 otherwise; the
                        // remaining numbers are passed as they stand.
                        delayed.delayedViewModel.SendValueAction = () => ChannelPageData.SendDelayValue(delayed, Channel_Type.CHANNEL_OUT);
                        delayedContent.Content = delayed;
                    }
                    ChannelPageData.LoadDelay(delayedContent.Content as DelayedControl, Channel_Type.CHANNEL_OUT);
                    break;
                case 4:
                    if (CompressorContent.Content == null)
                    {
                        CompressorContent.Content = new CompressorControl();
                    }
                    CompressorControl compressor = CompressorContent.Content as CompressorControl;
                    // The callback is cleared while the stored values load, so changes raised
                    // during loading send nothing; it is set again after Refresh.
                    compressor.compressorViewModel.SendValueAction = null;
                    CompressorViewModel compressorVM = compressor.compressorViewModel;
                    ChannelPageData.LoadDynamics(compressorVM.CompressorDataModel, Channel_Type.CHANNEL_OUT, Module_Type.CMPS_PARAM_COEFS,
                        compressorVM.NumericThresholdValueChange, compressorVM.NumericRatioValueChange, compressorVM.NumericStartTimeValueChange, compressorVM.NumericReleaseTimeValueChange);
                    compressor.Refresh();
                    compressor.compressorViewModel.SendValueAction = name => ChannelPageData.SendDynamicsValue(compressor.compressorViewModel.CompressorDataModel, Channel_Type.CHANNEL_OUT, Module_Type.CMPS_PARAM_COEFS, name);
                    break;
                case 6:
                case 7:
                    if (LimiterContent.Content == null)
                    {
                        LimiterContent.Content = new LimiterControl();
                        TDLimiterContent.Content = new TDLimiterControl();
                    }
                    LimiterControl limiter = LimiterContent.Content as LimiterControl;
                    TDLimiterControl tdLimiter = TDLimiterContent.Content as TDLimiterControl;
                    LimiterDataModel model = limiter.limiterViewModel.LimiterDataModel;
                    limiter.limiterViewModel.SendValueAction = null;
                    ChannelPageData.LoadDynamics(model, Channel_Type.CHANNEL_OUT, Module_Type.LIMIT_PARAM_COEFS, limiter.limiterViewModel.NumericThresholdValueChange,
                        limiter.limiterViewModel.NumericStartTimeValueChange, limiter.limiterViewModel.NumericReleaseTimeValueChange);
                    limiter.Refresh();
                    // The TDLimiter picture takes the loaded threshold here, and the lambda below
                    // copies the threshold again after sending any field.
                    tdLimiter.picLimiter.Threshold = model.ThresholdValue;
                    limiter.limiterViewModel.SendValueAction = name =>
                    {
                        ChannelPageData.SendDynamicsValue(model, Channel_Type.CHANNEL_OUT, Module_Type.LIMIT_PARAM_COEFS, name);
                        tdLimiter.picLimiter.Threshold = model.ThresholdValue;
                    };
                    break;
                case 8:
                    if (AutoEqContent.Content == null)
                    {
                        AutoEqContent.Content = new AutoEqControl("Out");
                    }
                    (AutoEqContent.Content as AutoEqControl).update_all_autoeq_data();
                    break;
                case 10:
                    if (AutoFIRContent.Content == null)
                    {
                        AutoFIRContent.Content = new AutoFIRControl("Out");
                    }
                    (AutoFIRContent.Content as AutoFIRControl).update_all_autofir_data();
                    break;
            }
        }

        /// <summary>
        /// 音量数据显示到音量控件
        /// </summary>
        public void ChangeVolumeData()
        {
            // Reads the current output channel's stored volume data into the page's volume
            // control.
            ChannelPageData.LoadVolume(volumeControl, Channel_Type.CHANNEL_OUT);
        }

        /// <summary>
        /// 均衡器和高低通数据显示到均衡器画板
        /// </summary>
        public void ChangeEqDrawBoardData()
        {
            // The sample rate is set before loading, so the curve is computed at the project's
            // current rate.
            eqDrawBoardControl.SamplingFrequency = DataCollection.GetProjectInfo("SampleRate");
            ChannelPageData.LoadEqDrawBoard(eqDrawBoardControl, Channel_Type.CHANNEL_OUT, DataCollection.GetProjectInfo("OutMaxEqNum"));
        }

        /// <summary>
        /// Every EQ band of the output channel's linked channels (the channel among them) on or
        /// off, as the equalizer's switch says, then one enable frame with their mask.
        /// </summary>
        private void EqualizerAllEnableEvent()
        {
            EqualizerControl equalizer = EqualizerContent.Content as EqualizerControl;
            // linkOutGroup holds one flag per output channel; only flagged channels receive the
            // change.
            bool[] linkGroup = DataCollection.GetInstance().linkOutGroup;
            User_State frame = ChannelPageData.ChannelState(Channel_Type.CHANNEL_OUT, (byte)HandleProtocol.FUNCTION_wEq, 0);
            for (int ch = 0; ch < linkGroup.Length; ch++)
            {
                if (!linkGroup[ch])
                {
                    continue;
                }
                // Each linked channel sets its bit in the frame's Linkage mask; with channels 0
                // and 2 linked, the mask is 0b101 = 5.
                frame.Linkage |= (byte)(1 << ch);
                for (int i = 0; i < equalizer.eqAssemblyList.Count; i++)
                {
                    // Each band's enable is written into channel ch's stored data, with module
                    // EQ_START + i and a write request.
                    User_State user = ChannelPageData.ChannelState(Channel_Type.CHANNEL_OUT, (byte)((int)Input_Control.EQ_START + i), (byte)Equalizer_Data_ID.EN);
                    user.channel_ID = (byte)ch;
                    user.readAndWrite_Type = ReadAndWrite_Type.WRITE;
                    DataCollection.GetInstance().handleEqualizerData.Data_handle(user, equalizer.allEqEnableFalg);
                }
            }
            // The board redraws from the updated stored data before the frame is queued.
            ChangeEqDrawBoardData();
            frame.dataFrame_Type = DataFrame_Type.EQ_START;
            // One byte carries the switch, 1 for on and 0 for off; with no channel linked, the
            // stored data is left untouched but the frame is still sent.
            SendQueue.SendFrame(new byte[] { Convert.ToByte(equalizer.allEqEnableFalg) }, frame);
        }
    }
}
