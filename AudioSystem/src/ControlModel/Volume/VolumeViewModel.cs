using System;
using System.Windows.Controls.Primitives;
using ProjectHelpFiles.MVVMHelper;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.Volume
{
    /// <summary>
    /// 音量、静音、极性的视图模型
    /// </summary>
    public class VolumeViewModel
    {
        #region 属性
        public VolumeDataModel VolumeDataModel { get; set; }

        /// <summary>
        /// Shows a button from the model: "Mute" or "Phase".
        /// </summary>
        public Action<string> ChangeButtonAction;
        /// <summary>
        /// A user edit: "Volume", "Mute" or "Phase".
        /// </summary>
        public Action<string> SendValueAction;

        /// <summary>
        /// 音量数字框，参数为数字框
        /// </summary>
        public CommandBase NumVolumeValueChange { get; set; }
        /// <summary>
        /// 音量滑块，参数为滑块（由界面的 ValueChanged 调用）
        /// </summary>
        public CommandBase SliderVolumeValueChange { get; set; }
        public CommandBase MuteClick { get; set; }
        public CommandBase PhaseClick { get; set; }
        #endregion

        #region 方法
        public VolumeViewModel()
        {
            VolumeDataModel = new VolumeDataModel();
            NumVolumeValueChange = NewCommand(o => SetVolume((o as UserNumericUpDownControl).CurrentValue));
            SliderVolumeValueChange = NewCommand(o => SetVolume((o as RangeBase).Value));
            MuteClick = NewCommand(o =>
            {
                VolumeDataModel.IsMute = !VolumeDataModel.IsMute;
                ChangeButtonAction?.Invoke("Mute");
                SendValueAction?.Invoke("Mute");
            });
            PhaseClick = NewCommand(o =>
            {
                VolumeDataModel.PolarityValue = !VolumeDataModel.PolarityValue;
                ChangeButtonAction?.Invoke("Phase");
                SendValueAction?.Invoke("Phase");
            });
        }

        private static CommandBase NewCommand(Action<object> execute)
        {
            return new CommandBase { ExecuteAction = execute, CanExecuteFunc = o => true };
        }

        /// <summary>
        /// Keeps one decimal. Both volume commands are off while the model is written, so the
        /// box and the slider that follow it are not taken as new input.
        /// </summary>
        private void SetVolume(double value)
        {
            NumVolumeValueChange.CanExecuteFunc = o => false;
            SliderVolumeValueChange.CanExecuteFunc = o => false;
            VolumeDataModel.VolumeValue = Math.Round(value, 1);
            SliderVolumeValueChange.CanExecuteFunc = o => true;
            NumVolumeValueChange.CanExecuteFunc = o => true;
            SendValueAction?.Invoke("Volume");
        }
        #endregion
    }
}
