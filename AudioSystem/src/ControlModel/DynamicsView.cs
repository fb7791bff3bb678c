using MyCommonFiles.MyMethods;
using ProjectHelpFiles.MVVMHelper;
using System.Windows;
using WPFUserControls.WPFUserControl.UserButton;
using WPFUserControls.WPFUserControl.UserKnob;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel
{
    /// <summary>
    /// What the compressor, expander and limiter views do for their view models' actions.
    /// </summary>
    public static class DynamicsView
    {
        /// <summary>
        /// Turns a knob to a value without running its change command.
        /// </summary>
        public static void SetKnob(KnobControl knob, CommandBase valueChange, double value, double max, double min)
        {
            valueChange.CanExecuteFunc = o => false;
            knob.CurrentAngle = MyMethod.ConversionBetweenAngleAndValue(value, max, min, knob.MaxAngle, knob.MinAngle);
            valueChange.CanExecuteFunc = o => true;
        }

        /// <summary>
        /// The attack box steps by 0.1 below 1 ms and by 1 from there up.
        /// </summary>
        public static void SetStartTimeStep(UserNumericUpDownControl box, double startTime)
        {
            box.Increment = startTime < 1 ? 0.1 : 1;
            box.DecimalPlaces = startTime < 1 ? 1 : 0;
        }

        /// <summary>
        /// Marks a switch button on or off.
        /// </summary>
        public static void SetSwitch(ScreenButton button, bool on)
        {
            button.BtnForeVisibility = on ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
