/*
 * Handles the three clear buttons of the auto FIR panel. It reads the selected channel from the
 * shared system state and picks the output or input parameter set. It then zeroes the per-point
 * magnitude and phase arrays of that channel, over the draw board's line width. Depending on the
 * button, it also resets the offset gain and file paths, redraws the source or target curve and
 * blanks the matching file-name text box.
 */
#undef DEBUG
using System.Windows;
using System.Windows.Controls;
using MyCommonFiles.MyUserControl.UserAFIRDrawBoard;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.MyEnumClass;
using System.Windows.Threading;//启动任务线程
using WPFUserControls.WPFUserControl.UserButton;
using AudioSystem.Data.StructData;//结构数据
using AudioSystem.Data;

namespace AudioSystem.ControlModel.AutoFIR
{
    /// <summary>
    /// AutoFIRControl.xaml 的交互逻辑
    /// </summary>
    public partial class AutoFIRControl : UserControl
    {
        /// <summary>
        /// Click handler shared by the clear buttons. The sender's Name selects what is cleared. A
        /// name that matches no case changes nothing.
        /// </summary>
        private void btnClearCurve_Click(object sender, RoutedEventArgs e)
        {
            // The switch below reads Name from this cast, so the handler relies on being wired
            // only to ScreenButton instances.
            ScreenButton btn = sender as ScreenButton;
            // A fresh User_State is built from the singleton's system state on every click. Its
            // channel_Type and channel_ID therefore reflect whichever channel is selected at that
            // moment.
            User_State userState = new User_State(DataCollection.GetInstance().systemSate);

            switch (btn.Name)
            {
                // Source clear zeroes the imported source, base source and designed FIR curves,
                // both magnitude and phase. It also resets OffsetGain and forgets the source file
                // path.
                case "btnSourceClear":
                    // Only CHANNEL_OUT selects the output parameter array. Every other channel
                    // type falls through to the input array, indexed by the same channel_ID.
                    if (userState.channel_Type == Channel_Type.CHANNEL_OUT)
                    {
                        // The loop bound comes from the draw board's lineWidth, not from the
                        // arrays' own lengths. Indices 0 to lineWidth-1 are zeroed, so with a
                        // lineWidth of 500 that is indices 0 through 499.
                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].import_source_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].base_source_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].import_source_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].base_source_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_design_data[i] = 0;

                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].base_phase_source_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].import_phase_source_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[i] = 0;
                        }

                        StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].OffsetGain = 0;
                        // CanExecuteFunc returns false while the view-model OffsetGain is set to
                        // the cleared stored value, and true again right after. Anything that
                        // checks this command's CanExecute during the assignment therefore gets
                        // false.
                        AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return false; };
                        AutoFirViewModel.AutoFirDataModel.OffsetGain = StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].OffsetGain;
                        AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return true; };

                        // Clearing the stored path together with the data keeps the path
                        // consistent with the zeroed curves.
                        StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].source_path = "";
                    }
                    else
                    {
                        // Same clearing as the output branch, applied to the input channel's
                        // parameters.
                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].import_source_data[i] = 0;
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].base_source_data[i] = 0;
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_design_data[i] = 0;

                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].base_phase_source_data[i] = 0;
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].import_phase_source_data[i] = 0;
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[i] = 0;
                        }

                        StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].OffsetGain = 0;
                        AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return false; };
                        // Mirrors the stored zero gain into the view model under the same
                        // CanExecute guard used for the output channel.
                        AutoFirViewModel.AutoFirDataModel.OffsetGain = StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].OffsetGain;
                        AutoFirViewModel.offsetGainValueChange.CanExecuteFunc = (o) => { return true; };

                        StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].source_path = "";
                    }
                    // Redraw runs only after both branches have finished writing zeros, so the
                    // displayed source curve reflects the cleared data.
                    update_source_curve();
                    SourcefileText.Text = "";
                    break;

                // Target clear zeroes the imported target magnitude and phase, the target path and
                // the file-name text. It also zeroes the designed FIR curves.
                case "btnInTargetClear":
                    if (userState.channel_Type == Channel_Type.CHANNEL_OUT)
                    {
                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].import_target_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].import_phase_target_data[i] = 0;
                        }
                        // In the output branch the target redraw and text reset come before the
                        // design arrays are zeroed.
                        update_target_curve();
                        targetFileText.Text = "";
                        StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].target_path = "";

                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_design_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[i] = 0;
                        }
                    }
                    else
                    {
                        // In the input branch both arrays are zeroed before the redraw, text reset
                        // and path reset.
                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].import_target_data[i] = 0;
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].import_phase_target_data[i] = 0;
                        }

                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_design_data[i] = 0;
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[i] = 0;
                        }
                        update_target_curve();
                        targetFileText.Text = "";
                        StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].target_path = "";
                    }
                    break;
                // Reset leaves the imported target data, paths and text boxes as they are. It
                // calls clear_target_eq_curve and then zeroes only the designed magnitude and
                // phase curves of the selected channel, with no explicit redraw here.
                case "btnTargetReset":
                    clear_target_eq_curve();
                    if (userState.channel_Type == Channel_Type.CHANNEL_OUT)
                    {
                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_design_data[i] = 0;
                            StructUserData.stAutoFirData.stOutAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[i] = 0;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < FirAmpDrawBoardControl.picDate.lineWidth; i++)
                        {
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_design_data[i] = 0;
                            StructUserData.stAutoFirData.stInAutoFIRParam[userState.channel_ID].autoFIR_phase_design_data[i] = 0;
                        }
                    }
                    break;
            }
        }
    }
}
