using System;
using System.Windows.Controls;
using WPFUserControls.WPFUserControl.UserButton;

namespace AudioSystem.ControlModel.FreqShifter
{
    /// <summary>
    /// FreqShifterControl.xaml 的交互逻辑：频移器
    /// </summary>
    public partial class FreqShifterControl : UserControl
    {
        public FreqShifterViewModel freqShifterViewModel;

        /// <summary>
        /// Runs on every user edit with "Enable" or "Level". The page writes the data store and
        /// sends the frame.
        /// </summary>
        public Action<string> FreqShifterSendValueAction;

        public FreqShifterControl()
        {
            InitializeComponent();
            freqShifterViewModel = new FreqShifterViewModel();
            freqShifterViewModel.ChangeEnableAction = ChangeEnable;
            freqShifterViewModel.ChangeFreqLevelAction = ChangeFreqLevel;
            freqShifterViewModel.SendValueAction = name => FreqShifterSendValueAction?.Invoke(name);
            DataContext = freqShifterViewModel;
            ChangeEnable();
            ChangeFreqLevel("lev1");
        }

        /// <summary>
        /// Shows the enable switch from the model.
        /// </summary>
        public void ChangeEnable()
        {
            DynamicsView.SetSwitch(btnEnable, freqShifterViewModel.FreqShifterDataModel.EnableSwitch);
        }

        /// <summary>
        /// Marks the level button with this name ("lev1" to "lev4") and clears the others.
        /// </summary>
        public void ChangeFreqLevel(string name)
        {
            foreach (ScreenButton button in new[] { lev1, lev2, lev3, lev4 })
            {
                DynamicsView.SetSwitch(button, button.Name == name);
            }
        }
    }
}
