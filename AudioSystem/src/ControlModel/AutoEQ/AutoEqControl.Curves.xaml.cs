using AudioSystem.Data;
using AudioSystem.Data.StructData;
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using MyCommonFiles.MyUserControl.UserAEQDrawBoard;
using System;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.AutoEQ
{
    /// <summary>
    /// Construction of the AutoEQ panel and the drawing of its curves on the board.
    /// </summary>
    public partial class AutoEqControl : UserControl
    {
        /// <summary>
        /// The curve board. Every curve buffer is sampled on its picDate.wholeFreq grid and holds
        /// picDate.lineWidth points.
        /// </summary>
        public UserAEQDrawBoardControl eqDrawBoardControl;

        /// <summary>
        /// The panel's view model, also its DataContext.
        /// </summary>
        public AutoEQViewModel AutoEqViewModel;

        /// <summary>
        /// Only the exact string "In" selects the input band count; any other value, including
        /// null, selects the output one.
        /// </summary>
        public AutoEqControl(string isOutOrIn)
        {
            InitializeComponent();

            int maxEqNum = DataCollection.GetProjectInfo(isOutOrIn == "In" ? "InMaxEqNum" : "OutMaxEqNum");
            // Drag limits: 19.7 Hz to 20 kHz, -30 to 20 dB, Q 0.104 to 28.852458, alpha 0 to 10.
            // The plot size is set before EqNum, so the new points are spread over a known width:
            // PicBoardHeight differs from its default, so its callback fills lineWidth and
            // wholeFreq at once. Each arrange sets them again from the same picBoard.
            eqDrawBoardControl = new UserAEQDrawBoardControl(20000, 19.7, 20, -30, 28.852458, 0.104, 10, 0)
            {
                Width = 830,
                Height = 340,
                PicBoardWidth = 760,
                PicBoardHeight = 300,
                SamplingFrequency = DataCollection.GetProjectInfo("SampleRate"),
                EqNum = maxEqNum,
            };
            AutoEqDrawBoard.Child = eqDrawBoardControl;
            init_autoeq_spec_space();

            AutoEqViewModel = new AutoEQViewModel();
            AutoEqViewModel.AdjustSpecAction = AdjustSpecEvent;
            DataContext = AutoEqViewModel;
        }

        /// <summary>
        /// Shows the selected channel's curves, the correction curve too, its source and target
        /// file names and offset gain, which the channel keeps so that switching channels can
        /// restore them.
        /// </summary>
        public void update_all_autoeq_data()
        {
            StructAutoEQParam[] param = get_channel_param(out int ch);
            SourcefileText.Text = param[ch].source_path;
            targetFileText.Text = param[ch].target_path;
            AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => false;
            AutoEqViewModel.AutoEqDataModel.OffsetGain = param[ch].OffsetGain;
            AutoEqViewModel.offsetGainValueChange.CanExecuteFunc = (o) => true;
            update_source_curve();
            eqDrawBoardControl.ChangeBoardAutoEQCurve(param[ch].autoeq_design_data, param[ch].autoeq_target_data);
            update_target_curve();
        }

        /// <summary>
        /// Allocates the curve buffers of all channels at the board's lineWidth when they are
        /// missing or shorter. The board has its grid from construction (PicBoardHeight).
        /// </summary>
        private void init_autoeq_spec_space()
        {
            int lineWidth = eqDrawBoardControl.picDate.lineWidth;
            // init_spec_data_space allocates every buffer of every channel together, so one
            // buffer stands for all.
            double[] first = StructUserData.stAutoEqData.stInAutoEQParam[0].inport_source_data;
            if (first == null || first.Length < lineWidth)
            {
                StructUserData.stAutoEqData.init_spec_data_space(lineWidth);
            }
        }

        /// <summary>
        /// The parameter array of the selected channel's side, with the channel's index in it.
        /// Elements must be written through the array, since StructAutoEQParam is a struct.
        /// </summary>
        private static StructAutoEQParam[] get_channel_param(out int ch)
        {
            User_State user = new User_State(DataCollection.GetInstance().systemSate);
            ch = user.channel_ID;
            return user.channel_Type == Channel_Type.CHANNEL_IN
                ? StructUserData.stAutoEqData.stInAutoEQParam
                : StructUserData.stAutoEqData.stOutAutoEQParam;
        }

        /// <summary>
        /// Draws the newly imported source (base_source_data) with no offset. The offset-shifted
        /// source (inport_source_data) is set from it as well, so the two stay in step.
        /// </summary>
        public void update_basesource_curve()
        {
            StructAutoEQParam[] param = get_channel_param(out int ch);
            for (int i = 0; i < param[ch].base_source_data.Length; i++)
            {
                param[ch].inport_source_data[i] = param[ch].base_source_data[i] + param[ch].OffsetGain;
            }
            eqDrawBoardControl.ChangeBoardSourceCurve(param[ch].base_source_data);
            eqDrawBoardControl.update_path_display();
        }

        /// <summary>
        /// Rebuilds the source from the base curve shifted by the channel's OffsetGain, and draws
        /// it. For example, base -3.0 with OffsetGain 2.0 gives -1.0.
        /// </summary>
        public void update_source_curve()
        {
            StructAutoEQParam[] param = get_channel_param(out int ch);
            for (int i = 0; i < param[ch].base_source_data.Length; i++)
            {
                param[ch].inport_source_data[i] = param[ch].base_source_data[i] + param[ch].OffsetGain;
            }
            eqDrawBoardControl.ChangeBoardSourceCurve(param[ch].inport_source_data);
            eqDrawBoardControl.update_path_display();
        }

        /// <summary>
        /// The target is the imported target plus the response of the target EQ bands. All three
        /// are drawn.
        /// </summary>
        public void update_target_curve()
        {
            calc_TargetEQ_spec();
            StructAutoEQParam[] param = get_channel_param(out int ch);
            for (int i = 0; i < param[ch].target_curve_data.Length; i++)
            {
                param[ch].target_curve_data[i] = param[ch].inport_target_data[i] + param[ch].design_target_data[i];
            }
            eqDrawBoardControl.ChangeBoardTargetCurve(param[ch].inport_target_data, param[ch].design_target_data,
                param[ch].target_curve_data);
            eqDrawBoardControl.update_path_display();
        }

        /// <summary>
        /// Sums the peak response of every target band on the board into design_target_data.
        /// Enable is not read, as in the AutoFIR twin: a band at 0 dB adds nothing.
        /// </summary>
        private void calc_TargetEQ_spec()
        {
            StructAutoEQParam[] param = get_channel_param(out int ch);
            double[] design = param[ch].design_target_data;
            int lineWidth = eqDrawBoardControl.picDate.lineWidth;
            Array.Clear(design, 0, design.Length);
            double[] temp_spec_data = new double[lineWidth];
            for (int i = 0; i < eqDrawBoardControl.EqNum; i++)
            {
                // Q is turned into the bandwidth the native call takes, as the board does.
                float bw = DataTransform.QValueValueToScale(eqDrawBoardControl.eqValue[i].QValue) * 0.01f + 0.05f;
                MyMethod.PEQ_Filter_Draw(temp_spec_data, eqDrawBoardControl.picDate.wholeFreq, lineWidth, 0,
                    (float)eqDrawBoardControl.eqValue[i].Freq, (float)eqDrawBoardControl.eqValue[i].Gain, bw,
                    eqDrawBoardControl.picDate.Hz);
                for (int x = 0; x < lineWidth; x++) design[x] += temp_spec_data[x];
            }
        }

        /// <summary>
        /// Resets the channel's target bands to their default frequency, gain 0, Q 2 and disabled,
        /// copies them to the board's points and redraws the target. Band i sits at step i + 1 of
        /// EqNum + 1 equal log2 steps between 19.7 Hz and about 20 kHz.
        /// </summary>
        public void clear_target_eq_curve()
        {
            StructAutoEQParam[] param = get_channel_param(out int ch);
            int eqNum = eqDrawBoardControl.EqNum;
            for (int i = 0; i < eqNum; i++)
            {
                param[ch].eqTargetParam[i].freq = 19.7 * Math.Pow(2, (i + 1) * (9.98758865 / (eqNum + 1)));
                param[ch].eqTargetParam[i].gain = 0;
                param[ch].eqTargetParam[i].qval = 2;
                param[ch].eqTargetParam[i].enable = 0;
                eqDrawBoardControl.eqValue[i].Enable = Convert.ToBoolean(param[ch].eqTargetParam[i].enable);
                eqDrawBoardControl.eqValue[i].Freq = param[ch].eqTargetParam[i].freq;
                eqDrawBoardControl.eqValue[i].Gain = param[ch].eqTargetParam[i].gain;
                eqDrawBoardControl.eqValue[i].QValue = param[ch].eqTargetParam[i].qval;
            }
            update_target_curve();
            eqDrawBoardControl.InvalidateVisual();
        }

        /// <summary>
        /// Shifts the source by a new offset gain and re-derives the AutoEQ target (target minus
        /// source). Gains do not add up: each call starts again from base_source_data.
        /// </summary>
        private void AdjustSpecEvent(double gain)
        {
            StructAutoEQParam[] param = get_channel_param(out int ch);
            for (int i = 0; i < param[ch].autoeq_target_data.Length; i++)
            {
                param[ch].inport_source_data[i] = param[ch].base_source_data[i] + gain;
                param[ch].autoeq_target_data[i] = param[ch].target_curve_data[i] - param[ch].inport_source_data[i];
            }
            eqDrawBoardControl.ChangeBoardSourceCurve(param[ch].inport_source_data);
            eqDrawBoardControl.ChangeBoardAutoEQCurve(param[ch].autoeq_design_data, param[ch].autoeq_target_data);
            eqDrawBoardControl.update_path_display();
        }
    }
}
