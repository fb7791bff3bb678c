using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AudioSystem.ControlModel.AutoEQAssembly
{
    /// <summary>
    /// AutoEQAssemblyControl.xaml 的交互逻辑（目标EQ的一段）
    /// </summary>
    public partial class AutoEQAssemblyControl : UserControl
    {
        /// <summary>
        /// viewModel
        /// </summary>
        public AutoEQAssemblyViewModel aeqAssemblyViewModel;

        public AutoEQAssemblyControl()
        {
            InitializeComponent();
            // Created here, so the host can set the ranges in an object initializer.
            aeqAssemblyViewModel = new AutoEQAssemblyViewModel();
            DataContext = aeqAssemblyViewModel;
            ChangeEnableEvent();
        }

        /// <summary>
        /// Shows the switch as the model holds it.
        /// </summary>
        public void ChangeEnableEvent()
        {
            DynamicsView.SetSwitch(btnEnable, aeqAssemblyViewModel.AutoEQAssemblyDataModel.EnabledSwitch);
        }

        /// <summary>
        /// A click anywhere in the row selects the band.
        /// </summary>
        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            aeqAssemblyViewModel.SelectBand();
        }

        /// <summary>
        /// 启用按钮：每次点击切换开关
        /// </summary>
        private void btnEnable_Click(object sender, RoutedEventArgs e)
        {
            AutoEQAssemblyDataModel model = aeqAssemblyViewModel.AutoEQAssemblyDataModel;
            model.EnabledSwitch = !model.EnabledSwitch;
            ChangeEnableEvent();
            aeqAssemblyViewModel.ChangeBand();
        }
    }
}
