/*
 * A WPF user control that edits one delay, shown in milliseconds, meters and feet, plus a
 * temperature, through a knob and four numeric up-down boxes bound to a DelayedViewModel. The
 * parameterized constructor fixes the millisecond range and derives the meter and feet ranges from
 * the model. It starts every unit at its minimum and sets the temperature to 20, giving a sound
 * speed of 331.45 + 0.61 × 20 = 343.65. ChangeDelayValue turns a knob scale value into all three
 * units, ChangeKnobValue turns the stored milliseconds back into a knob angle, and
 * ChangeNumericUpDown adapts the boxes' step and precision to the size of each value; the view
 * model receives the last two as callbacks. Each write the control makes into the model sits
 * between setting the matching command's CanExecuteFunc to false and then back to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AudioSystem.Data;
using WPFUserControls.WPFUserControl.UserKnob;
using WPFUserControls.WPFUserControl.UserNumericUpDown;
using MyCommonFiles.MyMethods;

namespace AudioSystem.ControlModel.Delayed
{
    /// <summary>
    /// Interaction logic for DelayedControl.xaml
    /// </summary>
    public partial class DelayedControl : UserControl
    {
        /// <summary>
        /// viewModel
        /// </summary>
        public DelayedViewModel delayedViewModel;

        /// <summary>
        /// 构造（延时控件）
        /// </summary> 
        public DelayedControl()
        {
            // Only the XAML is built here; delayedViewModel stays null, and every public method
            // below dereferences it.
            InitializeComponent();
        }

        /// <summary>
        /// 构造（延时控件）
        /// </summary>
        /// <param name="isOutOrIn">输入输出类型</param>
        /// <param name="maxDelayValueMs">延时MS最大值</param>
        /// <param name="minDelayValueMs">延时MS最小值</param>
        /// <param name="maxTemperatur">温度最大值</param>
        /// <param name="minTemperatur">温度最小值</param>
        public DelayedControl(string isOutOrIn, double maxDelayValueMs, double minDelayValueMs, double maxTemperatur, double minTemperatur)
        {
            // InitializeComponent has to run first because InitModelControl and JudgeIsOut set
            // properties on named elements that the XAML creates.
            InitializeComponent();
            //初始化控件属性（综合控件）
            InitModelControl();
            //输入输出样式的区分
            JudgeIsOut(isOutOrIn);

            //viewModel数据模型
            delayedViewModel = new DelayedViewModel();

            //从外部传入控件的最大值
            //毫秒
            delayedViewModel.DelayedDataModel.MaxDelayValueMs = maxDelayValueMs;
            //毫秒
            delayedViewModel.DelayedDataModel.MinDelayValueMs = minDelayValueMs;
            //默认显示最小值
            delayedViewModel.DelayedDataModel.DelayValueMs = minDelayValueMs;

            //米
            delayedViewModel.DelayedDataModel.MaxDelayValueM = delayedViewModel.DelayedDataModel.GetMaxM();
            //米
            delayedViewModel.DelayedDataModel.MinDelayValueM = delayedViewModel.DelayedDataModel.GetMinM();
            //默认显示最小值
            delayedViewModel.DelayedDataModel.DelayValueM = delayedViewModel.DelayedDataModel.MinDelayValueM;

            //英尺
            delayedViewModel.DelayedDataModel.MaxDelayValueFt = delayedViewModel.DelayedDataModel.GetMaxFt();
            //英尺
            delayedViewModel.DelayedDataModel.MinDelayValueFt = delayedViewModel.DelayedDataModel.GetMinFt();
            //默认显示最小值
            delayedViewModel.DelayedDataModel.DelayValueFt = delayedViewModel.DelayedDataModel.MinDelayValueFt;

            //温度（最大值）
            delayedViewModel.DelayedDataModel.MaxTemperatur = maxTemperatur;
            //温度（最小值）
            delayedViewModel.DelayedDataModel.MinTemperatur = minTemperatur;
            //温度值
            delayedViewModel.DelayedDataModel.TemperaturValue = 20;
            //声速
            delayedViewModel.DelayedDataModel.SoundSpeed = 331.45 + 0.61 * delayedViewModel.DelayedDataModel.TemperaturValue;

            // From here on, the XAML bindings resolve against the view model.
            this.DataContext = delayedViewModel;
            // The starting milliseconds go through DisplayValueToScaleValue_Ms and back again
            // inside ChangeDelayValue, so meters and feet are recomputed from them and every unit
            // gets the control's rounding. This runs before the two actions below are assigned.
            ChangeDelayValue(delayedViewModel.DelayedDataModel.DisplayValueToScaleValue_Ms(delayedViewModel.DelayedDataModel.DelayValueMs));
            //renew control's attributes
            delayedViewModel.ChangeKnobValueAction = ChangeKnobValue;
            // The view model calls these to refresh the knob angle and the boxes' precision; only
            // this constructor assigns them.
            delayedViewModel.ChangeNumericUpDownAction = ChangeNumericUpDown;
        }

        /// <summary>
        /// Every box starts at two decimals with a 0.01 step; ChangeNumericUpDown later switches a
        /// box to whole numbers once its value reaches the threshold.
        /// </summary>
        private void InitModelControl()
        {
            numDelayedMs.DecimalPlaces = 2;
            numDelayedMs.Increment = 0.01;

            numDelayedM.DecimalPlaces = 2;
            numDelayedM.Increment = 0.01;

            numDelayedFt.DecimalPlaces = 2;
            numDelayedFt.Increment = 0.01;

            numTemperature.DecimalPlaces = 2;
            numTemperature.Increment = 0.01;
        }

        /// <summary>
        /// 输入输出类型样式的区分
        /// </summary> 
        private void JudgeIsOut(string isOutOrIn)
        {
            // The comparison is exact and case-sensitive; any other string, including null, keeps
            // the look defined in XAML.
            if (isOutOrIn == "Out")
            {
                this.knobDelayed.Foreground = new SolidColorBrush(Color.FromRgb(90, 239, 174));
                // The dictionary is built from the pack URI on each call, and all four boxes
                // receive the same NumericUpDownOutStyle from it.
                ResourceDictionary rd = new ResourceDictionary() { Source = new Uri("pack://application:,,,/AudioSystem;component\\Styles\\ProjectStyles.xaml", UriKind.Absolute) };
                numDelayedMs.Style = (Style)rd["NumericUpDownOutStyle"];
                numDelayedM.Style = (Style)rd["NumericUpDownOutStyle"];
                numDelayedFt.Style = (Style)rd["NumericUpDownOutStyle"];
                numTemperature.Style = (Style)rd["NumericUpDownOutStyle"];
            }
        }

        /// <summary>
        /// 改变传入刻度值，进行一次运算，显示输出值
        /// </summary>
        public void ChangeDelayValue(double delayScaleValue)
        {
            // Values at or above this limit are shown as whole milliseconds and values below it
            // with two decimals; the E713 project version lowers the limit from 50 to 10.
            double threshold = 50;
            if (DataCollection.Project_Version == (int)DataCollection.Project_VersionEnum.Project_E713)
            {
                threshold = 10;
            }
            double delayValueMs = delayedViewModel.DelayedDataModel.ScaleValueToDisplayValue_Ms(delayScaleValue);
            double valueMs = 0;
            // With the default limit, 37.456 ms is shown as 37.46, while under E713 it becomes 37.
            // A NaN fails both comparisons, so valueMs stays 0.
            if (delayValueMs >= threshold)
            {
                valueMs = Math.Round(delayValueMs, 0);
            }
            else if (delayValueMs < threshold)
            {
                valueMs = Math.Round(delayValueMs, 2);
            }
            //renew viewModel
            delayedViewModel.MsValueChange.CanExecuteFunc = o => false;
            // While the value is written, the command reports that it cannot execute; it is
            // enabled again right after.
            delayedViewModel.DelayedDataModel.DelayValueMs = valueMs;
            delayedViewModel.MsValueChange.CanExecuteFunc = o => true;


            // Meters and feet come from the unrounded delayValueMs, not from valueMs, and are then
            // rounded to two decimals whatever the threshold.
            double valueM = delayedViewModel.DelayedDataModel.DisplayValueMsToM(delayValueMs);
            //renew viewModel
            delayedViewModel.MValueChange.CanExecuteFunc = o => false;
            delayedViewModel.DelayedDataModel.DelayValueM = Math.Round(valueM, 2);
            delayedViewModel.MValueChange.CanExecuteFunc = o => true;

            double valueFt = delayedViewModel.DelayedDataModel.DisplayValueMsToFt(delayValueMs);
            //renew viewModel
            delayedViewModel.FtValueChange.CanExecuteFunc = o => false;
            delayedViewModel.DelayedDataModel.DelayValueFt = Math.Round(valueFt, 2);
            delayedViewModel.FtValueChange.CanExecuteFunc = o => true;

        }

        

        /// <summary>
        /// 改变attr，刷新knob角度
        /// </summary>
        public void ChangeKnobValue()
        {
            //renew value
            double maxValue = delayedViewModel.DelayedDataModel.DisplayValueToScaleValue_Ms(delayedViewModel.DelayedDataModel.MaxDelayValueMs);
            // Both range ends and the current value are mapped onto the knob's scale before
            // MyMethod.ConversionBetweenAngleAndValue turns the current one into an angle between
            // the knob's MinAngle and MaxAngle.
            double minValue = delayedViewModel.DelayedDataModel.DisplayValueToScaleValue_Ms(delayedViewModel.DelayedDataModel.MinDelayValueMs);
            double currentValue = delayedViewModel.DelayedDataModel.DisplayValueToScaleValue_Ms(delayedViewModel.DelayedDataModel.DelayValueMs);

            double currentAngle = MyMethod.ConversionBetweenAngleAndValue(currentValue, maxValue, minValue, knobDelayed.MaxAngle, knobDelayed.MinAngle);
            //renew control
            delayedViewModel.DelayKnobValueChanged.CanExecuteFunc = o => false;
            // DelayKnobValueChanged is disabled while the angle is assigned, the same bracket that
            // ChangeDelayValue uses for the unit commands.
            this.knobDelayed.CurrentAngle = currentAngle;
            delayedViewModel.DelayKnobValueChanged.CanExecuteFunc = o => true;
        }

        /// <summary>
        /// 改变attr，刷新NumericUpDown
        /// </summary> 
        public void ChangeNumericUpDown()
        {
            // This is the same limit as in ChangeDelayValue, but here it is checked separately
            // against each unit's own value.
            double threshold = 50;
            if (DataCollection.Project_Version == (int)DataCollection.Project_VersionEnum.Project_E713)
            {
                threshold = 10;
            }
            //renew ms
            if (delayedViewModel.DelayedDataModel.DelayValueMs < threshold)
            {
                // The millisecond check uses else-if, so a NaN value changes neither step nor
                // decimals. Meters and feet use a plain else and fall into the whole-number
                // branch.
                this.numDelayedMs.Increment = 0.01;
                this.numDelayedMs.DecimalPlaces = 2;

            }
            else if (delayedViewModel.DelayedDataModel.DelayValueMs >= threshold)
            {
                this.numDelayedMs.Increment = 1;
                this.numDelayedMs.DecimalPlaces = 0;
            }
            //renew viewModel
            delayedViewModel.MsValueChange.CanExecuteFunc = o => false;
            // The stored milliseconds are re-rounded to the box's new precision, so 52.37 becomes
            // 52 once the value passes 50. Meters and feet are not re-rounded here.
            delayedViewModel.DelayedDataModel.DelayValueMs = Math.Round(delayedViewModel.DelayedDataModel.DelayValueMs, numDelayedMs.DecimalPlaces);
            delayedViewModel.MsValueChange.CanExecuteFunc = o => true;

            //renew m
            if (delayedViewModel.DelayedDataModel.DelayValueM < threshold)
            {
                this.numDelayedM.Increment = 0.01;
                this.numDelayedM.DecimalPlaces = 2;

            }
            else
            {
                this.numDelayedM.Increment = 1;
                this.numDelayedM.DecimalPlaces = 0;
            }

            //renew ft
            if (delayedViewModel.DelayedDataModel.DelayValueFt < threshold)
            {
                this.numDelayedFt.Increment = 0.01;
                this.numDelayedFt.DecimalPlaces = 2;

            }
            else
            {
                this.numDelayedFt.Increment = 1;
                this.numDelayedFt.DecimalPlaces = 0;
            }
        }
    }
}
