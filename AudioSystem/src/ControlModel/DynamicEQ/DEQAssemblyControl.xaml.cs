using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AudioSystem.ControlModel.DynamicEQ
{
    /// <summary>
    /// DEQAssemblyControl.xaml 的交互逻辑（动态均衡器的一段）
    /// </summary>
    public partial class DEQAssemblyControl : UserControl
    {
        /// <summary>
        /// viewModel
        /// </summary>
        public DEQAssemblyViewModel dEQAssemblyViewModel;

        /// <summary>
        /// 构造（动态均衡器一段），index从0开始
        /// </summary>
        public DEQAssemblyControl(int index)
        {
            InitializeComponent();
            txtNumber.Text = (index + 1).ToString();
            dEQAssemblyViewModel = new DEQAssemblyViewModel();
            dEQAssemblyViewModel.ChangeTypeAction = () => TypeChangedEvent(dEQAssemblyViewModel.DEQAssemblyDataModel.TypeSelectedIndex);
            dEQAssemblyViewModel.ChangeEnableAction = ChangeEnableEvent;
            // SendValueAction is still unset here, so the first transfer of the bound values
            // sends nothing.
            DataContext = dEQAssemblyViewModel;
            TypeChangedEvent(dEQAssemblyViewModel.DEQAssemblyDataModel.TypeSelectedIndex);
            ChangeEnableEvent();
        }

        #region 刷新
        /// <summary>
        /// 类型改变：斜率只用于高低架（类型1、2）
        /// </summary>
        public void TypeChangedEvent(int type)
        {
            Visibility slope = type == 1 || type == 2 ? Visibility.Visible : Visibility.Hidden;
            lblSlope.Visibility = slope;
            cbxSlope.Visibility = slope;
        }

        /// <summary>
        /// 按数据模型刷新启用按钮
        /// </summary>
        public void ChangeEnableEvent()
        {
            DynamicsView.SetSwitch(btnEnable, dEQAssemblyViewModel.DEQAssemblyDataModel.EnabledSwitch);
        }
        #endregion

        #region 事件
        /// <summary>
        /// Passes a selection change to the command bound to the box's Tag, when it allows it.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Kept inside the band, so a selector around this control does not see the event.
            e.Handled = true;
            RunTagCommand(sender);
        }

        /// <summary>
        /// Passes a slider move to the command bound to the slider's Tag, when it allows it.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            e.Handled = true;
            RunTagCommand(sender);
        }

        private static void RunTagCommand(object sender)
        {
            // The Tag is null until the DataContext is set, e.g. while the XAML sets the ranges.
            ICommand command = ((FrameworkElement)sender).Tag as ICommand;
            if (command != null && command.CanExecute(sender))
            {
                command.Execute(sender);
            }
        }
        #endregion
    }
}
