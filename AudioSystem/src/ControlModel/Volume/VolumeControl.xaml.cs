using System;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.Volume
{
    /// <summary>
    /// VolumeControl.xaml 的交互逻辑：音量、静音、极性
    /// </summary>
    public partial class VolumeControl : UserControl
    {
        public VolumeViewModel volumeViewModel;

        /// <summary>
        /// Runs on every user edit with "Volume", "Mute" or "Phase". The page writes the data
        /// store and sends the frame.
        /// </summary>
        public Action<string> VolumeSendValueAction;

        public VolumeControl()
        {
            InitializeComponent();
            volumeViewModel = new VolumeViewModel();
            volumeViewModel.ChangeButtonAction = ChangeButton;
            volumeViewModel.SendValueAction = name => VolumeSendValueAction?.Invoke(name);
            DataContext = volumeViewModel;
            ChangeButton("Mute");
            ChangeButton("Phase");
        }

        /// <summary>
        /// Shows a button from the model: "Mute" or "Phase".
        /// </summary>
        public void ChangeButton(string which)
        {
            if (which == "Mute")
            {
                DynamicsView.SetSwitch(btnMute, volumeViewModel.VolumeDataModel.IsMute);
            }
            else if (which == "Phase")
            {
                DynamicsView.SetSwitch(btnPhase, volumeViewModel.VolumeDataModel.PolarityValue);
            }
        }

        /// <summary>
        /// The slider has no command of its own, so its change runs SliderVolumeValueChange here,
        /// only while that command allows it.
        /// </summary>
        private void sldVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (volumeViewModel != null && volumeViewModel.SliderVolumeValueChange.CanExecute(sender))
            {
                volumeViewModel.SliderVolumeValueChange.Execute(sender);
            }
        }
    }
}
