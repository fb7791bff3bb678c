using ProjectHelpFiles.MVVMHelper;
using System;
using System.Windows.Controls;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.Equalizer
{
    /// <summary>
    /// 均衡器一段的视图模型：每次编辑写入数据模型，再用参数名调用SendValueAction
    /// </summary>
    public class EQAssemblyViewModel
    {
        #region 属性
        public EQAssemblyDataModel EQAssemblyDataModel { get; set; }

        /// <summary>
        /// Called with "Enable", "Type", "Slope", "Freq", "Gain" or "QValue" after a user edit.
        /// </summary>
        public Action<string> SendValueAction;
        public Action ChangeTypeAction;
        public Action ChangeEnableAction;

        /// <summary>
        /// 启用开关
        /// </summary>
        public CommandBase EnableSwitchClick { get; set; }
        /// <summary>
        /// 类型选择改变
        /// </summary>
        public CommandBase ComboBoxTypeSelectionChange { get; set; }
        /// <summary>
        /// 斜率选择改变
        /// </summary>
        public CommandBase ComboBoxSlopeSelectionChange { get; set; }
        /// <summary>
        /// 频率数值改变
        /// </summary>
        public CommandBase NumericUpDownFreqValueChange { get; set; }
        /// <summary>
        /// 增益数值改变
        /// </summary>
        public CommandBase NumericUpDownGainValueChange { get; set; }
        /// <summary>
        /// Q值数值改变
        /// </summary>
        public CommandBase NumericUpDownQValueValueChange { get; set; }
        #endregion

        #region 方法
        public EQAssemblyViewModel()
        {
            EQAssemblyDataModel = new EQAssemblyDataModel();

            EnableSwitchClick = NewCommand(EnableSwitchClickEvent);
            ComboBoxTypeSelectionChange = NewCommand(ComboBoxSelectionChangeEvent);
            ComboBoxSlopeSelectionChange = NewCommand(ComboBoxSelectionChangeEvent);
            NumericUpDownFreqValueChange = NewCommand(NumericUpDownValueChangeEvent);
            NumericUpDownGainValueChange = NewCommand(NumericUpDownValueChangeEvent);
            NumericUpDownQValueValueChange = NewCommand(NumericUpDownValueChangeEvent);
        }

        /// <summary>
        /// Writes the model with the given commands switched off, so the bound controls that
        /// follow the write do not run them again.
        /// </summary>
        internal static void WriteQuietly(Action write, params CommandBase[] commands)
        {
            foreach (CommandBase command in commands)
            {
                command.CanExecuteFunc = o => false;
            }
            write();
            foreach (CommandBase command in commands)
            {
                command.CanExecuteFunc = o => true;
            }
        }

        private static CommandBase NewCommand(Action<object> execute)
        {
            return new CommandBase { ExecuteAction = execute, CanExecuteFunc = o => true };
        }

        /// <summary>
        /// 类型或斜率选择改变
        /// </summary>
        private void ComboBoxSelectionChangeEvent(object sender)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }
            // The name is "cbx" followed by the parameter name, which is also the name sent.
            string name = comboBox.Name.Substring(3);
            int index = comboBox.SelectedIndex;
            switch (name)
            {
                case "Type":
                    WriteQuietly(() => EQAssemblyDataModel.TypeIndex = index, ComboBoxTypeSelectionChange);
                    ChangeTypeAction?.Invoke();
                    break;
                case "Slope":
                    WriteQuietly(() => EQAssemblyDataModel.SlopeIndex = index, ComboBoxSlopeSelectionChange);
                    break;
                default:
                    return;
            }
            SendValueAction?.Invoke(name);
        }

        /// <summary>
        /// 频率、增益、Q值数值改变
        /// </summary>
        private void NumericUpDownValueChangeEvent(object sender)
        {
            UserNumericUpDownControl box = sender as UserNumericUpDownControl;
            if (box == null)
            {
                return;
            }
            // The name is "numUD" followed by the parameter name, which is also the name sent.
            string name = box.Name.Substring(5);
            double value = Math.Round(box.CurrentValue, box.DecimalPlaces);
            switch (name)
            {
                case "Freq":
                    WriteQuietly(() => EQAssemblyDataModel.Freq = value, NumericUpDownFreqValueChange);
                    break;
                case "Gain":
                    WriteQuietly(() => EQAssemblyDataModel.Gain = value, NumericUpDownGainValueChange);
                    break;
                case "QValue":
                    WriteQuietly(() => EQAssemblyDataModel.QValue = value, NumericUpDownQValueValueChange);
                    break;
                default:
                    return;
            }
            SendValueAction?.Invoke(name);
        }

        /// <summary>
        /// 启用按钮：每次点击切换开关
        /// </summary>
        private void EnableSwitchClickEvent(object sender)
        {
            EQAssemblyDataModel.EnabledSwitch = !EQAssemblyDataModel.EnabledSwitch;
            ChangeEnableAction?.Invoke();
            SendValueAction?.Invoke("Enable");
        }
        #endregion
    }
}
