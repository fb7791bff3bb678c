/*
 * Imports saved settings for an input channel from a JSON file the user picks. The file must pass
 * IsValidJson and carry fileMagic and fileVer keys. Then each of the delay, polar, gain, iir and
 * fir sections is applied in that order, if present. Delay, polarity and gain are each written
 * through Data_handle using one shared User_State, then the matching view is refreshed and its
 * value sent. IIR data is handed to EqualizerImportRewEvent, and FIR coefficients go to
 * FIR_Imort_coefs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AudioSystem.Data;
using static AudioSystem.Data.DataCollection;
using AudioSystem.Windows;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using System.IO;
using MyCommonFiles.MyModelClass;
using MyEnumClass = MyCommonFiles.MyModelClass.MyEnumClass;
using SystemAndUserState = MyCommonFiles.MyModelClass.SystemAndUserState;
using Newtonsoft.Json;

namespace AudioSystem.Pages
{
    /// <summary>
    /// InputPage.xaml 的交互逻辑
    /// </summary>
    public partial class InputPage : Page
    {
        #region Import Tool
        struct RecEQ
        {
            public int type;       //种类
            public double freq;    //中心频率
            public double gain;    //增益
            public double qval;    //品质因数
            public int slope;      //斜率
        }
        struct recXover
        {
            public Double freq;   //分频点
            public int slope;     //斜率
            public int type;      //滤波器类型 LPF:0 HPF:1
        }
        /// <summary>
        /// 导入传递函数(VOS格式)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImportVos_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = Window.GetWindow(this) as MainWindow;
            OpenFileDialog fileDialog = new OpenFileDialog()
            {
                Multiselect = false,
                InitialDirectory = @"C:\Users\demo\Desktop",
                Title = "请选择要打开的传递函数文件",
                Filter = "AutoEQ AFR参数 (*.afr)|*.afr|AutoEQ TXT参数 (*.txt)|*.txt"
            };
            // If the dialog is cancelled, FileName stays empty, so the check below ends the import
            // before any file is read.
            fileDialog.ShowDialog();
            string path = fileDialog.FileName;
            if (path == "") return;
            //不是正确的json文件，提示非法文件
            string[] lines_test = System.IO.File.ReadAllLines(path);
            int count_all = 0;    //所有滤波器个数
            int count_iir = 0;    //IIR滤波器个数
            int count_fir = 0;    //FIR滤波器个数
            int ch = 0;           //通道数
            double[,] settings = new double[31, 10];    //IIR参数
            double[] coeffs = null;                     //FIR参数
            RecEQ[] gEQ = new RecEQ[31];
            Boolean getEqData = false;
            Boolean getRiseData = false;
            Boolean getReverbData = false;
            Boolean getDelayData = false;
            Boolean getXoverData = false;
            // A file that fails IsValidJson only shows the FileError tip and returns, so nothing
            // is written for it.
            if (!IsValidJson(path))
            {
                TipWindow window = new TipWindow("FileError")
                {
                    Owner = mainWindow,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Top = mainWindow.Top + 160,
                };
                // Centres the tip horizontally over the main window; for example, a 1000-wide main
                // window and a 400-wide tip give Left = mainWindow.Left + 300.
                window.Left = mainWindow.Left + (mainWindow.ActualWidth / 2 - window.Width / 2);
                // ShowDialog blocks until the tip closes, so borderScreen stays visible exactly
                // while the tip is open.
                mainWindow.borderScreen.Visibility = Visibility.Visible;
                window.ShowDialog();
                mainWindow.borderScreen.Visibility = Visibility.Hidden;
                return;
            }
            string readJson = System.IO.File.ReadAllText(path);
            JObject jsondata = JObject.Parse(readJson);
            double gainVal = 0;
            double delayVal = 0;
            bool phaseVal = true;
            int tap = 0;
            //vos文件格式错误
            if (jsondata["fileMagic"] == null) return;
            if (jsondata["fileVer"] == null) return;
            // This one state object is reused by the delay, polarity and gain sections, and each
            // section sets readAndWrite_Type, module_ID and data_ID before calling Data_handle.
            SystemAndUserState.User_State writeSate = new SystemAndUserState.User_State(DataCollection.GetInstance().systemSate);
            // The import only goes on when the shared state reports an input channel and the
            // volume control exists; otherwise it returns without writing.
            if (writeSate.channel_Type != MyEnumClass.Channel_Type.CHANNEL_IN) return;
            if (volumeControl == null) return;
            //导入VOS文件的时候延时导入
            if (jsondata["delay"] != null)
            {
                // The explicit cast needs delay to be a number convertible to double.
                delayVal = (double)jsondata["delay"];
                getDelayData = true;
                writeSate.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.WRITE;
                writeSate.module_ID = (byte)MyEnumClass.Module_Type.DELAY_BASIC_COEFS;
                writeSate.data_ID = 3;
                DataCollection.GetInstance().handleBaseData.Data_handle(writeSate, delayVal);

                // The delay control is created only the first time it is needed. Its second
                // argument is 200 on Project_E713 and 1200 otherwise.
                if (delayedContent.Content == null)
                {
                    ControlModel.Delayed.DelayedControl delayedControl;
                    if (DataCollection.Project_Version == (int)Project_VersionEnum.Project_E713)
                    {
                        delayedControl = new ControlModel.Delayed.DelayedControl("In", 200, 0, 100, -100);
                    }
                    else
                        delayedControl = new ControlModel.Delayed.DelayedControl("In", 1200, 0, 100, -100);
                    delayedContent.Content = delayedControl;
                    // Wiring SendValueAction makes later edits in the control send through
                    // DelaySendValue, the same path the import uses below.
                    delayedControl.delayedViewModel.SendValueAction = DelaySendValue;
                }
                // These run after Data_handle has stored the new delay, then refresh the delay
                // view and send the value.
                ChangeDelayData();
                DelaySendValue();
            }
            //极性
            if (jsondata["polar"] != null)
            {
                // polar must be a JSON boolean for this cast.
                phaseVal = (bool)jsondata["polar"];
                getRiseData = true;
                writeSate.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.WRITE;
                writeSate.module_ID = (byte)MyEnumClass.Module_Type.POLAR_BASIC_COEFS;
                writeSate.data_ID = 2;
                DataCollection.GetInstance().handleBaseData.Data_handle(writeSate, phaseVal);
                // Polarity and gain both refresh the volume view and then send, keyed by "Phase"
                // or "Volume" respectively.
                ChangeVolumeData();
                VolumeSendValue("Phase");
            }

            //增益
            if (jsondata["gain"] != null)
            {
                gainVal = (double)jsondata["gain"];
                getReverbData = true;
                writeSate.readAndWrite_Type = MyEnumClass.ReadAndWrite_Type.WRITE;
                writeSate.module_ID = (byte)MyEnumClass.Module_Type.GAIN_BASIC_COEFS;
                writeSate.data_ID = 1;
                DataCollection.GetInstance().handleBaseData.Data_handle(writeSate,gainVal);
                ChangeVolumeData();
                VolumeSendValue("Volume");
            }

            //IIR滤波器
            if (jsondata["iir"] != null)
            {
                // Only the presence of iir is checked here; EqualizerImportRewEvent is given the
                // file path, not this array.
                JArray iir = (JArray)jsondata["iir"];

                EqualizerImportRewEvent(path);

            }
            //FIR滤波器
            if (jsondata["fir"] != null)
            {
                JObject firData = (JObject)jsondata["fir"];
                Double firSampleRate;
                if (firData["rate"] != null)
                    firSampleRate = (Double)firData["rate"];
                // When taps is absent, tap stays 0, so no coefficient array is created.
                if (firData["taps"] != null)
                    tap = (int)firData["taps"];
                // If b is absent, coef is null, and the loop below runs over an empty array.
                JArray coef = (JArray)firData["b"];
                // Coefficients are only stored when taps is above zero and b is there. Otherwise
                // coeffs stays null and is passed on as null.
                if (tap > 0 && coef != null) coeffs = new double[tap];
                // count_fir counts every value in b, even when nothing is stored; values past
                // taps are not stored.
                count_fir = 0;
                // Example: with taps 4 and six values in b, coeffs holds the first four values and
                // count_fir ends at 6.
                foreach (double x in coef?.Values<Double>() ?? new double[0])
                {
                    if (coeffs != null && count_fir < tap)
                        coeffs[count_fir] = x;
                    ++count_fir;
                }
                // Receives coeffs, which is null when taps is 0 or b is absent, together with the
                // tap count from the file.
                FIR_Imort_coefs(coeffs, tap);
            }
        }
        #endregion
    }

}
