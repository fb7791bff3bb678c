using ProjectHelpFiles.MVVMHelper;
using System;

namespace AudioSystem.ControlModel.AutoEQAssembly
{
    /// <summary>
    /// 目标EQ一段的视图模型：用户编辑时以段号（从0开始）通知宿主
    /// </summary>
    public class AutoEQAssemblyViewModel
    {
        #region 属性
        public AutoEQAssemblyDataModel AutoEQAssemblyDataModel { get; set; }

        /// <summary>
        /// Called with the band index when the band is selected or edited.
        /// </summary>
        public Action<int> ChangeBorderBackAction;
        /// <summary>
        /// Called with the band index after a user edit, once the model holds the new value.
        /// </summary>
        public Action<int> ChangeEQDrawBoardAction;

        /// <summary>
        /// 频率数值改变
        /// </summary>
        public CommandBase FreqValueChange { get; set; }
        /// <summary>
        /// 增益数值改变
        /// </summary>
        public CommandBase GainValueChange { get; set; }
        /// <summary>
        /// Q值数值改变
        /// </summary>
        public CommandBase QValueChange { get; set; }
        #endregion

        #region 方法
        public AutoEQAssemblyViewModel()
        {
            AutoEQAssemblyDataModel = new AutoEQAssemblyDataModel();
            // The bound box has written the model before its command runs.
            FreqValueChange = new CommandBase { ExecuteAction = o => ChangeBand(), CanExecuteFunc = o => true };
            GainValueChange = new CommandBase { ExecuteAction = o => ChangeBand(), CanExecuteFunc = o => true };
            QValueChange = new CommandBase { ExecuteAction = o => ChangeBand(), CanExecuteFunc = o => true };
        }

        /// <summary>
        /// The row was clicked: the host stores and marks the band.
        /// </summary>
        internal void SelectBand()
        {
            int index = BandIndex();
            if (index >= 0)
            {
                ChangeBorderBackAction?.Invoke(index);
            }
        }

        /// <summary>
        /// A value or the switch was edited: the band is selected, so the host stores it, and the
        /// draw board follows.
        /// </summary>
        internal void ChangeBand()
        {
            int index = BandIndex();
            if (index >= 0)
            {
                ChangeBorderBackAction?.Invoke(index);
                ChangeEQDrawBoardAction?.Invoke(index);
            }
        }

        /// <summary>
        /// The index from EQNumber ("EQ1" is 0), or -1 while the row has no number.
        /// </summary>
        private int BandIndex()
        {
            string number = AutoEQAssemblyDataModel.EQNumber;
            int value;
            if (number == null || number.Length < 3 || !int.TryParse(number.Substring(2), out value))
            {
                return -1;
            }
            return value - 1;
        }
        #endregion
    }
}
