/*
 * Builds an expander panel whose knobs, limiter picture, start-time box and enable switch show the
 * values of the view model's ExpanderDataModel. The constructor gives the view model four display
 * callbacks: three lambdas over the model taken at construction, and the ChangeKnob method. It
 * then binds the view model and calls Refresh to show the starting values.
 */
using System.Windows.Controls;

namespace AudioSystem.ControlModel.Expander
{
    /// <summary>
    /// ExpanderControl.xaml 的交互逻辑
    /// </summary>
    public partial class ExpanderControl : UserControl
    {
        public ExpanderViewModel expanderViewModel;

        public ExpanderControl()
        {
            InitializeComponent();
            expanderViewModel = new ExpanderViewModel();
            ExpanderDataModel model = expanderViewModel.ExpanderDataModel;
            expanderViewModel.ChangeLimiterPicAction = () => picLimiter.Threshold = model.ThresholdValue;
            expanderViewModel.ChangeNumericUpDownAction = () => DynamicsView.SetStartTimeStep(numUDStartTime, model.StartTimeValue);
            expanderViewModel.ChangeEnableAction = () => DynamicsView.SetSwitch(btnEnable, model.EnabledSwitch);
            expanderViewModel.ChangeKnobAction = ChangeKnob;
            DataContext = expanderViewModel;
            // Refresh invokes the three actions without a null check, so they must be assigned
            // before this call; an unassigned one would throw.
            Refresh();
        }

        /// <summary>
        /// Shows the model's values on the knobs, the picture and the switch.
        /// </summary>
        public void Refresh()
        {
            // Each name matches one case of ChangeKnob; a name with no case would be ignored.
            foreach (string name in new[] { "Threshold", "Ratio", "StartTime", "ReleaseTime" })
            {
                ChangeKnob(name);
            }
            expanderViewModel.ChangeLimiterPicAction();
            expanderViewModel.ChangeNumericUpDownAction();
            expanderViewModel.ChangeEnableAction();
        }

        /// <summary>
        /// Sets one knob through DynamicsView.SetKnob from the model's current value and limits,
        /// together with the knob's value-change command; any other name does nothing. It reads
        /// ExpanderDataModel afresh on each call, while the constructor's lambdas keep the instance
        /// they captured.
        /// </summary>
        private void ChangeKnob(string name)
        {
            ExpanderDataModel model = expanderViewModel.ExpanderDataModel;
            switch (name)
            {
                case "Threshold":
                    DynamicsView.SetKnob(knobThreshold, expanderViewModel.KnobThresholdValueChange, model.ThresholdValue, model.MaxThreshold, model.MinThreshold);
                    break;
                case "Ratio":
                    DynamicsView.SetKnob(knobRatio, expanderViewModel.KnobRatioValueChange, model.RatioValue, model.MaxRatio, model.MinRatio);
                    break;
                case "StartTime":
                    DynamicsView.SetKnob(knobStartTime, expanderViewModel.KnobStartTimeValueChange, model.StartTimeValue, model.MaxStartTime, model.MinStartTime);
                    break;
                case "ReleaseTime":
                    DynamicsView.SetKnob(knobReleaseTime, expanderViewModel.KnobReleaseTimeValueChange, model.ReleaseTimeValue, model.MaxReleaseTime, model.MinReleaseTime);
                    break;
            }
        }
    }
}
