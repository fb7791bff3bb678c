using System;
using System.Windows;
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.FreqShifter
{
    /// <summary>
    /// 频移器的视图模型
    /// </summary>
    public class FreqShifterViewModel
    {
        #region 属性
        public FreqShifterDataModel FreqShifterDataModel { get; set; }

        public Action ChangeEnableAction;
        /// <summary>
        /// Marks the chosen level button: "lev1" to "lev4".
        /// </summary>
        public Action<string> ChangeFreqLevelAction;
        /// <summary>
        /// A user edit: "Enable" or "Level".
        /// </summary>
        public Action<string> SendValueAction;

        public CommandBase EnableSwitchClick { get; set; }
        /// <summary>
        /// 档位按钮，参数为按钮，其名称为 lev1-lev4
        /// </summary>
        public CommandBase FreqLevelClick { get; set; }
        #endregion

        #region 方法
        public FreqShifterViewModel()
        {
            FreqShifterDataModel = new FreqShifterDataModel();
            EnableSwitchClick = new CommandBase { ExecuteAction = EnableSwitchClickEvent, CanExecuteFunc = o => true };
            FreqLevelClick = new CommandBase { ExecuteAction = FreqLevelClickEvent, CanExecuteFunc = o => true };
        }

        private void EnableSwitchClickEvent(object sender)
        {
            FreqShifterDataModel.EnableSwitch = !FreqShifterDataModel.EnableSwitch;
            ChangeEnableAction?.Invoke();
            SendValueAction?.Invoke("Enable");
        }

        /// <summary>
        /// The level is zero-based in the model and one-based in the name: "lev1" is level 0.
        /// </summary>
        private void FreqLevelClickEvent(object sender)
        {
            string name = (sender as FrameworkElement).Name;
            FreqShifterDataModel.FreqLevel = Convert.ToInt32(name.Substring(3)) - 1;
            ChangeFreqLevelAction?.Invoke(name);
            SendValueAction?.Invoke("Level");
        }
        #endregion
    }
}
