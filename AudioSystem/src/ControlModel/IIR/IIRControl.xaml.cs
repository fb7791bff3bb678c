using System;
using System.Windows.Controls;
using System.Windows.Media;
using ProjectHelpFiles.MVVMHelper;
using WPFUserControls.WPFUserControl.UserKnob;

namespace AudioSystem.ControlModel.IIR
{
    /// <summary>
    /// IIRControl.xaml 的交互逻辑：高通（100）和低通（200）滤波器面板
    /// </summary>
    public partial class IIRControl : UserControl
    {
        public IIRViewModel iIRViewModel;

        /// <summary>
        /// Runs on every user edit with (filter 100 or 200, "Type", "Slope", "Freq" or "Enable").
        /// The page writes the data store and sends the frame.
        /// </summary>
        public Action<int, string> IIRSendValueAction;

        /// <summary>
        /// 构造（高低通滤波器）
        /// </summary>
        /// <param name="maxFreq">频率最大值</param>
        /// <param name="minFreq">频率最小值，须大于 0（旋钮按对数刻度）</param>
        /// <param name="maxSlope">斜率最大值 dB/oct</param>
        /// <param name="minSlope">斜率最小值 dB/oct</param>
        public IIRControl(double maxFreq, double minFreq, int maxSlope, int minSlope)
        {
            InitializeComponent();
            iIRViewModel = new IIRViewModel(maxFreq, minFreq, maxSlope, minSlope);
            iIRViewModel.ChangeKnobAction = ChangeKnobValueEvent;
            iIRViewModel.ChangeEnableAction = filter =>
            {
                ChangeEnableEvent(filter);
                JudgeAllEnableEvent();
            };
            iIRViewModel.SendValueAction = (filter, name) => IIRSendValueAction?.Invoke(filter, name);
            DataContext = iIRViewModel;

            ChangeTypeEvent(100);
            ChangeTypeEvent(200);
            ChangeKnobValueEvent(0, "All");
            ChangeEnableEvent(100);
            ChangeEnableEvent(200);
            JudgeAllEnableEvent();
        }

        /// <summary>
        /// Shows the model's type in the filter's combo box without sending it.
        /// </summary>
        public void ChangeTypeEvent(int filter)
        {
            IIRDataModel model = iIRViewModel.IIRDataModel;
            iIRViewModel.ComboBoxTypeSelectionChange.CanExecuteFunc = o => false;
            if (filter == 100)
            {
                cbxHPType.SelectedIndex = model.HPTypeIndex;
            }
            else if (filter == 200)
            {
                cbxLPType.SelectedIndex = model.LPTypeIndex;
            }
            iIRViewModel.ComboBoxTypeSelectionChange.CanExecuteFunc = o => true;
        }

        /// <summary>
        /// Turns knobs to the model values with their commands off. which is "Freq", "Slope" or
        /// "All"; "All" turns all four knobs whatever the filter.
        /// </summary>
        public void ChangeKnobValueEvent(int filter, string which)
        {
            IIRDataModel model = iIRViewModel.IIRDataModel;
            bool all = which == "All";
            if (all || (filter == 100 && which == "Freq"))
            {
                SetFreqKnob(knobHPFreq, iIRViewModel.KnobHPFreqValueChange, model.HPFreqValue);
            }
            if (all || (filter == 100 && which == "Slope"))
            {
                DynamicsView.SetKnob(knobHPSlope, iIRViewModel.KnobHPSlopeValueChange, model.HPSlopeValue, model.MaxSlope, model.MinSlope);
            }
            if (all || (filter == 200 && which == "Freq"))
            {
                SetFreqKnob(knobLPFreq, iIRViewModel.KnobLPFreqValueChange, model.LPFreqValue);
            }
            if (all || (filter == 200 && which == "Slope"))
            {
                DynamicsView.SetKnob(knobLPSlope, iIRViewModel.KnobLPSlopeValueChange, model.LPSlopeValue, model.MaxSlope, model.MinSlope);
            }
        }

        /// <summary>
        /// Shows the filter's enable switch from the model.
        /// </summary>
        public void ChangeEnableEvent(int filter)
        {
            if (filter == 100)
            {
                DynamicsView.SetSwitch(btnHPEnable, iIRViewModel.IIRDataModel.HPEnableSwitch);
            }
            else if (filter == 200)
            {
                DynamicsView.SetSwitch(btnLPEnable, iIRViewModel.IIRDataModel.LPEnableSwitch);
            }
        }

        /// <summary>
        /// 总指示：高通或低通任一启用时点亮
        /// </summary>
        public void JudgeAllEnableEvent()
        {
            IIRDataModel model = iIRViewModel.IIRDataModel;
            bdrAllEnable.Background = model.HPEnableSwitch || model.LPEnableSwitch
                ? new SolidColorBrush(Color.FromRgb(0x5A, 0xEF, 0xAE)) : Brushes.Gray;
        }

        /// <summary>
        /// The frequency knobs use a log scale, so each octave takes the same turn.
        /// </summary>
        private void SetFreqKnob(KnobControl knob, CommandBase valueChange, double freq)
        {
            IIRDataModel model = iIRViewModel.IIRDataModel;
            DynamicsView.SetKnob(knob, valueChange, Math.Log10(freq), Math.Log10(model.MaxFreq), Math.Log10(model.MinFreq));
        }

        private void cbxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the event from reaching selectors further up, such as a host's tabs.
            e.Handled = true;
            if (iIRViewModel != null && iIRViewModel.ComboBoxTypeSelectionChange.CanExecute(sender))
            {
                iIRViewModel.ComboBoxTypeSelectionChange.Execute(sender);
            }
        }
    }
}
