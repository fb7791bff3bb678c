using ProjectHelpFiles.MVVMHelper;
using System;
using System.Windows.Controls;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.DynamicEQ
{
    /// <summary>
    /// 动态均衡器一段的视图模型：每次编辑写入数据模型，再用参数名调用SendValueAction
    /// </summary>
    public class DEQAssemblyViewModel
    {
        #region 属性
        public DEQAssemblyDataModel DEQAssemblyDataModel { get; set; }

        /// <summary>
        /// Called after a user edit with "Type", "Slope", "StartupMode", "Freq", "Gain", "QValue",
        /// "StartLevel", "StartTime", "ReleaseTime", "CompressionRatio" or "Enable".
        /// </summary>
        public Action<string> SendValueAction;
        public Action ChangeTypeAction;
        public Action ChangeEnableAction;

        /// <summary>
        /// 类型选择改变
        /// </summary>
        public CommandBase ComboBoxTypeSelectionChange { get; set; }
        /// <summary>
        /// 斜率选择改变
        /// </summary>
        public CommandBase ComboBoxSlopeSelectionChange { get; set; }
        /// <summary>
        /// 启动模式选择改变
        /// </summary>
        public CommandBase ComboBoxStartupModeSelectionChange { get; set; }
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
        /// <summary>
        /// 启动电平数值改变
        /// </summary>
        public CommandBase StartLevelValueChange { get; set; }
        /// <summary>
        /// 启动电平滑块改变
        /// </summary>
        public CommandBase StartLevelSliderValueChanged { get; set; }
        /// <summary>
        /// 启动时间数值改变
        /// </summary>
        public CommandBase StartTimeValueChange { get; set; }
        /// <summary>
        /// 启动时间滑块改变
        /// </summary>
        public CommandBase StartTimeSliderValueChanged { get; set; }
        /// <summary>
        /// 释放时间数值改变
        /// </summary>
        public CommandBase ReleaseTimeValueChange { get; set; }
        /// <summary>
        /// 释放时间滑块改变
        /// </summary>
        public CommandBase ReleaseTimeSliderValueChanged { get; set; }
        /// <summary>
        /// 压缩比数值改变
        /// </summary>
        public CommandBase CompressionRatioValueChange { get; set; }
        /// <summary>
        /// 压缩比滑块改变
        /// </summary>
        public CommandBase CompressionRatioSliderValueChanged { get; set; }
        /// <summary>
        /// 启用开关
        /// </summary>
        public CommandBase EnableSwitchClick { get; set; }
        #endregion

        #region 方法
        public DEQAssemblyViewModel()
        {
            DEQAssemblyDataModel = new DEQAssemblyDataModel();

            #region 选择改变
            ComboBoxTypeSelectionChange = NewCommand(ComboBoxSelectionChangeEvent);
            ComboBoxSlopeSelectionChange = NewCommand(ComboBoxSelectionChangeEvent);
            ComboBoxStartupModeSelectionChange = NewCommand(ComboBoxSelectionChangeEvent);
            #endregion

            #region 数字数值改变
            NumericUpDownFreqValueChange = NewCommand(NumericUpDownValueChangeEvent);
            NumericUpDownGainValueChange = NewCommand(NumericUpDownValueChangeEvent);
            NumericUpDownQValueValueChange = NewCommand(NumericUpDownValueChangeEvent);
            StartLevelValueChange = NewCommand(NumericUpDownValueChangeEvent);
            StartTimeValueChange = NewCommand(NumericUpDownValueChangeEvent);
            ReleaseTimeValueChange = NewCommand(NumericUpDownValueChangeEvent);
            CompressionRatioValueChange = NewCommand(NumericUpDownValueChangeEvent);
            #endregion

            #region 滑块数值改变
            StartLevelSliderValueChanged = NewCommand(SliderValueChangedEvent);
            StartTimeSliderValueChanged = NewCommand(SliderValueChangedEvent);
            ReleaseTimeSliderValueChanged = NewCommand(SliderValueChangedEvent);
            CompressionRatioSliderValueChanged = NewCommand(SliderValueChangedEvent);
            #endregion

            EnableSwitchClick = NewCommand(EnableSwitchClickEvent);
        }

        private static CommandBase NewCommand(Action<object> execute)
        {
            return new CommandBase { ExecuteAction = execute, CanExecuteFunc = o => true };
        }

        /// <summary>
        /// Writes the model with the given commands switched off, so the bound controls that
        /// follow the write do not run them again.
        /// </summary>
        private static void WriteQuietly(Action write, params CommandBase[] commands)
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

        /// <summary>
        /// Writes one numeric parameter, with both its box's and its slider's commands off.
        /// Returns false for an unknown name.
        /// </summary>
        private bool WriteValue(string name, double value)
        {
            DEQAssemblyDataModel model = DEQAssemblyDataModel;
            switch (name)
            {
                case "Freq":
                    WriteQuietly(() => model.Freq = value, NumericUpDownFreqValueChange);
                    break;
                case "Gain":
                    WriteQuietly(() => model.Gain = value, NumericUpDownGainValueChange);
                    break;
                case "QValue":
                    WriteQuietly(() => model.QValue = value, NumericUpDownQValueValueChange);
                    break;
                case "StartLevel":
                    WriteQuietly(() => model.StartLevel = value, StartLevelValueChange, StartLevelSliderValueChanged);
                    break;
                case "StartTime":
                    WriteQuietly(() => model.StartTime = value, StartTimeValueChange, StartTimeSliderValueChanged);
                    break;
                case "ReleaseTime":
                    WriteQuietly(() => model.ReleaseTime = value, ReleaseTimeValueChange, ReleaseTimeSliderValueChanged);
                    break;
                case "CompressionRatio":
                    WriteQuietly(() => model.CompressionRatio = value, CompressionRatioValueChange, CompressionRatioSliderValueChanged);
                    break;
                default:
                    return false;
            }
            return true;
        }

        private double ReadValue(string name)
        {
            DEQAssemblyDataModel model = DEQAssemblyDataModel;
            switch (name)
            {
                case "StartLevel":
                    return model.StartLevel;
                case "StartTime":
                    return model.StartTime;
                case "ReleaseTime":
                    return model.ReleaseTime;
                default:
                    return model.CompressionRatio;
            }
        }

        /// <summary>
        /// 类型、斜率、启动模式选择改变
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
            DEQAssemblyDataModel model = DEQAssemblyDataModel;
            switch (name)
            {
                case "Type":
                    WriteQuietly(() => model.TypeSelectedIndex = index, ComboBoxTypeSelectionChange);
                    ChangeTypeAction?.Invoke();
                    break;
                case "Slope":
                    WriteQuietly(() => model.SlopeSelectedIndex = index, ComboBoxSlopeSelectionChange);
                    break;
                case "StartupMode":
                    WriteQuietly(() => model.StartupModeIndex = index, ComboBoxStartupModeSelectionChange);
                    break;
                default:
                    return;
            }
            SendValueAction?.Invoke(name);
        }

        /// <summary>
        /// 数字框数值改变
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
            if (WriteValue(name, Math.Round(box.CurrentValue, box.DecimalPlaces)))
            {
                SendValueAction?.Invoke(name);
            }
        }

        /// <summary>
        /// 滑块数值改变
        /// </summary>
        private void SliderValueChangedEvent(object sender)
        {
            Slider slider = sender as Slider;
            if (slider == null)
            {
                return;
            }
            // The name is "sld" followed by the parameter name, which is also the name sent.
            string name = slider.Name.Substring(3);
            // The slider follows the model one way. When it already shows the model's value, the
            // change came from the numeric box, which sends it itself.
            if (slider.Value == ReadValue(name))
            {
                return;
            }
            int decimals = name == "StartLevel" || name == "CompressionRatio" ? 1 : 0;
            if (WriteValue(name, Math.Round(slider.Value, decimals)))
            {
                SendValueAction?.Invoke(name);
            }
        }

        /// <summary>
        /// 启用按钮：每次点击切换开关
        /// </summary>
        private void EnableSwitchClickEvent(object sender)
        {
            DEQAssemblyDataModel.EnabledSwitch = !DEQAssemblyDataModel.EnabledSwitch;
            ChangeEnableAction?.Invoke();
            SendValueAction?.Invoke("Enable");
        }
        #endregion
    }
}
