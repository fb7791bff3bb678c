using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MyCommonFiles.MyUserControl.UserFIRDrawBoard;
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.FIR
{
    /// <summary>
    /// FIRControl.xaml 的交互逻辑：FIR 滤波器面板和画板（firDrawBoard 在 XAML 中声明为 public）
    /// </summary>
    public partial class FIRControl : UserControl
    {
        public FIRViewModel fIRViewModel;

        /// <summary>
        /// Runs on every user edit with "Enable", "Type", "Order", "Window", "Freq" or
        /// "Attenuation", after firDrawBoard.fIRData has been brought up to date. The page writes
        /// the data store and sends the frame.
        /// </summary>
        public Action<string> FIRSendValueAction;

        /// <summary>
        /// 构造（FIR 滤波器）
        /// </summary>
        /// <param name="maxFreq">频率最大值</param>
        /// <param name="minFreq">频率最小值</param>
        /// <param name="firLengths">长度列表，如 "256"、"512"、"1024"</param>
        /// <param name="windowNames">窗函数名称列表</param>
        /// <param name="maxAtten">衰减最大值</param>
        /// <param name="minAtten">衰减最小值</param>
        public FIRControl(double maxFreq, double minFreq, List<string> firLengths, List<string> windowNames, int maxAtten, double minAtten)
        {
            InitializeComponent();
            fIRViewModel = new FIRViewModel(maxFreq, minFreq, firLengths, windowNames, maxAtten, minAtten);
            fIRViewModel.ChangeEnableAction = ChangeEnableEvent;
            fIRViewModel.ChangeFIRDrawAction = ChangeFIRDrawEvent;
            fIRViewModel.SendValueAction = name => FIRSendValueAction?.Invoke(name);

            // The board clamps against its own limits, so they are set before any value.
            firDrawBoard.fIRData.MaxFreq = maxFreq;
            firDrawBoard.fIRData.MinFreq = minFreq;
            firDrawBoard.fIRData.MaxAttenuation = maxAtten;
            firDrawBoard.fIRData.MinAttenuation = minAtten;

            DataContext = fIRViewModel;
            ChangeEnableEvent();
            ChangeFIRDrawEvent();
        }

        /// <summary>
        /// Shows the enable switch from the model.
        /// </summary>
        public void ChangeEnableEvent()
        {
            DynamicsView.SetSwitch(btnEnable, fIRViewModel.FIRDataModel.EnableSwitch);
        }

        /// <summary>
        /// Shows the model in the combo boxes, copies it into firDrawBoard.fIRData and redraws.
        /// For FirType 5 the board skips its own drawing, so the coefficient curve it was last
        /// given (ChangeDrawBoard) stays.
        /// </summary>
        public void ChangeFIRDrawEvent()
        {
            FIRDataModel model = fIRViewModel.FIRDataModel;
            SetIndex(cbxType, fIRViewModel.ComboBoxTypeSelectionChange, model.FirType == 5 ? 3 : model.FirType <= 2 ? model.FirType : -1);
            SetIndex(cbxOrder, fIRViewModel.ComboBoxOrderSelectionChange, model.OrderSelectedIndex);
            SetIndex(cbxWindow, fIRViewModel.ComboBoxWindowSelectionChange, model.WindowTypeSelectedIndex);
            // Only the edges the type uses can be edited; a custom filter has none.
            numHPFreq.IsEnabled = model.FirType == 1 || model.FirType == 2;
            numLPFreq.IsEnabled = model.FirType == 0 || model.FirType == 2;
            numAttenuation.IsEnabled = model.FirType <= 2;
            cbxWindow.IsEnabled = model.FirType <= 2;

            FIRData data = firDrawBoard.fIRData;
            data.EnableSwitch = model.EnableSwitch;
            data.FirType = model.FirType;
            data.HPFreqValue = model.HPFreq;
            data.LPFreqValue = model.LPFreq;
            data.AttenuationValue = model.AttenuationValue;
            data.WindowTypeSelectedIndex = model.WindowTypeSelectedIndex;
            // The board reads its order index as 0 = 256, 1 = 512, 2 = 1024 taps, whatever the
            // lengths list holds, so the chosen length is translated.
            int taps = model.Taps;
            data.OrderSelectedIndex = taps == 256 ? 0 : taps == 1024 ? 2 : 1;
            firDrawBoard.InvalidateVisual();
        }

        private static void SetIndex(ComboBox comboBox, CommandBase selectionChange, int index)
        {
            selectionChange.CanExecuteFunc = o => false;
            comboBox.SelectedIndex = index;
            selectionChange.CanExecuteFunc = o => true;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the event from reaching selectors further up, such as a host's tabs.
            e.Handled = true;
            if (fIRViewModel == null)
            {
                return;
            }
            CommandBase command = sender == cbxType ? fIRViewModel.ComboBoxTypeSelectionChange
                : sender == cbxOrder ? fIRViewModel.ComboBoxOrderSelectionChange : fIRViewModel.ComboBoxWindowSelectionChange;
            if (command.CanExecute(sender))
            {
                command.Execute(sender);
            }
        }
    }
}
