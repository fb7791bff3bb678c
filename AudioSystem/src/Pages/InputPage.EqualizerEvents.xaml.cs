/*
 * Imports an equalizer settings file into the input page, and pushes whole-EQ enable, EQ reset and
 * dynamic-EQ band changes to the shared data store and the send queue. The import reads either a
 * line-based text export or a JSON document with an "iir" array. It collects peak and shelf bands
 * into RecEQ records and keeps one low-pass and one high-pass recXover, then writes them field by
 * field through the DataCollection handlers. Every write path builds a User_State from the system
 * state and sets channel type, write mode, module ID and data ID before each Data_handle call,
 * because each call stores one field. For linked input channels, each write adds that channel's
 * bit to Linkage and sets its channel ID. Frames are then sent under the system state's current
 * channel, and the import and reset refresh the view before sending.
 */
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using AudioSystem.ControlModel;
using AudioSystem.ControlModel.Equalizer;
using AudioSystem.Data;
using MyCommonFiles.MyModelClass.HandleAllData;
using AudioSystem.Data.StructData;
using AudioSystem.ControlModel.DynamicEQ;
using AudioSystem.Windows;

namespace AudioSystem.Pages
{
    /// <summary>
    /// InputPage.xaml 的交互逻辑
    /// </summary>
    public partial class InputPage : Page
    {
        /// <summary>
        /// Parses the file at path, stores the bands and crossover filters according to the channel
        /// type, then for input channels refreshes the view and calls sendAutoEqToMcu. An empty
        /// path, or a file matching neither format, returns with nothing written.
        /// </summary>
        private void EqualizerImportRewEvent(String path)
        {
            if (path == "")
                return;

            string[] lineValues = File.ReadAllLines(path);//将内容以行为单位分包存入lineValues数组中
            // The line array feeds the text-format check and parse, while the whole text feeds the
            // JSON-format check below.
            string textValues = File.ReadAllText(path);
            int counter = 0;//单行内数据计数
            int dataLine = 0;//data行数计数
            // eqCount is both the number of bands kept so far and the index of the next free slot
            // in recEQ and the next row in eqValue. It only advances when a line or JSON entry
            // maps to a known band type.
            int eqCount = 0;//需要打开EQ的总数
            bool lpfExist = false;//存在低通
            bool hpfExist = false;//存在高通
            // gain, delay and polar are filled only by the JSON branch.
            double gain = 0;//增益值
            double delay = 0;//延时数

            bool polar = true;//极性反转

            // Each accepted text line gets a row, and column k holds the k-th number the regex
            // finds on that line. The column that holds the frequency therefore depends on whether
            // the type label itself contains digits.
            double[,] eqValue = new double[31,10];//存放数据的二维数组
            // Only the first eqCount entries are read later; fields a branch does not set are left
            // as they were.
            RecEQ[] recEQ = new RecEQ[31];//存放EQ数据的结构体数组

            // The crossover records are filled only from JSON entries. Later low-pass (or
            // high-pass) entries overwrite earlier ones in the same record, so the last one in the
            // array wins.
            recXover recLpf = new recXover();//低通数据类型
            recXover recHpf = new recXover();//高通数据类型

            //判断是否符合txt格式
            if (lineValues.Length > 2 && lineValues[0].Contains("Filter")&& lineValues[2].Contains("Room EQ"))
            {
                // The text branch needs more than two lines, with "Filter" on the first and "Room
                // EQ" on the third. The pattern matches signed integers or decimals with no
                // exponent part, so "1e3" yields the two numbers 1 and 3.
                string pattern = @"[-+]?\d+(\.\d+)?";

                for (int i = 0; i < lineValues.Length; i++)
                {
                    string line = lineValues[i];
                    // Only lines with "ON", "Fc" and "Gain" are parsed. Any other line, including
                    // a filter line without "ON", is skipped without using a slot.
                    if (line.Contains("Filter") && line.Contains("ON") && line.Contains("Fc") && line.Contains("Gain"))
                    {
                        // Worked example: "Filter 1: ON PK Fc 100 Hz Gain -3.5 dB Q 2.00" yields
                        // 1, 100, -3.5 and 2.00. Column 0 is the filter number, 1 the frequency, 2
                        // the gain and 3 the Q.
                        MatchCollection matches = Regex.Matches(line, pattern);
                        int subCount = 0;
                        string lineValue = "";

                        foreach (Match match in matches)
                        {
                            // InvariantCulture keeps "." as the decimal separator whatever the
                            // system locale is, which matches the regex, since it only accepts "."
                            // between digits.
                            eqValue[eqCount, subCount] = double.Parse(match.Value,CultureInfo.InvariantCulture);
                            lineValue = lineValue + match.Value + "\t";
                            subCount += 1;
                        }

                        Console.WriteLine(eqCount.ToString() + "\t" + lineValue);

                        // Each test is a substring check on the whole line, and the first match
                        // picks the type. A line that matches none is still parsed into eqValue,
                        // but eqCount does not advance, so the next accepted line overwrites that
                        // row.
                        if (line.Contains("PK"))
                        {
                            // Type codes used throughout are 0 for peak, 1 for low shelf and 2 for
                            // high shelf. The peak case sets no slope.
                            recEQ[eqCount].type = 0;
                            recEQ[eqCount].freq = eqValue[eqCount, 1];
                            recEQ[eqCount].gain = eqValue[eqCount, 2];
                            recEQ[eqCount].qval = eqValue[eqCount, 3];

                            eqCount += 1;
                        }
                        else if (line.Contains("LS 6dB"))
                        {
                            // The "6" in "LS 6dB" is itself matched as a number, which shifts the
                            // values. "Filter 2: ON LS 6dB Fc 80 Hz Gain 3.0 dB" yields 2, 6, 80
                            // and 3.0, so the frequency is in column 2 and the gain in column 3.
                            // No Q is read, and slope code 0 stands for the 6 dB label.
                            recEQ[eqCount].type = 1;
                            recEQ[eqCount].freq = eqValue[eqCount, 2];
                            recEQ[eqCount].gain = eqValue[eqCount, 3];
                            recEQ[eqCount].slope = 0;

                            eqCount += 1;
                        }
                        else if (line.Contains("LS 12dB"))
                        {
                            // Same column layout as the 6 dB case, but slope code 1 stands for the
                            // 12 dB label.
                            recEQ[eqCount].type = 1;
                            recEQ[eqCount].freq = eqValue[eqCount, 2];
                            recEQ[eqCount].gain = eqValue[eqCount, 3];
                            recEQ[eqCount].slope = 1;

                            eqCount += 1;
                        }
                        else if (line.Contains("HS 6dB"))
                        {
                            // High-shelf counterpart of the low-shelf cases, stored with type 2
                            // and the same column shift.
                            recEQ[eqCount].type = 2;
                            recEQ[eqCount].freq = eqValue[eqCount, 2];
                            recEQ[eqCount].gain = eqValue[eqCount, 3];
                            recEQ[eqCount].slope = 0;

                            eqCount += 1;
                        }
                        else if (line.Contains("HS 12dB"))
                        {
                            recEQ[eqCount].type = 2;
                            recEQ[eqCount].freq = eqValue[eqCount, 2];
                            recEQ[eqCount].gain = eqValue[eqCount, 3];
                            recEQ[eqCount].slope = 1;

                            eqCount += 1;
                        }
                        else if (line.Contains("LSQ"))
                        {
                            // "LSQ" carries no digit, so the numbers fall as in the peak case:
                            // frequency in column 1, gain in 2 and Q in 3. These shelves keep
                            // their Q and use slope code 1.
                            recEQ[eqCount].type = 1;
                            recEQ[eqCount].freq = eqValue[eqCount, 1];
                            recEQ[eqCount].gain = eqValue[eqCount, 2];
                            recEQ[eqCount].qval = eqValue[eqCount, 3];
                            recEQ[eqCount].slope = 1;

                            eqCount += 1;
                        }
                        else if (line.Contains("HSQ"))
                        {
                            // High-shelf counterpart of LSQ, same columns, type 2.
                            recEQ[eqCount].type = 2;
                            recEQ[eqCount].freq = eqValue[eqCount, 1];
                            recEQ[eqCount].gain = eqValue[eqCount, 2];
                            recEQ[eqCount].qval = eqValue[eqCount, 3];
                            recEQ[eqCount].slope = 1;

                            eqCount += 1;
                        }
                    }
                }
            }
            else if(textValues.Contains("iir")&& textValues.Contains("fileMagic")&& textValues.Contains("fileVer"))
            {
                //读取文件全部内容
                string jsonString = File.ReadAllText(path);

                // 解析JSON字符串
                JObject root = JObject.Parse(jsonString);

                // 获取"iir"数组
                JArray iirArray = (JArray)root["iir"];

                // 获取增益值、延时、极性
                gain = (double)root["gain"];
                delay = (double)root["delay"];
                polar = (bool)root["polar"];

                // 计算已经存储的参数个数
                eqCount = 0;

                // 遍历IIR滤波器数组
                foreach (JToken filterToken in iirArray)
                {
                    // Each array element is cast to an object and read for a "type" string.
                    // Entries whose type matches none of the names below are ignored and use no
                    // slot.
                    JObject filter = (JObject)filterToken;

                    // 获取滤波器参数
                    string type = filter["type"].ToObject<string>();

                    // JSON shelves set slope 0 and no Q, unlike the text LSQ and HSQ shelves,
                    // which keep their Q with slope 1.
                    if (type == "peak")
                    {
                        recEQ[eqCount].type = 0;
                        recEQ[eqCount].freq = filter["freq"].ToObject<double>();
                        recEQ[eqCount].gain = filter["gain"].ToObject<double>();
                        recEQ[eqCount].qval = filter["q"].ToObject<double>();
                        eqCount += 1;
                    }
                    else if (type == "lowShelf")
                    {
                        recEQ[eqCount].type = 1;
                        recEQ[eqCount].freq = filter["freq"].ToObject<double>();
                        recEQ[eqCount].gain = filter["gain"].ToObject<double>();
                        recEQ[eqCount].slope = 0;
                        eqCount += 1;
                    }
                    else if (type == "hiShelf")
                    {
                        recEQ[eqCount].type = 2;
                        recEQ[eqCount].freq = filter["freq"].ToObject<double>();
                        recEQ[eqCount].gain = filter["gain"].ToObject<double>();
                        recEQ[eqCount].slope = 0;
                        eqCount += 1;
                    }
                    else if (type == "lpfButter")
                    {
                        // The crossover slope is order times 6: an "order" of 2 stores 12 and an
                        // order of 4 stores 24. The frequency comes from the same entry.
                        recLpf.freq = filter["freq"].ToObject<double>();
                        recLpf.slope = (byte)(filter["order"].ToObject<byte>() * 6);
                        // The Butterworth, Bessel and Linkwitz-Riley entries differ only in the
                        // Filter_Type code stored. The same holds for the high-pass cases.
                        recLpf.type = (byte)Filter_Type.BUTTERWORTH;
                        lpfExist = true;
                    }
                    else if (type == "hpfButter")
                    {
                        recHpf.freq = filter["freq"].ToObject<double>();
                        recHpf.slope = (byte)(filter["order"].ToObject<byte>() * 6);
                        recHpf.type = (byte)Filter_Type.BUTTERWORTH;
                        hpfExist = true;
                    }
                    else if (type == "lpfBessel")
                    {
                        recLpf.freq = filter["freq"].ToObject<double>();
                        recLpf.slope = (byte)(filter["order"].ToObject<byte>() * 6);
                        recLpf.type = (byte)Filter_Type.BESSEL;
                        lpfExist = true;
                    }
                    else if (type == "hpfBessel")
                    {
                        recHpf.freq = filter["freq"].ToObject<double>();
                        recHpf.slope = (byte)(filter["order"].ToObject<byte>() * 6);
                        recHpf.type = (byte)Filter_Type.BESSEL;
                        hpfExist = true;
                    }
                    else if (type == "lpfLr")
                    {
                        recLpf.freq = filter["freq"].ToObject<double>();
                        recLpf.slope= (byte)(filter["order"].ToObject<byte>() * 6);
                        recLpf.type = (byte)Filter_Type.LINKWITZ_RILEY;
                        lpfExist = true;
                    }
                    else if (type == "hpfLr")
                    {
                        recHpf.freq = filter["freq"].ToObject<double>();
                        recHpf.slope = (byte)(filter["order"].ToObject<byte>() * 6);
                        recHpf.type = (byte)Filter_Type.LINKWITZ_RILEY;
                        hpfExist = true;
                    }
                }
            }
            else
            { return; }
            // user_state is built from the system state, so its channel type decides which of the
            // writes below run.
            User_State user_state = new User_State(DataCollection.GetInstance().systemSate);
            // The as-cast gives null if the hosting window is not a MainWindow.
            MainWindow mainWindow = Window.GetWindow(this) as MainWindow;

            //如果没有EQ参数
            if (eqCount == 0)
            {
                // A file that parsed but produced no bands stops here with the FileError tip and
                // writes nothing, not even crossover filters. This includes a JSON file holding
                // only low-pass or high-pass entries.
                TipWindow tipWindow = new TipWindow("FileError");
                tipWindow.Owner = mainWindow;
                tipWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                // The tip is centered horizontally on the main window and placed 160 units below
                // its top. borderScreen is shown while the modal dialog is open and hidden once
                // ShowDialog returns.
                tipWindow.Left = mainWindow.Left + mainWindow.ActualWidth / 2 - tipWindow.Width / 2;
                tipWindow.Top = mainWindow.Top + 160;
                mainWindow.borderScreen.Visibility = Visibility.Visible;

                tipWindow.ShowDialog();
                mainWindow.borderScreen.Visibility = Visibility.Hidden;
                return;
            }

            if (eqCount != 0)
            {
                //判断导入的EQ参数是否超过上限
                int bandCount = eqCount;
                // The band limit comes from project info and depends on the channel type. For
                // example, 12 parsed bands with a limit of 10 stores bands 0 to 9 and drops the
                // last two.
                int maxEQ = 0;

                if (user_state.channel_Type == Channel_Type.CHANNEL_IN)
                    maxEQ = DataCollection.GetProjectInfo("InMaxEqNum");
                else
                    maxEQ = DataCollection.GetProjectInfo("OutMaxEqNum");
                
                if (bandCount > maxEQ)
                    bandCount = maxEQ;

                //保存EQ参数到本地结构体
                user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

                // Bands are stored only for input channels. For other channel types the limit is
                // computed, but no band is written.
                if (user_state.channel_Type == Channel_Type.CHANNEL_IN)
                {
                    for (int i = 0; i < bandCount; i++)
                    {
                        // Band i goes to module EQ_START + i, so imported bands fill consecutive
                        // module IDs from EQ_START. Modules past bandCount keep their previous
                        // values.
                        user_state.module_ID = (byte)((int)Input_Control.EQ_START + i);

                        // Each field uses the same module ID with a different data ID. The final
                        // EN write switches the band on after its parameters are set.
                        user_state.data_ID = (byte)Equalizer_Data_ID.TYPE;
                        DataCollection.GetInstance().handleEqualizerData.Data_handle(user_state, recEQ[i].type);

                        user_state.data_ID = (byte)Equalizer_Data_ID.SLOPE;
                        DataCollection.GetInstance().handleEqualizerData.Data_handle(user_state, recEQ[i].slope);

                        user_state.data_ID = (byte)Equalizer_Data_ID.FREQ;
                        DataCollection.GetInstance().handleEqualizerData.Data_handle(user_state, recEQ[i].freq);

                        user_state.data_ID = (byte)Equalizer_Data_ID.GAIN;
                        DataCollection.GetInstance().handleEqualizerData.Data_handle(user_state, recEQ[i].gain);

                        user_state.data_ID = (byte)Equalizer_Data_ID.QVAL;
                        DataCollection.GetInstance().handleEqualizerData.Data_handle(user_state, recEQ[i].qval);

                        user_state.data_ID = (byte)Equalizer_Data_ID.EN;
                        DataCollection.GetInstance().handleEqualizerData.Data_handle(user_state, true);
                    }
                }
                
            }

            //保存LPF参数到本地结构体
            if (lpfExist)
            {
                // Low-pass parameters are stored only for input channels. They go through the IIR
                // handler, under the LPF module of Output_Delay_Control with the
                // Output_Delay_Data_ID fields.
                if (user_state.channel_Type == Channel_Type.CHANNEL_IN)
                {
                    user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

                    user_state.module_ID = (byte)(Output_Delay_Control.LPF);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.TYPE;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, recLpf.type);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.FREQ;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, recLpf.freq);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.SLOPE;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, recLpf.slope);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.EN;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, true);
                }

            }
            else
            {
                // When no low-pass entry was imported, including every text-format import, the LPF
                // enable flag is written false for any channel type, turning off a previously set
                // low-pass.
                user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

                user_state.module_ID = (byte)(Output_Delay_Control.LPF);

                user_state.data_ID = (byte)Output_Delay_Data_ID.EN;
                DataCollection.GetInstance().handleIIRData.Data_handle(user_state, false);
            }

            //保存HPF参数到本地结构体
            if (hpfExist)
            {
                if (user_state.channel_Type == Channel_Type.CHANNEL_IN)
                {
                    user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

                    user_state.module_ID = (byte)(Output_Delay_Control.HPF);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.TYPE;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, recHpf.type);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.FREQ;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, recHpf.freq);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.SLOPE;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, recHpf.slope);

                    user_state.data_ID = (byte)Output_Delay_Data_ID.EN;
                    DataCollection.GetInstance().handleIIRData.Data_handle(user_state, true);
                }
                    
            }
            else
            {
                // Same rule for the high-pass: with no imported entry, its enable flag is written
                // false.
                user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

                user_state.module_ID = (byte)(Output_Delay_Control.HPF);

                user_state.data_ID = (byte)Output_Delay_Data_ID.EN;
                DataCollection.GetInstance().handleIIRData.Data_handle(user_state, false);
            }

            //数据有效时更新画板数据
            if((eqCount != 0 || lpfExist || hpfExist) && user_state.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // The equalizer data is refreshed first, then the draw board, and only then is
                // sendAutoEqToMcu called with the parsed band count eqCount. This block runs only
                // for input channels.
                ChangeEqualizerData();
                ChangeEqDrawBoardData();

                //发送通讯数据
                sendAutoEqToMcu(eqCount);
            }
        }

        //EQ使能控制
        private void EqualizerAllEnableEvent()
        {
            // Enable states are read from the band controls of the EQ panel. The as-cast yields
            // null if the panel content is not an EqualizerControl.
            EqualizerControl eq = EqualizerContent.Content as EqualizerControl;
            //发送指令
            User_State user_state = new User_State(DataCollection.GetInstance().systemSate);

            // Targets input channels whatever the system state's channel type is.
            user_state.channel_Type = Channel_Type.CHANNEL_IN;

            user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

            user_state.module_ID = (byte)Input_Control.EQ_START;

            // eqNum bounds both the band control list and the draw board's eqValue entries, which
            // are read by the same index.
            byte eqNum = (byte)DataCollection.GetProjectInfo("InMaxEqNum");
            byte maxCh = (byte)DataCollection.GetProjectInfo("InMaxChNum");

            for (byte i = 0; i < eqNum; i++)
            {
                // Each band's switch state is mirrored onto the draw board and then stored for
                // every linked input channel.
                bool enabled = eq.eqAssemblyList[i].eQAssemblyViewModel.EQAssemblyDataModel.EnabledSwitch;
                //画板同时变化
                eqDrawBoardControl.eqValue[i].Enable = enabled;
                //由通道0同步数据到其他链接通道
                for (int ch = 0; ch < maxCh; ch++)
                {

                    if (DataCollection.GetInstance().linkInGroup[ch])
                    {
                        // Linkage gains one bit per linked channel: with channels 0 and 2 linked
                        // it becomes 1 | 4 = 5. Bits are only added within this call, never
                        // cleared.
                        user_state.Linkage |= (byte)(1 << ch);
                        user_state.channel_ID = (byte)ch;
                        user_state.data_ID = (byte)Equalizer_Data_ID.EN;
                        DataCollection.GetInstance().handleEqualizerData.Data_handle(user_state, enabled);
                    }
                }

                // Moves to the next band's module ID. The loop never resets it, so band i uses
                // EQ_START + i.
                user_state.module_ID++;
            }

            // The board is redrawn once, after all bands are updated.
            eqDrawBoardControl.InvalidateVisual();

            // The frame goes out under the system state's current channel, with module
            // FUNCTION_wEq, frame type EQ_START and the Linkage bits from the loop. Its payload is
            // one byte: 1 if allEqEnableFalg is true, 0 otherwise.
            user_state.channel_ID = DataCollection.GetInstance().systemSate.channel_ID;

            user_state.module_ID = (byte)HandleProtocol.FUNCTION_wEq;
            user_state.dataFrame_Type = DataFrame_Type.EQ_START;
            bool value = eq.allEqEnableFalg;
            byte[] enValue = new byte[] { Convert.ToByte(value) };

            SendQueue.SendFrame(enValue, user_state);
            
        }

        //EQ复位
        private void EqualizerAllResetEvent()
        {
            EqualizerControl eq = EqualizerContent.Content as EqualizerControl;
            // Resets the input EQ of every linked channel through the data object of the active
            // project version, then refreshes the view and queues one reset frame.
            User_State user_state = new User_State(DataCollection.GetInstance().systemSate);

            user_state.channel_Type = Channel_Type.CHANNEL_IN;

            user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

            // maxCh bounds the linkInGroup indexes checked in every branch.
            int maxCh = DataCollection.GetProjectInfo("InMaxChNum");

            // The branches differ only in which per-version data object's InitInputEqualizerData
            // is called. If the project version matches none of them, no channel is reset, but the
            // refresh and the reset frame below still run.
            if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        // Linkage accumulates as in the enable event. channel_ID ends as the last
                        // linked channel and is replaced before sending.
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408AData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408Data.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0206Data.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408F)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408FData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206F)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0206FData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408BData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408CData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408XData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0404MData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408MData.InitInputEqualizerData(i);
                    }
                }
            }
            else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
            {
                for (int i = 0; i < maxCh; i++)
                {
                    if (DataCollection.GetInstance().linkInGroup[i])
                    {
                        user_state.Linkage |= (byte)(1 << i);
                        user_state.channel_ID = (byte)i;
                        StructUserData.stuDA0408NData.InitInputEqualizerData(i);
                    }
                }
            }

            //数据写入ChannelData
            ChangeEqualizerData();

            // Both refreshes run after all linked channels are reset, so the view shows the reset
            // values before the frame is queued.
            ChangeEqDrawBoardData();
            //发送数据
            user_state.channel_ID = DataCollection.GetInstance().systemSate.channel_ID;
            user_state.module_ID = (byte)HandleProtocol.FUNCTION_wEq;
            user_state.dataFrame_Type = DataFrame_Type.EQ_RESET_TYPE;

            // The reset frame has a null payload; only the header fields travel: FUNCTION_wEq
            // module, EQ_RESET_TYPE frame type, the current channel and the Linkage bits.
            SendQueue.SendFrame(null, user_state);
        }

        //动态EQ刷新发送通讯
        private void DynamicEQSendValue(int band, string valueType)
        {
            // The band must be below the project's dynamic-EQ count; otherwise the method returns
            // without reading or writing anything.
            int maxEQ = DataCollection.GetProjectInfo("InMaxDynEqNum");

            if (band < maxEQ)
            {
                User_State user_state = new User_State(DataCollection.GetInstance().systemSate);

                user_state.channel_Type = Channel_Type.CHANNEL_IN;

                user_state.readAndWrite_Type = ReadAndWrite_Type.WRITE;

                // Band n maps to module DYN_EQ_0 + n.
                user_state.module_ID = (byte)Input_Control.DYN_EQ_0;
                user_state.module_ID += (byte)band;

                // valueType only gates the call. Any listed name goes on to store all eleven
                // fields, not just the named one, and any other string returns before anything is
                // read.
                switch (valueType)
                {
                    case "Type":
                    case "Slope":
                    case "StartupMode":
                    case "Freq":
                    case "Gain":
                    case "QValue":
                    case "StartLevel":
                    case "StartTime":
                    case "ReleaseTime":
                    case "CompressionRatio":
                    case "Enable":
                        break;
                    default:
                        return;
                }

                int type = 0;
                int slope = 0;
                int startupMode = 0;
                double freq = 0;
                double gain = 0;
                double qvalue = 0;
                double startLevel = 0;
                double startTime = 0;
                double releaseTime = 0;
                double compressionRatio = 0;
                bool enabled = false;

                // Reads the band's full current state from the dynamic EQ panel: the selected
                // indexes as integers, the levels and times as doubles, and the switch as a bool.
                DynamicEQControl dynamicEQModule = DynamicEQContent.Content as DynamicEQControl;

                type = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.TypeSelectedIndex;
                slope = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.SlopeSelectedIndex;
                startupMode = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.StartupModeIndex;
                freq = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.Freq;
                gain = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.Gain;
                qvalue = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.QValue;
                startLevel = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.StartLevel;
                startTime = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.StartTime;
                releaseTime = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.ReleaseTime;
                compressionRatio = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.CompressionRatio;
                enabled = dynamicEQModule.dEqAssemblyList[band].dEQAssemblyViewModel.DEQAssemblyDataModel.EnabledSwitch;

                int maxCh = DataCollection.GetProjectInfo("InMaxChNum");

                // For each linked input channel, all eleven fields are written in a fixed order
                // under the same module ID, and the channel's bit is added to Linkage.
                for (int ch = 0; ch < maxCh; ch++)
                {
                    if (DataCollection.GetInstance().linkInGroup[ch])
                    {
                        user_state.Linkage |= (byte)(1 << ch);
                        user_state.channel_ID = (byte)ch;
                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.TYPE;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, type);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.SLOPE;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, slope);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.STARTUP_MODE;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, startupMode);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.FREQ;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, freq);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.GAIN;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, gain);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.QVAL;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, qvalue);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.START_LEVEL;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, startLevel);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.START_TIME;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, startTime);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.RELEASE_TIME;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, releaseTime);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.COMPRESSION_RATIO;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, compressionRatio);

                        user_state.data_ID = (byte)Dynamic_EQ_Data_ID.EN;
                        DataCollection.GetInstance().handleDynamicEQData.Data_handle(user_state, enabled);
                    }

                }


                // The frame carries the whole dynamic-EQ struct for this band, taken from the
                // current system channel. A project version not tested below sends no frame.
                user_state.channel_ID = DataCollection.GetInstance().systemSate.channel_ID;
                user_state.dataFrame_Type = DataFrame_Type.DynEQ_TYPE;

                if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408A)
                {
                    // The sent struct is the system channel's copy, which the loop above updated
                    // only if that channel is in linkInGroup.
                    SendQueue.SendFrame(StructUserData.stuDA0408AData.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0408Data.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0206)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0206Data.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408B)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0408BData.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408C)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0408CData.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408X)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0408XData.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0404M)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0404MData.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408M)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0408MData.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
                else if (DataCollection.Project_Version == (int)DataCollection.ProjectVersion.DA0408N)
                {
                    SendQueue.SendFrame(StructUserData.stuDA0408NData.structUserData.stInChParam[user_state.channel_ID].stDynamicEQ[band], user_state);
                }
            }

        }

    }
}
