/*
 * Turns user actions on the FIR panel into changes of one FIRDataModel. Each command writes the
 * model and then calls Edited, which runs ChangeFIRDrawAction to show the model and redraw, then
 * SendValueAction with the edit name. The owning control supplies both callbacks. The combo box
 * and number box commands receive the changed control as their parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ProjectHelpFiles.MVVMHelper;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.FIR
{
    /// <summary>
    /// FIR 滤波器的视图模型
    /// </summary>
    public class FIRViewModel
    {
        #region 属性
        public FIRDataModel FIRDataModel { get; set; }

        /// <summary>
        /// Shows the enable switch from the model.
        /// </summary>
        public Action ChangeEnableAction;
        /// <summary>
        /// Copies the model to the draw board and redraws.
        /// </summary>
        public Action ChangeFIRDrawAction;
        /// <summary>
        /// A user edit: "Enable", "Type", "Order", "Window", "Freq" or "Attenuation".
        /// </summary>
        public Action<string> SendValueAction;

        public CommandBase EnableSwitchClick { get; set; }
        /// <summary>
        /// 类型下拉框：序号 0-2 即 FirType 0-2，序号 3 为自定义系数（FirType 5）
        /// </summary>
        public CommandBase ComboBoxTypeSelectionChange { get; set; }
        public CommandBase ComboBoxOrderSelectionChange { get; set; }
        public CommandBase ComboBoxWindowSelectionChange { get; set; }
        public CommandBase NumericHPFreqValueChange { get; set; }
        public CommandBase NumericLPFreqValueChange { get; set; }
        public CommandBase NumericAttenuationValueChange { get; set; }
        #endregion

        #region 方法
        public FIRViewModel(double maxFreq, double minFreq, List<string> firLengths, List<string> windowNames, double maxAtten, double minAtten)
        {
            FIRDataModel = new FIRDataModel(maxFreq, minFreq, firLengths, windowNames, maxAtten, minAtten);

            // Needs no parameter; the switch is redrawn before the edit is reported.
            EnableSwitchClick = NewCommand(o =>
            {
                FIRDataModel.EnableSwitch = !FIRDataModel.EnableSwitch;
                ChangeEnableAction?.Invoke();
                Edited("Enable");
            });
            ComboBoxTypeSelectionChange = NewCommand(o => ComboBoxChangeEvent("Type", o as ComboBox));
            ComboBoxOrderSelectionChange = NewCommand(o => ComboBoxChangeEvent("Order", o as ComboBox));
            ComboBoxWindowSelectionChange = NewCommand(o => ComboBoxChangeEvent("Window", o as ComboBox));
            NumericHPFreqValueChange = NewCommand(o => NumericValueChangeEvent(NumericHPFreqValueChange, "HPFreq", o));
            NumericLPFreqValueChange = NewCommand(o => NumericValueChangeEvent(NumericLPFreqValueChange, "LPFreq", o));
            NumericAttenuationValueChange = NewCommand(o => NumericValueChangeEvent(NumericAttenuationValueChange, "Attenuation", o));
        }

        /// <summary>
        /// Every command starts executable; FIRControl switches CanExecuteFunc off while it sets a
        /// combo box, so the change does not count as an edit.
        /// </summary>
        private static CommandBase NewCommand(Action<object> execute)
        {
            return new CommandBase { ExecuteAction = execute, CanExecuteFunc = o => true };
        }

        /// <summary>
        /// The board is brought up to date before the page is told, so the page can take the
        /// coefficients from it (GetFirCoefs).
        /// </summary>
        private void Edited(string name)
        {
            ChangeFIRDrawAction?.Invoke();
            SendValueAction?.Invoke(name);
        }

        /// <summary>
        /// 下拉框选择改变
        /// </summary>
        private void ComboBoxChangeEvent(string name, ComboBox comboBox)
        {
            // A negative index means no selection, as when the display shows a type the list has
            // no entry for, and is dropped with no edit reported.
            int index = comboBox.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            switch (name)
            {
                case "Type":
                    // List position 3 stands for the custom filter, FirType 5; positions 0 to 2
                    // equal the type. The model clamps the order and window indexes to its lists.
                    FIRDataModel.FirType = index == 3 ? 5 : index;
                    break;
                case "Order":
                    FIRDataModel.OrderSelectedIndex = index;
                    break;
                case "Window":
                    FIRDataModel.WindowTypeSelectedIndex = index;
                    break;
            }
            Edited(name);
        }

        /// <summary>
        /// 数字框数值改变：值按数字框的小数位取整后写入模型
        /// </summary>
        private void NumericValueChangeEvent(CommandBase command, string name, object sender)
        {
            // The parameter must be a UserNumericUpDownControl; anything else leaves box null and
            // the next line throws.
            UserNumericUpDownControl box = sender as UserNumericUpDownControl;
            // Math.Round rounds half to even by default: with one decimal place, 1234.56 becomes
            // 1234.6 and 0.25 becomes 0.2.
            double value = Math.Round(box.CurrentValue, box.DecimalPlaces);
            // While the model is written and raises its change, this command reports that it
            // cannot execute. Any CanExecute check that change triggers therefore starts no second
            // edit. It is turned back on before the edit is reported.
            command.CanExecuteFunc = o => false;
            if (name == "HPFreq")
            {
                FIRDataModel.HPFreq = value;
            }
            else if (name == "LPFreq")
            {
                FIRDataModel.LPFreq = value;
            }
            else
            {
                FIRDataModel.AttenuationValue = value;
            }
            command.CanExecuteFunc = o => true;
            // Both edge frequencies are reported as "Freq", so the name alone does not tell which
            // edge moved.
            Edited(name == "Attenuation" ? name : "Freq");
        }
        #endregion
    }
}
