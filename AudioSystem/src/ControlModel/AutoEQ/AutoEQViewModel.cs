using AudioSystem.Data;
using AudioSystem.Data.StructData;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using ProjectHelpFiles.MVVMHelper;
using System;
using WPFUserControls.WPFUserControl.UserNumericUpDown;

namespace AudioSystem.ControlModel.AutoEQ
{
    /// <summary>
    /// View model of the AutoEQ panel: the offset gain of the selected channel.
    /// </summary>
    public class AutoEQViewModel
    {
        /// <summary>
        /// The values bound by the panel.
        /// </summary>
        public AutoEQDataModel AutoEqDataModel { get; set; }

        /// <summary>
        /// Run by the offset gain control on each change. The control switches it off while code
        /// pushes a value, so that push is not taken for a user edit.
        /// </summary>
        public CommandBase offsetGainValueChange { get; set; }

        /// <summary>
        /// Set by the control: shifts the source curve by the new offset gain.
        /// </summary>
        public Action<double> AdjustSpecAction;

        public AutoEQViewModel()
        {
            AutoEqDataModel = new AutoEQDataModel();
            offsetGainValueChange = new CommandBase();
            offsetGainValueChange.ExecuteAction = new Action<object>(OffsetGainValueChangeEvent);
            offsetGainValueChange.CanExecuteFunc = o => true;
        }

        /// <summary>
        /// Stores the control's value as the selected channel's offset gain, then lets the control
        /// redraw the source curve. A parameter that is not the numeric control is ignored.
        /// </summary>
        private void OffsetGainValueChangeEvent(object parameter)
        {
            if (parameter is UserNumericUpDownControl userNumericUpDownControl)
            {
                User_State user_State = new User_State(DataCollection.GetInstance().systemSate);
                if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                    StructUserData.stAutoEqData.stInAutoEQParam[user_State.channel_ID].OffsetGain = userNumericUpDownControl.CurrentValue;
                else
                    StructUserData.stAutoEqData.stOutAutoEQParam[user_State.channel_ID].OffsetGain = userNumericUpDownControl.CurrentValue;
                offsetGainValueChange.CanExecuteFunc = o => false;
                AutoEqDataModel.OffsetGain = userNumericUpDownControl.CurrentValue;
                offsetGainValueChange.CanExecuteFunc = o => true;
                AdjustSpecAction?.Invoke(userNumericUpDownControl.CurrentValue);
            }
        }
    }
}
