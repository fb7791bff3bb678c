/*
 * Hosts the main window of a channel-based audio controller. It lays out signal-level bars and the
 * home, input, output and system pages, and reads the device model, language, system volume and
 * passcode from Model.ini when the window loads. It also wires page callbacks into the window's
 * own handlers. Selecting a channel on a home page writes the channel type and ID into the shared
 * `systemSate`, then refreshes the input or output page that reads it. A 20 ms `DispatcherTimer`
 * redraws the level bars from `DataCollection`. The A/B and C/D radio pairs read and write a
 * per-pair analog/AES flag through `HandleBaseData_AES` and send it with `SendQueue`.
 */
using AudioSystem.ControlModel;
using AudioSystem.ControlModel.Recovery;
using AudioSystem.Data;
using AudioSystem.Data.UserData.BaseData;
using AudioSystem.Pages;
using AudioSystem.PartClass;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass;
using MyEnumClass = MyCommonFiles.MyModelClass.MyEnumClass;
using StructData = AudioSystem.Data.StructData;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace AudioSystem.Windows
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Bound in `LoadWindow` to the input page's title and page-control methods, and invoked
        /// after each input channel switch.
        /// </summary>
        public Action InPageTitleSwitchingAction;
        public Action<int> ChangeInputPageControlAction;
        /// <summary>
        /// Bound in `LoadWindow` to the output page's methods, and invoked after each output
        /// channel switch.
        /// </summary>
        public Action OutPageTitleSwitchingAction;
        public Action<int> ChangeOutputPageControlAction;
        public Action<int,bool> ChangeDeviceConnectItem;

        #region 初始化
        /// <summary>
        /// Holds the four input bars in display order, filled by `LoadPageControl`; index i is
        /// drawn from `levelIn[i]`.
        /// </summary>
        List<SignalLevelBar> listBarIn = new List<SignalLevelBar>();
        /// <summary>
        /// Holds the eight output bars in display order; index i is drawn from `levelOut[i]`.
        /// </summary>
        List<SignalLevelBar> listBarOut = new List<SignalLevelBar>();
        DispatcherTimer timerSignal = new DispatcherTimer();
        //语言包类型
        public static string languageType;
        public MainWindow()
        {

            // The zh-CN culture is set before any UI is built, so formatting during initialisation
            // uses it.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
            System.Globalization.CultureInfo.CurrentCulture = culture;
            InitializeComponent();
            InitLanguge();
            InitFrameTypeSetGenerator();
            // The data store is initialised before `LoadWindow` creates the pages that read it.
            DataCollection.GetInstance().InitData();
            StructData.StructUserData.ChangeUserData();
            LoadWindow();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // `Window_Loaded` runs after the constructor, so every page and `DataCollection`
            // already exist here. `LoadPageControl` must fill the bar lists before the timer
            // redraws them, and `DelegateStatement` needs the `SystemPage` created by
            // `LoadWindow`.
            cbxMachineModel.SelectedIndex = 0;
            DiviceConnectChange();
            InitServer();
            LoadPageControl();
            // The settings file is read on every load. Its lines are expected in this order:
            // device model, language, system volume, then the passcode. A missing line keeps
            // the default below, and a missing passcode counts as empty.
            string[] settings = File.ReadAllLines("./Model.ini");
            int modelNumber = 1;
            int languageNumber = 0;
            // With an empty file the passcode buffer is left as it was, the model stays 1, and the
            // language falls back to Chinese.
            if (settings.Length != 0)
            {
                // `TryParse` only checks that a line is numeric; the values are parsed again below
                // with `Convert`.
                bool isDevice = int.TryParse(settings[0], out int device);
                bool isLanguage = settings.Length > 1 && int.TryParse(settings[1], out int language);
                bool isSysvol = settings.Length > 2 && int.TryParse(settings[2], out int sysvol);
                string passcode = settings.Length > 3 ? settings[3] : "";
                byte[] bytesPasscode= System.Text.Encoding.UTF8.GetBytes(passcode);
                // Copies the UTF-8 passcode into the fixed-length `pcode` buffer. Bytes beyond its
                // length are dropped and unused slots are zeroed. For example, a two-byte passcode
                // fills slots 0 and 1 and zeroes the rest.
                for (int i = 0; i < DataCollection.pcode.Length; i++)
                {
                    if (i < bytesPasscode.Length)
                    {
                        DataCollection.pcode[i] = bytesPasscode[i];
                    }
                    else
                    {
                        DataCollection.pcode[i] = 0;
                    }
                }
                // When the first three bytes match this fixed triple, they are replaced by a
                // second triple. This happens before the next check, so that check sees the
                // replaced bytes.
                if (DataCollection.pcode[0] == 68 && DataCollection.pcode[1] == 85 && DataCollection.pcode[2] == 79)
                {
                    DataCollection.pcode[0] = 17;
                    DataCollection.pcode[1] = 51;
                    DataCollection.pcode[2] = 85;
                }

                // A match here switches `func_view` to 1. Otherwise the code leaves it unchanged,
                // and an empty passcode, being all zeros, matches neither check.
                if (DataCollection.pcode[0] == 67 && DataCollection.pcode[1] == 65 && DataCollection.pcode[2] == 76)
                {
                    DataCollection.func_view = 1;
                }


                if (isDevice)
                {
                    modelNumber = Convert.ToInt32(settings[0]);
                }
                if (isLanguage)
                {
                    languageNumber = Convert.ToInt32(settings[1]);
                }
                if (isSysvol)
                {
                    DataCollection.sysvol_view = Convert.ToByte(settings[2]);
                }
            }
            // Only the value 1 selects English; every other number, or no language line, gives
            // Chinese.
            if (languageNumber == 1)
                DataCollection.LanguageType = "English";
            else
                DataCollection.LanguageType = "Chinese";
            DataCollection.deviceInfo = modelNumber;
            rec_Model_Change(3);
            // The width is reset each load and narrowed, with the bar grid moved, only when the
            // model read from the file is DA0404M.
            levelOutGrid.Width = 240;
            if (DataCollection.deviceInfo == (int)DataCollection.ProjectVersion.DA0404M)
            {
                levelOutGrid.Width = 140;
                lgridbar.Margin =new Thickness(30,72,36,476);
            }
            StartThread();
            // Runs last so the language change it triggers acts on pages that are fully loaded.
            DelegateStatement();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the level timer so no redraw runs while the window closes; `btnClose_Click`
            // reaches here through `Close`.
            stopSignalTimer();
        }
        private void LoadPageControl()
        {
            // Each bar is placed in its content host and added to a list in the same order.
            // `updateSignalLevel` relies on this order: list index i matches level index i.
            SignalLevelBar bar1 = new SignalLevelBar();
            levelContentIn1.Content = bar1;
            SignalLevelBar bar2 = new SignalLevelBar();
            levelContentIn2.Content = bar2;
            SignalLevelBar bar3 = new SignalLevelBar();
            levelContentIn3.Content = bar3;
            SignalLevelBar bar4 = new SignalLevelBar();
            levelContentIn4.Content = bar4;
            SignalLevelBar bar5 = new SignalLevelBar();
            levelContentOut1.Content = bar5;
            SignalLevelBar bar6 = new SignalLevelBar();
            levelContentOut2.Content = bar6;
            SignalLevelBar bar7 = new SignalLevelBar();
            levelContentOut3.Content = bar7;
            SignalLevelBar bar8 = new SignalLevelBar();
            levelContentOut4.Content = bar8;
            SignalLevelBar bar9 = new SignalLevelBar();
            levelContentOut5.Content = bar9;
            SignalLevelBar bar10 = new SignalLevelBar();
            levelContentOut6.Content = bar10;
            SignalLevelBar bar11 = new SignalLevelBar();
            levelContentOut7.Content = bar11;
            SignalLevelBar bar12 = new SignalLevelBar();
            levelContentOut8.Content = bar12;
            listBarIn.Add(bar1);
            listBarIn.Add(bar2);
            listBarIn.Add(bar3);
            listBarIn.Add(bar4);
            listBarOut.Add(bar5);
            listBarOut.Add(bar6);
            listBarOut.Add(bar7);
            listBarOut.Add(bar8);
            listBarOut.Add(bar9);
            listBarOut.Add(bar10);
            listBarOut.Add(bar11);
            listBarOut.Add(bar12);
            // Reads the static `languageType`, which nothing shown here assigns; `Window_Loaded`
            // sets `DataCollection.LanguageType` instead.
            if (languageType == "English")
            {
                LBL_IN.Content = "IN";
                LBL_OUT.Content = "OUT";
            }
            else
            {
                LBL_IN.Content = "输入";
                LBL_OUT.Content = "输出";
            }
            



        }
        #endregion
        /// <summary>
        /// 信号指示区域
        /// </summary>
        #region BARSIGNALLEVEL
        private void initSignalTimer()
        {
            // Adds the tick handler on each call, so calling this twice would redraw twice per
            // tick.
            timerSignal.Tick += new EventHandler(timerSignal_Tick);
            timerSignal.Interval = new TimeSpan(0, 0, 0, 0, 20);
        }
        private void timerSignal_Tick(object sender, EventArgs e)
        {
            // UI刷新
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                updateSignalLevel();

            }));
        }
        private void startSignalTimer()
        {
            timerSignal.Start();
        }
        private void stopSignalTimer()
        {
            timerSignal.Stop();
        }

        /// <summary>
        /// Runs on every tick. It first sets which bars and labels are visible for
        /// `Project_Version`, then redraws the bars from the shared level arrays.
        /// </summary>
        private void updateSignalLevel()
        {
            //控制输入输出电平显示个数
            if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A || DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408 || DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408F || DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B || DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C || DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X || DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M || DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
            {
                levelContentIn1.Visibility = Visibility.Visible;
                levelContentIn2.Visibility = Visibility.Visible;
                levelContentIn3.Visibility = Visibility.Visible;
                levelContentIn4.Visibility = Visibility.Visible;
                levelContentOut5.Visibility = Visibility.Visible;
                levelContentOut6.Visibility = Visibility.Visible;
                levelContentOut7.Visibility = Visibility.Visible;
                levelContentOut8.Visibility = Visibility.Visible;

                lableIn1.Visibility = Visibility.Visible;
                lableIn2.Visibility = Visibility.Visible;
                lableIn3.Visibility = Visibility.Visible;
                lableIn4.Visibility = Visibility.Visible;
                lableOut5.Visibility = Visibility.Visible;
                lableOut6.Visibility = Visibility.Visible;
                lableOut7.Visibility = Visibility.Visible;
                lableOut8.Visibility = Visibility.Visible;
                stackIn.Margin = new Thickness(-8, 0, 0, 0);
                stackOut.Margin = new Thickness(8, 0, 0, 0);
            }
            else if(DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
            {
                // For DA0404M, outputs 5 to 8 are hidden, leaving four inputs and four outputs.
                levelContentOut5.Visibility = Visibility.Hidden;
                levelContentOut6.Visibility = Visibility.Hidden;
                levelContentOut7.Visibility = Visibility.Hidden;
                levelContentOut8.Visibility = Visibility.Hidden;
                lableOut5.Visibility = Visibility.Hidden;
                lableOut6.Visibility = Visibility.Hidden;
                lableOut7.Visibility = Visibility.Hidden;
                lableOut8.Visibility = Visibility.Hidden;
                stackIn.Margin = new Thickness(0, 0, 0, 0);
                stackOut.Margin = new Thickness(8, 0, 0, 0);
            }
            else
            {
                // For any other version, inputs 3 and 4 and outputs 7 and 8 are hidden, leaving
                // two inputs and six outputs. Items are only ever set Visible in the first branch,
                // so the other branches leave unlisted items in their previous state.
                levelContentIn3.Visibility = Visibility.Hidden;
                levelContentIn4.Visibility = Visibility.Hidden;
                levelContentOut7.Visibility = Visibility.Hidden;
                levelContentOut8.Visibility = Visibility.Hidden;

                lableIn3.Visibility = Visibility.Hidden;
                lableIn4.Visibility = Visibility.Hidden;
                lableOut7.Visibility = Visibility.Hidden;
                lableOut8.Visibility = Visibility.Hidden;
                stackIn.Margin = new Thickness(-8, 0, 0, 0);
                stackOut.Margin = new Thickness(8, 0, 0, 0);
            }

            // If `levelIn` is null, `i < null` is false and the loop is skipped. Otherwise
            // `levelIn` may hold at most four entries, matching `listBarIn`, and `cprsledIn` must
            // be at least as long as `levelIn`.
            for (int i=0;i< DataCollection.levelIn?.Length; i++)
            {
                listBarIn[i].transformBar_cprsled(DataCollection.levelIn[i], DataCollection.cprsledIn[i]);
               
            }
            // The same applies to outputs: `levelOut` may hold at most eight entries, and
            // `cprsledOut` must cover each index of `levelOut`.
            for (int i = 0; i < DataCollection.levelOut?.Length; i++)
            {
                listBarOut[i].transformBar_cprsled(DataCollection.levelOut[i], DataCollection.cprsledOut[i]);
              
            }

        }
        #endregion
        /// <summary>
        /// 触发委托事件声明
        /// </summary>

        private void DelegateStatement()
        {
            // Each control is reached through its content host with `as` casts. If the XAML layout
            // changes, a cast yields null and the following assignment throws.
            HandShakeTimer.GetInstance().HandShakeBreakAction = LinkBreakAction;
            SystemPage systemPage = (SystemContent.Content as Frame).Content as SystemPage;
            ControlModel.UserProgram.UserProgramControl userProgram = systemPage.userProgramContent.Content as ControlModel.UserProgram.UserProgramControl;
            userProgram.UserProgramSaveAction = UserProgramSaveEvent;
            userProgram.UserProgramLoadAction = UserProgramLoadEvent;
            userProgram.UserProgramImportAction = UserProgramImportEvent;
            userProgram.UserProgramExportAction = UserProgramExportEvent;
            ControlModel.ChannelReplication.ChannelReplicationControl channelReplication = systemPage.ChanelReplicationContent.Content as ControlModel.ChannelReplication.ChannelReplicationControl;
            channelReplication.ChannelCopyAction = ChannelCopyEvent;
            ControlModel.LanguageSwitching.LanguageSwitchingControl languageSwitching = systemPage.LanguageSwitchingContent.Content as ControlModel.LanguageSwitching.LanguageSwitchingControl;
            languageSwitching.LanguageSwitchingAction = LanguageChange;
            RecoveryControl recoveryControl = systemPage.RecoveryContent.Content as RecoveryControl;
            recoveryControl.RecoveryAction = RecoveryEvent;
            recoveryControl.DefaultAction = DefaultEvent;

            // Invokes the language handler assigned just above with the language read from
            // Model.ini, so the pages switch to it at start-up.
            string languageName = "中文";
            if (DataCollection.LanguageType == "English") languageName = "English";
            ControlModel.LanguageSwitching.LanguageSwitchingControl language = ((SystemContent.Content as Frame).Content as SystemPage).LanguageSwitchingContent.Content as ControlModel.LanguageSwitching.LanguageSwitchingControl;
            language.LanguageSwitchingAction?.Invoke(languageName);

        }

        #region 标题栏方法集
        private void txtTitleMove_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // `DragMove` only works while the left button is down, which is why it sits in a
            // MouseLeftButtonDown handler.
            this.DragMove();
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 主界面加载状态切换方法集
        /// <summary>
        /// Creates every page once, in the constructor. Both home pages are given the same switch
        /// handlers, and each page is kept inside a Frame that later code unwraps with `(X.Content
        /// as Frame).Content`.
        /// </summary>
        private void LoadWindow()
        {
            HomePage0404 homePage0404 = new HomePage0404();
            homePage0404.InputSwitchPageAction = InputSwitchPage;
            homePage0404.OutputSwitchPageAction = OutputSwitchPage;
            // The 0404 home page is placed in the host named `home0306Content`.
            home0306Content.Content = new Frame() { Content = homePage0404 };
            HomePage0408 homePage0408 = new HomePage0408();
            homePage0408.InputSwitchPageAction = InputSwitchPage;
            homePage0408.OutputSwitchPageAction = OutputSwitchPage;
            home0408Content.Content = new Frame() { Content = homePage0408 };
            InputPage inputPage = new InputPage();
            // The delegates point at this `InputPage` instance, so the page must not be replaced
            // without rebinding them.
            InPageTitleSwitchingAction = inputPage.TitleSwitching;
            ChangeInputPageControlAction = inputPage.ChangePageControl;
            InputContent.Content = new Frame() { Content = inputPage };

            OutputPage outputPage = new OutputPage();
            OutPageTitleSwitchingAction = outputPage.TitleSwitching;
            ChangeOutputPageControlAction = outputPage.ChangePageControl;
            OutputContent.Content = new Frame() { Content = outputPage };

            SystemPage systemPage = new SystemPage();

            SystemContent.Content = new Frame() { Content = systemPage };
            // A Frame stops property inheritance, so each page is given the window's foreground.
            foreach (Page page in new Page[] { homePage0404, homePage0408, inputPage, outputPage, systemPage })
            {
                page.Foreground = Foreground;
            }

        }

        /// <summary>
        /// Home pages call both switch handlers; the string guard lets only the input handler act
        /// on "In".
        /// </summary>
        private void InputSwitchPage(string isInOrOut, int channelID,int selectedIndex)
        {
            if (isInOrOut != "In") return;
            // The channel must be written into the shared `systemSate` first, because the
            // link-group lookup and the page refreshes below read it.
            DataCollection.GetInstance().systemSate.channel_Type = MyEnumClass.Channel_Type.CHANNEL_IN;
            // The byte cast keeps only the low 8 bits; for example, 256 is stored as 0.
            DataCollection.GetInstance().systemSate.channel_ID = (byte)channelID;
            SwitchChannelButton(isInOrOut, channelID);
            HomePage0408 homePage0408 = (home0408Content.Content as Frame).Content as HomePage0408;
            homePage0408.GetInputLinkGroup(DataCollection.GetInstance().systemSate.channel_ID);
            SwitchPage(isInOrOut);
            InPageTitleSwitchingAction?.Invoke();
            InputPage inputPage = (InputContent.Content as Frame).Content as InputPage;
            // Refreshes volume and EQ for the newly selected channel after the page and title are
            // switched; the selected tab index is applied last.
            inputPage.ChangeVolumeData();
            inputPage.ChangeEqDrawBoardData();
            ChangeInputPageControlAction?.Invoke(selectedIndex);
        }
        private void OutputSwitchPage(string isInOrOut, int channelID, int selectedIndex)
        {
            // Accepts only "Out", so a call carrying "In" is ignored here.
            if (isInOrOut != "Out") return;
            DataCollection.GetInstance().systemSate.channel_Type = MyEnumClass.Channel_Type.CHANNEL_OUT;
            DataCollection.GetInstance().systemSate.channel_ID = (byte)channelID;
            SwitchChannelButton(isInOrOut, channelID);
            HomePage0408 homePage0408 = (home0408Content.Content as Frame).Content as HomePage0408;
            homePage0408.GetOutputLinkGroup(DataCollection.GetInstance().systemSate.channel_ID);
            OutputPage outputPage = (OutputContent.Content as Frame).Content as OutputPage;
            // Runs before `SwitchPage`, so version-specific output layout is applied before the
            // page becomes visible.
            outputPage.SwitchProgramVersionSpecialCase();
            SwitchPage(isInOrOut);
            OutPageTitleSwitchingAction?.Invoke();
            outputPage.ChangeVolumeData();
            outputPage.ChangeEqDrawBoardData();
            ChangeOutputPageControlAction?.Invoke(selectedIndex);
        }
        #endregion

        #region A、B、C、D 通信类操作
        /// <summary>
        /// Looks up a non-public instance field by name through reflection, ignoring case. An
        /// unknown name makes `GetField` return null and the call throw.
        /// </summary>
        private RadioButton rBtn(string name) 
        
        {

            return (RadioButton)this.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase).GetValue(this);
        }
        /// <summary>
        /// Reads the stored AES flag of input channel 0 for the A/B pair and input channel 2 for
        /// the C/D pair, then checks exactly one radio button per pair. One `User_State` is reused,
        /// with only the channel ID changed between reads.
        /// </summary>
        public void ABCDRadio_Update()
        {
            HandleBaseData_AES aesData = new HandleBaseData_AES();

            byte ignoredValue = 0;

            User_State user = new User_State(DataCollection.GetInstance().systemSate);

            user.channel_Type = MyEnumClass.Channel_Type.CHANNEL_IN;
            user.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.READ;
            user.channel_ID = 0x00;
            user.module_ID = (byte)MyEnumClass.Module_Type.AES_BASIC_COEFS;
            // For a READ request, `Data_handle` returns an object that is cast to bool here; the
            // second argument only fills the parameter.
            bool isDigital = (bool)aesData.Data_handle(user, ignoredValue);

            byte digitalFlag = 0;

            if (isDigital)
            { 
                digitalFlag = 1; 
            }
            if (digitalFlag == 1) 
            { 
                rBtn("anaRadioAB").IsChecked = false;
                rBtn("aesRadioAB").IsChecked = true;
            }
            else
            {
                rBtn("anaRadioAB").IsChecked = true;
                rBtn("aesRadioAB").IsChecked = false;
            }

            // The type, access and module are set again before the second read, even though they
            // are unchanged.
            user.channel_Type = MyEnumClass.Channel_Type.CHANNEL_IN;
            user.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.READ;
            user.channel_ID = 0x02;
            user.module_ID = (byte)MyEnumClass.Module_Type.AES_BASIC_COEFS;
            isDigital = (bool)aesData.Data_handle(user, ignoredValue);

            digitalFlag = 0;
            if (isDigital) { digitalFlag = 1; }
            if (digitalFlag == 1)
            {
                rBtn("anaRadioCD").IsChecked = false;
                rBtn("aesRadioCD").IsChecked = true; 
            }
            else
            {
                rBtn("anaRadioCD").IsChecked = true;
                rBtn("aesRadioCD").IsChecked = false;
            }
        }
        /// <summary>
        /// Builds a per-pair flag with 0x02 for analog checked and 0x01 for AES checked, then
        /// writes only the low bit for the pair whose button raised the event. For example, with
        /// AES on A/B, `abValue` is 0x01, `digitalValue` is 1 and `isDigital` is true; with analog
        /// on A/B, `abValue` is 0x02 and `digitalValue` is 0.
        /// </summary>
        public void ABCDRadio_Click(object sender, RoutedEventArgs e)
        {
            HandleBaseData_AES aesData = new HandleBaseData_AES();
            
            RadioButton radioButton = (RadioButton)sender;
            Console.WriteLine(radioButton.IsChecked + radioButton.Name.ToString());
            byte abValue = 0, cdValue = 0, digitalValue = 0;
            bool isDigital=true;
            if (rBtn("anaRadioAB").IsChecked == true) { abValue |= 0x02; }
            if (rBtn("aesRadioAB").IsChecked == true) { abValue |= 0x01; }
            if (rBtn("anaRadioCD").IsChecked == true) { cdValue |= 0x02; }
            if (rBtn("aesRadioCD").IsChecked == true) { cdValue |= 0x01; }
            Console.WriteLine("AB:" + abValue);
            Console.WriteLine("CD:" + cdValue);
            // The sender's name selects the pair. Any other sender falls to `default` and nothing
            // is written or sent.
            switch (radioButton.Name)
            {
                case "anaRadioAB":
                case "aesRadioAB":
                    User_State user = new User_State(DataCollection.GetInstance().systemSate);
                    user.channel_Type = MyEnumClass.Channel_Type.CHANNEL_IN;
                    user.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.WRITE;
                    user.channel_ID = 0x00;
                    user.module_ID = (byte)MyEnumClass.Module_Type.AES_BASIC_COEFS;
                    user.dataFrame_Type = MyEnumClass.DataFrame_Type.ABCD;
                    digitalValue = (byte)(abValue & 0x01);
                    isDigital = true;
                    if (digitalValue == 0) isDigital = false;
                    // The local data is updated first, then the same 0 or 1 value is queued for
                    // sending to the device, addressed by `user`.
                    aesData.Data_handle(user, isDigital);
                    SendQueue.SendFrame(digitalValue, user);
                    break;
                case "anaRadioCD":
                case "aesRadioCD":
                    User_State user2 = new User_State(DataCollection.GetInstance().systemSate);
                    user2.channel_Type = MyEnumClass.Channel_Type.CHANNEL_IN;
                    user2.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.WRITE;
                    user2.channel_ID = 0x02;
                    user2.module_ID = (byte)MyEnumClass.Module_Type.AES_BASIC_COEFS;
                    user2.dataFrame_Type = MyEnumClass.DataFrame_Type.ABCD;
                    // The C/D pair mirrors A/B but targets input channel 2, matching the channel
                    // read in `ABCDRadio_Update`.
                    digitalValue = (byte)(cdValue & 0x01);
                    isDigital = true;
                    if (digitalValue == 0) isDigital = false;
                    aesData.Data_handle(user2, isDigital);
                    SendQueue.SendFrame(digitalValue, user2);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
