/*
 * Connects delay controls to a DelayedDataModel through command objects: three numeric boxes share
 * one handler, the knob's value-change and mouse-up commands share another, and a temperature box
 * has a third. Each delay handler works out a scale step, converts it to milliseconds, then writes
 * the ms, metre and feet values from that one figure, so all units show the same quantized delay.
 * Afterwards each handler invokes whichever of the owner's callbacks are set; the knob and
 * temperature handlers skip ChangeKnobValueAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using AudioSystem.Data;
using ProjectHelpFiles.MVVMHelper;
using WPFUserControls.WPFUserControl.UserNumericUpDown;
using WPFUserControls.WPFUserControl.UserKnob;
using MyCommonFiles.MyMethods;

namespace AudioSystem.ControlModel.Delayed
{
    public class DelayedViewModel
    {
        public DelayedDataModel DelayedDataModel { get; set; }

        public CommandBase MsValueChange { get; set; }

        public CommandBase MValueChange { get; set; }

        public CommandBase FtValueChange { get; set; }


        public CommandBase DelayKnobValueChanged { get; set; }

        public CommandBase DelayKnobMouseLeftButtonUp { get; set; }


        public CommandBase TemperaturValueChange { get; set; }



        /// <summary>
        /// Callbacks set by the owner; they are invoked with ?. so any left null is skipped, and
        /// they run only after all three unit values are written.
        /// </summary>
        public Action ChangeKnobValueAction;
        public Action ChangeNumericUpDownAction;

        public Action SendValueAction;
        public DelayedViewModel()
        {
            DelayedDataModel = new DelayedDataModel();


            #region DelayValueChange
            MsValueChange = new CommandBase();
            MsValueChange.ExecuteAction = NumericUpDownValueChange;
            MsValueChange.CanExecuteFunc = o => true;

            MValueChange = new CommandBase();
            MValueChange.ExecuteAction = NumericUpDownValueChange;
            MValueChange.CanExecuteFunc = o => true;

            FtValueChange = new CommandBase();
            FtValueChange.ExecuteAction = NumericUpDownValueChange;
            FtValueChange.CanExecuteFunc = o => true;

            DelayKnobValueChanged = new CommandBase();
            DelayKnobValueChanged.ExecuteAction = KnobValueChanged;
            DelayKnobValueChanged.CanExecuteFunc = o => true;

            DelayKnobMouseLeftButtonUp = new CommandBase();
            DelayKnobMouseLeftButtonUp.ExecuteAction = KnobValueChanged;
            DelayKnobMouseLeftButtonUp.CanExecuteFunc = o => true;
            #endregion

            #region TemperaturValueChange
            TemperaturValueChange = new CommandBase();
            TemperaturValueChange.ExecuteAction = NumericUpDownTemperaturValueChange;
            TemperaturValueChange.CanExecuteFunc = o => true;
            #endregion
        }


        /// <summary>
        /// The unit is the control's name after its first ten characters, compared with Ms, M and
        /// Ft; a name shorter than ten characters makes Substring throw. The starting step is the
        /// one for the stored DelayValueMs, which a unit matching none of the three keeps.
        /// </summary>
        private void NumericUpDownValueChange(object sender)
        {
            UserNumericUpDownControl userNumericUpDownControl = (UserNumericUpDownControl)sender;
            string nameString = userNumericUpDownControl.Name.Substring(10);

            double scaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.DelayValueMs);

            double oldDisplayValue = 0;

            double threshold = 50;
            if (DataCollection.Project_Version == (int)DataCollection.Project_VersionEnum.Project_E713)
                threshold = 10;

            // An empty OldText is filled from the current value and the old value counts as 0, so
            // on that call any positive value is taken as an upward click; otherwise OldText must
            // parse as a double or double.Parse throws.
            if (userNumericUpDownControl.OldText == "")
            {
                userNumericUpDownControl.OldText = userNumericUpDownControl.CurrentValue.ToString();
            }
            else
            {
                oldDisplayValue = double.Parse(userNumericUpDownControl.OldText);
            }


            // An arrow click moves one scale step, not the control's Increment. For ms, the start
            // comes from DelayValueMs less Increment, then one step is added, but not past the
            // step of MaxDelayValueMs; outside E713, one step is 0.01 ms below 50 ms and 1 ms from
            // there up.
            if (userNumericUpDownControl.CurrentValue - oldDisplayValue > 0)
            {
                if (nameString == "Ms")
                {
                    scaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.DelayValueMs - userNumericUpDownControl.Increment);
                }



                if (scaleValue < DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.MaxDelayValueMs))
                {
                    scaleValue += 1.0;
                }
            }
            else if (userNumericUpDownControl.CurrentValue - oldDisplayValue < 0)
            {
                // Mirror of the upward case: for ms the start is DelayValueMs plus Increment, and
                // the step is not lowered below the step of MinDelayValueMs.
                if (nameString == "Ms")
                {
                    scaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.DelayValueMs + userNumericUpDownControl.Increment);
                }


                if (scaleValue > DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.MinDelayValueMs))
                {
                    scaleValue -= 1.0;
                }
            }
            else
            {
                // Equal old and new values mean typed input rather than an arrow click. Typed
                // input is rounded to the decimals the region allows, then converted through ms.
                // A feet value is larger than its ms value, so its region is found from the ms
                // value; below the threshold it keeps two decimals.
                double regionValue = userNumericUpDownControl.CurrentValue;
                if (nameString == "Ft") regionValue = DelayedDataModel.DisplayValueFtToMS(regionValue);
                if (regionValue >= threshold)
                {
                    userNumericUpDownControl.DecimalPlaces = 0;
                }
                else if (regionValue < threshold)
                {
                    userNumericUpDownControl.DecimalPlaces = 2;
                }


                // Metres and feet are converted to ms at the current SoundSpeed after rounding,
                // then quantized to a step like ms.
                if (nameString == "Ms")
                {
                    scaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(Math.Round(userNumericUpDownControl.CurrentValue, userNumericUpDownControl.DecimalPlaces));
                }
                else if (nameString == "M")
                {
                    scaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.DisplayValueMToMS(Math.Round(userNumericUpDownControl.CurrentValue, userNumericUpDownControl.DecimalPlaces)));
                }
                else if (nameString == "Ft")
                {
                    scaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.DisplayValueFtToMS(Math.Round(userNumericUpDownControl.CurrentValue, userNumericUpDownControl.DecimalPlaces)));
                }
            }


            // Every value written below comes from this one quantized ms figure, not from what was
            // typed.
            double msValue = DelayedDataModel.ScaleValueToDisplayValue_Ms(scaleValue);




            /*目前數值 ms*/
            MsValueChange.CanExecuteFunc = o => false;
            // The matching command's CanExecuteFunc returns false only while its model property is
            // written and announced, then true again.
            DelayedDataModel.DelayValueMs = Math.Round(msValue, 2);
            MsValueChange.CanExecuteFunc = o => true;

            /*目前數值 m*/
            double mValue = DelayedDataModel.DisplayValueMsToM(msValue);
            MValueChange.CanExecuteFunc = o => false;
            // Metre and feet values come from the unrounded ms figure, are rounded to two
            // decimals, and are then clamped by their own setters.
            DelayedDataModel.DelayValueM = Math.Round(mValue, 2);
            MValueChange.CanExecuteFunc = o => true;

            /*目前數值 ft*/
            double ftValue = DelayedDataModel.DisplayValueMsToFt(msValue);
            FtValueChange.CanExecuteFunc = o => false;
            DelayedDataModel.DelayValueFt = Math.Round(ftValue, 2);
            FtValueChange.CanExecuteFunc = o => true;


            ChangeNumericUpDownAction?.Invoke();
            ChangeKnobValueAction?.Invoke();
            SendValueAction?.Invoke();
        }





        /// <summary>
        /// The knob angle is mapped to a step between the steps of MinDelayValueMs and
        /// MaxDelayValueMs through MyMethod.ConversionBetweenAngleAndValue, then all three units
        /// are filled as in the box handler.
        /// </summary>
        private void KnobValueChanged(object sender)
        {
            KnobControl knobControl = (KnobControl)sender;

            double maxScaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.MaxDelayValueMs);
            double minScaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.MinDelayValueMs);


            double converValue = MyMethod.ConversionBetweenAngleAndValue(knobControl.CurrentAngle, knobControl.MaxAngle, knobControl.MinAngle, maxScaleValue, minScaleValue);
            // Convert.ToUInt16 rounds to the nearest step, with halves going to the even step, and
            // throws OverflowException outside 0 to 65535.
            UInt16 scaleValue = Convert.ToUInt16(converValue);

            double convertValueToMs = DelayedDataModel.ScaleValueToDisplayValue_Ms(scaleValue);




            /*目前數值 ms*/
            MsValueChange.CanExecuteFunc = o => false;
            // Rounded to two decimals like the arrow path, so every 0.01 ms step is kept.
            DelayedDataModel.DelayValueMs = Math.Round(convertValueToMs, 2);
            MsValueChange.CanExecuteFunc = o => true;

            /*目前數值 m*/
            double mValue = DelayedDataModel.DisplayValueMsToM(convertValueToMs);
            MValueChange.CanExecuteFunc = o => false;
            // Metres and feet keep one decimal here, where the box handler keeps two.
            DelayedDataModel.DelayValueM = Math.Round(mValue, 1);
            MValueChange.CanExecuteFunc = o => true;

            /*目前數值 ft*/
            double ftValue = DelayedDataModel.DisplayValueMsToFt(convertValueToMs);
            FtValueChange.CanExecuteFunc = o => false;
            DelayedDataModel.DelayValueFt = Math.Round(ftValue, 1);
            FtValueChange.CanExecuteFunc = o => true;


            ChangeNumericUpDownAction?.Invoke();
            SendValueAction?.Invoke();
        }


        /// <summary>
        /// SoundSpeed must change before the limits and unit values are recomputed, since every
        /// metre and feet figure is converted with it.
        /// </summary>
        private void NumericUpDownTemperaturValueChange(object sender)
        {
            UserNumericUpDownControl userNumericUpDownControl = (UserNumericUpDownControl)sender;
            TemperaturValueChange.CanExecuteFunc = o => false;
            DelayedDataModel.TemperaturValue = userNumericUpDownControl.CurrentValue;
            TemperaturValueChange.CanExecuteFunc = o => true;

            // The clamped temperature read back from the model feeds the formula: 20 degrees gives
            // 331.45 + 12.2 = 343.65 m/s, and 0 degrees gives 331.45 m/s.
            DelayedDataModel.SoundSpeed = 331.45 + 0.61 * DelayedDataModel.TemperaturValue;

            // GetMaxMs and GetMinMs return the ms limits as stored, so these writes only raise
            // change notices; the metre and feet limits below move with the speed.
            DelayedDataModel.MaxDelayValueMs = DelayedDataModel.GetMaxMs();
            DelayedDataModel.MinDelayValueMs = DelayedDataModel.GetMinMs();

            DelayedDataModel.MaxDelayValueM = DelayedDataModel.GetMaxM();
            DelayedDataModel.MinDelayValueM = DelayedDataModel.GetMinM();

            DelayedDataModel.MaxDelayValueFt = DelayedDataModel.GetMaxFt();
            DelayedDataModel.MinDelayValueFt = DelayedDataModel.GetMinFt();



            // The ms delay is rounded to its step and back, then metres and feet are recomputed at
            // the new speed; the ms figure itself does not depend on temperature.
            double scaleValue = DelayedDataModel.DisplayValueToScaleValue_Ms(DelayedDataModel.DelayValueMs);
            double msValue = DelayedDataModel.ScaleValueToDisplayValue_Ms(scaleValue);


            /*目前數值 ms*/
            MsValueChange.CanExecuteFunc = o => false;
            DelayedDataModel.DelayValueMs = Math.Round(msValue, 2);
            MsValueChange.CanExecuteFunc = o => true;

            /*目前數值 m*/
            double mValue = DelayedDataModel.DisplayValueMsToM(msValue);
            MValueChange.CanExecuteFunc = o => false;
            DelayedDataModel.DelayValueM = Math.Round(mValue, 1);
            MValueChange.CanExecuteFunc = o => true;

            /*目前數值 ft*/
            double ftValue = DelayedDataModel.DisplayValueMsToFt(msValue);
            FtValueChange.CanExecuteFunc = o => false;
            DelayedDataModel.DelayValueFt = Math.Round(ftValue, 1);
            FtValueChange.CanExecuteFunc = o => true;


            ChangeNumericUpDownAction?.Invoke();
            SendValueAction?.Invoke();
        }
    }
}
