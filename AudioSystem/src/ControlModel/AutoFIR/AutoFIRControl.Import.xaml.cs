/*
 * Loads frequency-response text files as the source or target curve of the selected AutoFIR
 * channel, and saves that channel's target curve back to text. One click handler picks its work
 * from the clicked button's Name. Both import cases read every line and keep rows made only of
 * numbers with at least three fields. They append frequency, magnitude and phase to the read
 * buffers of the input or output parameter entry chosen by the user state. They then pass those
 * buffers to MyMethod.spec_interpolation with the draw boards' frequency grids and refresh the
 * drawn curve. All of this state lives in StructUserData.stAutoFirData, the draw boards' picDate
 * and AutoFirViewModel.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

using WPFUserControls.WPFUserControl.UserButton;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAFIRDrawBoard;

using AudioSystem.Data;
using AudioSystem.Data.StructData;
using AudioSystem.ControlModel.AutoFIR;
using AudioSystem.Windows;


namespace AudioSystem.ControlModel.AutoFIR
{
    /// <summary>
    /// AutoFIRControl.xaml 的交互逻辑
    /// </summary>
    public partial class AutoFIRControl : UserControl
    {
        /// <summary>
        /// Runs for the source import, target import and target export buttons. Any other Name
        /// matches no case and does nothing. An import returns early without changing anything if
        /// the dialog is cancelled or too few rows are kept.
        /// </summary>
        private void btnImportCurve_Click(object sender, RoutedEventArgs e)
        {
            // The Name of this ScreenButton is the only thing that selects the case in the switch
            // below.
            var button = sender as ScreenButton;

            // The user state is built from the shared system state. Its channel_Type chooses
            // between the stIn and stOut parameter arrays, and its channel_ID is the index into
            // that array, for every read and write below.
            User_State userState = new User_State(DataCollection.GetInstance().systemSate);
            switch (button.Name)
            {
                // Source import. Unlike the target import, it checks the file's header first, can
                // shift magnitudes, and resets the channel's offset gain.
                case "btnSourceOpenFile":
                    {
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.Multiselect = false;
                        dlg.InitialDirectory = "C:\\Users\\demo\\Desktop";
                        dlg.Title = "请选择要打开的传递函数文件";
                        dlg.Filter = "AutoEQ参数|*.txt"; //过滤文件类型
                        // The ShowDialog result is not checked. A cancelled dialog leaves FileName
                        // as an empty string, and the test below catches that.
                        dlg.ShowDialog();
                        string path = dlg.FileName;
                        // This return leaves the whole handler before any shared data is touched.
                        if (path == "") return;
                
                        // The whole file is held in memory. Its line count later sizes the read
                        // buffers and caps the number of kept rows.
                        string[] strs = File.ReadAllLines(path);
                        int measureHeaderCount = 0;
                        int rewHeaderCount = 0;
                        // Only the first 30 lines are scanned for header keywords, or all lines if
                        // the file is shorter. A 10-line file scans 10.
                        int nChkRow = 30;
                        if (nChkRow > strs.Length) nChkRow = strs.Length;
                        for (int i = 0; i < nChkRow; i++)
                        {
                            string txt = strs[i];
                            // Frequency, Magnitude, Phase and Coherence all count toward
                            // measureHeaderCount, and REW and SPL count toward rewHeaderCount. One
                            // keyword from either group is enough to pick that group.
                            if (txt.Contains("Frequency")) measureHeaderCount++;
                            if (txt.Contains("Magnitude")) measureHeaderCount++;
                            if (txt.Contains("Phase")) measureHeaderCount++;
                            if (txt.Contains("Coherence")) measureHeaderCount++;
                            if (txt.Contains("REW")) rewHeaderCount++;
                            if (txt.Contains("SPL")) rewHeaderCount++;
                        }

                        // A file with no keyword from either group is not recognised, so nothing
                        // is imported.
                        if (measureHeaderCount == 0 && rewHeaderCount == 0) return;
                        // A file with keywords from both groups is rejected too. For example, a
                        // header "Frequency SPL Phase" adds 2 to measureHeaderCount and 1 to
                        // rewHeaderCount, so the import stops here.
                        if (measureHeaderCount > 0 && rewHeaderCount > 0) return;

                        // The offset is added to every magnitude value of this import. It stays 0
                        // for measurement-style files.
                        double magnitudeOffset = 0.0f;
                        // For REW-style files each magnitude has 94 subtracted. A column value of
                        // 85.5 is stored as -8.5.
                        if (rewHeaderCount > 0) magnitudeOffset = -94f;

                        // i_index is reused. During parsing it is the slot that the current row is
                        // written to. After the loop it holds the number of kept rows.
                        int i_index = 0;//参数下标
                     

                        // This runs before any row is stored, because each row is written at the
                        // buffer's current len. The first argument is 0 here and 1 in the target
                        // case. The second is the file's line count.
                        StructUserData.stAutoFirData.init_read_spectxt_space(0, strs.Length);
                        for (int i = 0; i < strs.Length; i++)
                        {
                            string line = strs[i];
                            // A line is split on tabs and on spaces separately. Empty entries are
                            // dropped, so repeated separators count as one.
                            string[] parts = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            string[] partsspace = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            string[] words;
                           
                            // The split with more fields wins, and a tie goes to the tab split.
                            // "20 85.1 -12" gives 3 space fields and 1 tab field, so spaces are
                            // used. Mixed "20\t85.1 -12" gives 2 fields either way, so the tab
                            // split is kept. Its field "85.1 -12" then fails the number check and
                            // the row is dropped.
                            if (partsspace.Length > parts.Length)
                            {
                                words = partsspace;
                            }
                            else
                            {
                                words = parts;
                            }
               
                            // A row is kept only if every field parses as an int or a double and
                            // there are at least 3 fields. Header text, comments and blank lines
                            // are skipped this way. A blank line has 0 fields and fails the count
                            // test. Parsing uses the invariant culture.
                            byte checkok = 1;
                            // Every field is tested, even after one fails. A single failure is
                            // enough to drop the row.
                            for (int j = 0; j < words.Length; j++)
                            {
                                var p = words[j];
                                bool isNum;
                                bool isDouble;
                                int iTemp;
                                double dTemp;

                                isNum = int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out iTemp);
                                isDouble = double.TryParse(p, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dTemp);

                                if (!isNum && !isDouble)
                                {
                                    checkok = 0;
                                }
                            }

                            // Rows with more than three fields are kept, but only the first three
                            // columns are stored. Any further fields are ignored.
                            if (checkok == 1 && words.Length > 2)
                            {
                                // Column 0 is the frequency, column 1 the magnitude and column 2
                                // the phase, all written to the same slot of this row.
                                for (int j = 0; j < words.Length; j++)
                                {
                                    var p = words[j];
                                    // A field in exponent form is parsed as a decimal and
                                    // rewritten in plain form before the double conversion. For
                                    // example, "1.5E+03" becomes "1500".
                                    if (words[j].Contains("E") || words[j].Contains("e"))
                                    {
                                        Decimal d = decimal.Parse(words[j], NumberStyles.Float, CultureInfo.InvariantCulture);
                                        p = d.ToString(CultureInfo.InvariantCulture);
                                    }

                                    // Every channel type other than CHANNEL_IN writes to the
                                    // output array.
                                    if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                                    {
                                        // len is the number of rows kept so far. Reading it here
                                        // gives the same slot for all three fields, because it
                                        // only grows after the field loop.
                                        i_index = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.len;

                                        if (j == 0) StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.freq[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                        // Only the magnitude column gets the header-based offset.
                                        if (j == 1) StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.Spec[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture) + magnitudeOffset;
                                        if (j == 2) StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.phase[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        i_index = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.len;

                                        if (j == 0) StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.freq[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                        if (j == 1) StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.Spec[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture) + magnitudeOffset;
                                        if (j == 2) StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.phase[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                    }
                                }

                                // The buffer length grows by one only after all of a row's fields
                                // are written. The i_index set here is overwritten after the loop.
                                if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                                {
                                    i_index = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.len;
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.len++;
                                }
                                else
                                {
                                    i_index = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.len;
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.len++;
                                }
                            }
                        }

                        // i_index now holds the total number of kept rows for the active channel.
                        if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                            i_index = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.len;
                        else
                            i_index = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.len;


                        // At least three kept rows are needed, and no more than the file has
                        // lines. A file with two data rows leaves the raw buffers filled, but no
                        // curve, path or text box is updated.
                        if (i_index > 2 && i_index <= strs.Length)
                        {
                            if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                            {
                                // The call gets the raw frequency and magnitude arrays, the kept
                                // count, the amplitude board's wholeFreq grid and lineWidth, and
                                // base_source_data as the array that receives the result.
                                MyMethod.spec_interpolation(
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.freq,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.Spec,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.len,
                                    FirAmpDrawBoardControl.picDate.wholeFreq,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].base_source_data,
                                    FirAmpDrawBoardControl.picDate.lineWidth);

                                // The phase is passed with the phase board's own grid and width,
                                // and base_phase_source_data receives the result. The two boards'
                                // settings are read separately.
                                MyMethod.spec_interpolation(
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.freq,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.phase,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readSourceSpecData.len,
                                    FirPhaseDrawBoardControl.picDate.wholeFreq,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].base_phase_source_data,
                                    FirPhaseDrawBoardControl.picDate.lineWidth);
                                //重新导入Source添加，将overlaod初始化为0
                                StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].OffsetGain = 0.0;
                                // CanExecuteFunc returns false while the view model's OffsetGain
                                // is set to the reset value. Anything that checks this command
                                // during that assignment therefore sees it disabled. It returns
                                // true again right after.
                                AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return false; };
                                AutoFirViewModel.AutoFirDataModel.OffsetGain = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].OffsetGain;
                                AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return true; };
                                // The redraw runs after both interpolated arrays and the offset
                                // gain have been reset, so it uses the new data.
                                update_basesource_curve();
                                // The path is stored and shown only after a successful import. A
                                // rejected file leaves the previous path in place.
                                StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].source_path = path;
                                SourcefileText.Text = path;
                            }
                            else
                            {
                                MyMethod.spec_interpolation(
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.freq,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.Spec,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.len,
                                    FirAmpDrawBoardControl.picDate.wholeFreq,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].base_source_data,
                                    FirAmpDrawBoardControl.picDate.lineWidth);

                                MyMethod.spec_interpolation(
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.freq,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.phase,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readSourceSpecData.len,
                                    FirPhaseDrawBoardControl.picDate.wholeFreq,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].base_phase_source_data,
                                    FirPhaseDrawBoardControl.picDate.lineWidth);
                                //重新导入Source添加，将overlaod初始化为0
                                StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].OffsetGain = 0.0;
                                // The same pattern as the input branch applies here: the command
                                // is disabled while the output entry's zeroed offset gain is
                                // pushed to the view model.
                                AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return false; };
                                AutoFirViewModel.AutoFirDataModel.OffsetGain = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].OffsetGain;
                                AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return true; };
                               
                                update_basesource_curve();
                                StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].source_path = path;
                                SourcefileText.Text = path;
                            }
                            // Both design arrays are cleared over the amplitude board's lineWidth,
                            // the phase design array included. Any earlier design no longer
                            // matches the new source curve.
                            if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                            {
                                for (int j = 0; j < FirAmpDrawBoardControl.picDate.lineWidth; j++)
                                {
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_design_data[j] = 0;
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[j] = 0;
                                }
                            }
                            else
                            {
                                for (int j = 0; j < FirAmpDrawBoardControl.picDate.lineWidth; j++)
                                {
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_design_data[j] = 0;
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[j] = 0;
                                }
                            }
                        }
                    }
                    break;
                // Target import. It uses the same row parsing as the source import, but has no
                // header check and no magnitude offset, and it does not touch the offset gain.
                case "btnTargetOpenFile":
                    {
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.Multiselect = false;
                        dlg.InitialDirectory = "C:\\Users\\demo\\Desktop";
                        dlg.Title = "请选择要打开的传递函数文件";
                        dlg.Filter = "AutoEQ参数|*.txt"; //过滤文件类型
                        dlg.ShowDialog();
                        string path = dlg.FileName;
                        // A cancelled dialog ends the handler with nothing changed.
                        if (path == "") return;
                     
                        string[] strs = File.ReadAllLines(path);
                        int i_index = 0;//参数下标
                        // This runs before parsing so that rows are written from the buffer's
                        // current len. The first argument is 1 here, against 0 in the source case.
                        StructUserData.stAutoFirData.init_read_spectxt_space(1, strs.Length);
                        for (int i = 0; i < strs.Length; i++)
                        {
                            string line = strs[i];
                            string[] parts = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            string[] partsspace = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            string[] words;
                            // The split with more fields wins, and a tie keeps the tab split, the
                            // same as in the source import.
                            if (partsspace.Length > parts.Length)
                            {
                                words = partsspace;
                            }
                            else
                            {
                                words = parts;
                            }

                            byte checkok = 1;
                            // Any field that is neither an int nor a double marks the row for
                            // dropping, but the loop still checks the rest.
                            for (int j = 0; j < words.Length; j++)
                            {
                                var p = words[j];
                                bool isNum;
                                bool isDouble;
                                int iTemp;
                                double dTemp;

                                isNum = int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out iTemp);
                                isDouble = double.TryParse(p, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dTemp);

                                if (!isNum && !isDouble)
                                {
                                    checkok = 0;
                                }
                            }

                            // At least three numeric fields are needed. Header and blank lines
                            // fail here, so no header test is needed in this case.
                            if (checkok == 1 && words.Length > 2)
                            {
                                for (int j = 0; j < words.Length; j++)
                                {
                                    var p = words[j];
                                    // Exponent-form fields go through decimal to plain text before
                                    // conversion, as in the source import.
                                    if (words[j].Contains("E") || words[j].Contains("e"))
                                    {
                                        Decimal d = decimal.Parse(words[j], NumberStyles.Float, CultureInfo.InvariantCulture);
                                        p = d.ToString(CultureInfo.InvariantCulture);
                                    }

                                    if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                                    {
                                        i_index = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.len;

                                        if (j == 0) StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.freq[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                        // Target magnitudes are stored unchanged, with no offset.
                                        if (j == 1) StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.Spec[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                        // The phase column is still stored in the raw buffer, but
                                        // only frequency and magnitude are passed on below.
                                        if (j == 2) StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.phase[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        i_index = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.len;

                                        if (j == 0) StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.freq[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                        if (j == 1) StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.Spec[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                        if (j == 2) StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.phase[i_index] = Convert.ToDouble(p, CultureInfo.InvariantCulture);
                                    }
                                }
                                // len advances once per kept row, after all of its fields are
                                // written.
                                if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                                {
                                    i_index = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.len;
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.len++;
                                }
                                else
                                {
                                    i_index = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.len;
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.len++;
                                }
                            }
                        }
                        if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                            i_index = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.len;
                        else
                            i_index = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.len;
                        // As with the source, more than two kept rows are needed, and no more than
                        // the line count, before anything is passed on or redrawn.
                        if (i_index > 2 && i_index <= strs.Length)
                        {
                            if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                            {
                                // Only the magnitude goes to spec_interpolation, with the
                                // amplitude board's grid and import_target_data as the array that
                                // receives the result. No phase target is produced.
                                MyMethod.spec_interpolation(
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.freq,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.Spec,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].readTargetSpecData.len,
                                    FirAmpDrawBoardControl.picDate.wholeFreq,
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].import_target_data,
                                    FirAmpDrawBoardControl.picDate.lineWidth);
                                // The target curve is redrawn after import_target_data is filled.
                                update_target_curve();
                                StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].target_path = path;
                                targetFileText.Text = path;
                            }

                            else
                            {
                                MyMethod.spec_interpolation(
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.freq,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.Spec,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].readTargetSpecData.len,
                                    FirAmpDrawBoardControl.picDate.wholeFreq,
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].import_target_data,
                                    FirAmpDrawBoardControl.picDate.lineWidth);
                                update_target_curve();
                                StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].target_path = path;
                                targetFileText.Text = path;
                            }
                            // The design arrays are cleared after a target import as well, since a
                            // new target also makes the old design stale.
                            if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                            {
                                for (int j = 0; j < FirAmpDrawBoardControl.picDate.lineWidth; j++)
                                {
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_design_data[j] = 0;
                                    StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[j] = 0;
                                }
                            }
                            else
                            {
                                for (int j = 0; j < FirAmpDrawBoardControl.picDate.lineWidth; j++)
                                {
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_design_data[j] = 0;
                                    StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[j] = 0;
                                }
                            }
                        }
                    }
                    break;
                // Export case. It writes the active channel's target_curve_data as three
                // tab-separated columns, a format the target import reads back without loss of
                // rows.
                case "btnExportTarget":
                    // The main window is needed only for its borderScreen element, which is shown
                    // while the save dialog is open.
                    MainWindow mWind = Window.GetWindow(this) as MainWindow;
                    Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                    // The dialog title and filter label come from resources, so they follow the
                    // resources loaded for the current language.
                    string titleExportAeqTarget = (string)TryFindResource("txtExportAeqTarget");
                    sfd.Title = titleExportAeqTarget;

                    sfd.InitialDirectory = "C:\\Users\\demo\\Desktop";
                    string filterTypeAeqTarget = (string)TryFindResource("txtfileTypeAeqTarget");
                    sfd.Filter = filterTypeAeqTarget + "|*.txt";

                    // The overlay is hidden again right after the dialog closes, whether a file
                    // was chosen or not.
                    mWind.borderScreen.Visibility = Visibility.Visible;
                    sfd.ShowDialog();
                    mWind.borderScreen.Visibility = Visibility.Hidden;
                    string selectPath = sfd.FileName;
                    // A cancelled dialog returns before any file is written.
                    if (selectPath == "") return;
                    //以下写入更新的数据
                    if (userState.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        // The number of rows written is the length of target_curve_data. Each row
                        // takes its frequency from wholeFreq at the same index.
                        int len = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].target_curve_data.Length;
                        string[] stringData = new string[len];
                        for (int i = 0; i < len; i++)
                        {
                            double freq = FirAmpDrawBoardControl.picDate.wholeFreq[i];
                            double mag = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].target_curve_data[i];
                            // The phase column is always written as 0, so the exported file always
                            // has three fields per row.
                            double phase = 0.0;
                            string s = "";
                            decimal dec;
                            // Each value is cast to decimal and formatted with "G" in the
                            // invariant culture. The cast needs finite values within decimal's
                            // range.
                            dec = (decimal)freq;
                            s += dec.ToString("G", CultureInfo.InvariantCulture);
                            // A tab separates the columns, so the tab split wins on re-import
                            // (space split 1, tab split 3).
                            s += "\t";
                            dec = (decimal)mag;
                            s += dec.ToString("G", CultureInfo.InvariantCulture);
                            s += "\t";
                            dec = (decimal)phase;
                            s += dec.ToString("G", CultureInfo.InvariantCulture);

                            stringData[i] = s;
                        }

                        // WriteAllLines replaces any existing file at the chosen path.
                        File.WriteAllLines(selectPath, stringData);
                    }
                    else
                    {
                        // The output branch builds the same three-column rows from the output
                        // entry's target_curve_data.
                        int len = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].target_curve_data.Length;
                        string[] stringData = new string[len];
                        for (int i = 0; i < len; i++)
                        {
                            double freq = FirAmpDrawBoardControl.picDate.wholeFreq[i];
                            // The frequency grid is the amplitude board's wholeFreq for both
                            // channel types.
                            double mag = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].target_curve_data[i];
                            double phase = 0.0;
                           string s = "";
                            decimal dec;
                            dec = (decimal)freq;
                            s += dec.ToString("G", CultureInfo.InvariantCulture);
                            s += "\t";
                            dec = (decimal)mag;
                            s += dec.ToString("G", CultureInfo.InvariantCulture);
                            s += "\t";
                            dec = (decimal)phase;
                            s += dec.ToString("G", CultureInfo.InvariantCulture);

                            stringData[i] = s;
                        }

                        // The whole file is written in one call after every row is formatted.
                        File.WriteAllLines(selectPath, stringData);
                    }


                    break;
            }
        }

        /// <summary>
        /// The scroll event handler has no body, so scrolling has no effect here.
        /// </summary>
        private void scrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// The Loaded handler has no body, so loading the numeric control runs no code here.
        /// </summary>
        private void UserNumericUpDownControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
