/*
 * Turns commands from number boxes, knobs and two kinds of button into writes on one shared
 * LimiterDataModel, then raises Action callbacks so the view can redraw and a listener can send
 * the new value on. Each value handler takes the field name from the end of the control's Name.
 * For a known name it snaps the value: threshold to half steps, attack to tenths below 1 and whole
 * numbers from 1 up, and release from knobs to whole numbers. It then writes the model and calls
 * the refresh callbacks, with SendValueAction last. Around each model write the matching command's
 * CanExecuteFunc is set to false and then back to true. Every callback is null-checked, so any the
 * view leaves unassigned is skipped.
 */
using System;
using System.Windows.Controls;
using ProjectHelpFiles;
using ProjectHelpFiles.MVVMHelper;
using MyCommonFiles.MyMethods;
using WPFUserControls.WPFUserControl.UserButton;
using WPFUserControls.WPFUserControl.UserKnob;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.Limiter
{
    /// <summary>
    /// Keeps the limiter's threshold, attack and release values in step between number boxes and
    /// knobs, snapping each to its allowed step before storing it in LimiterDataModel. The
    /// control's Name picks the field, so names must end in "Threshold", "StartTime" or
    /// "ReleaseTime".
    /// </summary>
    public class LimiterViewModel
    {
        #region 事件

        /// <summary>
        /// Raised after each threshold write, whether it comes from the number box, a knob turn or
        /// a knob release.
        /// </summary>
        public Action ChangeLimiterPicAction;
        /// <summary>
        /// Raised after each attack (StartTime) write, from the number box and from both knob
        /// handlers.
        /// </summary>
        public Action ChangeNumericUpDownAction;
        /// <summary>
        /// 執行即時更新知轉旋式旋扭的值
        /// </summary>
        public Action<string> ChangeKnobAction;
        /// <summary>
        /// Raised after a detection button click, even when the button name matched neither mode
        /// and the model was left as it was.
        /// </summary>
        public Action ChangeDetectionTypeAction;
        /// <summary>
        /// Raised after every enable toggle, once the model already holds the new state.
        /// </summary>
        public Action ChangeEnableAction;
        /// <summary>
        /// Receives the key of the value that changed: the field name taken from a control name,
        /// "DetectionType" or "Enable". It is the last step of every handler, so the model already
        /// holds the new value when it runs.
        /// </summary>
        public Action<string> SendValueAction;
        #endregion

        #region 屬性

        /// <summary>
        /// The handlers read this property on every call, both to write values and to read the
        /// Min/Max limits used in knob mapping. Assigning a new instance sends all later commands
        /// to that instance.
        /// </summary>
        public LimiterDataModel LimiterDataModel { get; set; }

        #endregion

        #region 命令

        /// <summary>
        /// The three number box commands share one handler. That handler tells the fields apart by
        /// the control's Name, not by which command fired.
        /// </summary>
        public CommandBase NumericThresholdValueChange { get; set; }

        public CommandBase NumericStartTimeValueChange { get; set; }

        public CommandBase NumericReleaseTimeValueChange { get; set; }

        /// <summary>
        /// Each knob has a value-change command and a mouse-up command. Both run the same mapping,
        /// snapping and writes for the knob's current angle.
        /// </summary>
        public CommandBase KnobThresholdValueChange { get; set; }

        public CommandBase KnobThresholdMouseUp { get; set; }

        public CommandBase KnobStartTimeValueChange { get; set; }

        public CommandBase KnobStartTimeMouseUp { get; set; }

        public CommandBase KnobReleaseTimeValueChange { get; set; }

        public CommandBase KnobReleaseTimeMouseUp { get; set; }

        /// <summary>
        /// One command serves both detection buttons. The button's Name decides the mode.
        /// </summary>
        public CommandBase DetectionTypeClick { get; set; }

        /// <summary>
        /// Flips the enable state in the model without reading anything from the control.
        /// </summary>
        public CommandBase EnableSwitchClick { get; set; }

        #endregion

        /// <summary>
        /// 處理類編輯介面建構類
        /// </summary>
        public LimiterViewModel()
        {
            // Each new view model starts with its own data model. The commands below all read and
            // write that instance.
            this.LimiterDataModel = new LimiterDataModel();

            // Every CanExecuteFunc starts as a lambda that always returns true. The handlers later
            // swap in a false lambda and then a new true lambda, so this one only sets the
            // starting state.
            NumericThresholdValueChange = new CommandBase();
            NumericThresholdValueChange.ExecuteAction = NumericUpDownValueChangeEvent;
            NumericThresholdValueChange.CanExecuteFunc = o =>
            {
                return true;
            };
            NumericStartTimeValueChange = new CommandBase();
            NumericStartTimeValueChange.ExecuteAction = NumericUpDownValueChangeEvent;
            NumericStartTimeValueChange.CanExecuteFunc = o =>
            {
                return true;
            };
            NumericReleaseTimeValueChange = new CommandBase();
            NumericReleaseTimeValueChange.ExecuteAction = NumericUpDownValueChangeEvent;
            NumericReleaseTimeValueChange.CanExecuteFunc = o =>
            {
                return true;
            };
            // The knob commands are built like the number box commands. Value change and mouse up
            // for one knob go to two different handlers that do the same work.
            KnobThresholdValueChange = new CommandBase();
            KnobThresholdValueChange.ExecuteAction = KnobValueChangeEvent;
            KnobThresholdValueChange.CanExecuteFunc = o =>
            {
                return true;
            };
            KnobThresholdMouseUp = new CommandBase();
            KnobThresholdMouseUp.ExecuteAction = KnobMouseUpEvent;
            KnobThresholdMouseUp.CanExecuteFunc = o =>
            {
                return true;
            };
            KnobStartTimeValueChange = new CommandBase();
            KnobStartTimeValueChange.ExecuteAction = KnobValueChangeEvent;
            KnobStartTimeValueChange.CanExecuteFunc = o =>
            {
                return true;
            };
            KnobStartTimeMouseUp = new CommandBase();
            KnobStartTimeMouseUp.ExecuteAction = KnobMouseUpEvent;
            KnobStartTimeMouseUp.CanExecuteFunc = o =>
            {
                return true;
            };
            KnobReleaseTimeValueChange = new CommandBase();
            KnobReleaseTimeValueChange.ExecuteAction = KnobValueChangeEvent;
            KnobReleaseTimeValueChange.CanExecuteFunc = o =>
            {
                return true;
            };
            KnobReleaseTimeMouseUp = new CommandBase();
            KnobReleaseTimeMouseUp.ExecuteAction = KnobMouseUpEvent;
            KnobReleaseTimeMouseUp.CanExecuteFunc = o =>
            {
                return true;
            };
            // The command parameter given to each ExecuteAction must be the control itself,
            // because every handler reads its Name.
            DetectionTypeClick = new CommandBase();
            DetectionTypeClick.ExecuteAction = DetectionTypeClickEvent;
            DetectionTypeClick.CanExecuteFunc = o =>
            {
                return true;
            };
            EnableSwitchClick = new CommandBase();
            EnableSwitchClick.ExecuteAction = EnableSwitchClickEvent;
            EnableSwitchClick.CanExecuteFunc = o =>
            {
                return true;
            };
        }

        /// <summary>
        /// 數值控制項值得改變時
        /// </summary>
        private void NumericUpDownValueChangeEvent(object sender)
        {
            // The cast needs the command parameter to be the number box itself. Any other object
            // leaves myControl null, and reading Name then throws.
            UserNumericUpDownControl myControl = sender as UserNumericUpDownControl;

            // Strips the first five characters of the control name, so number box names need a
            // five-character prefix before the field name. A shorter name throws here.
            string myTypeName = myControl.Name.Substring(5, myControl.Name.Length - 5);


            // Exact, case-sensitive match on the suffix. An unmatched suffix writes nothing to the
            // model, but it still reaches the callbacks after the switch.
            switch (myTypeName)
            {
                case "Threshold":
                    // Snaps the threshold to half steps, moving away from zero. It rounds to one
                    // decimal, reads the tenths digit as the last character of value*10, and then
                    // either puts 5 there or rounds to a whole number.
                    double myThresholdValue = myControl.CurrentValue;

                    ///四捨五入到小數後一位
                    myThresholdValue = Math.Round(myThresholdValue, 1);

                    ///取得要的小數後第一位
                    string tenthsDigitText =
                        (myThresholdValue * 10).ToString().Substring((myThresholdValue * 10).ToString().Length - 1);

                    // The last character is a single digit, so tenthsDigit is in 0–9 here. A digit
                    // of 0 matches neither branch, so a whole value such as 4.0 stays as it is.
                    int tenthsDigit = Convert.ToInt32(tenthsDigitText);

                    ///無條件進位
                    if (tenthsDigit <= 5 && tenthsDigit > 0)
                    {
                        ///先移除舊的數值 再轉換回去
                        string halfStepText =
                            (myThresholdValue * 10).ToString()
                                .Substring(0, (myThresholdValue * 10).ToString().Length - 1);

                        ///進位到十分位
                        halfStepText += "5";

                        // Example: 3.3 gives "33", digit 3, prefix "3" plus "5" = "35", so 3.5.
                        // For -3.3 the text is "-33", which becomes "-35", so -3.5. A value
                        // already on a half step, such as 1.5, comes back unchanged.
                        myThresholdValue = Convert.ToDouble(halfStepText) / 10;
                    }
                    else if (tenthsDigit > 5)
                    {
                        // Digits 6–9 go to the next whole number. Example: 2.7 gives "27", digit
                        // 7, Math.Round(2.7, 0) = 3.
                        myThresholdValue = Math.Round(myThresholdValue, 0);
                    }

                    // The command reports that it cannot run while the model is written. Any
                    // change that this write sends back to the number box then finds the handler
                    // blocked instead of running it again.
                    NumericThresholdValueChange.CanExecuteFunc = o => false;
                    LimiterDataModel.ThresholdValue = myThresholdValue;
                    NumericThresholdValueChange.CanExecuteFunc = o => true;

                    ///請求執行圖片變化事件
                    if (ChangeLimiterPicAction != null)
                    {
                        // Runs after the write, so a redraw reads the snapped threshold.
                        ChangeLimiterPicAction();
                    }

                    break;
                // The attack box uses tenths below 1 and whole numbers from 1 up. OldText is how
                // the handler notices a step across 1.
                case "StartTime":
                    // Stays 0 on the first call, when OldText is empty, so the crossing logic
                    // below is skipped that time.
                    double oldValue = 0;
                    ///判斷是否為第一次(舊的值)
                    if (myControl.OldText != "")
                    {
                        oldValue = double.Parse(myControl.OldText);
                    }
                    else
                    {
                        // Stores the current value so that later calls have a previous value to
                        // compare with.
                        myControl.OldText = myControl.CurrentValue + "";
                    }

                    ///判斷數值控制項值在改變時 要跳小數點兩位數
                    if (oldValue == 1)
                    {
                        ///判斷加減狀態
                        if (myControl.CurrentValue > oldValue)
                        {
                            // Stepping up from exactly 1 switches the box to whole digits and
                            // forces the value to 2, whatever the box's increment produced.
                            myControl.DecimalPlaces = 0;
                            NumericStartTimeValueChange.CanExecuteFunc = o => false;
                            // The command is blocked while the handler itself sets the box value,
                            // so this write does not start another run of the handler.
                            myControl.CurrentValue = oldValue + 1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => true;
                        }
                        else if (myControl.CurrentValue < oldValue)
                        {
                            // Stepping down from exactly 1 switches the box to one decimal and
                            // forces the value to 0.9.
                            myControl.DecimalPlaces = 1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => false;

                            myControl.CurrentValue = oldValue - 0.1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => true;
                        }
                    }

                    // The box value, possibly just forced above, is then snapped to the step for
                    // its range. The cases split at exactly 1.
                    double myStartTimeValue = 0;
                    ///判斷是否小於1 否則跳1
                    if (myControl.CurrentValue < 1)
                    {
                        // Example: 0.94 becomes 0.9.
                        myStartTimeValue = Math.Round(myControl.CurrentValue, 1);
                        // A value of 0.3 while the stored attack is 1 is pinned to 0.9, the top of
                        // the tenths range. The box is also set back to 0.1 steps and one decimal.
                        if (myStartTimeValue == 0.3 && LimiterDataModel.StartTimeValue == 1)
                        {
                            NumericStartTimeValueChange.CanExecuteFunc = o => false;
                            myControl.DecimalPlaces = 1;

                            myControl.Increment = 0.1;
                            NumericStartTimeValueChange.CanExecuteFunc = o => true;
                            ///上限值
                            myStartTimeValue = 0.9;
                        }
                    }
                    else if (myControl.CurrentValue >= 1)
                    {
                        // Example: 2.6 becomes 3 and 1.4 becomes 1. A value of 1 or more always
                        // ends up whole.
                        myStartTimeValue = Math.Round(myControl.CurrentValue, 0);
                    }

                    NumericStartTimeValueChange.CanExecuteFunc = o => false;
                    // The stored attack is always the snapped value, so a box showing more
                    // precision than this is reduced here.
                    LimiterDataModel.StartTimeValue = myStartTimeValue;
                    NumericStartTimeValueChange.CanExecuteFunc = o => true;

                    ///請求執行旋扭控制項值物理轉動與數字變化事件
                    if (ChangeNumericUpDownAction != null)
                    {
                        // Lets the view bring the knob angle and number display in line with the
                        // stored attack.
                        ChangeNumericUpDownAction();
                    }

                    break;
                // Release has no step rules of its own on the number box path. It relies on the
                // box's DecimalPlaces setting.
                case "ReleaseTime":
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => false;
                    // Release from the number box keeps as many decimals as the box shows. From a
                    // knob it is always rounded to a whole number.
                    LimiterDataModel.ReleaseTimeValue = Math.Round(myControl.CurrentValue, myControl.DecimalPlaces);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => true;
                    break;
                default:
                    break;
            }

            //請求執行旋扭知用控制項值改變事件
            if (ChangeKnobAction != null)
            {
                // Only the number box path raises this. The name tells the view which knob should
                // follow the box. The knob handlers do not raise it.
                ChangeKnobAction(myTypeName);
            }
            

            // Runs even for an unknown field name, passing that name on unchanged.
            if (SendValueAction != null)
            {
                SendValueAction(myTypeName);
            }
        }

        /// <summary>
        /// 旋扭控制項的值得改變
        /// </summary>
        private void KnobValueChangeEvent(object sender)
        {
            // The cast needs the command parameter to be the knob itself.
            KnobControl myControl = sender as KnobControl;

            // Knob names carry a four-character prefix before the field name. The type name that
            // is left is also the key passed to SendValueAction.
            string myTypeName = myControl.Name.Substring(4, myControl.Name.Length - 4);

            // The cases match the number box handler. Every value here comes from the knob angle,
            // not from a typed number.
            switch (myTypeName)
            {
                case "Threshold":
                    // Maps the knob angle, between MinAngle and MaxAngle, onto the value range
                    // MinThreshold to MaxThreshold.
                    double myThresholdValue = MyMethod.ConversionBetweenAngleAndValue(myControl.CurrentAngle,
                        myControl.MaxAngle, myControl.MinAngle, LimiterDataModel.MaxThreshold,
                        LimiterDataModel.MinThreshold);

                    ///四捨五入到小數後一位
                    myThresholdValue = Math.Round(myThresholdValue, 1);

                    ///取得要的小數後第一位
                    string tenthsDigitText =
                        (myThresholdValue * 10).ToString().Substring((myThresholdValue * 10).ToString().Length - 1);

                    // Same half-step snap as the number box. Example: an angle that maps to 3.3 is
                    // stored as 3.5.
                    int tenthsDigit = Convert.ToInt32(tenthsDigitText);

                    ///無條件進位
                    if (tenthsDigit <= 5 && tenthsDigit > 0)
                    {
                        ///先移除舊的數值 再轉換回去
                        string halfStepText =
                            (myThresholdValue * 10).ToString()
                                .Substring(0, (myThresholdValue * 10).ToString().Length - 1);

                        ///進位到十分位
                        halfStepText += "5";

                        myThresholdValue = Convert.ToDouble(halfStepText) / 10;
                    }
                    else if (tenthsDigit > 5)
                    {
                        myThresholdValue = Math.Round(myThresholdValue, 0);
                    }

                    KnobThresholdValueChange.CanExecuteFunc = o => false;
                    // Turns the knob back to the angle of the snapped value, so the knob lands on
                    // the same half step that is stored. Its own command is blocked meanwhile, so
                    // setting the angle does not run this handler again.
                    myControl.CurrentAngle = MyMethod.ConversionBetweenAngleAndValue(myThresholdValue,
                        LimiterDataModel.MaxThreshold, LimiterDataModel.MinThreshold, myControl.MaxAngle,
                        myControl.MinAngle);
                    KnobThresholdValueChange.CanExecuteFunc = o => true;

                    // The number box command is blocked as well, because the model write may
                    // update the box bound to it.
                    NumericThresholdValueChange.CanExecuteFunc = o => false;
                    LimiterDataModel.ThresholdValue = myThresholdValue;
                    NumericThresholdValueChange.CanExecuteFunc = o => true;

                    ///請求執行圖片變化事件
                    if (ChangeLimiterPicAction != null)
                    {
                        ChangeLimiterPicAction();
                    }

                    break;
                case "StartTime":
                    // Same split at 1 as the number box path, but without the OldText crossing
                    // logic. The knob's angle is not turned back to the snapped value.
                    double myStartTimeValue = MyMethod.ConversionBetweenAngleAndValue(myControl.CurrentAngle,
                        myControl.MaxAngle, myControl.MinAngle, LimiterDataModel.MaxStartTime,
                        LimiterDataModel.MinStartTime);

                    if (myStartTimeValue < 1)
                    {
                        myStartTimeValue = Math.Round(myStartTimeValue, 1);
                    }
                    else if (myStartTimeValue >= 1)
                    {
                        myStartTimeValue = Math.Round(myStartTimeValue, 0);
                    }

                    NumericStartTimeValueChange.CanExecuteFunc = o => false;
                    LimiterDataModel.StartTimeValue = myStartTimeValue;
                    NumericStartTimeValueChange.CanExecuteFunc = o => true;

                    ///請求執行旋扭控制項值物理轉動與數字變化事件
                    if (ChangeNumericUpDownAction != null)
                    {
                        ChangeNumericUpDownAction();
                    }

                    break;
                case "ReleaseTime":
                    // The release value is mapped from the angle the user left. The knob is not
                    // turned back to the rounded value.
                    double myRelseTimeValue = MyMethod.ConversionBetweenAngleAndValue(myControl.CurrentAngle,
                        myControl.MaxAngle, myControl.MinAngle, LimiterDataModel.MaxReleaseTime,
                        LimiterDataModel.MinReleaseTime);

                    NumericReleaseTimeValueChange.CanExecuteFunc = o => false;
                    LimiterDataModel.ReleaseTimeValue = Math.Round(myRelseTimeValue, 0);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => true;
                    break;
                default:
                    break;
            }
            
            // Raised for every knob change, so a listener may get many values during one drag.
            if (SendValueAction != null)
            {
                SendValueAction(myTypeName);
            }
        }

        /// <summary>
        /// 旋扭放開滑鼠時的事件
        /// </summary>
        private void KnobMouseUpEvent(object sender)
        {
            // Repeats KnobValueChangeEvent step for step for the angle at release. A change to the
            // snapping rules has to be made in both handlers.
            KnobControl myControl = sender as KnobControl;

            // Uses the same four-character prefix rule as KnobValueChangeEvent.
            string myTypeName = myControl.Name.Substring(4, myControl.Name.Length - 4);

            switch (myTypeName)
            {
                case "Threshold":
                    double myThresholdValue = MyMethod.ConversionBetweenAngleAndValue(myControl.CurrentAngle,
                        myControl.MaxAngle, myControl.MinAngle, this.LimiterDataModel.MaxThreshold,
                        this.LimiterDataModel.MinThreshold);

                    ///四捨五入到小數後一位
                    myThresholdValue = Math.Round(myThresholdValue, 1);

                    ///取得要的小數後第一位
                    string tenthsDigitText =
                        (myThresholdValue * 10).ToString().Substring((myThresholdValue * 10).ToString().Length - 1);

                    int tenthsDigit = Convert.ToInt32(tenthsDigitText);

                    ///無條件進位
                    if (tenthsDigit <= 5 && tenthsDigit > 0)
                    {
                        ///先移除舊的數值 再轉換回去
                        string halfStepText =
                            (myThresholdValue * 10).ToString()
                                .Substring(0, (myThresholdValue * 10).ToString().Length - 1);

                        ///進位到十分位
                        halfStepText += "5";

                        myThresholdValue = Convert.ToDouble(halfStepText) / 10;
                    }
                    else if (tenthsDigit > 5)
                    {
                        myThresholdValue = Math.Round(myThresholdValue, 0);
                    }

                    // Turns the knob onto the snapped half step while its value-change command is
                    // blocked.
                    KnobThresholdValueChange.CanExecuteFunc = o => false;
                    // The arguments run the other way from the mapping above: the snapped value is
                    // the input and the knob angles are the target range.
                    myControl.CurrentAngle = MyMethod.ConversionBetweenAngleAndValue(myThresholdValue,
                        this.LimiterDataModel.MaxThreshold, this.LimiterDataModel.MinThreshold, myControl.MaxAngle,
                        myControl.MinAngle);
                    KnobThresholdValueChange.CanExecuteFunc = o => true;

                    NumericThresholdValueChange.CanExecuteFunc = o => false;
                    LimiterDataModel.ThresholdValue = myThresholdValue;
                    NumericThresholdValueChange.CanExecuteFunc = o => true;

                    ///請求執行圖片變化事件
                    if (ChangeLimiterPicAction != null)
                    {
                        ChangeLimiterPicAction();
                    }
                    break;
                // The attack is mapped and snapped as on a knob turn. Below 1 it is kept to
                // tenths, from 1 up it is whole.
                case "StartTime":
                    double myStartTimeValue = MyMethod.ConversionBetweenAngleAndValue(myControl.CurrentAngle,
                        myControl.MaxAngle, myControl.MinAngle, LimiterDataModel.MaxStartTime,
                        LimiterDataModel.MinStartTime);
                    if (myStartTimeValue < 1)
                    {
                        myStartTimeValue = Math.Round(myStartTimeValue, 1);
                    }
                    else if (myStartTimeValue >= 1)
                    {
                        myStartTimeValue = Math.Round(myStartTimeValue, 0);
                    }

                    NumericStartTimeValueChange.CanExecuteFunc = o => false;
                    LimiterDataModel.StartTimeValue = myStartTimeValue;
                    NumericStartTimeValueChange.CanExecuteFunc = o => true;

                    ///請求執行旋扭控制項值物理轉動與數字變化事件
                    if (ChangeNumericUpDownAction != null)
                    {
                        ChangeNumericUpDownAction();
                    }

                    break;
                case "ReleaseTime":
                    double myRelseTimeValue = MyMethod.ConversionBetweenAngleAndValue(myControl.CurrentAngle,
                        myControl.MaxAngle, myControl.MinAngle, LimiterDataModel.MaxReleaseTime,
                        LimiterDataModel.MinReleaseTime);

                    // Release is stored as a whole number, just as it is during the drag.
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => false;
                    LimiterDataModel.ReleaseTimeValue = Math.Round(myRelseTimeValue, 0);
                    NumericReleaseTimeValueChange.CanExecuteFunc = o => true;
                    break;
                default:
                    break;
            }

            ///傳送數值
            if (SendValueAction != null)
            {
                // Sends the value once more on release, after the sends already made during the
                // drag.
                SendValueAction(myTypeName);
            }
        }


        /// <summary>
        /// 偵測模式的切換事件
        /// </summary>
        private void DetectionTypeClickEvent(object sender)
        {
            // The cast needs the command parameter to be the clicked button.
            ScreenButton myControl = sender as ScreenButton;

            ///觸發到的按鈕是峰值限制
            if (myControl.Name == "btnPeakLimit")
            {
                // The peak button stores 1 and the RMS button stores 0. A button with another name
                // changes nothing in the model, but the callbacks below still run.
                this.LimiterDataModel.DetectionType = 1;
            }
                ///觸發到的按鈕是RMS限制
            else if (myControl.Name == "btnRMSLimit")
            {
                this.LimiterDataModel.DetectionType = 0;
            }

            // Runs after the model update, so the view reads the new mode.
            if (ChangeDetectionTypeAction != null)
            {
                ChangeDetectionTypeAction();
            }

            if (SendValueAction != null)
            {
                // A fixed key, because the button names are not passed on.
                SendValueAction("DetectionType");
            }
        }

        /// <summary>
        /// 啟動開關被點擊的事件處理
        /// </summary>
        private void EnableSwitchClickEvent(object sender)
        {

            // Every click flips the stored state, so the model alone decides the switch position.
            // A second click puts it back.
            this.LimiterDataModel.EnabledSwitch = !this.LimiterDataModel.EnabledSwitch;

            // Lets the view redraw the switch from the model state that was just flipped.
            if (this.ChangeEnableAction != null)
            {
                this.ChangeEnableAction();
            }

            if (SendValueAction != null)
            {
                // "Enable" and "DetectionType" are fixed keys for SendValueAction, next to the
                // field names used by the value handlers.
                SendValueAction("Enable");
            }
        }


    }
}
