/*
 * Turns input from four numeric boxes, four knobs and an enable switch into expander settings held
 * in one ExpanderDataModel. Each command's handler takes the sending control, strips a
 * fixed-length prefix from its Name to get a key such as Threshold or Ratio, rounds the value by
 * that key's rule, writes it to the model, and then calls back through the public Action fields to
 * redraw, sync the other control and send the value. While a handler writes a value that can echo
 * back through a control, it sets the matching command's CanExecuteFunc to false and restores it
 * to true right after.
 */
using MyCommonFiles.MyMethods;
using ProjectHelpFiles.MVVMHelper;
using System;
using System.Windows;
using WPFUserControls.WPFUserControl.UserKnob;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.Expander
{
  /// <summary>
  /// The four numeric commands share one handler, as do the four knob value commands and the four
  /// knob mouse-up commands. Each handler therefore tells its controls apart only by the sender's
  /// Name.
  /// </summary>
  public class ExpanderViewModel
  {
    /// <summary>
    /// Shared state for every handler: limits are read from this model and results written to it,
    /// and each callback runs only after the model already holds the new value.
    /// </summary>
    public ExpanderDataModel ExpanderDataModel { get; set; }

    /// <summary>
    /// There are four numeric commands, eight knob commands in value-change and mouse-up pairs, and
    /// one switch command.
    /// </summary>
    public CommandBase NumericThresholdValueChange { get; set; }
    public CommandBase NumericRatioValueChange { get; set; }
    public CommandBase NumericStartTimeValueChange { get; set; }
    public CommandBase NumericReleaseTimeValueChange { get; set; }
    public CommandBase KnobThresholdValueChange { get; set; }
    public CommandBase KnobThresholdMouseUp { get; set; }
    public CommandBase KnobRatioValueChange { get; set; }
    public CommandBase KnobRatioMouseUp { get; set; }
    public CommandBase KnobStartTimeValueChange { get; set; }
    public CommandBase KnobStartTimeMouseUp { get; set; }
    public CommandBase KnobReleaseTimeValueChange { get; set; }
    public CommandBase KnobReleaseTimeMouseUp { get; set; }
    public CommandBase EnableSwitchClick { get; set; }

    /// <summary>
    /// These callbacks are plain fields invoked with ?.Invoke, so one left null is skipped
    /// silently. ChangeKnobAction and SendValueAction receive the key cut from the control name,
    /// and SendValueAction also receives "Enable" from the switch.
    /// </summary>
    public Action ChangeLimiterPicAction;
    public Action ChangeNumericUpDownAction;
    public Action<string> ChangeKnobAction;
    public Action ChangeEnableAction;
    public Action<string> SendValueAction;

    /// <summary>
    /// Creates the model and the thirteen commands. Each command gets its handler and a
    /// CanExecuteFunc of true, which the handlers set to false only briefly.
    /// </summary>
    public ExpanderViewModel()
    {
      // 实例化数据类
      ExpanderDataModel = new ExpanderDataModel();

      // 数值框事件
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

      // 旋钮事件
      KnobThresholdValueChange = new CommandBase();
      // Each knob has two commands, and both handlers do the same rounding, so a dragged and a
      // released knob end on the same value.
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

      // 使能按钮事件
      EnableSwitchClick = new CommandBase();
      // The switch command has no value to read, so its handler ignores the sender.
      EnableSwitchClick.ExecuteAction = new Action<object>(EnableSwitchClickEvent);
      EnableSwitchClick.CanExecuteFunc = o => true;
    }

    /// <summary>
    /// 数值输入框数值改变事件
    /// </summary>
    /// <param name="sender"></param>
    private void NumericUpDownValueChangeEvent(object sender)
    {
      // 获取触发对象
      UserNumericUpDownControl numericUpDownControl = sender as UserNumericUpDownControl;
      // 获取对应名称类型
      string controlType = numericUpDownControl.Name.Substring(5, numericUpDownControl.Name.Length - 5);
      // The key is the Name minus its first five characters, so the sender must be a
      // UserNumericUpDownControl whose Name has at least five characters. A key that matches no
      // case falls to default, yet ChangeKnobAction and SendValueAction below still run with it.
      switch (controlType)
      {
        case "Threshold":
          // 获取值
          double thresholdValue = numericUpDownControl.CurrentValue;
          // 保留一位小数
          thresholdValue = Math.Round(thresholdValue, 1);
          // 逢5进位实现，获取小数点后第二位
          string tenthsDigitText = (thresholdValue * 10).ToString().Substring((thresholdValue * 10).ToString().Length - 1);
          // After rounding to one decimal and multiplying by ten, the value is a whole number
          // whose last character is the tenths digit; for example, 12.3 gives "123" and the digit
          // 3.
          int tenthsDigit = Convert.ToInt32(tenthsDigitText);
          // Digits 1 to 5 snap up to the half: 12.3 keeps "12", appends 5 and divides, giving
          // 12.5. Digits 6 to 9 round to the whole number, so 12.7 gives 13, and 0 leaves 12.0 as
          // it is. A negative value such as -12.3 keeps "-12" and becomes -12.5, so the snap moves
          // away from zero.
          if (tenthsDigit > 0 && tenthsDigit <= 5)
          {
            string halfStepText = (thresholdValue * 10).ToString().Substring(0, (thresholdValue * 10).ToString().Length - 1);
            halfStepText += "5";
            thresholdValue = Convert.ToDouble(halfStepText) / 10;
          }
          else if (tenthsDigit > 5)
          {
            thresholdValue = Math.Round(thresholdValue, 0);
          }
          // PreviewMouseDown事件在鼠标点击up-down时也会生效，需将事件取消
          NumericThresholdValueChange.CanExecuteFunc = o => false;
          // The command is false only for the model write, so an execution request checked while
          // this write updates the box does not run the handler a second time.
          ExpanderDataModel.ThresholdValue = thresholdValue;
          NumericThresholdValueChange.CanExecuteFunc = o => true;
          // 更新限幅器
          ChangeLimiterPicAction?.Invoke();
          break;
        case "Ratio":
          NumericRatioValueChange.CanExecuteFunc = o => false;
          // Ratio is rounded to as many decimals as the box currently shows, so the model never
          // holds more precision than the box displays.
          ExpanderDataModel.RatioValue = Math.Round(numericUpDownControl.CurrentValue, numericUpDownControl.DecimalPlaces);
          NumericRatioValueChange.CanExecuteFunc = o => true;
          // 更新限幅器
          ChangeLimiterPicAction?.Invoke();
          break;
        case "StartTime":
          // When OldText is empty, it is filled with the current value and oldValue stays 0, so
          // the step switch below is skipped on that call. Otherwise OldText must parse as a
          // double in the current culture.
          double oldValue = 0;
          if (numericUpDownControl.OldText == "")
          {
            numericUpDownControl.OldText = numericUpDownControl.CurrentValue.ToString();
          }
          else
          {
            oldValue = double.Parse(numericUpDownControl.OldText);
          }
          // Leaving exactly 1 changes the step size. Stepping up from 1 (for example to 1.1) sets
          // zero decimals and forces the box to 2, while stepping down sets one decimal and forces
          // it to 0.9.
          if (oldValue == 1)
          {
            if (numericUpDownControl.CurrentValue > oldValue)
            {
              numericUpDownControl.DecimalPlaces = 0;
              // 此处为防止设置当前值超过最大值时，会触发多次设置输出值
              NumericStartTimeValueChange.CanExecuteFunc = o => false;
              numericUpDownControl.CurrentValue = oldValue + 1;
              NumericStartTimeValueChange.CanExecuteFunc = o => true;
            }
            else if (numericUpDownControl.CurrentValue < oldValue)
            {
              numericUpDownControl.DecimalPlaces = 1;
              // 此处为防止设置当前值超过最大值时，会触发多次设置输出值
              NumericStartTimeValueChange.CanExecuteFunc = o => false;
              numericUpDownControl.CurrentValue = oldValue - 0.1;
              NumericStartTimeValueChange.CanExecuteFunc = o => true;
            }
          }
          double currentValue = 0;
          // Below 1 the value keeps one decimal, and from 1 up it is rounded to a whole number, so
          // 0.46 is stored as 0.5 and 2.4 as 2.
          if (numericUpDownControl.CurrentValue < 1)
          {
            currentValue = Math.Round(numericUpDownControl.CurrentValue, 1);
            // Special case: a rounded 0.3 while the model still holds 1 is replaced by 0.9. Before
            // the value is stored, the box is switched to one decimal with a 0.1 increment, with
            // the command off during that change.
            if (currentValue == 0.3 && ExpanderDataModel.StartTimeValue == 1)
            {
              NumericStartTimeValueChange.CanExecuteFunc = o => false;
              numericUpDownControl.DecimalPlaces = 1;
              numericUpDownControl.Increment = 0.1;
              NumericStartTimeValueChange.CanExecuteFunc = o => true;
              currentValue = 0.9;
            }
          }
          else if (numericUpDownControl.CurrentValue >= 1)
          {
            currentValue = Math.Round(numericUpDownControl.CurrentValue, 0);
          }
          // ChangeNumericUpDownAction runs only for StartTime, and only after the model holds the
          // rounded value.
          NumericStartTimeValueChange.CanExecuteFunc = o => false;
          ExpanderDataModel.StartTimeValue = currentValue;
          NumericStartTimeValueChange.CanExecuteFunc = o => true;
          // 更新控件
          ChangeNumericUpDownAction?.Invoke();
          break;
        case "ReleaseTime":
          NumericReleaseTimeValueChange.CanExecuteFunc = o => false;
          // ReleaseTime is rounded to the box's decimals like Ratio, but it triggers no picture
          // update.
          ExpanderDataModel.ReleaseTimeValue = Math.Round(numericUpDownControl.CurrentValue, numericUpDownControl.DecimalPlaces);
          NumericReleaseTimeValueChange.CanExecuteFunc = o => true;
          break;
        default:
          break;
      }
      // 设置旋钮角度
      ChangeKnobAction?.Invoke(controlType);
      // 发送值
      SendValueAction?.Invoke(controlType);
    }

    /// <summary>
    /// 旋钮值发生变化事件
    /// </summary>
    /// <param name="sender"></param>
    private void KnobValueChangeEvent(object sender)
    {
      // 获取触发对象
      KnobControl knobControl = sender as KnobControl;
      // 获取对应名称类型
      string controlType = knobControl.Name.Substring(4, knobControl.Name.Length - 4);
      // The knob key is the Name minus four characters, where the numeric boxes drop five, so the
      // sender must be a KnobControl with a Name at least four characters long.
      double targetValue;
      switch (controlType)
      {
        // The angle is mapped from the knob's MaxAngle/MinAngle range into
        // MaxThreshold/MinThreshold. The same helper, with the two ranges swapped, maps the
        // snapped value back to an angle further down.
        case "Threshold":
          // 获取输出值
          targetValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxThreshold, ExpanderDataModel.MinThreshold);
          // 保留一位小数
          targetValue = Math.Round(targetValue, 1);
          // 逢5进位实现，获取小数点后第二位
          string tenthsDigitText = (targetValue * 10).ToString().Substring((targetValue * 10).ToString().Length - 1);
          // This is the same half-step snap as in the numeric handler, so 12.3 becomes 12.5 and
          // 12.7 becomes 13.
          int tenthsDigit = Convert.ToInt32(tenthsDigitText);
          if (tenthsDigit > 0 && tenthsDigit <= 5)
          {
            string halfStepText = (targetValue * 10).ToString().Substring(0, (targetValue * 10).ToString().Length - 1);
            halfStepText += "5";
            targetValue = Convert.ToDouble(halfStepText) / 10;
          }
          else if (tenthsDigit > 5)
          {
            targetValue = Math.Round(targetValue, 0);
          }
          // 根据值设置当前值
          KnobThresholdValueChange.CanExecuteFunc = o => false;
          // 根据值计算角度
          knobControl.CurrentAngle = MyMethod.ConversionBetweenAngleAndValue(targetValue, ExpanderDataModel.MaxThreshold, ExpanderDataModel.MinThreshold, knobControl.MaxAngle, knobControl.MinAngle);
          // The knob command is restored only after the angle has been rewritten from the snapped
          // value. This way the pointer lands on the half step without that angle change running
          // this handler again.
          KnobThresholdValueChange.CanExecuteFunc = o => true;
          // 设置值
          NumericThresholdValueChange.CanExecuteFunc = o => false;
          // Here the numeric box's command, not the knob's, is switched off around the model
          // write, so the write does not run the numeric handler and send the value a second time.
          ExpanderDataModel.ThresholdValue = targetValue;
          NumericThresholdValueChange.CanExecuteFunc = o => true;
          // 更新限幅器
          ChangeLimiterPicAction?.Invoke();
          break;
        case "Ratio":
          // 获取输出值
          targetValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxRatio, ExpanderDataModel.MinRatio);
          // 保留2位小数
          targetValue = Math.Round(targetValue, 2);
          // 设置值
          NumericRatioValueChange.CanExecuteFunc = o => false;
          // The knob ratio is fixed at two decimals rather than the box's DecimalPlaces, and
          // unlike Threshold its angle is not written back.
          ExpanderDataModel.RatioValue = targetValue;
          NumericRatioValueChange.CanExecuteFunc = o => true;
          // 更新限幅器
          ChangeLimiterPicAction?.Invoke();
          break;
        case "StartTime":
          // 获取输出值
          targetValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxStartTime, ExpanderDataModel.MinStartTime);
          // This uses the same split at 1 as the numeric path, with one decimal below and whole
          // numbers above (0.46 becomes 0.5, 3.6 becomes 4). It has neither the step-size switch
          // nor the 0.3 case.
          if (targetValue < 1)
          {
            // 保留1位小数
            targetValue = Math.Round(targetValue, 1);
          }
          else
          {
            // 保留0位小数
            if (targetValue >= 1)
            {
              targetValue = Math.Round(targetValue, 0);
            }
          }
          // 设置值
          NumericStartTimeValueChange.CanExecuteFunc = o => false;
          ExpanderDataModel.StartTimeValue = targetValue;
          NumericStartTimeValueChange.CanExecuteFunc = o => true;
          // 更新控件
          ChangeNumericUpDownAction?.Invoke();
          break;
        case "ReleaseTime":
          // The release time worked out from the angle is rounded to whole units.
          double releaseTimeValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxReleaseTime, ExpanderDataModel.MinReleaseTime);
          NumericReleaseTimeValueChange.CanExecuteFunc = o => false;
          // Unlike the numeric path, which rounds to the box's decimals, the knob path always
          // stores a whole number.
          ExpanderDataModel.ReleaseTimeValue = Math.Round(releaseTimeValue, 0);
          NumericReleaseTimeValueChange.CanExecuteFunc = o => true;
          break;
        // No ChangeKnobAction is called in the knob handlers. Only SendValueAction follows, for
        // any key, including one that matched no case.
        default:
          break;
      }
      // 发送值
      SendValueAction?.Invoke(controlType);
    }

    /// <summary>
    /// 旋钮值发生变化，鼠标点击抬起时事件
    /// </summary>
    /// <param name="sender"></param>
    private void KnobMouseUpEvent(object sender)
    {
      // 获取触发对象
      KnobControl knobControl = sender as KnobControl;
      // 获取对应名称类型
      string controlType = knobControl.Name.Substring(4, knobControl.Name.Length - 4);
      // This body repeats KnobValueChangeEvent step for step, so releasing the mouse sends the
      // snapped value once more. Any change to a rounding rule must be made in both handlers, and
      // for Threshold also in the numeric handler, to keep the results equal.
      double targetValue;
      switch (controlType)
      {
        case "Threshold":
          // 获取输出值
          targetValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxThreshold, ExpanderDataModel.MinThreshold);
          // 保留一位小数
          targetValue = Math.Round(targetValue, 1);
          // 逢5进位实现，获取小数点后第二位
          string tenthsDigitText = (targetValue * 10).ToString().Substring((targetValue * 10).ToString().Length - 1);
          int tenthsDigit = Convert.ToInt32(tenthsDigitText);
          // A further example of the snap: 0.4 gives "4", so the kept prefix is empty and
          // appending 5 yields 0.5; -0.2 gives "-2" and becomes -0.5.
          if (tenthsDigit > 0 && tenthsDigit <= 5)
          {
            string halfStepText = (targetValue * 10).ToString().Substring(0, (targetValue * 10).ToString().Length - 1);
            halfStepText += "5";
            targetValue = Convert.ToDouble(halfStepText) / 10;
          }
          else if (tenthsDigit > 5)
          {
            targetValue = Math.Round(targetValue, 0);
          }
          // 根据值设置当前值
          KnobThresholdValueChange.CanExecuteFunc = o => false;
          // 根据值计算角度
          knobControl.CurrentAngle = MyMethod.ConversionBetweenAngleAndValue(targetValue, ExpanderDataModel.MaxThreshold, ExpanderDataModel.MinThreshold, knobControl.MaxAngle, knobControl.MinAngle);
          KnobThresholdValueChange.CanExecuteFunc = o => true;
          // 设置值
          NumericThresholdValueChange.CanExecuteFunc = o => false;
          ExpanderDataModel.ThresholdValue = targetValue;
          NumericThresholdValueChange.CanExecuteFunc = o => true;
          // 更新限幅器
          ChangeLimiterPicAction?.Invoke();
          break;
        case "Ratio":
          // 获取输出值
          targetValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxRatio, ExpanderDataModel.MinRatio);
          // 保留2位小数
          targetValue = Math.Round(targetValue, 2);
          // 设置值
          NumericRatioValueChange.CanExecuteFunc = o => false;
          ExpanderDataModel.RatioValue = targetValue;
          NumericRatioValueChange.CanExecuteFunc = o => true;
          // 更新限幅器
          ChangeLimiterPicAction?.Invoke();
          break;
        case "StartTime":
          // 获取输出值
          targetValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxStartTime, ExpanderDataModel.MinStartTime);
          if (targetValue < 1)
          {
            // 保留1位小数
            targetValue = Math.Round(targetValue, 1);
          }
          else
          {
            // 保留0位小数
            if (targetValue >= 1)
            {
              targetValue = Math.Round(targetValue, 0);
            }
          }
          // 设置值
          NumericStartTimeValueChange.CanExecuteFunc = o => false;
          ExpanderDataModel.StartTimeValue = targetValue;
          NumericStartTimeValueChange.CanExecuteFunc = o => true;
          // 更新控件
          ChangeNumericUpDownAction?.Invoke();
          break;
        case "ReleaseTime":
          // 获取输出值
          double releaseTimeValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, ExpanderDataModel.MaxReleaseTime, ExpanderDataModel.MinReleaseTime);
          NumericReleaseTimeValueChange.CanExecuteFunc = o => false;
          // On release, the knob's release time is again stored as a whole number before being
          // sent under the ReleaseTime key.
          ExpanderDataModel.ReleaseTimeValue = Math.Round(releaseTimeValue, 0);
          NumericReleaseTimeValueChange.CanExecuteFunc = o => true;
          break;
        default:
          break;
      }
      // 发送值
      SendValueAction?.Invoke(controlType);
    }

    /// <summary>
    /// 使能按钮点击事件
    /// </summary>
    /// <param name="sender"></param>
    private void EnableSwitchClickEvent(object sender)
    {
      // 更改开关状态
      ExpanderDataModel.EnabledSwitch = !ExpanderDataModel.EnabledSwitch;
      // 使能相关控件，不可用相关控件
      ChangeEnableAction?.Invoke();
      //发送
      SendValueAction?.Invoke("Enable");
    }
  }
}
