/*
 * Sets up the WPF control for auto-FIR work on an input or an output channel. The string
 * constructor picks button images and the EQ band count by direction. It then builds an amplitude
 * draw board and a phase draw board with the same limits and styling, and fills a stack panel with
 * 31 EQ band rows wired to handlers. Next it creates the view model, makes it the DataContext,
 * binds the controls, matches the phase radios to the model's FIR mode and opens the source view.
 * Later radio and checkbox clicks write the chosen FIR mode into the model and the curve
 * visibility switches into both boards.
 */
using AudioSystem.ControlModel.AutoEQAssembly;
using AudioSystem.Data;
using AudioSystem.Data.StructData;
using MyCommonFiles;
using MyCommonFiles.MyModelClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAFIRDrawBoard;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MyCommonFiles.MyModelClass.MyEnumClass;

namespace AudioSystem.ControlModel.AutoFIR
{
    public partial class AutoFIRControl : UserControl
    {
        /// <summary>
        /// Filled by the string constructor with one row per EQ band, in the same order as the rows
        /// in autoEQTargetStackPanel.
        /// </summary>
        public List<AutoEQAssemblyControl> eqAssemblyList;
        /// <summary>
        /// Created empty by the string constructor, and no code here adds to it.
        /// </summary>
        public List<AutoEQAssemblyControl> AutoeqAssemblyList;
        public UserAFIRDrawBoardControl FirAmpDrawBoardControl;
        public UserAFIRDrawBoardControl FirPhaseDrawBoardControl;
        public AutoFIRViewModel AutoFirViewModel;

        /// <summary>
        /// Only initializes the XAML. The draw boards, lists and view model are built only by the
        /// string constructor, so after this one those fields stay null.
        /// </summary>
        public AutoFIRControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the exact string "In" selects the input branch. Any other value, null included,
        /// gets the output images and the output EQ count.
        /// </summary>
        public AutoFIRControl(string isOutOrIn)
        {
            InitializeComponent();

            // Set from project info in either branch, then used as EqNum on both boards and as the
            // model's NumEqBands.
            int maxEqNum = 0;

            if (isOutOrIn == "In")
            {
                ImageBrush imageBrushIn = new ImageBrush { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/AudioSystem;component/DemoResource/Image/BtnInSingleDown.png", UriKind.RelativeOrAbsolute)) };
                maxEqNum = DataCollection.GetProjectInfo("InMaxEqNum");
                btnTarget.BtnForeBack = imageBrushIn;
                btnSource.BtnForeBack = imageBrushIn;
                btnDesign.BtnForeBack = imageBrushIn;
                btnFinal.BtnForeBack = imageBrushIn;
            }
            else
            {
                ImageBrush imageBrushOut = new ImageBrush { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/AudioSystem;component/DemoResource/Image/BtnOutSingleDown.png", UriKind.RelativeOrAbsolute)) };
                maxEqNum = DataCollection.GetProjectInfo("OutMaxEqNum");
                btnTarget.BtnForeBack = imageBrushOut;
                btnSource.BtnForeBack = imageBrushOut;
                btnDesign.BtnForeBack = imageBrushOut;
                btnFinal.BtnForeBack = imageBrushOut;
            }

            AutoeqAssemblyList = new List<AutoEQAssemblyControl>();
            eqAssemblyList = new List<AutoEQAssemblyControl>();
            // These limits and defaults are shared by both draw boards. The band rows use their
            // own minimum frequency of 20 and a Q range of 0.404 to 28.8.
            double MaxFreq = 20000;
            double MinFreq = 10;
            double MaxGain = 20;
            double MinGain = -30;
            double MaxQ = 28.852;
            double MinQ = 0.1;
            double defalutFreq = 10;
            double defaultGain = 0;
            // The gain range is set twice, in picDate and in Draw_Gain_Max/Min. Both are -30 to
            // 20, the same as MinGain and MaxGain.
            FirAmpDrawBoardControl = new UserAFIRDrawBoardControl(MaxFreq, MinFreq, MaxGain, MinGain, MaxQ, MinQ, defalutFreq, defaultGain,"Amplitude Curve")
            {
                SamplingFrequency = DataCollection.GetProjectInfo("SampleRate"),
                EqRadius = 22, Width = 835, Height = 265, Margin = new Thickness(0, 0, 2, 8),
                EqNum = maxEqNum,
                WithOrWithoutHighPass = false,
                WithOrWithoutLowPass = false,
                PicBoardHeight = 232,
                PicBoardWidth = 750,
                EqColor = System.Windows.Media.Color.FromRgb(90, 239, 174),
                picDate = { max_gain = 20, min_gain = -30 },
                Draw_Gain_Max = 20,
                Draw_Gain_Min = -30,
                WithOrWithoutPhaseCurve = false,
                EqShadowColor = Color.FromArgb(72, 90, 239, 174),
                PhaseCurveState = false,
                PhaseCurveColor = Color.FromRgb(255, 166, 25)
            };
            AutoFirAmpSpecDrawBoard.Child = FirAmpDrawBoardControl;
            // A mouse-down on an EQ point on the amplitude board goes to
            // NotifyChangeMouseDownTargetEQEvent. The phase board gets no such hook.
            FirAmpDrawBoardControl.NotifyChangeMouseDownEQ = NotifyChangeMouseDownTargetEQEvent;
            // Always builds 31 rows, whatever maxEqNum is. This matches MaxEqBands = 31 set on the
            // model below.
            for (int i = 0; i < 31; i++)
            {
                AutoEQAssemblyControl aeqAssemblyControl = new AutoEQAssemblyControl
                {
                    aeqAssemblyViewModel =
                    {
                        AutoEQAssemblyDataModel =
                        {
                            MaxFreq = MaxFreq, MinFreq = 20, MaxGain = MaxGain, MinGain = MinGain, MaxQValue = 28.8, MinQValue = 0.404,
                        }
                    },
                    Width = 335, Height = 30,
                };
                // Band labels are 1-based, so i = 0 gives "EQ1" and i = 30 gives "EQ31".
                aeqAssemblyControl.aeqAssemblyViewModel.AutoEQAssemblyDataModel.EQNumber = "EQ" + (i + 1).ToString();
                // Each row reports border and draw-board changes back to this control through
                // these two actions.
                aeqAssemblyControl.aeqAssemblyViewModel.ChangeBorderBackAction = ChangeBorderTargetBackEvent;
                aeqAssemblyControl.aeqAssemblyViewModel.ChangeEQDrawBoardAction = ChangeEQTargetDrawBoardEvent;
                eqAssemblyList.Add(aeqAssemblyControl);
                autoEQTargetStackPanel.Children.Add(aeqAssemblyControl);
            }

            // Built with the same constructor arguments and property values as the amplitude
            // board. Only the title differs.
            FirPhaseDrawBoardControl = new UserAFIRDrawBoardControl(MaxFreq, MinFreq, MaxGain, MinGain, MaxQ, MinQ, defalutFreq, defaultGain, "Phase Curve")
            {
                SamplingFrequency = DataCollection.GetProjectInfo("SampleRate"),
                EqRadius = 22,
                Width = 835,
                Height = 265,
                Margin = new Thickness(0, 0, 2, 8),
                EqNum = maxEqNum,
                WithOrWithoutHighPass = false,
                WithOrWithoutLowPass = false,
                PicBoardHeight = 232,
                PicBoardWidth = 750,
                EqColor = System.Windows.Media.Color.FromRgb(90, 239, 174),
                picDate = { max_gain = 20, min_gain = -30 },
                Draw_Gain_Max = 20,
                Draw_Gain_Min = -30,
                WithOrWithoutPhaseCurve = false,
                EqShadowColor = Color.FromArgb(72, 90, 239, 174),
                PhaseCurveState=false,
                PhaseCurveColor= Color.FromRgb(255, 166, 25)
            };
            AutoFirPhaseDrawBoard.Child = FirPhaseDrawBoardControl;
            // The view model becomes the DataContext before BindAFirControls runs and before the
            // radios are set from its nFirMode.
            AutoFirViewModel = new AutoFIRViewModel();
            DataContext = AutoFirViewModel;
            // MaxEqBands is the fixed row count, while NumEqBands is the project's count for this
            // direction.
            AutoFirViewModel.AutoFirDataModel.MaxEqBands = 31;
            AutoFirViewModel.AutoFirDataModel.NumEqBands = maxEqNum;
            // The view model calls back into this control through these two actions.
            AutoFirViewModel.AdjustSpecAction = AdjustSpecEvent;
            AutoFirViewModel.AutoFIRTargetAction = update_autoFIR_curve;
            BindAFirControls();

            // The phase radio matching the model's mode, then the source view to start with.
            radioMinPhase.IsChecked = AutoFirViewModel.AutoFirDataModel.nFirMode == 1;
            radioLinearPhase.IsChecked = AutoFirViewModel.AutoFirDataModel.nFirMode == 0;
            radioAutoPhase.IsChecked = AutoFirViewModel.AutoFirDataModel.nFirMode == 2;
            // Called directly with btnSource so that the control opens on the source view, just as
            // if that button had been clicked.
            CurveButtonClick(btnSource, new RoutedEventArgs());
        }

        /// <summary>
        /// Copies data into the design target of whichever channel is current when called. The
        /// channel ID is the array index. Nothing is written if the channel type is neither in nor
        /// out. If data is longer than design_target_data, the copy throws part-way through.
        /// </summary>
        private void SetDesignTargetDataEnvent(double[] data)
        {
            // Reads the current channel type and ID at the moment of the call, so the target is
            // whichever channel is selected then.
            User_State user_State = new User_State(DataCollection.GetInstance().systemSate);
            if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
            {
                // Only the first data.Length entries are written. Any later entries in
                // design_target_data keep their old values.
                for (int i = 0; i < data.Length; i++)
                {
                    StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].design_target_data[i] = data[i];
                }
            }
            else if (user_State.channel_Type == Channel_Type.CHANNEL_OUT)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].design_target_data[i] = data[i];
                }
            }
        }

        public void LoadAeqContorl(string isOutOrIn, int eqTotalNumber, List<string> typeList, List<string> slopeList,
         double maxFreq, double minFreq, double maxGain, double minGain, double maxQValue, double minQValue)
        {
        }
        /// <summary>
        /// Uses the same mode numbers as the constructor: min phase 1, linear phase 0. Any other
        /// state, including neither of those two checked, gives 2.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (radioMinPhase.IsChecked==true)
            {
                AutoFirViewModel.AutoFirDataModel.nFirMode = 1;
            }
            else if (radioLinearPhase.IsChecked==true)
            {
                AutoFirViewModel.AutoFirDataModel.nFirMode = 0;
            }
            else
            {
                AutoFirViewModel.AutoFirDataModel.nFirMode = 2;
            }
        }
        /// <summary>
        /// Each switch is true only when its radio's IsChecked is true, so a null state counts as
        /// false. Both boards get the same seven values, then each redraws through
        /// update_path_display.
        /// </summary>
        private void CurveCheckBox_Click(object sender, RoutedEventArgs e)
        {
            FirAmpDrawBoardControl.sourceCurveSwitch = radioSource.IsChecked == true;
            FirAmpDrawBoardControl.importTargetCurveSwitch = radioImportTarget.IsChecked == true;
            FirAmpDrawBoardControl.designTargetCurveSwitch = radioDesignTarget.IsChecked == true;
            FirAmpDrawBoardControl.targetCurveSwitch = radioTarget.IsChecked == true;
            FirAmpDrawBoardControl.autoeqTargetCurveSwitch = radioAutoEQTarget.IsChecked == true;
            FirAmpDrawBoardControl.autoeqDesignCurveSwitch = radioAutoEQCurve.IsChecked == true;
            FirAmpDrawBoardControl.finalCurveSwitch = radioFinalCurve.IsChecked == true;
            FirAmpDrawBoardControl.update_path_display();

            // The phase board repeats the amplitude board's settings so the two views always show
            // the same set of curves.
            FirPhaseDrawBoardControl.sourceCurveSwitch = radioSource.IsChecked == true;
            FirPhaseDrawBoardControl.importTargetCurveSwitch = radioImportTarget.IsChecked == true;
            FirPhaseDrawBoardControl.designTargetCurveSwitch = radioDesignTarget.IsChecked == true;
            FirPhaseDrawBoardControl.targetCurveSwitch = radioTarget.IsChecked == true;
            FirPhaseDrawBoardControl.autoeqTargetCurveSwitch = radioAutoEQTarget.IsChecked == true;
            FirPhaseDrawBoardControl.autoeqDesignCurveSwitch = radioAutoEQCurve.IsChecked == true;
            FirPhaseDrawBoardControl.finalCurveSwitch = radioFinalCurve.IsChecked == true;
            FirPhaseDrawBoardControl.update_path_display();
        }
    }
}
