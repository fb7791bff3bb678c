/*
 * Switches the AutoFIR view between its four curve stages (source, target, design and final) when
 * one of the stage buttons is clicked. The clicked button is marked as selected and the others are
 * cleared. The matching settings panel is shown. The amplitude and phase draw boards both get the
 * same set of visible curve layers and the same current curve type. Curve data for that stage is
 * then refreshed, and for source and target the stored file path is shown. Finally the layer radio
 * buttons are synced from the amplitude board and its path display is redrawn.
 */
using System.Windows;
using System.Windows.Controls;
using AudioSystem.Data;
using StructData = AudioSystem.Data.StructData;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.MyValueClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using WPFUserControls.WPFUserControl.UserButton;
using static MyCommonFiles.MyModelClass.MyValueClass.CurveDrawViewModelBase;

namespace AudioSystem.ControlModel.AutoFIR
{
    /// <summary>
    /// AutoFirControl.xaml 的交互逻辑
    /// </summary>
    public partial class AutoFIRControl : UserControl
    {
        /// <summary>
        /// Handles the four stage buttons, and chooses the stage by the control's Name rather than
        /// by reference. A sender whose Name matches no case is still highlighted but hits the
        /// default branch, so panels, layer switches and curve type keep their previous values
        /// while the radios and path display are still refreshed.
        /// </summary>
        private void CurveButtonClick(object sender, RoutedEventArgs e)
        {
            ScreenButton slectbtn = sender as ScreenButton;
            // Holds the four stage buttons so the loop below can reset every one of them before
            // the clicked one is marked.
            ScreenButton[] btns = new ScreenButton[]
            {
                btnSource,
                btnTarget,
                btnDesign,
                btnFinal
            };

            // Only channel_Type and channel_ID of this state are read below, to pick the input or
            // output AutoFIR parameter array for the current channel.
            User_State curUser = new User_State(AudioSystem.Data.DataCollection.GetInstance().systemSate);

            // Clearing all four first and then setting the sender leaves exactly one button
            // highlighted, with Tag holding a bool selection flag alongside the foreground
            // visibility.
            for (int index = 0; index < btns.Length; index++)
            {
                btns[index].Tag = false;
                btns[index].BtnForeVisibility = Visibility.Hidden;
            }
            slectbtn.Tag = true;
            slectbtn.BtnForeVisibility = Visibility.Visible;


            // Each case sets the same seven layer switches on both draw boards and shows one panel
            // out of five. DesignCurvePanel stays hidden in every case, and the design stage uses
            // AFIRCurvePanel instead.
            switch (slectbtn.Name)
            {
                case "btnSource":
                    SourceCurvePanel.Visibility = Visibility.Visible;
                    TargetCurvePanel.Visibility = Visibility.Hidden;
                    DesignCurvePanel.Visibility = Visibility.Hidden;
                    AFIRCurvePanel.Visibility = Visibility.Hidden;
                    FinalCurvePanel.Visibility = Visibility.Hidden;

                    // The source stage shows only the measured source layer on both boards.
                    FirAmpDrawBoardControl.curCurveType = UserCurveType.UserSourceCurveModel;
                    FirPhaseDrawBoardControl.curCurveType = UserCurveType.UserSourceCurveModel;

                    FirAmpDrawBoardControl.sourceCurveSwitch = true;
                    FirAmpDrawBoardControl.importTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.designTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.targetCurveSwitch = false;
                    FirAmpDrawBoardControl.autoeqTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.autoeqDesignCurveSwitch = false;
                    FirAmpDrawBoardControl.finalCurveSwitch = false;

                    FirPhaseDrawBoardControl.sourceCurveSwitch = true;
                    FirPhaseDrawBoardControl.importTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.designTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.targetCurveSwitch = false;
                    FirPhaseDrawBoardControl.autoeqTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.autoeqDesignCurveSwitch = false;
                    FirPhaseDrawBoardControl.finalCurveSwitch = false;

                    // CHANNEL_IN reads the input parameter array and every other channel type
                    // reads the output array. channel_ID is used as the index, so it must be
                    // within the bounds of whichever array is chosen.
                    if (curUser.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        // Both branches refresh the source curve the same way and differ only in
                        // which parameter array supplies the displayed source_path.
                        update_source_curve();
                        SourcefileText.Text = StructData.StructUserData.stAutoFirData.stInAutoFIRParam[curUser.channel_ID].source_path;
                    }
                    else
                    {
                        update_source_curve();
                        SourcefileText.Text = StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[curUser.channel_ID].source_path;
                    }
                    break;
                case "btnTarget":
                    // copy_all_target_eq runs first in this case, ahead of update_target_curve
                    // further down.
                    copy_all_target_eq();
                    SourceCurvePanel.Visibility = Visibility.Hidden;
                    TargetCurvePanel.Visibility = Visibility.Visible;
                    DesignCurvePanel.Visibility = Visibility.Hidden;
                    FinalCurvePanel.Visibility = Visibility.Hidden;
                    AFIRCurvePanel.Visibility = Visibility.Hidden;

                    // The target stage hides the source and shows the imported target, the
                    // designed target and the combined target layers together.
                    FirAmpDrawBoardControl.sourceCurveSwitch = false;
                    FirAmpDrawBoardControl.importTargetCurveSwitch = true;
                    FirAmpDrawBoardControl.designTargetCurveSwitch = true;
                    FirAmpDrawBoardControl.targetCurveSwitch = true;
                    FirAmpDrawBoardControl.autoeqTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.autoeqDesignCurveSwitch = false;
                    FirAmpDrawBoardControl.finalCurveSwitch = false;

                    FirPhaseDrawBoardControl.sourceCurveSwitch = false;
                    FirPhaseDrawBoardControl.importTargetCurveSwitch = true;
                    FirPhaseDrawBoardControl.designTargetCurveSwitch = true;
                    FirPhaseDrawBoardControl.targetCurveSwitch = true;
                    FirPhaseDrawBoardControl.autoeqTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.autoeqDesignCurveSwitch = false;
                    FirPhaseDrawBoardControl.finalCurveSwitch = false;

                    FirAmpDrawBoardControl.curCurveType = UserCurveType.UserTargetCurveModel;
                    FirPhaseDrawBoardControl.curCurveType = UserCurveType.UserTargetCurveModel;

                    if (curUser.channel_Type == Channel_Type.CHANNEL_IN)
                    {
                        // As in the source case, the refresh is identical for both channel types
                        // and only the target_path shown comes from the input or output array.
                        update_target_curve();
                        targetFileText.Text = StructData.StructUserData.stAutoFirData.stInAutoFIRParam[curUser.channel_ID].target_path;
                    }
                    else
                    {
                        update_target_curve();
                        targetFileText.Text = StructData.StructUserData.stAutoFirData.stOutAutoFIRParam[curUser.channel_ID].target_path;
                    }
                    break;
                case "btnDesign":
                    // The design stage overlays the source curve with the AutoEQ target and the
                    // AutoEQ design layers, so both the source and the AutoFIR curves are
                    // refreshed at the end of this case.
                    FirAmpDrawBoardControl.sourceCurveSwitch = true;
                    FirAmpDrawBoardControl.importTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.designTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.targetCurveSwitch = false;
                    FirAmpDrawBoardControl.autoeqTargetCurveSwitch = true;
                    FirAmpDrawBoardControl.autoeqDesignCurveSwitch = true;
                    FirAmpDrawBoardControl.finalCurveSwitch = false;

                    FirPhaseDrawBoardControl.sourceCurveSwitch = true;
                    FirPhaseDrawBoardControl.importTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.designTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.targetCurveSwitch = false;
                    FirPhaseDrawBoardControl.autoeqTargetCurveSwitch = true;
                    FirPhaseDrawBoardControl.autoeqDesignCurveSwitch = true;
                    FirPhaseDrawBoardControl.finalCurveSwitch = false;

                    // Syncs the phase-mode radios from nFirMode: 0 checks linear, 1 checks minimum
                    // and 2 checks auto. The three tests are independent, so any other value
                    // leaves the previously checked radio untouched.
                    if (AutoFirViewModel.AutoFirDataModel.nFirMode == 1)
                        radioMinPhase.IsChecked = true;
                    if (AutoFirViewModel.AutoFirDataModel.nFirMode == 0)
                        radioLinearPhase.IsChecked = true;
                    if (AutoFirViewModel.AutoFirDataModel.nFirMode == 2)
                        radioAutoPhase.IsChecked = true;

                    FirAmpDrawBoardControl.curCurveType = UserCurveType.UserAutoEQCurveModel;
                    FirPhaseDrawBoardControl.curCurveType = UserCurveType.UserAutoEQCurveModel;

                    SourceCurvePanel.Visibility = Visibility.Hidden;
                    TargetCurvePanel.Visibility = Visibility.Hidden;
                    DesignCurvePanel.Visibility = Visibility.Hidden;
                    FinalCurvePanel.Visibility = Visibility.Hidden;
                    AFIRCurvePanel.Visibility = Visibility.Visible;

                    // The source curve is refreshed here too because this stage turns its layer
                    // on, together with the AutoFIR result.
                    update_source_curve();
                    update_autoFIR_curve();
                    break;

                case "btnFinal":
                    // The final stage shows only the target layer and the final curve, so the
                    // result can be compared against the target.
                    FirAmpDrawBoardControl.sourceCurveSwitch = false;
                    FirAmpDrawBoardControl.importTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.designTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.targetCurveSwitch = true;
                    FirAmpDrawBoardControl.autoeqTargetCurveSwitch = false;
                    FirAmpDrawBoardControl.autoeqDesignCurveSwitch = false;
                    FirAmpDrawBoardControl.finalCurveSwitch = true;

                    FirPhaseDrawBoardControl.sourceCurveSwitch = false;
                    FirPhaseDrawBoardControl.importTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.designTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.targetCurveSwitch = true;
                    FirPhaseDrawBoardControl.autoeqTargetCurveSwitch = false;
                    FirPhaseDrawBoardControl.autoeqDesignCurveSwitch = false;
                    FirPhaseDrawBoardControl.finalCurveSwitch = true;

                    // Both boards get the same curve type in every case, which keeps amplitude and
                    // phase views on the same stage.
                    FirAmpDrawBoardControl.curCurveType = UserCurveType.UserFinalCurveModel;
                    FirPhaseDrawBoardControl.curCurveType = UserCurveType.UserFinalCurveModel;

                    SourceCurvePanel.Visibility = Visibility.Hidden;
                    TargetCurvePanel.Visibility = Visibility.Hidden;
                    DesignCurvePanel.Visibility = Visibility.Hidden;
                    FinalCurvePanel.Visibility = Visibility.Visible;
                    AFIRCurvePanel.Visibility = Visibility.Hidden;

                    update_final_curve();
                    break;
                default:
                    break;
            }
            // The phase board's switches match the amplitude board's in every case, so reading
            // only the amplitude board is enough to drive the layer radios. After the default
            // branch the radios simply reflect the switches left from the last valid stage.
            radioSource.IsChecked = FirAmpDrawBoardControl.sourceCurveSwitch;
            radioImportTarget.IsChecked = FirAmpDrawBoardControl.importTargetCurveSwitch;
            radioDesignTarget.IsChecked = FirAmpDrawBoardControl.designTargetCurveSwitch;
            radioTarget.IsChecked = FirAmpDrawBoardControl.targetCurveSwitch;
            radioAutoEQTarget.IsChecked = FirAmpDrawBoardControl.autoeqTargetCurveSwitch;
            radioAutoEQCurve.IsChecked = FirAmpDrawBoardControl.autoeqDesignCurveSwitch;
            radioFinalCurve.IsChecked = FirAmpDrawBoardControl.finalCurveSwitch;

            // This runs last so the path display reflects the switch values and curve type set
            // above.
            FirAmpDrawBoardControl.update_path_display();
        }
    }
}
