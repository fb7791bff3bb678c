/*
 * Turns input from the compressor panel's number boxes, knobs and enable switch into values on one
 * shared CompressorDataModel, then reports each change through Action callbacks that the owner
 * assigns. One handler serves all four number boxes and one body, written twice, serves both knob
 * events. Each handler picks the parameter by cutting a fixed-length prefix off the sending
 * control's Name. Threshold is snapped to half steps, start time uses tenths below 1 and whole
 * numbers from 1 up, and the other values are rounded. Around each model or control write, the
 * matching command's CanExecuteFunc is set to false and then back to true.
 */
using MyCommonFiles.MyMethods;
using ProjectHelpFiles.MVVMHelper;
using System;
using System.Windows;
using WPFUserControls.WPFUserControl.UserKnob;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.Compressor
{
    /// <summary>
    /// Apart from the sender passed into a command, whose CurrentAngle, CurrentValue, DecimalPlaces
    /// or Increment it may set, this class reaches the view only through the Action fields. Those
    /// fields may stay null, since every call uses ?.Invoke.
    /// </summary>
    public class CompressorViewModel
    {
        #region 属性
        /// <summary>
        /// The one model that every handler reads its limits from and writes values into. It is
        /// created in the constructor, and replacing it through the setter sends all later handler
        /// writes to the new object.
        /// </summary>
        public CompressorDataModel CompressorDataModel
        {
            get;set;
        }
        /// <summary>
        /// Callbacks run after a model change: ChangeLimiterPicAction after threshold or ratio,
        /// ChangeNumericUpDownAction after start time, ChangeEnableAction after the switch toggles.
        /// </summary>
        public Action ChangeLimiterPicAction;
        public Action ChangeNumericUpDownAction;
        /// <summary>
        /// Receives the parameter name cut from a number box's Name. Only the number-box handler
        /// calls it, after every change, including names that match no case.
        /// </summary>
        public Action<string> ChangeKnobAction;
        public Action ChangeEnableAction;
        /// <summary>
        /// Called last by every handler, with the parameter name or with "Enable" from the switch.
        /// </summary>
        public Action<string> SendValueAction;
        /// <summary>
        /// 阈值数字数值改变
        /// </summary>
        public CommandBase NumericThresholdValueChange { get; set; }
        /// <summary>
        /// 比率数字数值改变
        /// </summary>
        public CommandBase NumericRatioValueChange { get; set; }
        /// <summary>
        /// 启动时间数字数值改变
        /// </summary>
        public CommandBase NumericStartTimeValueChange { get; set; }
        /// <summary>
        /// 释放时间数字数值改变
        /// </summary>
        public CommandBase NumericReleaseTimeValueChange { get; set; }
        /// <summary>
        /// 阈值旋钮数值改变
        /// </summary>
        public CommandBase KnobThresholdValueChange { get; set; }
        /// <summary>
        /// 阈值鼠标抬起
        /// </summary>
        public CommandBase KnobThresholdMouseUp { get; set; }
        /// <summary>
        /// 比率旋钮数值改变
        /// </summary>
        public CommandBase KnobRatioValueChange { get; set; }
        /// <summary>
        /// 比率鼠标抬起
        /// </summary>
        public CommandBase KnobRatioMouseUp { get; set; }
        /// <summary>
        /// 启动时间旋钮数值改变
        /// </summary>
        public CommandBase KnobStartTimeValueChange { get; set; }
        /// <summary>
        /// 启动时间鼠标抬起
        /// </summary>
        public CommandBase KnobStartTimeMouseUp { get; set; }
        /// <summary>
        /// 释放时间旋钮数值改变
        /// </summary>
        public CommandBase KnobReleaseTimeValueChange { get; set; }
        /// <summary>
        /// 释放时间鼠标抬起
        /// </summary>
        public CommandBase KnobReleaseTimeMouseUp { get; set; }
        /// <summary>
        /// 启用开关
        /// </summary>
        public CommandBase EnableSwitchClick { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// Creates the model and wires every command, each starting with a CanExecuteFunc that
        /// returns true. The four number-box commands share NumericUpDownValueChangeEvent, the four
        /// knob value-change commands share KnobValueChangeEvent and the four mouse-up commands
        /// share KnobMouseUpEvent. The parameter is therefore decided by the sending control's
        /// Name, not by which command it is bound to.
        /// </summary>
        public CompressorViewModel()
        {
            CompressorDataModel = new CompressorDataModel();

            #region 数字数值改变
            NumericThresholdValueChange = new CommandBase();
            NumericThresholdValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            NumericThresholdValueChange.CanExecuteFunc = o => true;

            NumericRatioValueChange = new CommandBase();
            NumericRatioValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            NumericRatioValueChange.CanExecuteFunc = o => true;

            NumericStartTimeValueChange = new CommandBase();
            NumericStartTimeValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            NumericStartTimeValueChange.CanExecuteFunc = o => true;

            NumericReleaseTimeValueChange = new CommandBase();
            NumericReleaseTimeValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            NumericReleaseTimeValueChange.CanExecuteFunc = o => true;
            #endregion

            #region 旋钮数值改变
            KnobThresholdValueChange = new CommandBase();
            KnobThresholdValueChange.ExecuteAction = new Action<object>(KnobValueChangeEvent);
            KnobThresholdValueChange.CanExecuteFunc = o => true;

            KnobThresholdMouseUp = new CommandBase();
            KnobThresholdMouseUp.ExecuteAction = new Action<object>(KnobMouseUpEvent);
            KnobThresholdMouseUp.CanExecuteFunc = o => true;

            KnobRatioValueChange = new CommandBase();
            KnobRatioValueChange.ExecuteAction = new Action<object>(KnobValueChangeEvent);
            KnobRatioValueChange.CanExecuteFunc = o => true;

            KnobRatioMouseUp = new CommandBase();
            KnobRatioMouseUp.ExecuteAction = new Action<object>(KnobMouseUpEvent);
            KnobRatioMouseUp.CanExecuteFunc = o => true;

            KnobStartTimeValueChange = new CommandBase();
            KnobStartTimeValueChange.ExecuteAction = new Action<object>(KnobValueChangeEvent);
            KnobStartTimeValueChange.CanExecuteFunc = o => true;

            KnobStartTimeMouseUp = new CommandBase();
            KnobStartTimeMouseUp.ExecuteAction = new Action<object>(KnobMouseUpEvent);
            KnobStartTimeMouseUp.CanExecuteFunc = o => true;

            KnobReleaseTimeValueChange = new CommandBase();
            KnobReleaseTimeValueChange.ExecuteAction = new Action<object>(KnobValueChangeEvent);
            KnobReleaseTimeValueChange.CanExecuteFunc = o => true;

            KnobReleaseTimeMouseUp = new CommandBase();
            KnobReleaseTimeMouseUp.ExecuteAction = new Action<object>(KnobMouseUpEvent);
            KnobReleaseTimeMouseUp.CanExecuteFunc = o => true;
            #endregion

            EnableSwitchClick = new CommandBase();
            EnableSwitchClick.ExecuteAction = new Action<object>(EnableSwitchClickEvent);
            EnableSwitchClick.CanExecuteFunc = o => true;

        }
        /// <summary>
        /// 数字数值改变
        /// </summary>
        /// <param name="sender"></param>
        private void NumericUpDownValueChangeEvent(Object sender)
        {
            UserNumericUpDownControl numericUpDownControl = sender as UserNumericUpDownControl;
            // The control's Name must be a five-character prefix followed by the parameter name.
            // The remainder picks the case below and is also passed to ChangeKnobAction and
            // SendValueAction. A sender that is not a UserNumericUpDownControl leaves it null
            // and throws here.
            string NameStr = numericUpDownControl.Name.Substring(5, numericUpDownControl.Name.Length - 5);
            double data;
            switch (NameStr)
            {
                case "Threshold":
                    data = numericUpDownControl.CurrentValue;
                    data = Math.Round(data, 1);

                    // Threshold snaps to half steps. After rounding to one decimal, a tenths digit
                    // of 1 to 5 becomes .5, a digit of 6 to 9 rounds to the whole number, and 0 is
                    // kept. For 3.2 the text of 32 ends in 2, so "3" + "5" parses to 35 and gives
                    // 3.5. For 3.8 the digit 8 gives Math.Round(3.8, 0) = 4.
                    string tenthsDigitText = (data * 10).ToString().Substring((data * 10).ToString().Length - 1);

                    int tenthsDigit = Convert.ToInt32(tenthsDigitText);
                    if (tenthsDigit <= 5 && tenthsDigit > 0)
                    {
                        // Drops the last digit of the tenths text and appends 5. For a negative
                        // value such as -3.2, the text "-32" becomes "-35", so the value moves to
                        // -3.5, away from zero.
                        string halfStepText = (data * 10).ToString().Substring(0, (data * 10).ToString().Length - 1);
                        halfStepText += "5";
                        data = Convert.ToDouble(halfStepText) / 10;
                    }
                    else if (tenthsDigit > 5)
                    {
                        // Math.Round rounds ties to even by default, but with the tenths digit
                        // above 5 no tie can occur, so 3.8 goes to 4 and -3.8 to -4.
                        data = Math.Round(data, 0);
                    }

                    // CanExecuteFunc reads false only while ThresholdValue is being set and is
                    // reset to true right after. Any CanExecute check made during the write
                    // therefore sees the command as unavailable. The same bracket surrounds every
                    // model and control write below.
                    NumericThresholdValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.ThresholdValue = data;
                    NumericThresholdValueChange.CanExecuteFunc = o => { return true; };
                    ChangeLimiterPicAction?.Invoke();
                    break;
                case "Ratio":
                    NumericRatioValueChange.CanExecuteFunc = o => { return false; };
                    // Ratio keeps as many decimals as the control shows, so with DecimalPlaces of
                    // 1 a value of 2.46 becomes 2.5.
                    CompressorDataModel.RatioValue = Math.Round(numericUpDownControl.CurrentValue, numericUpDownControl.DecimalPlaces);
                    NumericRatioValueChange.CanExecuteFunc = o => { return true; };
                    ChangeLimiterPicAction?.Invoke();
                    break;
                case "StartTime":
                    // oldValue holds the previous start time. It stays 0 on the first change,
                    // when OldText is still empty and only gets recorded.
                    double oldValue = 0;
                    // This method writes OldText only while it is empty. After the first change,
                    // oldValue is the value recorded at that point, not the latest one.
                    if(numericUpDownControl.OldText == "")
                    {
                        numericUpDownControl.OldText = numericUpDownControl.CurrentValue.ToString();
                    }
                    else
                    {
                        oldValue = double.Parse(numericUpDownControl.OldText);
                    }
                    // At a recorded value of exactly 1 the step size switches. Moving up sets
                    // whole-number display and writes 2 back into the control. Moving down sets
                    // one decimal and writes 0.9. A value that equals 1 again changes nothing
                    // here.
                    if(oldValue == 1)
                    {
                        if (numericUpDownControl.CurrentValue > oldValue)
                        {
                            numericUpDownControl.DecimalPlaces = 0;
                            NumericStartTimeValueChange.CanExecuteFunc = o => { return false; };
                            numericUpDownControl.CurrentValue = oldValue + 1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => { return true; };
                        }
                        else if (numericUpDownControl.CurrentValue < oldValue)
                        {
                            numericUpDownControl.DecimalPlaces = 1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => { return false; };
                            numericUpDownControl.CurrentValue = oldValue - 0.1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => { return true; };
                        }
                    }
                    double startTimeValue = 0;
                    // Below 1 the start time keeps one decimal, and from 1 up it is rounded to a
                    // whole number. For example, 0.46 becomes 0.5 and 2.6 becomes 3.
                    if (numericUpDownControl.CurrentValue < 1)
                    {
                        startTimeValue = Math.Round(numericUpDownControl.CurrentValue, 1);
                        // A rounded 0.3 arriving while the model still holds 1 is treated as one
                        // step down from 1. The control is switched to one decimal with an
                        // Increment of 0.1, and the stored value becomes 0.9 instead of 0.3.
                        if(startTimeValue == 0.3 && CompressorDataModel.StartTimeValue == 1)
                        {
                            NumericStartTimeValueChange.CanExecuteFunc = o => { return false; };
                            numericUpDownControl.DecimalPlaces = 1;
                            numericUpDownControl.Increment = 0.1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => { return true; };
                            startTimeValue = 0.9;
                        }
                    }
                    else if (numericUpDownControl.CurrentValue >= 1)
                    {
                        startTimeValue = Math.Round(numericUpDownControl.CurrentValue, 0);
                    }
                    
                    NumericStartTimeValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.StartTimeValue = startTimeValue;
                    NumericStartTimeValueChange.CanExecuteFunc = o => { return true; };
                    // Start time notifies through ChangeNumericUpDownAction instead of
                    // ChangeLimiterPicAction. Release time triggers neither.
                    ChangeNumericUpDownAction?.Invoke();
                    break;
                case "ReleaseTime":
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => { return false; };
                    // Release time from a number box is rounded to the box's DecimalPlaces,
                    // whereas both knob handlers round it to a whole number.
                    CompressorDataModel.ReleaseTimeValue = Math.Round(numericUpDownControl.CurrentValue, numericUpDownControl.DecimalPlaces);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => { return true; };
                    break;
                default:
                    break;
            }
            // Runs for every parameter name, including ones no case matched, so ChangeKnobAction
            // and SendValueAction also receive unknown names.
            ChangeKnobAction?.Invoke(NameStr);
            SendValueAction?.Invoke(NameStr);
        }
        /// <summary>
        /// 旋钮数值改变
        /// </summary>
        /// <param name="sender"></param>
        private void KnobValueChangeEvent(Object sender)
        {
            // Knob names carry a four-character prefix, one shorter than number-box names. A Name
            // shorter than four characters makes Substring throw, and a sender that is not a
            // KnobControl leaves knobControl null.
            KnobControl knobControl = sender as KnobControl;
            string NameStr = knobControl.Name.Substring(4, knobControl.Name.Length - 4);
            double data;
            switch (NameStr)
            {
                case "Threshold":
                    // The angle is passed with the knob's MaxAngle and MinAngle and the model's
                    // threshold limits, giving a value in the model's units. That value then goes
                    // through the same half-step snapping as the number box.
                    data = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxThreshold, CompressorDataModel.MinThreshold);
                    data = Math.Round(data, 1);

                    string tenthsDigitText = (data * 10).ToString().Substring((data * 10).ToString().Length - 1);

                    int tenthsDigit = Convert.ToInt32(tenthsDigitText);
                    if (tenthsDigit <= 5 && tenthsDigit > 0)
                    {
                        string halfStepText = (data * 10).ToString().Substring(0, (data * 10).ToString().Length - 1);
                        halfStepText += "5";
                        data = Convert.ToDouble(halfStepText) / 10;
                    }
                    else if (tenthsDigit > 5)
                    {
                        data = Math.Round(data, 0);
                    }
                    KnobThresholdValueChange.CanExecuteFunc = o => { return false; };
                    // The snapped value is passed back through the converter with the ranges
                    // swapped, which turns it into an angle, so the knob moves to the snapped
                    // position. KnobThresholdValueChange reads false during that write.
                    knobControl.CurrentAngle = MyMethod.ConversionBetweenAngleAndValue(data, CompressorDataModel.MaxThreshold, CompressorDataModel.MinThreshold, knobControl.MaxAngle, knobControl.MinAngle);
                    KnobThresholdValueChange.CanExecuteFunc = o => { return true; };

                    NumericThresholdValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.ThresholdValue = data;
                    NumericThresholdValueChange.CanExecuteFunc = o => { return true; };
                    ChangeLimiterPicAction?.Invoke();
                    break;
                case "Ratio":
                    // Ratio from a knob always rounds to one decimal, while the number box follows
                    // its DecimalPlaces.
                    data = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxRatio, CompressorDataModel.MinRatio);
                    data = Math.Round(data, 1);
                    NumericRatioValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.RatioValue = data;
                    NumericRatioValueChange.CanExecuteFunc = o => { return true; };
                    ChangeLimiterPicAction?.Invoke();
                    break;
                case "StartTime":
                    data = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxStartTime, CompressorDataModel.MinStartTime);
                    // Uses the same split as the number box, tenths below 1 and whole numbers from
                    // 1, but without the step switching at 1 or the 0.3 case.
                    if (data < 1)
                    {
                        data = Math.Round(data, 1);
                    }
                    else if (data >= 1)
                    {
                        data = Math.Round(data, 0);
                    }
                    NumericStartTimeValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.StartTimeValue = data;
                    NumericStartTimeValueChange.CanExecuteFunc = o => { return true; };
                    ChangeNumericUpDownAction?.Invoke();
                    break;
                case "ReleaseTime":
                    // Release time is rounded to whole units. Only the threshold case writes the
                    // knob's angle back, so for this and the other parameters the knob stays where
                    // it was dragged.
                    double releaseTimeValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxReleaseTime, CompressorDataModel.MinReleaseTime);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.ReleaseTimeValue = Math.Round(releaseTimeValue, 0);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => { return true; };
                    break;
                default:
                    break;
            }
            // Only SendValueAction is called for every name; ChangeKnobAction is not called from
            // either knob handler.
            SendValueAction?.Invoke(NameStr);
        }
        /// <summary>
        /// 旋钮鼠标放开
        /// </summary>
        /// <param name="sender"></param>
        private void KnobMouseUpEvent(Object sender)
        {
            // Repeats the conversion, snapping and model writes of KnobValueChangeEvent. The
            // position at release is therefore stored and sent once more, even when it matches the
            // last value-change event.
            KnobControl knobControl = sender as KnobControl;
            string NameStr = knobControl.Name.Substring(4, knobControl.Name.Length - 4);
            double data;
            switch (NameStr)
            {
                case "Threshold":
                    data = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxThreshold, CompressorDataModel.MinThreshold);
                    data = Math.Round(data, 1);

                    string tenthsDigitText = (data * 10).ToString().Substring((data * 10).ToString().Length - 1);

                    int tenthsDigit = Convert.ToInt32(tenthsDigitText);
                    if (tenthsDigit <= 5 && tenthsDigit > 0)
                    {
                        string halfStepText = (data * 10).ToString().Substring(0, (data * 10).ToString().Length - 1);
                        halfStepText += "5";
                        data = Convert.ToDouble(halfStepText) / 10;
                    }
                    else if(tenthsDigit > 5)
                    {
                        data = Math.Round(data, 0);
                    }
                    KnobThresholdValueChange.CanExecuteFunc = o => { return false; };
                    knobControl.CurrentAngle = MyMethod.ConversionBetweenAngleAndValue(data, CompressorDataModel.MaxThreshold, CompressorDataModel.MinThreshold, knobControl.MaxAngle, knobControl.MinAngle);
                    KnobThresholdValueChange.CanExecuteFunc = o => { return true; };

                    NumericThresholdValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.ThresholdValue = data;
                    NumericThresholdValueChange.CanExecuteFunc = o => { return true; };
                    ChangeLimiterPicAction?.Invoke();
                    break;
                case "Ratio":
                    data = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxRatio, CompressorDataModel.MinRatio);
                    data = Math.Round(data, 1);
                    NumericRatioValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.RatioValue = data;
                    NumericRatioValueChange.CanExecuteFunc = o => { return true; };
                    ChangeLimiterPicAction?.Invoke();
                    break;
                case "StartTime":
                    data = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxStartTime, CompressorDataModel.MinStartTime);
                    if(data < 1)
                    {
                        data = Math.Round(data, 1);
                    }
                    else if (data >= 1)
                    {
                        data = Math.Round(data, 0);
                    }
                    NumericStartTimeValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.StartTimeValue = data;
                    NumericStartTimeValueChange.CanExecuteFunc = o => { return true; };
                    ChangeNumericUpDownAction?.Invoke();
                    break;
                case "ReleaseTime":
                    double releaseTimeValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, CompressorDataModel.MaxReleaseTime, CompressorDataModel.MinReleaseTime);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => { return false; };
                    CompressorDataModel.ReleaseTimeValue = Math.Round(releaseTimeValue, 0);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => { return true; };
                    break;
                default:
                    break;
            }
            SendValueAction?.Invoke(NameStr);
        }
        /// <summary>
        /// 启用按钮
        /// </summary>
        /// <param name="sender"></param>
        private void EnableSwitchClickEvent(Object sender)
        {
            // Flips the stored flag instead of reading the switch's state, so each click inverts
            // the model value once and then sends "Enable". The model and the switch stay in step
            // only if they start in agreement.
            CompressorDataModel.EnabledSwitch = !CompressorDataModel.EnabledSwitch;
            ChangeEnableAction?.Invoke();
            SendValueAction?.Invoke("Enable");
        }
        #endregion
    }
}
