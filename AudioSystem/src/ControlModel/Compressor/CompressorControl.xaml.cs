/*
 * Builds a compressor panel and keeps its four knobs, limiter picture, start-time box and enable
 * switch in step with the model. The view model gets callbacks that read the model when they run,
 * so it can redraw just the control that changed. Refresh runs all of them for a full redraw, once
 * at construction after the DataContext is set.
 */
using System.Windows.Controls;

namespace AudioSystem.ControlModel.Compressor
{
    /// <summary>
    /// CompressorControl.xaml 的交互逻辑
    /// </summary>
    public partial class CompressorControl : UserControl
    {
        public CompressorViewModel compressorViewModel;

        public CompressorControl()
        {
            InitializeComponent();
            compressorViewModel = new CompressorViewModel();
            // The lambdas below capture this model object, while ChangeKnob reads the view model's
            // property again on each call.
            CompressorDataModel model = compressorViewModel.CompressorDataModel;
            compressorViewModel.ChangeLimiterPicAction = () => picLimiter.Threshold = model.ThresholdValue;
            compressorViewModel.ChangeNumericUpDownAction = () => DynamicsView.SetStartTimeStep(numUDStartTime, model.StartTimeValue);
            compressorViewModel.ChangeEnableAction = () => DynamicsView.SetSwitch(btnEnable, model.EnabledSwitch);
            compressorViewModel.ChangeKnobAction = ChangeKnob;
            DataContext = compressorViewModel;
            Refresh();
        }

        /// <summary>
        /// Shows the model's values on the knobs, the picture and the switch.
        /// </summary>
        public void Refresh()
        {
            // These names match the cases of ChangeKnob. A name with no case there does nothing.
            foreach (string name in new[] { "Threshold", "Ratio", "StartTime", "ReleaseTime" })
            {
                ChangeKnob(name);
            }
            compressorViewModel.ChangeLimiterPicAction();
            compressorViewModel.ChangeNumericUpDownAction();
            compressorViewModel.ChangeEnableAction();
        }

        private void ChangeKnob(string name)
        {
            CompressorDataModel model = compressorViewModel.CompressorDataModel;
            switch (name)
            {
                case "Threshold":
                    // Each knob gets its command, then the current value, then the max and the
                    // min, in that order.
                    DynamicsView.SetKnob(knobThreshold, compressorViewModel.KnobThresholdValueChange, model.ThresholdValue, model.MaxThreshold, model.MinThreshold);
                    break;
                case "Ratio":
                    DynamicsView.SetKnob(knobRatio, compressorViewModel.KnobRatioValueChange, model.RatioValue, model.MaxRatio, model.MinRatio);
                    break;
                case "StartTime":
                    DynamicsView.SetKnob(knobStartTime, compressorViewModel.KnobStartTimeValueChange, model.StartTimeValue, model.MaxStartTime, model.MinStartTime);
                    break;
                case "ReleaseTime":
                    DynamicsView.SetKnob(knobReleaseTime, compressorViewModel.KnobReleaseTimeValueChange, model.ReleaseTimeValue, model.MaxReleaseTime, model.MinReleaseTime);
                    break;
            }
        }
    }
}
