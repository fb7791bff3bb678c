using AudioSystem.ControlModel.ChannelReplication;
using AudioSystem.ControlModel.EquipmentInfo;
using AudioSystem.ControlModel.FirmwareUpdate;
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.Data.UserData;
using AudioSystem.FrameAction;
using AudioSystem.FrameAction.Action;
using AudioSystem.Pages;
using AudioSystem.PartClass;
using MyCommonFiles.FrameTypeBase;
using MyCommonFiles.MyCommunication.CommunicationExample;
using MyCommonFiles.MyCommunication.CommunicationMode;
using MyCommonFiles.MyCommunication.ConnectionState;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass.MyEnumClass;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.Windows
{
    /// <summary>
    /// 主窗口：语言、通信、设备型号、页面切换和系统页面的命令
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set while code changes the model list, so its SelectionChanged does not run the change a
        /// second time.
        /// </summary>
        private bool modelChanging;

        #region 语言
        /// <summary>
        /// Reads the language from Model.ini (line 2: 1 English, anything else Chinese) into
        /// languageType and loads its resource dictionary.
        /// </summary>
        private void InitLanguge()
        {
            // A missing file gives an empty array, and so Chinese. Only the second line is read.
            string[] settings = File.Exists("./Model.ini") ? File.ReadAllLines("./Model.ini") : new string[0];
            languageType = settings.Length > 1 && settings[1].Trim() == "1" ? "English" : "Chinese";
            LoadLanguage();
        }

        private void LoadLanguage()
        {
            ResourceDictionary dictionary = new ResourceDictionary()
            {
                Source = new Uri("pack://application:,,,/AudioSystem;component/Language/" + (languageType == "English" ? "en-US.xaml" : "zh-CN.xaml"), UriKind.Absolute)
            };
            // Every merged dictionary is removed, not only the previous language, before the new
            // one is added.
            Application.Current.Resources.MergedDictionaries.Clear();
            Application.Current.Resources.MergedDictionaries.Add(dictionary);
        }

        /// <summary>
        /// 切换语言："中文" 或 "English"
        /// </summary>
        private void LanguageChange(string language)
        {
            // Any value other than "English", "中文" included, selects Chinese.
            languageType = language == "English" ? "English" : "Chinese";
            DataCollection.LanguageType = languageType;
            LoadLanguage();
            LBL_IN.Content = languageType == "English" ? "IN" : "输入";
            LBL_OUT.Content = languageType == "English" ? "OUT" : "输出";
            // The status text is copied from the resources rather than referenced, so it is
            // rebuilt in the new language.
            DiviceConnectChange();
        }
        #endregion

        #region 通信
        /// <summary>
        /// 注册程序的数据帧集合
        /// </summary>
        private void InitFrameTypeSetGenerator()
        {
            FrameTypeSetGenerator.frameList.Clear();
            FrameTypeSetGenerator.frameList.Add(new AudioFrameTypeSet());
            // ReceivedAction is raised off the UI thread. BeginInvoke moves the page updates onto
            // it.
            AudioFrameTypeSet.ReceivedAction = type => Dispatcher.BeginInvoke(new Action(() => DeviceReplied(type)));
        }

        /// <summary>
        /// A device that answers the search is connected and asked for its settings; once it has
        /// reported them they are shown.
        /// </summary>
        private void DeviceReplied(DataFrame_Type type)
        {
            if (type == DataFrame_Type.LISTEN_TYPE)
            {
                // Settings are asked for only when the link first comes up, not on every answer to
                // a search.
                bool wasConnected = ConnectionStatus.ConnectionStateFlag;
                ConnectionStatus.ConnectionStateFlag = true;
                DiviceConnectChange();
                if (!wasConnected)
                {
                    UserProgramData.SendCommand(DataFrame_Type.RECOVERY_TYPE);
                }
            }
            else
            {
                // Every other reported frame type reloads the shown pages and the ABCD selection.
                RefreshPages();
                ABCDRadio_Update();
            }
        }

        /// <summary>
        /// 显示连接状态，也在系统页的设备信息里
        /// </summary>
        public void DiviceConnectChange()
        {
            SystemPage systemPage = (SystemContent.Content as Frame).Content as SystemPage;
            (systemPage.EquipmentInfoContent.Content as EquipmentInfoControl).ChangeTextBlock();
            // Without an entry in EquipmentInfomationData, the device is shown as disconnected
            // even while the flag is set.
            if (ConnectionStatus.ConnectionStateFlag && DataCollection.GetInstance().EquipmentInfomationData.Count > 0)
            {
                DataCollection.EquipmentInfomation device = DataCollection.GetInstance().EquipmentInfomationData[0];
                // deviceModel is shown by its ProjectVersion name. A value with no name shows as
                // its number.
                txtConnectState.Text = TryFindResource("txtConnected") + " " + (DataCollection.ProjectVersion)device.deviceModel + " V" + device.version;
            }
            else
            {
                txtConnectState.Text = TryFindResource("txtDisconnected") as string;
            }
        }

        /// <summary>
        /// Creates the links and opens the TCP server (the device connects to it) with the UDP
        /// link on the same adapter; StartThread searches for the device.
        /// </summary>
        private void InitServer()
        {
            CommunicationExamples.tcpServer = new TCPSocketServer();
            CommunicationExamples.udpServer = new UDPSocketServer();
            CommunicationExamples.uart = new Uart();
            CommunicationExamples.uart.InitSerialPort();
            CommunicationExamples.hidProc = new HidProc();
            // Mode 0 is the TCP server; SearchDevice does nothing in any other mode.
            ConnectionStatus.ConnectionMode = 0;
            CommunicationExamples.communicationInterface = CommunicationExamples.tcpServer;
            // UDP opens only if the TCP server started, and it opens on that server's address. On
            // failure nothing is open, and searches return early.
            if (CommunicationExamples.tcpServer.StartServer(null))
            {
                CommunicationExamples.udpServer.StartServer(CommunicationExamples.tcpServer.TCPSourceIP);
                CommunicationExamples.tcpServer.SetOpenState(true);
            }
        }

        /// <summary>
        /// Broadcasts the search frame carrying the TCP server's address and port, so a device
        /// connects: the firmware control's own search does it.
        /// </summary>
        private void SearchDevice()
        {
            TCPSocketServer tcpServer = CommunicationExamples.tcpServer;
            // Searching needs the TCP server open, or the device would have nowhere to connect.
            if (ConnectionStatus.ConnectionMode != 0 || tcpServer == null || !tcpServer.IsOpen())
            {
                return;
            }
            SystemPage systemPage = (SystemContent.Content as Frame).Content as SystemPage;
            (systemPage.FirmwareContent.Content as FirmwareUpdataControl).SearchScanning(0);
        }

        /// <summary>
        /// 启动发送、接收线程，握手定时器和电平刷新定时器
        /// Then searches for the device: this runs once Model.ini is read, so the first search
        /// carries the passcode.
        /// </summary>
        private void StartThread()
        {
            // Background threads do not keep the process alive after the window closes.
            SendQueue.thread_send.IsBackground = true;
            SendQueue.thread_send.Start();
            ReceiveQueue.thread_Receive.IsBackground = true;
            ReceiveQueue.thread_Receive.Start();
            HandShakeTimer.GetInstance().StartTimer();
            // The meters start from their floor before the level timer runs.
            ReadLevel.Clear();
            initSignalTimer();
            startSignalTimer();
            // Last, so the send thread is running when the search frame is queued.
            SearchDevice();
        }

        /// <summary>
        /// The device stopped answering the handshake: it is dropped, shown as disconnected, and
        /// the link is opened again (an update or search may have closed it) to search anew.
        /// </summary>
        private void LinkBreakAction()
        {
            // Raised from the timer thread, so all UI and link work is moved to the dispatcher.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ConnectionStatus.ConnectionStateFlag = false;
                DataCollection.GetInstance().EquipmentInfomationData.Clear();
                CommunicationExamples.tcpServer?.ClientSocketClear();
                // Reopened, because an update or a search may have closed it.
                CommunicationExamples.communicationInterface?.SetOpenState(true);
                DiviceConnectChange();
                SearchDevice();
                // Restarting also resets the miss count to zero.
                HandShakeTimer.GetInstance().StartTimer();
            }));
        }
        #endregion

        #region 设备型号和页面
        private void cbxMachineModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips changes made by rec_Model_Change and an index of -1 when the list is cleared.
            if (!modelChanging && cbxMachineModel.SelectedIndex >= 0)
            {
                DataCollection.deviceInfo = cbxMachineModel.SelectedIndex;
                rec_Model_Change(1);
            }
        }

        /// <summary>
        /// Makes deviceInfo the model the program works with (source: 1 the model list, 3 the
        /// settings file) and fits the pages to it.
        /// </summary>
        private void rec_Model_Change(int source)
        {
            DataCollection.Project_Version = DataCollection.deviceInfo;
            DataCollection.VersionChange = 1;
            // A change from the model list already shows the right entry. Other sources set it
            // here behind modelChanging.
            if (source != 1)
            {
                modelChanging = true;
                cbxMachineModel.SelectedIndex = DataCollection.deviceInfo;
                modelChanging = false;
            }
            ((home0306Content.Content as Frame).Content as HomePage0404).RefreshChannels();
            ((home0408Content.Content as Frame).Content as HomePage0408).RefreshChannels();
            InputPage inputPage = (InputContent.Content as Frame).Content as InputPage;
            inputPage.eqDrawBoardControl.EqNum = DataCollection.GetProjectInfo("InMaxEqNum");
            // Input panels are always dropped, while the output page drops its panels only when
            // its band count changed.
            inputPage.EqualizerContent.Content = null;
            inputPage.DynamicEQContent.Content = null;
            inputPage.XoverContent.Content = null;
            ((OutputContent.Content as Frame).Content as OutputPage).SwitchProgramVersionSpecialCase();
            SystemPage systemPage = (SystemContent.Content as Frame).Content as SystemPage;
            (systemPage.ChanelReplicationContent.Content as ChannelReplicationControl).LoadComboBoxSource();
            // DA0404M uses home0306Content. Every other model uses home0408Content.
            ShowPage(DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M ? home0306Content : home0408Content);
            ABCDRadio_Update();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M ? home0306Content : home0408Content);
        }

        private void btnSystem_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(SystemContent);
        }

        private void ShowPage(ContentControl page)
        {
            // Exactly one of the five page slots is visible afterwards.
            foreach (ContentControl content in new[] { home0306Content, home0408Content, InputContent, OutputContent, SystemContent })
            {
                content.Visibility = content == page ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 显示输入页或输出页
        /// </summary>
        private void SwitchPage(string isInOrOut)
        {
            ShowPage(isInOrOut == "In" ? InputContent : OutputContent);
        }

        /// <summary>
        /// 显示当前选择的通道
        /// </summary>
        private void SwitchChannelButton(string isInOrOut, int channelID)
        {
            // The resource key is 1-based, e.g. output channel 2 reads "btnOutput3".
            txtSelectedChannel.SetResourceReference(TextBlock.TextProperty, (isInOrOut == "In" ? "btnInput" : "btnOutput") + (channelID + 1));
        }

        /// <summary>
        /// Shows the selected channel's stored values again, after they changed as a whole.
        /// </summary>
        private void RefreshPages()
        {
            // Only the page of the selected channel type is reloaded. The other page loads on its
            // next ChangePageControl.
            if (DataCollection.GetInstance().systemSate.channel_Type == Channel_Type.CHANNEL_IN)
            {
                InputPage inputPage = (InputContent.Content as Frame).Content as InputPage;
                inputPage.ChangeVolumeData();
                inputPage.ChangeEqDrawBoardData();
                inputPage.ChangePageControl(inputPage.selectIndex);
            }
            else
            {
                OutputPage outputPage = (OutputContent.Content as Frame).Content as OutputPage;
                outputPage.ChangeVolumeData();
                outputPage.ChangeEqDrawBoardData();
                outputPage.ChangePageControl(outputPage.selectIndex);
            }
        }
        #endregion

        #region 系统页面的命令
        private void UserProgramSaveEvent(int program)
        {
            UserProgramData.SendCommand(DataFrame_Type.PROGRAM_SAVE_TYPE, (byte)program);
        }

        private void UserProgramLoadEvent(int program)
        {
            UserProgramData.SendCommand(DataFrame_Type.PROGRAM_LOAD_TYPE, (byte)program);
        }

        /// <summary>
        /// Reads a user program file into the current model's data and sends it to the device.
        /// </summary>
        private void UserProgramImportEvent(string path)
        {
            // A file that fails to import sends nothing and leaves the pages as they were.
            if (!UserProgramData.Import(path))
            {
                TipWindow tipWindow = new TipWindow("FileError") { Owner = this };
                // The screen overlay covers the window while the modal tip is open.
                borderScreen.Visibility = Visibility.Visible;
                tipWindow.ShowDialog();
                borderScreen.Visibility = Visibility.Collapsed;
                return;
            }
            // The imported data is sent before the pages are reloaded from it.
            UserProgramData.SendAll();
            RefreshPages();
            ABCDRadio_Update();
        }

        private void UserProgramExportEvent(string path)
        {
            UserProgramData.Export(path);
        }

        /// <summary>
        /// Copies the source channel's settings to the chosen target (item names "input{i}" or
        /// "output{i}").
        /// </summary>
        private void ChannelCopyEvent(string isOutOrIn, ChannelReplicationControl channelReplication)
        {
            bool input = isOutOrIn == "In";
            ComboBox source = input ? channelReplication.cbxSoruceIn : channelReplication.cbxSoruceOut;
            ComboBoxItem target = (input ? channelReplication.cbxTargetIn : channelReplication.cbxTargetOut).SelectedItem as ComboBoxItem;
            // Nothing is copied unless both a source and a target are chosen.
            if (source.SelectedIndex < 0 || target == null)
            {
                return;
            }
            // The target channel comes from the item's name, e.g. "output3" gives 3. The source
            // channel is its list index.
            int targetChannel = int.Parse(target.Name.Substring(input ? "input".Length : "output".Length));
            UserProgramData.CopyChannel(input ? Channel_Type.CHANNEL_IN : Channel_Type.CHANNEL_OUT, source.SelectedIndex, targetChannel);
            RefreshPages();
        }

        /// <summary>
        /// 从设备恢复：设备上报当前设置
        /// </summary>
        private void RecoveryEvent()
        {
            UserProgramData.SendCommand(DataFrame_Type.RECOVERY_TYPE);
        }

        /// <summary>
        /// 恢复出厂设置：程序和设备的数据都回到默认值
        /// </summary>
        private void DefaultEvent()
        {
            // Local data is reset first, so the pages below show defaults without waiting for the
            // device.
            StructUserData.ChangeUserData();
            UserProgramData.SendCommand(DataFrame_Type.DEFAULT_TYPE);
            RefreshPages();
            ABCDRadio_Update();
        }
        #endregion
    }
}
