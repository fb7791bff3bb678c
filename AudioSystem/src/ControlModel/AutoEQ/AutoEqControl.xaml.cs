/*
 * Handles the AutoEQ buttons that import, export, clear and reset spectrum curves for whichever
 * channel the shared system state currently selects. An import splits a text file into rows of
 * frequency, magnitude and phase and stores them in a read buffer of StructUserData.stAutoEqData.
 * It then interpolates them onto the draw board's wholeFreq grid and redraws the curve. Export
 * writes the selected channel's target curve back as tab-separated text in a form the target
 * import accepts. Every successful import, and every clear and reset, ends by zeroing the
 * channel's design data and calling clear_designeq_param, so no design computed against the
 * earlier curves remains.
 */
using Microsoft.Win32;
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAEQDrawBoard;
using System;
using System.Windows;
using System.Windows.Controls;
using AudioSystem.Data.StructData;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Media.Media3D;
using WPFUserControls.WPFUserControl.UserButton;
using System.Linq;
using System.Windows.Media.Animation;
using AudioSystem.Data;
using Newtonsoft.Json;
using AudioSystem.Windows;
using System.Globalization;
using WPFUserControls.WPFUserControl;
using static MyCommonFiles.MyMethods.MyMethod;

namespace AudioSystem.ControlModel.AutoEQ
{
    /// <summary>
    /// AutoEqControl.xaml 的交互逻辑
    /// </summary>
    public partial class AutoEqControl : UserControl
    {
        /// <summary>
        /// 导入AeQ 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImportCurve_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves several buttons and dispatches on the button's Name. The sender
            // must be a ScreenButton, and a name not listed below falls to default and does
            // nothing.
            ScreenButton btnSender = sender as ScreenButton;
            // The channel is read from the shared system state on every click. channel_Type picks
            // the stInAutoEQParam or stOutAutoEQParam array and channel_ID indexes into it, so
            // every later access targets the channel selected at click time.
            User_State user = new User_State(DataCollection.GetInstance().systemSate);
            switch (btnSender.Name)
            {
                case "btnSourceOpenFile":
                    //在模态对话框上进行确认(如果指定了 true 则返回，否则返回 false)
                    OpenFileDialog openSource = new OpenFileDialog();
                    openSource.Multiselect = false;
                    openSource.InitialDirectory = @"C:\Users\drabefen\Desktop";
                    openSource.Title = "请选择要打开的传递函数文件";
                    openSource.Filter = "AutoEQ参数|*.txt";
                    // The dialog's result is ignored. A cancelled dialog leaves FileName empty,
                    // which the check below turns into an early return before any buffer is
                    // touched.
                    openSource.ShowDialog();
                    string sourcePath = openSource.FileName;
                    if (sourcePath == "")
                    {
                        return;
                    }
                    // The whole file is read at once, and its line count sizes the read buffer
                    // below.
                    string[] sourceLines = System.IO.File.ReadAllLines(sourcePath);
                    int measureHeaderCount = 0;
                    int rewHeaderCount = 0;
                    // Format detection looks only at the first 30 lines, or fewer for a short
                    // file. The keyword tests are case-sensitive substring matches that count
                    // every hit, so one header line "Frequency Magnitude Phase" gives
                    // measureHeaderCount 3.
                    int checklength_source = 30;
                    if (checklength_source > sourceLines.Length) checklength_source = sourceLines.Length;
                    for (int i = 0; i < checklength_source; i++)
                    {
                        string strLine = sourceLines[i];
                        if (strLine.Contains("Frequency")) measureHeaderCount++;
                        if (strLine.Contains("Magnitude")) measureHeaderCount++;
                        if (strLine.Contains("Phase")) measureHeaderCount++;
                        if (strLine.Contains("Coherence")) measureHeaderCount++;
                        if (strLine.Contains("REW")) rewHeaderCount++;
                        if (strLine.Contains("SPL")) rewHeaderCount++;
                    }
                    // The file must match exactly one keyword family. No keywords at all, or
                    // keywords of both families within the scanned lines, ends the import with
                    // nothing changed. Example: "Frequency" on one line and "SPL" on another gives
                    // counts 1 and 1, and the handler returns.
                    if ((measureHeaderCount == 0) && (rewHeaderCount == 0)) return;
                    if ((measureHeaderCount > 0) && (rewHeaderCount > 0)) return;

                    double magnitudeOffset = 0;
                    if (rewHeaderCount > 0)
                    {
                        magnitudeOffset = -94;
                    }

                    int line_source = 0;
                    // Buffer slot 0 is the source buffer, sized to the file's line count. At most
                    // one row is stored per line, so len can never exceed sourceLines.Length. That
                    // is the upper bound tested after the loop.
                    StructUserData.stAutoEqData.init_read_spectxt_space(0, sourceLines.Length);
                    for (int i = 0; i < sourceLines.Length; i++)
                    {
                        string strOneLine = sourceLines[i];
                        // Each line is split on tabs and on spaces, and the split with more fields
                        // wins; on a tie the tab split is kept. Example: "20\t-3.5\t0" gives 3 tab
                        // fields against 1 space field, while "20 -3.5 0" gives 1 against 3.
                        string[] parts = strOneLine.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        string[] partsspace = strOneLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        string[] words;
                        if (partsspace.Length > parts.Length) words = partsspace; else words = parts;
                        // A row is stored only if every field parses as an int or a double with a
                        // dot as the decimal point, whatever the system culture. Header and comment
                        // lines fail this test and are skipped instead of aborting the import.
                        byte checkok = 1;
                        for (int j = 0; j < words.Length; j++)
                        {
                            string sNum = words[j];
                            bool isNum = int.TryParse(sNum, NumberStyles.Integer, CultureInfo.InvariantCulture, out int iNum);
                            bool isDouble = double.TryParse(sNum, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double dNum);
                            if (isNum || isDouble) continue;
                            else checkok = 0;
                        }
                        // Only rows with at least three numeric fields are stored. A blank line
                        // has zero fields and passes the numeric check, so this length test is
                        // what drops it. Fields after the third are checked but never stored.
                        if (checkok == 1 && words.Length > 2)
                        {
                            for (int j = 0; j < words.Length; j++)
                            {
                                string sNum = words[j];
                                // A field in exponent notation is rewritten through decimal into
                                // plain notation before conversion. For example, "1.5E+03" becomes
                                // "1500".
                                if ((words[j].Contains("E")) || (words[j].Contains("e")))
                                {
                                    decimal checked_dec = decimal.Parse(words[j], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);
                                    sNum = checked_dec.ToString(CultureInfo.InvariantCulture);
                                }
                                if (user.channel_Type == Channel_Type.CHANNEL_IN)
                                {
                                    // len is the number of rows stored so far, so it doubles as
                                    // the index of the row being filled. It is re-read for each
                                    // field and only advances once the whole row is done.
                                    line_source = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.len;

                                    if (j == 0) StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.freq[line_source] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                    // The magnitude is shifted by magnitudeOffset, which is -94 only
                                    // for REW/SPL files and 0 otherwise. Frequency and phase are
                                    // stored unshifted.
                                    if (j == 1) StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.Spec[line_source] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture) + magnitudeOffset;
                                    if (j == 2) StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.phase[line_source] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    line_source = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.len;

                                    if (j == 0) StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.freq[line_source] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                    if (j == 1) StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.Spec[line_source] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture) + magnitudeOffset;
                                    if (j == 2) StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.phase[line_source] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                }
                            }
                            if (user.channel_Type == Channel_Type.CHANNEL_IN)
                            {
                                // This is a postfix increment: line_source receives the old count,
                                // and that value is overwritten before it is read again. Only the
                                // side effect on len matters here.
                                line_source = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.len++;
                            }
                            else
                            {
                                line_source = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.len++;
                            }
                        }
                    }
                    // After the loop, line_source is reloaded with the final row count for the
                    // selected channel.
                    if (user.channel_Type == Channel_Type.CHANNEL_IN) line_source = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.len;
                    else line_source = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.len;
                    // At least three stored rows are required. With fewer, the interpolated data,
                    // offset gain, path, text box and design data all keep their previous values.
                    if ((line_source > 2) && (line_source <= sourceLines.Length))
                    {
                        if (user.channel_Type == Channel_Type.CHANNEL_IN)
                        {
                            // The stored points, their count and the board's wholeFreq grid go to
                            // spec_interpolation, with base_source_data as the output array and
                            // lineWidth as its length.
                            MyMethod.spec_interpolation(StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.freq,
                                                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.Spec,
                                                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readSourceSpecData.len,
                                                        eqDrawBoardControl.picDate.wholeFreq,
                                                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].base_source_data,
                                                        eqDrawBoardControl.picDate.lineWidth);
                            // A newly imported source starts with an offset gain of 0 in the
                            // channel data.
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].OffsetGain = 0;

                            // The view model's OffsetGain is written while offsetGainValueChange's
                            // CanExecuteFunc returns false, and the check is set back to true
                            // straight after. The command bound to that value therefore reports
                            // that it cannot run during this write from code.
                            AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => false;
                            AutoEqViewModel.AutoEqDataModel.OffsetGain = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].OffsetGain;
                            AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => true;

                            // The redraw comes after the offset reset, so the new source is drawn
                            // with an offset of 0.
                            update_basesource_curve();
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].source_path = sourcePath;
                            SourcefileText.Text = sourcePath;
                            // Zeroing covers lineWidth points, the same length the interpolation
                            // wrote.
                            for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                            {
                                StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                            }
                            StructUserData.stAutoEqData.clear_designeq_param((int)user.channel_Type, user.channel_ID);
                        }
                        else
                        {
                            // The output-channel branch repeats the input branch step for step
                            // against stOutAutoEQParam.
                            MyMethod.spec_interpolation(StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.freq,
                                                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.Spec,
                                                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readSourceSpecData.len,
                                                        eqDrawBoardControl.picDate.wholeFreq,
                                                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].base_source_data,
                                                        eqDrawBoardControl.picDate.lineWidth);
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].OffsetGain = 0;

                            AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => false;

                            AutoEqViewModel.AutoEqDataModel.OffsetGain = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].OffsetGain;

                            AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => true;
                            update_basesource_curve();
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].source_path = sourcePath;
                            SourcefileText.Text = sourcePath;
                            for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                            {
                                StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                            }
                            StructUserData.stAutoEqData.clear_designeq_param((int)user.channel_Type, user.channel_ID);
                        }
                    }
                    break;
                case "btnTargetOpenFile":
                    //在模态对话框上进行确认(如果指定了 true 则返回，否则返回 false)
                    OpenFileDialog openTarget = new OpenFileDialog();
                    openTarget.Multiselect = false;
                    openTarget.InitialDirectory = @"C:\Users\drabefen\Desktop";
                    openTarget.Title = "请选择要打开的传递函数文件";
                    openTarget.Filter = "AutoEQ参数|*.txt";
                    openTarget.ShowDialog();
                    string targetPath = openTarget.FileName;

                    if (targetPath == "")
                    {
                        return;
                    }
                    // The target import parses rows exactly like the source import, but it has no
                    // header check and applies no magnitude offset. Any text file with three or
                    // more numeric rows is therefore accepted.
                    string[] targetLines = System.IO.File.ReadAllLines(targetPath);
                    int line_target = 0;
                    int line_target_count = 0;
                    // Buffer slot 1 is the target buffer, sized to the target file's line count.
                    // That size again bounds the stored row count tested after the loop.
                    StructUserData.stAutoEqData.init_read_spectxt_space(1, targetLines.Length);
                    for (int i = 0; i < targetLines.Length; i++)
                    {
                        string strOneLine_target = targetLines[i];
                        string[] parts = strOneLine_target.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        string[] partsspace = strOneLine_target.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        string[] words;
                        if (partsspace.Length > parts.Length) words = partsspace; else words = parts;
                        byte checkok = 1;
                        for (int j = 0; j < words.Length; j++)
                        {
                            string sNum = words[j];
                            bool checked_int = int.TryParse(sNum, NumberStyles.Integer, CultureInfo.InvariantCulture, out int iNum);
                            bool checked_double = double.TryParse(sNum, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double dNum);
                            if (checked_int || checked_double) continue;
                            checkok = 0;
                        }
                        if (checkok == 1 && words.Length > 2)
                        {
                            for (int j = 0; j < words.Length; j++)
                            {
                                string sNum = words[j];
                                if ((words[j].Contains("E")) || (words[j].Contains("e")))
                                {
                                    decimal checked_dec = decimal.Parse(words[j], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);
                                    sNum = checked_dec.ToString(CultureInfo.InvariantCulture);
                                }
                                if (user.channel_Type == Channel_Type.CHANNEL_IN)
                                {
                                    line_target = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.len;

                                    if (j == 0) StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.freq[line_target] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                    if (j == 1) StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.Spec[line_target] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                    if (j == 2) StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.phase[line_target] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    line_target = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.len;

                                    if (j == 0) StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.freq[line_target] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                    if (j == 1) StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.Spec[line_target] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                    if (j == 2) StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.phase[line_target] = Convert.ToDouble(sNum, CultureInfo.InvariantCulture);
                                }
                            }
                            if (user.channel_Type == Channel_Type.CHANNEL_IN)
                            {
                                line_target = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.len++;
                            }
                            else
                            {
                                line_target = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.len++;
                            }
                        }
                    }
                    if (user.channel_Type == Channel_Type.CHANNEL_IN) line_target_count = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.len;
                    else line_target_count = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.len;
                    // With fewer than three stored rows, the target curve, path, text box and
                    // design data are left as they were.
                    if ((line_target_count > 2) && (line_target_count <= targetLines.Length))
                    {
                        if (user.channel_Type == Channel_Type.CHANNEL_IN)
                        {
                            // Interpolation fills inport_target_data on the same wholeFreq grid of
                            // lineWidth points. Unlike a source import, the offset gain is not
                            // touched.
                            MyMethod.spec_interpolation(StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.freq,
                                                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.Spec,
                                                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].readTargetSpecData.len,
                                                        eqDrawBoardControl.picDate.wholeFreq,
                                                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].inport_target_data,
                                                        eqDrawBoardControl.picDate.lineWidth);

                            update_target_curve();
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].target_path = targetPath;
                            targetFileText.Text = targetPath;
                            for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                            {
                                StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                            }
                            StructUserData.stAutoEqData.clear_designeq_param((int)user.channel_Type, user.channel_ID);
                        }
                        else
                        {
                            MyMethod.spec_interpolation(StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.freq,
                                                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.Spec,
                                                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].readTargetSpecData.len,
                                                        eqDrawBoardControl.picDate.wholeFreq,
                                                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].inport_target_data,
                                                        eqDrawBoardControl.picDate.lineWidth);

                            update_target_curve();
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].target_path = targetPath;
                            targetFileText.Text = targetPath;
                            for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                            {
                                StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                            }
                            StructUserData.stAutoEqData.clear_designeq_param((int)user.channel_Type, user.channel_ID);
                        }
                    }
                    break;
                case "btnExportTarget":

                    // The control must be hosted in a MainWindow. Its borderScreen is shown while
                    // the modal save dialog is open and hidden again as soon as the dialog closes,
                    // before the cancel check.
                    AudioSystem.Windows.MainWindow window = Window.GetWindow(this) as AudioSystem.Windows.MainWindow;
                    SaveFileDialog save = new SaveFileDialog();
                    // The dialog title and filter text come from resources. The filter gets
                    // "|*.txt" appended, so the resource holds only the description part.
                    string titleExportAeqTarget = (string)TryFindResource("txtExportAeqTarget");
                    save.Title = titleExportAeqTarget;
                    save.InitialDirectory = @"C:\Users\drabefen\Desktop";
                    string filterTypeAeqTarget = (string)TryFindResource("txtfileTypeAeqTarget");
                    save.Filter = filterTypeAeqTarget + "|*.txt";
                    window.borderScreen.Visibility = Visibility.Visible;

                    //在模态对话框上进行确认(如果指定了 true 则返回，否则返回 false)
                    save.ShowDialog();
                    window.borderScreen.Visibility = Visibility.Hidden;
                    string selectPath = save.FileName;

                    // A cancelled dialog leaves FileName empty, and nothing is written.
                    if (selectPath == "")
                    {
                        return;
                    }
                    if (user.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        // One line is written per element of target_curve_data, paired by index
                        // with wholeFreq, so wholeFreq must have at least that many entries.
                        int len = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].target_curve_data.Length;
                        string[] stringData = new string[len];
                        for (int i = 0; i < len; i++)
                        {
                            double freq = eqDrawBoardControl.picDate.wholeFreq[i];

                            double mag = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].target_curve_data[i];

                            double phase = 0;
                            // Each line holds frequency, magnitude and a phase of 0,
                            // tab-separated, each printed through decimal with "G" in the
                            // invariant culture. Example: 1000.0 and -3.25 give "1000\t-3.25\t0".
                            // Three numeric fields per line is what the target import requires, so
                            // an exported file can be read back in as a target.
                            stringData[i] = ((decimal)freq).ToString("G", CultureInfo.InvariantCulture) + "\t" +
                                             ((decimal)mag).ToString("G", CultureInfo.InvariantCulture) + "\t" +
                                             ((decimal)phase).ToString("G", CultureInfo.InvariantCulture);
                        }
                        //提供把一个字符串数组写入到一个文本文件的方法？
                        File.WriteAllLines(selectPath, stringData);
                    }
                    else
                    {
                        // This is the same export, reading the output channel's target curve.
                        int len = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].target_curve_data.Length;
                        string[] stringData = new string[len];
                        for (int i = 0; i < len; i++)
                        {
                            double freq = eqDrawBoardControl.picDate.wholeFreq[i];
                            double mag = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].target_curve_data[i];
                            double phase = 0;
                            stringData[i] = ((decimal)freq).ToString("G", CultureInfo.InvariantCulture) + "\t" +
                                             ((decimal)mag).ToString("G", CultureInfo.InvariantCulture) + "\t" +
                                             ((decimal)phase).ToString("G", CultureInfo.InvariantCulture);
                        }
                        //提供把一个字符串数组写入到一个文本文件的方法？
                        File.WriteAllLines(selectPath, stringData);
                    }
                    break;
                default:
                    break;
            }

        }
        private void scrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {

        }

        private void UserNumericUpDownControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
        #region 方法
        public void clear_autoeq_data()
        {

        }
        #endregion

        /// <summary>
        /// 清除AEQ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearCurve_Click(object sender, RoutedEventArgs e)
        {
            // As in the import handler, dispatch is on the ScreenButton's Name, and the channel is
            // taken from the shared state at click time.
            ScreenButton btnSender = sender as ScreenButton;

            User_State user = new User_State(DataCollection.GetInstance().systemSate);
            switch (btnSender.Name)
            {
                // Clearing the source zeroes the imported and interpolated source arrays and the
                // design data over lineWidth points. It also resets the offset gain through the
                // same CanExecuteFunc toggle used on import, empties source_path and clears the
                // design parameters.
                case "btnSourceClear":
                    if (user.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].inport_source_data[i] = 0;
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].base_source_data[i] = 0;
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                        }
                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].OffsetGain = 0;

                        AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => false;
                        AutoEqViewModel.AutoEqDataModel.OffsetGain = StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].OffsetGain;
                        AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => true;

                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].source_path = "";
                        StructUserData.stAutoEqData.clear_designeq_param(((int)user.channel_Type), user.channel_ID);
                    }
                    else
                    {
                        for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].inport_source_data[i] = 0;
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].base_source_data[i] = 0;
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                        }
                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].OffsetGain = 0;

                        AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => false;
                        AutoEqViewModel.AutoEqDataModel.OffsetGain = StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].OffsetGain;
                        AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => true;

                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].source_path = "";
                        StructUserData.stAutoEqData.clear_designeq_param(((int)user.channel_Type), user.channel_ID);

                    }
                    // This redraw uses update_source_curve, whereas an import redraws with
                    // update_basesource_curve. It runs after both channel branches have zeroed
                    // their data.
                    update_source_curve();
                    SourcefileText.Text = "";
                    break;
                // Clearing the target zeroes only inport_target_data and the design data. The
                // offset gain and the source arrays are left as they are.
                case "btnInTargetClear":
                    if (user.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].inport_target_data[i] = 0;
                        }
                        for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].inport_target_data[i] = 0;
                        for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                        }
                    }
                    // The redraw follows the zeroing, so it shows the cleared target. The path and
                    // the design parameters are cleared afterwards.
                    update_target_curve();
                    targetFileText.Text = "";
                    if (user.channel_Type == Channel_Type.CHANNEL_IN)
                        StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].target_path = "";
                    else
                        StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].target_path = "";
                    StructUserData.stAutoEqData.clear_designeq_param(((int)user.channel_Type), user.channel_ID);
                    break;
                // A reset restores the target curve through clear_target_eq_curve instead of
                // zeroing it. The design data and parameters are cleared afterwards, as after an
                // import or a clear, because they were computed against the previous target.
                case "btnTargetReset":
                    clear_target_eq_curve();
                    for (int i = 0; i < eqDrawBoardControl.picDate.lineWidth; i++)
                    {
                        if (user.channel_Type == Channel_Type.CHANNEL_IN)
                            StructUserData.stAutoEqData.stInAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                        else
                            StructUserData.stAutoEqData.stOutAutoEQParam[user.channel_ID].autoeq_design_data[i] = 0;
                    }
                    StructUserData.stAutoEqData.clear_designeq_param(((int)user.channel_Type), user.channel_ID);
                    break;

                default:
                    break;
            }
        }

    }
}
