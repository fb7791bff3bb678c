/*
 * Creates a LimiterViewModel and fills its display actions with lambdas that copy model values
 * onto the panel's controls through DynamicsView helpers. The view model is then set as the
 * DataContext and the panel is drawn once with Refresh. Refresh calls every display action
 * together with the knob update for each knob name.
 */
using System.Windows.Controls;

namespace AudioSystem.ControlModel.Limiter
{
    /// <summary>
    /// LimiterControl.xaml 的交互逻辑
    /// </summary>
    public partial class LimiterControl : UserControl
    {
        public LimiterViewModel limiterViewModel;

        public LimiterControl()
        {
            InitializeComponent();
            limiterViewModel = new LimiterViewModel();
            // The lambdas below capture this model instance, while ChangeKnob reads
            // limiterViewModel.LimiterDataModel again on each call.
            LimiterDataModel model = limiterViewModel.LimiterDataModel;
            limiterViewModel.ChangeLimiterPicAction = () => picLimiter.Threshold = model.ThresholdValue;
            limiterViewModel.ChangeNumericUpDownAction = () => DynamicsView.SetStartTimeStep(numUDStartTime, model.StartTimeValue);
            limiterViewModel.ChangeEnableAction = () => DynamicsView.SetSwitch(btnEnable, model.EnabledSwitch);
            limiterViewModel.ChangeDetectionTypeAction = () =>
            {
                // DetectionType 1 lights the peak button and 0 lights the RMS button; any other
                // value lights neither.
                DynamicsView.SetSwitch(btnPeakLimit, model.DetectionType == 1);
                DynamicsView.SetSwitch(btnRMSLimit, model.DetectionType == 0);
            };
            limiterViewModel.ChangeKnobAction = ChangeKnob;
            DataContext = limiterViewModel;
            // Refresh calls the actions without checking for null, so it must run after all of
            // them are assigned.
            Refresh();
        }

        /// <summary>
        /// Shows the model's values on the knobs, the picture and the switches.
        /// </summary>
        public void Refresh()
        {
            foreach (string name in new[] { "Threshold", "StartTime", "ReleaseTime" })
            {
                // These three names are the only cases ChangeKnob handles.
                ChangeKnob(name);
            }
            limiterViewModel.ChangeLimiterPicAction();
            limiterViewModel.ChangeNumericUpDownAction();
            limiterViewModel.ChangeEnableAction();
            limiterViewModel.ChangeDetectionTypeAction();
        }

        /// <summary>
        /// SetKnob receives the knob's command as well as the value and range. Names other than the
        /// three cases do nothing.
        /// </summary>
        private void ChangeKnob(string name)
        {
            LimiterDataModel model = limiterViewModel.LimiterDataModel;
            switch (name)
            {
                case "Threshold":
                    DynamicsView.SetKnob(knobThreshold, limiterViewModel.KnobThresholdValueChange, model.ThresholdValue, model.MaxThreshold, model.MinThreshold);
                    break;
                case "StartTime":
                    DynamicsView.SetKnob(knobStartTime, limiterViewModel.KnobStartTimeValueChange, model.StartTimeValue, model.MaxStartTime, model.MinStartTime);
                    break;
                case "ReleaseTime":
                    DynamicsView.SetKnob(knobReleaseTime, limiterViewModel.KnobReleaseTimeValueChange, model.ReleaseTimeValue, model.MaxReleaseTime, model.MinReleaseTime);
                    break;
            }
        }
    }
}
