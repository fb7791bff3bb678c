using AudioSystem.Data.StructData;
using ProjectHelpFiles.MVVMHelper;
using System;
using WPFUserControls.WPFUserControl.UserNumericUpDown;
using Channel_Type = MyCommonFiles.MyModelClass.MyEnumClass.Channel_Type;
using User_State = MyCommonFiles.MyModelClass.SystemAndUserState.User_State;

namespace AudioSystem.ControlModel.AutoFIR
{
    /// <summary>   Automatic fir view model. </summary>
    public class AutoFIRViewModel
    {
        /// <summary>   Gets or sets automatic fir data model. </summary>
        ///
        /// <value> Information describing the automatic fir data model. </value>
        ///
        public AutoFIRDataModel AutoFirDataModel { get; set; }

        /// <summary>   Gets or sets the fir type button click. </summary>
        ///
        /// <value> The fir type button click. </value>
        ///
        public CommandBase FirTypeButtonClick { get; set; }

        /// <summary>   Gets or sets the lp freq value change. </summary>
        ///
        /// <value> The lp freq value change. </value>
        ///
        public CommandBase LPFreqValueChange { get; set; }

        /// <summary>   Gets or sets the hp freq value change. </summary>
        ///
        /// <value> The hp freq value change. </value>
        ///
        public CommandBase HPFreqValueChange { get; set; }

        /// <summary>   Gets or sets the attenuation value change. </summary>
        ///
        /// <value> The attenuation value change. </value>
        ///
        public CommandBase AttenuationValueChange { get; set; }

        /// <summary>   Gets or sets the order combo box select change. </summary>
        ///
        /// <value> The order combo box select change. </value>
        ///
        public CommandBase OrderComboBoxSelectChange { get; set; }

        /// <summary>   Gets or sets the window type combo box select change. </summary>
        ///
        /// <value> The window type combo box select change. </value>
        ///
       public CommandBase WindowTypeComboBoxSelectChange { get; set; }

        /// <summary>   Gets or sets the enable button click. </summary>
        ///
        /// <value> The enable button click. </value>
        ///
        public CommandBase EnableButtonClick { get; set; }

        /// <summary>   Gets or sets the import command. </summary>
        ///
        /// <value> The import command. </value>
        ///
        public CommandBase ImportCommand { get; set; }
        /// <summary>
        /// These hooks are set from outside. In this class only AutoFIRTargetAction and
        /// AdjustSpecAction are invoked, both through ?. so an unset hook is skipped.
        /// </summary>
        public Action ChangeFirTypeAction;
        public Action ChangeFIRDrawAction;
        public Action ChangeEnableAction;
        public Action ImportAction;
        public Action ExportAction;
        public Action<string> SendValueAction;
        public Action<double> AdjustSpecAction;
        public Action AutoFIRTargetAction;
        
        ///
        /// <summary>   Initializes a new instance of the AudioSystem.ControlModel.AutoFIR.AutoFIRViewModel class. </summary>
        ///
        public AutoFIRViewModel()
        {
            // Created first because every value-change command reads it.
            AutoFirDataModel = new AutoFIRDataModel();
            // Four commands share one handler that dispatches on the control's Name. The other
            // command properties, ExportCommand included, are not created here and stay null until
            // assigned elsewhere.
            MaxMinFreqValueChange = new CommandBase();
            MaxMinFreqValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            MaxMinFreqValueChange.CanExecuteFunc = o => true;
            MaxMinGainValueChange = new CommandBase();
            MaxMinGainValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            MaxMinGainValueChange.CanExecuteFunc = o => true;
            FirOrderValueChange = new CommandBase();
            FirOrderValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            FirOrderValueChange.CanExecuteFunc = o => true;
            offsetGainValueChange = new CommandBase();
            offsetGainValueChange.ExecuteAction = new Action<object>(NumericUpDownValueChangeEvent);
            offsetGainValueChange.CanExecuteFunc = o => true;
        }


        /// <summary>
        /// Ignores any parameter that is not a UserNumericUpDownControl. Control names without a
        /// case change nothing.
        /// </summary>
        private void NumericUpDownValueChangeEvent(object parameter)
        {
            if (parameter is UserNumericUpDownControl userNumericUpDownControl)
            {
                // Built fresh on each change, so channel type and index reflect the channel
                // selected at that moment.
                User_State user_State = new User_State(AudioSystem.Data.DataCollection.GetInstance().systemSate);
                switch (userNumericUpDownControl.Name)
                {
                    case "AFirMinFreq":
                        // Pulls the control back to MaxFreq first; with MaxFreq at 8000, typing
                        // 9000 stores 8000.
                        if (userNumericUpDownControl.CurrentValue > AutoFirDataModel.MaxFreq)
                            userNumericUpDownControl.CurrentValue = AutoFirDataModel.MaxFreq;
                        // Every channel type other than CHANNEL_IN writes to the output array.
                        // channel_ID is used directly as the index, so it must be within that
                        // array's bounds.
                        if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                            StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].minFreq = userNumericUpDownControl.CurrentValue;
                        else
                            StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].minFreq =userNumericUpDownControl.CurrentValue;
                        // The shared command reports it cannot execute while the model updates and
                        // raises its notification, and is enabled again right after.
                        MaxMinFreqValueChange.CanExecuteFunc=o => false;
                        // The struct gets the control's value unchanged, but this setter clamps to
                        // the range bounds; with defaults, 10 is stored as 10 in the struct and 20
                        // in the model.
                        AutoFirDataModel.MinFreq = userNumericUpDownControl.CurrentValue;
                        MaxMinFreqValueChange.CanExecuteFunc = o => true;
                        // Runs only after both the struct and the model hold the new value.
                        AutoFIRTargetAction?.Invoke();
                        break;
                    case "AFirMaxFreq":
                        if (userNumericUpDownControl.CurrentValue < AutoFirDataModel.MinFreq)
                            userNumericUpDownControl.CurrentValue = AutoFirDataModel.MinFreq;
                        if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                            StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].maxFreq = userNumericUpDownControl.CurrentValue;
                        else
                            StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].maxFreq = userNumericUpDownControl.CurrentValue;
                        MaxMinFreqValueChange.CanExecuteFunc = o => false;
                        AutoFirDataModel.MaxFreq = userNumericUpDownControl.CurrentValue;
                        MaxMinFreqValueChange.CanExecuteFunc = o => true;
                        AutoFIRTargetAction?.Invoke();
                        break;
                    // Gains get only the min/max ordering check here; the model applies no range
                    // limit.
                    case "AFirMinGain":
                        if (userNumericUpDownControl.CurrentValue > AutoFirDataModel.MaxGain)
                            userNumericUpDownControl.CurrentValue = AutoFirDataModel.MaxGain;
                        if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                            StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].minGain = userNumericUpDownControl.CurrentValue;
                        else
                            StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].minGain = userNumericUpDownControl.CurrentValue;
                        MaxMinGainValueChange.CanExecuteFunc = o => false;
                        AutoFirDataModel.MinGain = userNumericUpDownControl.CurrentValue;
                        MaxMinGainValueChange.CanExecuteFunc = o => true;
                        AutoFIRTargetAction?.Invoke();
                        break;
                    case "AFirMaxGain":
                        if (userNumericUpDownControl.CurrentValue < AutoFirDataModel.MinGain)
                            userNumericUpDownControl.CurrentValue = AutoFirDataModel.MinGain;
                        if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                            StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].maxGain = userNumericUpDownControl.CurrentValue;
                        else
                            StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].maxGain = userNumericUpDownControl.CurrentValue;
                        MaxMinGainValueChange.CanExecuteFunc = o => false;
                        AutoFirDataModel.MaxGain = userNumericUpDownControl.CurrentValue;
                        MaxMinGainValueChange.CanExecuteFunc = o => true; 
                        AutoFIRTargetAction?.Invoke();
                        break;
                    // Offset gain has no bound check at all and triggers AdjustSpecAction with the
                    // new value instead of the target hook.
                    case "AFirOffsetGain":
                        if (user_State.channel_Type == Channel_Type.CHANNEL_IN)
                            StructUserData.stAutoFirData.stInAutoFIRParam[user_State.channel_ID].OffsetGain = userNumericUpDownControl.CurrentValue;
                        else
                            StructUserData.stAutoFirData.stOutAutoFIRParam[user_State.channel_ID].OffsetGain = userNumericUpDownControl.CurrentValue;
                        offsetGainValueChange.CanExecuteFunc = o => false;
                        AutoFirDataModel.OffsetGain = userNumericUpDownControl.CurrentValue;
                        offsetGainValueChange.CanExecuteFunc = o => true;
                        AdjustSpecAction?.Invoke(userNumericUpDownControl.CurrentValue);
                        break;
                    // The aeq controls and any other names end here.
                    default:
                        break;
                }
            }
        }
        
        ///
        /// <summary>   Gets or sets the minimum maximum frequency value change. </summary>
        ///
        /// <value> The minimum maximum frequency value change. </value>
        ///
        public CommandBase MaxMinFreqValueChange { get; set; }

        /// <summary>   Gets or sets the minimum maximum gain value change. </summary>
        ///
        /// <value> The minimum maximum gain value change. </value>
        ///
        public CommandBase MaxMinGainValueChange { get; set; }

        /// <summary>   Gets or sets the equalizer number bands value change. </summary>
        ///
        /// <value> The equalizer number bands value change. </value>
        ///
        public CommandBase FirOrderValueChange { get; set; }

        /// <summary>   Gets or sets the export command. </summary>
        ///
        /// <value> The export command. </value>
        ///
        public CommandBase ExportCommand { get; set; }

        /// <summary>   Gets or sets the offset gain value change. </summary>
        ///
        /// <value> The offset gain value change. </value>
        ///
        public CommandBase offsetGainValueChange { get; set; }
    }
}
