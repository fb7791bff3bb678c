/*
 * Connects the high-pass and low-pass panel controls to one IIRDataModel, naming the filter by
 * code 100 or 200 and the quantity by a string. Each spin box and knob has its own command with
 * the filter and quantity fixed in it. These commands route to NumericValueChangeEvent or
 * KnobValueChangeEvent, which write the model through SetValue and then call ChangeKnobAction and
 * SendValueAction. The type combo box and enable button commands are shared by both filters and
 * read the filter code from the sender's Tag. The host assigns the three actions, and each one is
 * skipped while it is null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MyCommonFiles.MyMethods;
using ProjectHelpFiles.MVVMHelper;
using WPFUserControls.WPFUserControl.UserKnob;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.IIR
{
    /// <summary>
    /// 高低通滤波器的视图模型。滤波器编号：100 高通，200 低通。
    /// </summary>
    public class IIRViewModel
    {
        #region 属性
        public IIRDataModel IIRDataModel { get; set; }

        /// <summary>
        /// Turns a knob to the model value: (filter, "Freq" or "Slope").
        /// </summary>
        public Action<int, string> ChangeKnobAction;
        /// <summary>
        /// Shows a filter's enable switch and the overall indicator.
        /// </summary>
        public Action<int> ChangeEnableAction;
        /// <summary>
        /// A user edit: (filter, "Type", "Slope", "Freq" or "Enable").
        /// </summary>
        public Action<int, string> SendValueAction;

        public CommandBase NumericHPFreqValueChange { get; set; }
        public CommandBase NumericHPSlopeValueChange { get; set; }
        public CommandBase NumericLPFreqValueChange { get; set; }
        public CommandBase NumericLPSlopeValueChange { get; set; }
        public CommandBase KnobHPFreqValueChange { get; set; }
        public CommandBase KnobHPSlopeValueChange { get; set; }
        public CommandBase KnobLPFreqValueChange { get; set; }
        public CommandBase KnobLPSlopeValueChange { get; set; }
        /// <summary>
        /// 类型下拉框：参数为下拉框，其 Tag 为滤波器编号
        /// </summary>
        public CommandBase ComboBoxTypeSelectionChange { get; set; }
        /// <summary>
        /// 启用按钮：参数为按钮，其 Tag 为滤波器编号
        /// </summary>
        public CommandBase EnableSwitchClick { get; set; }
        #endregion

        #region 方法
        public IIRViewModel(double maxFreq, double minFreq, int maxSlope, int minSlope)
        {
            IIRDataModel = new IIRDataModel(maxFreq, minFreq, maxSlope, minSlope);

            // Each lambda fixes the filter code and the quantity, so one handler serves four
            // commands.
            NumericHPFreqValueChange = NewCommand(o => NumericValueChangeEvent(100, "Freq", o));
            NumericHPSlopeValueChange = NewCommand(o => NumericValueChangeEvent(100, "Slope", o));
            NumericLPFreqValueChange = NewCommand(o => NumericValueChangeEvent(200, "Freq", o));
            NumericLPSlopeValueChange = NewCommand(o => NumericValueChangeEvent(200, "Slope", o));

            KnobHPFreqValueChange = NewCommand(o => KnobValueChangeEvent(100, "Freq", o));
            KnobHPSlopeValueChange = NewCommand(o => KnobValueChangeEvent(100, "Slope", o));
            KnobLPFreqValueChange = NewCommand(o => KnobValueChangeEvent(200, "Freq", o));
            KnobLPSlopeValueChange = NewCommand(o => KnobValueChangeEvent(200, "Slope", o));

            ComboBoxTypeSelectionChange = NewCommand(TypeSelectionChangeEvent);
            EnableSwitchClick = NewCommand(EnableSwitchClickEvent);
        }

        private static CommandBase NewCommand(Action<object> execute)
        {
            // Commands start out executable; SetValue switches a spin box command off only while
            // it writes the model.
            return new CommandBase { ExecuteAction = execute, CanExecuteFunc = o => true };
        }

        private CommandBase NumericCommand(int filter, string which)
        {
            // Any filter code other than 100 selects the low-pass commands, and any quantity other
            // than "Freq" selects the slope command.
            if (filter == 100)
            {
                return which == "Freq" ? NumericHPFreqValueChange : NumericHPSlopeValueChange;
            }
            return which == "Freq" ? NumericLPFreqValueChange : NumericLPSlopeValueChange;
        }

        /// <summary>
        /// Writes a frequency or slope, with the matching spin box's command off so the value
        /// pushed back into the box is not taken as new input.
        /// </summary>
        private void SetValue(int filter, string which, double value)
        {
            CommandBase command = NumericCommand(filter, which);
            // The command is off only during the model write and is switched back on straight
            // after it.
            command.CanExecuteFunc = o => false;
            if (which == "Freq" && filter == 100)
            {
                IIRDataModel.HPFreqValue = value;
            }
            else if (which == "Freq")
            {
                IIRDataModel.LPFreqValue = value;
            }
            else if (filter == 100)
            {
                // The slope is rounded to a whole number here, and the model then snaps it to a
                // multiple of 6. For example, 20.4 becomes 20, which the model stores as 18.
                IIRDataModel.HPSlopeValue = (int)Math.Round(value);
            }
            else
            {
                IIRDataModel.LPSlopeValue = (int)Math.Round(value);
            }
            command.CanExecuteFunc = o => true;
        }

        private double GetValue(int filter, string which)
        {
            if (which == "Freq")
            {
                // As in NumericCommand, any filter code other than 100 reads the low-pass values.
                return filter == 100 ? IIRDataModel.HPFreqValue : IIRDataModel.LPFreqValue;
            }
            return filter == 100 ? IIRDataModel.HPSlopeValue : IIRDataModel.LPSlopeValue;
        }

        /// <summary>
        /// 数字框数值改变
        /// </summary>
        private void NumericValueChangeEvent(int filter, string which, object sender)
        {
            UserNumericUpDownControl box = sender as UserNumericUpDownControl;
            // The typed value is rounded to the box's decimal places before the model clamps it.
            // The knob is then set to the stored value, which can differ from what was typed: a
            // typed slope of 15 is stored as 18.
            SetValue(filter, which, Math.Round(box.CurrentValue, box.DecimalPlaces));
            ChangeKnobAction?.Invoke(filter, which);
            // Unlike the knob path, this sends the value even if it did not change.
            SendValueAction?.Invoke(filter, which);
        }

        /// <summary>
        /// 旋钮数值改变：频率按对数刻度，斜率按线性刻度；旋钮随后跳到模型值
        /// </summary>
        private void KnobValueChangeEvent(int filter, string which, object sender)
        {
            KnobControl knob = sender as KnobControl;
            double value;
            if (which == "Freq")
            {
                // The knob angle is converted to a value between log10(MinFreq) and
                // log10(MaxFreq). Ten raised to that value is then rounded to whole hertz, so a
                // result of 3 gives 1000 Hz.
                double log = MyMethod.ConversionBetweenAngleAndValue(knob.CurrentAngle, knob.MaxAngle, knob.MinAngle,
                    Math.Log10(IIRDataModel.MaxFreq), Math.Log10(IIRDataModel.MinFreq));
                value = Math.Round(Math.Pow(10, log), 0);
            }
            else
            {
                // The slope from the angle is not rounded here; SetValue rounds it and the model
                // snaps it.
                value = MyMethod.ConversionBetweenAngleAndValue(knob.CurrentAngle, knob.MaxAngle, knob.MinAngle,
                    IIRDataModel.MaxSlope, IIRDataModel.MinSlope);
            }
            // The old value is read before the write, so the comparison below sees the value after
            // clamping and snapping, not the raw knob value.
            double oldValue = GetValue(filter, which);
            SetValue(filter, which, value);
            ChangeKnobAction?.Invoke(filter, which);
            // Dragging raises many changes; only a new value is sent.
            if (GetValue(filter, which) != oldValue)
            {
                SendValueAction?.Invoke(filter, which);
            }
        }

        /// <summary>
        /// 类型下拉框选择改变
        /// </summary>
        private void TypeSelectionChangeEvent(object sender)
        {
            ComboBox comboBox = sender as ComboBox;
            // Convert.ToInt32 accepts a Tag that holds either the number or its text, such as
            // "100".
            int filter = Convert.ToInt32(comboBox.Tag);
            // SelectedIndex is -1 when nothing is selected. Returning here keeps -1 from being
            // clamped to type 0 and sent.
            if (comboBox.SelectedIndex < 0)
            {
                return;
            }
            if (filter == 100)
            {
                IIRDataModel.HPTypeIndex = comboBox.SelectedIndex;
            }
            else
            {
                IIRDataModel.LPTypeIndex = comboBox.SelectedIndex;
            }
            // A type change moves no knob, so only the send action is called.
            SendValueAction?.Invoke(filter, "Type");
        }

        /// <summary>
        /// 启用按钮：每次点击切换
        /// </summary>
        private void EnableSwitchClickEvent(object sender)
        {
            int filter = Convert.ToInt32((sender as FrameworkElement).Tag);
            if (filter == 100)
            {
                // The new state comes from the model, not from the button, and ChangeEnableAction
                // then shows it.
                IIRDataModel.HPEnableSwitch = !IIRDataModel.HPEnableSwitch;
            }
            else
            {
                IIRDataModel.LPEnableSwitch = !IIRDataModel.LPEnableSwitch;
            }
            ChangeEnableAction?.Invoke(filter);
            SendValueAction?.Invoke(filter, "Enable");
        }
        #endregion
    }
}
