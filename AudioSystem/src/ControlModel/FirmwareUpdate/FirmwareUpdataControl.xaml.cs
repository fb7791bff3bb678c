/*
 * A WPF user control for firmware updates. It loads a .bin file whose first byte gives the length
 * of an ASCII header, checks that header against the current model, and keeps the bytes after it
 * in updateInfo. The update button then drops the current link and searches for the device again
 * over the active connection mode. It checks the link, the loaded file and the MCU/DSP choice,
 * then runs FirmwareUpateMethod.UpdateProcess on a background thread behind a modal progress
 * window. The file must be opened before updating, because btnOpenFile_Click sets updateInfo and
 * strFileType and btnUpdate_Click reads them. Each modal window shows the main window's
 * borderScreen while it is open.
 */
using MyCommonFiles.MyModelClass.SystemAndUserState;
using AudioSystem.Data;
using AudioSystem.PartClass;
using AudioSystem.Windows;
using Microsoft.Win32;
using MyCommonFiles.MyCommunication.CommunicationExample;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using AudioSystem.FrameAction.Action;
using AudioSystem.Data.SystemData;
using MyCommonFiles.MyCommunication.ConnectionState;
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyCommunication.MyMessageQueue;

namespace AudioSystem.ControlModel.FirmwareUpdate
{
    /// <summary>
    /// FirmwareUpdataControl.xaml 的交互逻辑
    /// </summary>
    public partial class FirmwareUpdataControl : UserControl
    {
        /// <summary>
        /// Shared with FirmwareUpateMethod in UpdateStart. It holds the chosen target
        /// (MCUAndDSPMode), the encryption mode and the payload bytes with their length.
        /// </summary>
        public UpdateInfo updateInfo;
        /// <summary>
        /// Holds the last three characters of the opened file's header. btnUpdate_Click compares
        /// it, ignoring case, with "MCU" for mode 0 or "DSP" for mode 1.
        /// </summary>
        private string strFileType = "";
        public FirmwareUpdataControl()
        {
            InitializeComponent();
            // The defaults are target mode 0, which the radio handler uses for radioMCU, and
            // encryption mode 0, so the payload is copied when a file is opened.
            updateInfo = new UpdateInfo();
            updateInfo.MCUAndDSPMode = 0;
            updateInfo.McuEncryMode = 0;
        }
        /// <summary>
        /// Open the Update File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            // Lets the user pick a single file, then parses it. Byte 0 is the header length N,
            // bytes 1..N are the ASCII header, and everything after is the payload. Any rejection
            // clears the shown file name, so btnUpdate_Click's empty-name check blocks the update.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.InitialDirectory = "C:\\Users\\jdoe\\Desktop";

            // TryFindResource gives null when the key is missing, and the cast to string keeps it
            // null, so the dialog then has no custom title.
            string txtUpdateOpenTile = (string)this.TryFindResource("txtUpdateOpenTile");
            openFileDialog.Title = txtUpdateOpenTile;

            string txtUpdatefileType = (string)this.TryFindResource("txtUpdatefileType");
            // Builds a single filter entry of the form "description|*.bin", so only .bin files are
            // listed.
            openFileDialog.Filter = txtUpdatefileType + "|*.bin";
            MainWindow pWin = Window.GetWindow(this) as MainWindow;
            //显示模态窗体时主界面禁用
            pWin.borderScreen.Visibility = Visibility.Visible;

            // The dialog's result is not checked. Cancelling leaves FileName empty, and the next
            // check handles that.
            openFileDialog.ShowDialog();

            pWin.borderScreen.Visibility = Visibility.Hidden;

           
            string fileName = openFileDialog.FileName;

            // An empty name means nothing was picked. Only the text box is cleared, so updateInfo
            // keeps any payload from an earlier file.
            if (fileName == "")
            {
                fileText.Text = "";
            }
            else
            {
                fileText.Text = fileName;
               
                // The whole file is read with a single Read into a 10 MB buffer. The header and
                // payload sizes below depend on bytesRead, the number of bytes actually read.
                byte[]  buf = new byte[10 * 1024 * 1024];
                int bytesRead = 0;
                using (FileStream fsSource = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    bytesRead = fsSource.Read(buf, 0, buf.Length);
                }
                string bufStr = "";
                if (bytesRead > 0)
                {
                    // A zero first byte means no header, so strFileType and bufStr stay empty and
                    // the model check below rejects the file.
                    if (buf[0] > 0)
                    {
                        byte[] typeBuf = new byte[buf[0]];
                        Array.Copy(buf, 1, typeBuf, 0, buf[0]);
                        // The header string has exactly buf[0] characters, at most 255, because
                        // ASCII decoding yields one character per byte.
                        string header = System.Text.Encoding.ASCII.GetString(typeBuf);

                        // Headers shorter than ten characters are treated as invalid. Both parts
                        // are left empty, so the model comparison fails and the mismatch tip
                        // appears.
                        if (header.Length < 10)
                        {
                            strFileType = "";
                            bufStr = "";
                        }
                        else
                        {
                            // With the header "DA0408A_MCU" (11 characters), the type is the
                            // substring from index 8, which is "MCU". The model part is the first
                            // 11 - 4 = 7 characters, "DA0408A". The character just before the type
                            // is dropped.
                            strFileType = header.Substring(header.Length - 3, 3);//最后３位是升级类型（mcu/dsp）
                            bufStr = header.Substring(0, (header.Length - 4));//剔除固件类型
                        }
                    }
                    else
                    {
                        strFileType = "";
                        bufStr = "";
                    }
                }
                string modelName = "";
                // Maps the project version to the model name that the header must match, ignoring
                // case. A version outside 0..10 leaves modelName empty.
                if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A)
                    modelName = "DA0408A";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408)
                    modelName = "DA0408";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206)
                    modelName = "DA0206";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408F)
                    modelName = "DA0408F";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206F)
                    modelName = "DA0206F";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B)
                    modelName = "DA0408B";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C)
                    modelName = "DA0408C";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X)
                    modelName = "DA0408X";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
                    modelName = "DA0404M";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M)
                    modelName = "DA0408M";
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
                    modelName = "DA0408N";
                
                string strFileMCU = "*x5x_i7...";  
                string strFileIny = bufStr.ToLower();
                // When the header contains this marker, the file is accepted without the model
                // check and McuEncryMode is set to 1. In that mode no payload is copied into
                // updateInfo below, and an earlier file's payload is dropped.
                if (bufStr.Contains(strFileMCU))
                {
                    // This path skips the model comparison and shows no tip, but it leaves
                    // BufferLen at 0. btnUpdate_Click's check on BufferLen therefore stops the
                    // normal update. Only the USB path's special frame uses this mode.
                    updateInfo.McuEncryMode = 1;
                    updateInfo.UpdateBuffer = null;
                    updateInfo.BufferLen = 0;
                }
                else if ((bufStr.ToUpper() != modelName) || (bytesRead <= 0))
                {
                    // A rejected file also removes the payload of any earlier accepted file, so no
                    // stale data can be flashed.
                    updateInfo.UpdateBuffer = null;
                    updateInfo.BufferLen = 0;
                    MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                    TipWindow tipWin = new TipWindow("BinTypeMismatch");
                    tipWin.Owner = pWin0;
                    tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                    // Centres the tip horizontally over the main window and places it 160 units
                    // below the main window's top edge. The later tips in this control follow the
                    // same pattern.
                    tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                    tipWin.Top = pWin0.Top + 160;

                    //显示模态窗体时主界面禁用
                    pWin0.borderScreen.Visibility = Visibility.Visible;

                    tipWin.ShowDialog();

                    pWin0.borderScreen.Visibility = Visibility.Hidden;
                    fileText.Text = "";
                    return;
                }
                else
                {
                    // An accepted model match resets the encryption mode that an earlier marked
                    // file may have set.
                    updateInfo.McuEncryMode = 0;
                }

                if (updateInfo.McuEncryMode != 1)
                {
                    // The payload is everything after the length byte and the header. A
                    // 20,012-byte file with an 11-byte header gives 20,012 - 11 - 1 = 20,000
                    // bytes, copied from offset 12.
                    updateInfo.BufferLen = bytesRead - buf[0] - 1;
                    updateInfo.UpdateBuffer = new byte[updateInfo.BufferLen];
                    Array.Copy(buf, buf[0] + 1, updateInfo.UpdateBuffer, 0, updateInfo.BufferLen);
                }
                
                // Drops the 10 MB read buffer and asks for a collection, so the large array does
                // not stay alive after only the payload copy is kept.
                buf = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Select the Update Type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioMCUAndDSP_Click(object sender, RoutedEventArgs e)
        {
            // Shared by both radio buttons. The sender's name picks the target: "radioMCU" sets
            // mode 0 and "radioDSP" sets mode 1, and any other name leaves the mode unchanged.
            RadioButton rb = sender as RadioButton;
            if ((rb.Name == "radioMCU") && (updateInfo.MCUAndDSPMode != 0))
            {
                updateInfo.MCUAndDSPMode = 0;
            }
            else if ((rb.Name == "radioDSP") && (updateInfo.MCUAndDSPMode != 1))
            {
                updateInfo.MCUAndDSPMode = 1;
            }
        }
        /// <summary>
        /// Firmware Update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Starts by tearing the current connection down. The device list is then rebuilt from
            // scratch by the search below, and the update may only start if that list gains an
            // entry again.
            MainWindow pWin = Window.GetWindow(this) as MainWindow;
            CommunicationExamples.communicationInterface.SetOpenState(false);
            ConnectionStatus.ConnectionStateFlag = false;
            // The list is emptied here, so the count checks after the search tell whether a device
            // has answered since this point.
            DataCollection.GetInstance().EquipmentInfomationData.Clear();
            // Refreshes the main window, the equipment info panel and the user program list so
            // that they show the disconnected state during the search. The casts assume the system
            // page is the one currently shown.
            pWin.DiviceConnectChange();
            (((pWin.SystemContent.Content as Frame).Content as Pages.SystemPage).EquipmentInfoContent.Content as ControlModel.EquipmentInfo.EquipmentInfoControl).ChangeTextBlock();
            (((pWin.SystemContent.Content as Frame).Content as Pages.SystemPage).userProgramContent.Content as ControlModel.UserProgram.UserProgramControl).ChangeListBlock();
            // Holds the search result. The later decision rests mainly on the device list count
            // rather than on this flag.
            bool succeeded = false;
            // Connection modes 0 and 1 search over the network by UDP broadcast, mode 2 over the
            // serial ports, and mode 3 uses USB HID.
            switch (ConnectionStatus.ConnectionMode)
            {
                case 0:
                    {
                        // The UDP server is opened only for the broadcast and closed straight
                        // after it. SearchScanning(0) sends the local TCP address and port in the
                        // frame, not the UDP ones.
                        CommunicationExamples.udpServer.SetOpenState(true);
                        succeeded = SearchScanning(0);
                        CommunicationExamples.udpServer.SetOpenState(false);
                        // The link closed above is opened again so that the device's answer can
                        // be accepted and read; a failure below closes it.
                        CommunicationExamples.communicationInterface.SetOpenState(true);
                        if (!succeeded)
                        {
                            CommunicationExamples.communicationInterface.SetOpenState(false);
                            MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                            TipWindow tipWin = new TipWindow("ServerBroadcastFailed");
                            tipWin.Owner = pWin0;
                            tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                            tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                            tipWin.Top = pWin0.Top + 210;

                            //显示模态窗体时主界面禁用
                            pWin0.borderScreen.Visibility = Visibility.Visible;

                            tipWin.ShowDialog();

                            pWin0.borderScreen.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // Waits up to 2000 ms for ReadDeviceId.waitEvent, which SearchScanning
                            // reset before broadcasting. The list is then checked whether or not
                            // the event fired.
                            ReadDeviceId.waitEvent.WaitOne(2000);                           
                            if (DataCollection.GetInstance().EquipmentInfomationData.Count <= 0)
                            {
                                CommunicationExamples.communicationInterface.SetOpenState(false);                              
                                MainWindow pWin0 = Window.GetWindow(this) as MainWindow;
                                // A failed prompt here also has a WindowCloseTime of 4000. The
                                // function then returns at the count check after the switch
                                // without any further tip.
                                ResultPromptWindow resultPrompt = new ResultPromptWindow(false, "ConnectDevices");
                                resultPrompt.WindowCloseTime = 4000;
                                resultPrompt.Owner = pWin0;
                                resultPrompt.WindowStartupLocation = WindowStartupLocation.Manual;
                                resultPrompt.Left = pWin0.Left + pWin0.ActualWidth / 2 - resultPrompt.Width / 2;
                                resultPrompt.Top = pWin0.Top + 210;

                                //显示模态窗体时主界面禁用
                                pWin0.borderScreen.Visibility = Visibility.Visible;

                                resultPrompt.ShowDialog();

                                pWin0.borderScreen.Visibility = Visibility.Collapsed;
                            }
                        }

                        break;
                    }

                // Same flow as mode 0, but SearchScanning(1) puts the UDP server's own source
                // address and port into the broadcast frame.
                case 1:
                    {
                        CommunicationExamples.udpServer.SetOpenState(true);
                        succeeded = SearchScanning(1);
                        CommunicationExamples.udpServer.SetOpenState(false);
                        CommunicationExamples.communicationInterface.SetOpenState(true);
                        if (!succeeded)
                        {
                            CommunicationExamples.communicationInterface.SetOpenState(false);
                            MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                            TipWindow tipWin = new TipWindow("ServerBroadcastFailed");
                            tipWin.Owner = pWin0;
                            tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                            tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                            tipWin.Top = pWin0.Top + 210;

                            //显示模态窗体时主界面禁用
                            pWin0.borderScreen.Visibility = Visibility.Visible;

                            tipWin.ShowDialog();

                            pWin0.borderScreen.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            ReadDeviceId.waitEvent.WaitOne(2000);
                            if (DataCollection.GetInstance().EquipmentInfomationData.Count <= 0)
                            {
                                CommunicationExamples.communicationInterface.SetOpenState(false);
                                MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                                ResultPromptWindow resultPrompt = new ResultPromptWindow(false, "ConnectDevices");
                                resultPrompt.WindowCloseTime = 4000;
                                resultPrompt.Owner = pWin0;
                                resultPrompt.WindowStartupLocation = WindowStartupLocation.Manual;
                                resultPrompt.Left = pWin0.Left + pWin0.ActualWidth / 2 - resultPrompt.Width / 2;
                                resultPrompt.Top = pWin0.Top + 210;

                                //显示模态窗体时主界面禁用
                                pWin0.borderScreen.Visibility = Visibility.Visible;

                                resultPrompt.ShowDialog();

                                pWin0.borderScreen.Visibility = Visibility.Collapsed;
                            }
                        }
                        break;
                    }

                case 2:
                    {
                        // The serial search waits for the answer itself, 200 ms. This mode shows
                        // no tip on failure, so an empty device list returns silently after the
                        // switch.
                        succeeded = SearchScanning(2);
                        break;
                    }

                case 3:
                    {
                        // Opens the HID link and confirms it with IsOpen. If it failed to open,
                        // only the tip is shown, the device list stays empty, and the method
                        // returns after the switch.
                        CommunicationExamples.hidProc.SetOpenState(true);
                        if (!CommunicationExamples.hidProc.IsOpen())
                        {
                            MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                            TipWindow tipWin = new TipWindow("USBFailedToOpen");
                            tipWin.Owner = pWin0;
                            tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                            tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                            tipWin.Top = pWin0.Top + 210;

                            //显示模态窗体时主界面禁用
                            pWin0.borderScreen.Visibility = Visibility.Visible;

                            tipWin.ShowDialog();

                            pWin0.borderScreen.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // When the opened file carried the marker, the normal update is not
                            // started. A single frame with channel type Common.mcuUpdate and data
                            // byte 0x3E is queued to every device (device number 0xFF). The event
                            // is reset and the handler returns with no further checks.
                            if (updateInfo.McuEncryMode == 1)  //通知进入mcu升级模式 
                            {
                                User_State userInfo = new User_State();
                                userInfo.dataFrame_Type = Common.version;
                                userInfo.version = 1;
                                userInfo.device_Number = 0xFF;
                                userInfo.channel_Type = Common.mcuUpdate;
                                userInfo.module_ID = DataCollection.pcode[0];
                                userInfo.channel_ID = DataCollection.pcode[1];
                                userInfo.data_ID = DataCollection.pcode[2];
                                byte data = 0x3E;
                                SendQueue.SendFrame(data, userInfo);
                                ReadDeviceId.waitEvent.Reset();
                                return;
                            }

                            // SearchScanning(3) already waits 200 ms for the answer. Either a
                            // failed wait or an empty device list shows the connect prompt.
                            succeeded = SearchScanning(3);
                            if ((!succeeded) || (DataCollection.GetInstance().EquipmentInfomationData.Count <= 0))
                            {
                                CommunicationExamples.communicationInterface.SetOpenState(false);
                                MainWindow pWin0 = Window.GetWindow(this) as MainWindow;
                               
                                ResultPromptWindow resultPrompt = new ResultPromptWindow(false, "ConnectDevices");
                                resultPrompt.WindowCloseTime = 4000;
                                resultPrompt.Owner = pWin0;
                                resultPrompt.WindowStartupLocation = WindowStartupLocation.Manual;
                                resultPrompt.Left = pWin0.Left + pWin0.ActualWidth / 2 - resultPrompt.Width / 2;
                                resultPrompt.Top = pWin0.Top + 210;

                                //显示模态窗体时主界面禁用
                                pWin0.borderScreen.Visibility = Visibility.Visible;

                                resultPrompt.ShowDialog();

                                pWin0.borderScreen.Visibility = Visibility.Collapsed;
                            }
                        }
                        break;
                    }
            }

            // The device list decides whether the connection counts as restored. If it is empty,
            // the method returns, since each failing path above has already shown its own prompt
            // where one applies.
            if (DataCollection.GetInstance().EquipmentInfomationData.Count > 0)
                ConnectionStatus.ConnectionStateFlag = true;
            else
                return;
                
            // The flag was just set true, so at this point only the communication interface's open
            // state can select this branch.
            if ((!CommunicationExamples.communicationInterface.IsOpen()) || (!ConnectionStatus.ConnectionStateFlag))
            {
                MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                TipWindow tipWin = new TipWindow("ConnectingDevices");
                tipWin.Owner = pWin0;
                tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                tipWin.Top = pWin0.Top + 160;
                //显示模态窗体时主界面禁用
                pWin0.borderScreen.Visibility = Visibility.Visible;

                tipWin.ShowDialog();

                pWin0.borderScreen.Visibility = Visibility.Hidden;
            }
            else if ((updateInfo.BufferLen <= 0) || (fileText.Text == ""))
            {
                // Reached when no payload is loaded or the name box is empty. That covers a
                // cancelled dialog, a rejected file, the marker mode with its zero BufferLen, and
                // a type mismatch cleared earlier.
                MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                TipWindow tipWin = new TipWindow("OpenFiles");
                tipWin.Owner = pWin0;
                tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                tipWin.Top = pWin0.Top + 210;

                //显示模态窗体时主界面禁用
                pWin0.borderScreen.Visibility = Visibility.Visible;

                tipWin.ShowDialog();

                pWin0.borderScreen.Visibility = Visibility.Hidden;
            }
            else if ((radioMCU.IsChecked == false) && (radioDSP.IsChecked == false) || ((radioMCU.IsChecked == true) && (radioDSP.IsChecked == true)) ||
                (updateInfo.MCUAndDSPMode != 0 && updateInfo.MCUAndDSPMode != 1))
            {
                // Requires exactly one radio button to be checked and the stored mode to be 0 or 1
                // before the file type is compared.
                MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                TipWindow tipWin = new TipWindow("SelectUpgradeType");
                tipWin.Owner = pWin0;
                tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                tipWin.Top = pWin0.Top + 210;

                //显示模态窗体时主界面禁用
                pWin0.borderScreen.Visibility = Visibility.Visible;

                tipWin.ShowDialog();

                pWin0.borderScreen.Visibility = Visibility.Hidden;
            }
            else if (((updateInfo.MCUAndDSPMode == 0) && (strFileType.ToUpper() != "MCU")) ||
                (((updateInfo.MCUAndDSPMode == 1) && (strFileType.ToUpper() != "DSP"))))
            {
                // The header's type suffix must match the target: mode 0 needs "MCU" and mode 1
                // needs "DSP". On a mismatch the payload, file name and type are all cleared, so
                // the file must be opened again before another attempt. Otherwise UpdateStart
                // runs.
                updateInfo.UpdateBuffer = null;
                updateInfo.BufferLen = 0;
                MainWindow pWin0 = Window.GetWindow(this) as MainWindow;

                TipWindow tipWin = new TipWindow("BinTypeMismatch");
                tipWin.Owner = pWin0;
                tipWin.WindowStartupLocation = WindowStartupLocation.Manual;
                tipWin.Left = pWin0.Left + pWin0.ActualWidth / 2 - tipWin.Width / 2;
                tipWin.Top = pWin0.Top + 210;

                //显示模态窗体时主界面禁用
                pWin0.borderScreen.Visibility = Visibility.Visible;

                tipWin.ShowDialog();

                pWin0.borderScreen.Visibility = Visibility.Hidden;
                fileText.Text = "";
                strFileType = "";
            }
            else
                UpdateStart();
        }
        /// <summary>
        ///Check the connection
        /// </summary>
        /// <param name="connectionMode"></param>
        /// <returns></returns>
        public bool SearchScanning(byte connectionMode)
        {
            // Sends a listen frame for the given connection mode and reports whether it went out
            // or was answered. Modes 0 and 1 only report the broadcast result and leave the
            // waiting to the caller. Modes 2 and 3 wait 200 ms themselves, and any other mode
            // returns false.
            bool succeeded = false;
            switch (connectionMode)
            {
                case 0:
                    // Both servers must exist, otherwise nothing is sent and the result stays
                    // false.
                    if (CommunicationExamples.tcpServer != null && CommunicationExamples.udpServer != null)
                    {
                        User_State userInfo = new User_State();
                        userInfo.dataFrame_Type = Common.listen;
                        userInfo.version = 1;
                        userInfo.device_Number = 0xFF;
                        userInfo.module_ID = DataCollection.pcode[0];
                        userInfo.channel_ID = DataCollection.pcode[1];
                        userInfo.data_ID = DataCollection.pcode[2];
                        // The frame payload is six bytes: the four octets of the local IPv4
                        // address, then the port in big-endian order.
                        byte[] ipBuffer = new byte[6];
                        string[] ipArr;
                        int port;
                        // Byte.Parse throws if an octet is not a number from 0 to 255. Fewer than
                        // four dot-separated parts gives an IndexOutOfRangeException.
                        ipArr = CommunicationExamples.tcpServer.TCPSourceIP.Split('.');
                        ipBuffer[0] = Byte.Parse(ipArr[0]);
                        ipBuffer[1] = Byte.Parse(ipArr[1]);
                        ipBuffer[2] = Byte.Parse(ipArr[2]);
                        ipBuffer[3] = Byte.Parse(ipArr[3]);
                        port = CommunicationExamples.tcpServer.TCPSourcePort;
                        // For port 5000 (0x1388), the high byte 0x13 goes first and the low byte
                        // 0x88 second.
                        ipBuffer[4] = (byte)(port >> 8);
                        ipBuffer[5] = (byte)(port & 0xFF);
                        byte[] sendData = SendQueue.GetDataFrame(ipBuffer, userInfo);
                        // The broadcast always goes to port 8087, whichever local address is
                        // announced.
                        CommunicationExamples.udpServer.BroadcastPort = 8087;
                        // Reset first, so that an earlier answer does not end the wait at once.
                        ReadDeviceId.waitEvent.Reset();
                        // The result only says whether the broadcast was sent. Whether a device
                        // answered is decided by the caller's wait on ReadDeviceId.waitEvent.
                        succeeded = CommunicationExamples.udpServer.Broadcast(sendData);
                    }
                    break;
                case 1:
                    if (CommunicationExamples.tcpServer != null && CommunicationExamples.udpServer != null)
                    {
                        User_State userInfo = new User_State();
                        userInfo.dataFrame_Type = Common.listen;
                        userInfo.version = 1;
                        userInfo.device_Number = 0xFF;
                        userInfo.module_ID = DataCollection.pcode[0];
                        userInfo.channel_ID = DataCollection.pcode[1];
                        userInfo.data_ID = DataCollection.pcode[2];
                        byte[] ipBuffer = new byte[6];
                        string[] ipArr;
                        int port;
                        // Same frame as mode 0, but the announced address and port are the UDP
                        // server's own.
                        ipArr = CommunicationExamples.udpServer.UDPSourceIP.Split('.');
                        ipBuffer[0] = Byte.Parse(ipArr[0]);
                        ipBuffer[1] = Byte.Parse(ipArr[1]);
                        ipBuffer[2] = Byte.Parse(ipArr[2]);
                        ipBuffer[3] = Byte.Parse(ipArr[3]);
                        port = CommunicationExamples.udpServer.UDPSourcePort;
                        ipBuffer[4] = (byte)(port >> 8);
                        ipBuffer[5] = (byte)(port & 0xFF);
                        byte[] sendData = SendQueue.GetDataFrame(ipBuffer, userInfo);
                        CommunicationExamples.udpServer.BroadcastPort = 8087;
                        ReadDeviceId.waitEvent.Reset();
                        succeeded = CommunicationExamples.udpServer.Broadcast(sendData);
                    }
                    break;

                case 2:
                    {
                        User_State userInfo = new User_State();
                        userInfo.dataFrame_Type = Common.listen;
                        userInfo.version = 1;
                        userInfo.device_Number = 0xFF;
                        userInfo.module_ID = DataCollection.pcode[0];
                        userInfo.channel_ID = DataCollection.pcode[1];
                        userInfo.data_ID = DataCollection.pcode[2];
                        // The serial frame has no payload. It is broadcast over the UART first,
                        // and a second listen frame goes only if that send succeeded.
                        byte[] sendData = SendQueue.GetDataFrame(null, userInfo);
                        bool broadcastSent = CommunicationExamples.uart.Broadcast(sendData);
                        if (broadcastSent)
                        {
                            // The follow-up frame is addressed to device number 0x00 instead of
                            // 0xFF and goes out through the send queue.
                            userInfo.dataFrame_Type = Common.listen;
                            userInfo.device_Number = 0x00;
                            SendQueue.SendFrame(null, userInfo);
                            ReadDeviceId.waitEvent.Reset();
                            // True only if the event is set within 200 ms after the reset.
                            succeeded = ReadDeviceId.waitEvent.WaitOne(200);
                        }
                        else
                            succeeded = false;

                    }
                    break;

                case 3:
                    {
                        User_State userInfo = new User_State();
                        userInfo.dataFrame_Type = Common.listen;
                        userInfo.version = 1;
                        userInfo.device_Number = 0xFF;
                        userInfo.module_ID = DataCollection.pcode[0];
                        userInfo.channel_ID = DataCollection.pcode[1];
                        userInfo.data_ID = DataCollection.pcode[2];
                        // Over USB only the queued frame to device 0xFF is sent, then the method
                        // waits 200 ms for the event.
                        SendQueue.SendFrame(null, userInfo);
                        ReadDeviceId.waitEvent.Reset();
                        succeeded = ReadDeviceId.waitEvent.WaitOne(200);
                    }
                    break;
            }
            return succeeded;
        }
        private void UpdateStart()
        {
            // Stops the handshake timer for the length of the update. LinkBreak below is called
            // once the progress window has closed.
            HandShakeTimer.GetInstance().StopTimer();
            MainWindow pWin = Window.GetWindow(this) as MainWindow;
            ProgressBarWindow progressWindow = new ProgressBarWindow("FirmwareUpdate");
            // The progress range is in whole kilobytes by integer division: a 20,000-byte payload
            // gives a maximum of 19.
            progressWindow.proBar.Maximum = updateInfo.BufferLen / 1024;
            progressWindow.Owner = pWin;
            progressWindow.WindowStartupLocation = WindowStartupLocation.Manual;
            progressWindow.Left = pWin.Left + pWin.ActualWidth / 2 - progressWindow.Width / 2;
            progressWindow.Top = pWin.Top + 160;

            // The worker gets the same updateInfo object and the progress window. Its
            // updateComplete flag is read after the window closes to choose the result prompt.
            FirmwareUpateMethod pFirmwareUpateMethod = new FirmwareUpateMethod();
            pFirmwareUpateMethod.UpdateInfo = updateInfo;
            pFirmwareUpateMethod.ProgressBarWindow = progressWindow;
            Thread ThreadUpdateProcess = new Thread(pFirmwareUpateMethod.UpdateProcess);
            // A background thread does not keep the process alive if the application exits during
            // the update.
            ThreadUpdateProcess.IsBackground = true;
            ThreadUpdateProcess.Start();

            pWin.borderScreen.Visibility = Visibility.Visible;

            // Blocks this handler until the progress window closes. The worker thread runs
            // meanwhile.
            progressWindow.ShowDialog();
            pWin.borderScreen.Visibility = Visibility.Hidden;
            // Once the window is closed, a thread that may still be running is aborted, and any
            // exception from Abort is swallowed.
            if (ThreadUpdateProcess != null)
            {
                //关闭对应的升级线程
                if (ThreadUpdateProcess.ThreadState != System.Threading.ThreadState.Aborted)
                {
                    try
                    {
                        ThreadUpdateProcess.Abort();
                    }
                    catch { }
                }
            }
            // The update always ends disconnected: the link is closed and the device list is
            // emptied whatever the result was.
            CommunicationExamples.communicationInterface.SetOpenState(false);
            ConnectionStatus.ConnectionStateFlag = false;
            DataCollection.GetInstance().EquipmentInfomationData.Clear();
            // The window shows it, and the program searches again as after a link break.
            HandShakeTimer.GetInstance().LinkBreak();
         
            // Shows success or failure from the worker's updateComplete flag, with a
            // WindowCloseTime of 4000.
            ResultPromptWindow resultPrompt = new ResultPromptWindow(pFirmwareUpateMethod.updateComplete, "FirmwareUpdate");
            resultPrompt.WindowCloseTime = 4000;
            resultPrompt.Owner = pWin;
            resultPrompt.WindowStartupLocation = WindowStartupLocation.Manual;
            resultPrompt.Left = pWin.Left + pWin.ActualWidth / 2 - resultPrompt.Width / 2;
            resultPrompt.Top = pWin.Top + 160;

            pWin.borderScreen.Visibility = Visibility.Visible;

            resultPrompt.ShowDialog();

            pWin.borderScreen.Visibility = Visibility.Hidden;
            // GCHelper.FlushMemory is called and a collection is requested after the payload and
            // the windows are no longer needed.
            GCHelper.FlushMemory();
            GC.Collect();
        }

    }
}
