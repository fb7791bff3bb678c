using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AudioSystem.ControlModel.Equalizer
{
    /// <summary>
    /// EQAssemblyControl.xaml 的交互逻辑（均衡器的一段）
    /// </summary>
    public partial class EQAssemblyControl : UserControl
    {
        /// <summary>
        /// viewModel
        /// </summary>
        public EQAssemblyViewModel eQAssemblyViewModel;

        /// <summary>
        /// 构造（均衡器一段），index从0开始
        /// </summary>
        public EQAssemblyControl(int index)
        {
            InitializeComponent();
            txtNumber.Text = (index + 1).ToString();
            eQAssemblyViewModel = new EQAssemblyViewModel();
            eQAssemblyViewModel.ChangeTypeAction = () => TypeChangedEvent(eQAssemblyViewModel.EQAssemblyDataModel.TypeIndex);
            eQAssemblyViewModel.ChangeEnableAction = ChangeEnableEvent;
            // SendValueAction is still unset here, so the first transfer of the bound values
            // sends nothing.
            DataContext = eQAssemblyViewModel;
            TypeChangedEvent(eQAssemblyViewModel.EQAssemblyDataModel.TypeIndex);
            ChangeEnableEvent();
        }

        #region 刷新
        /// <summary>
        /// Shows stored values without running the band's commands, so nothing is sent.
        /// </summary>
        internal void ShowValues(bool enable, int type, int slope, double freq, double gain, double qValue)
        {
            EQAssemblyViewModel viewModel = eQAssemblyViewModel;
            EQAssemblyDataModel model = viewModel.EQAssemblyDataModel;
            EQAssemblyViewModel.WriteQuietly(() => model.TypeIndex = type, viewModel.ComboBoxTypeSelectionChange);
            EQAssemblyViewModel.WriteQuietly(() => model.SlopeIndex = slope, viewModel.ComboBoxSlopeSelectionChange);
            EQAssemblyViewModel.WriteQuietly(() => model.Freq = freq, viewModel.NumericUpDownFreqValueChange);
            EQAssemblyViewModel.WriteQuietly(() => model.Gain = gain, viewModel.NumericUpDownGainValueChange);
            EQAssemblyViewModel.WriteQuietly(() => model.QValue = qValue, viewModel.NumericUpDownQValueValueChange);
            model.EnabledSwitch = enable;
            TypeChangedEvent(model.TypeIndex);
            ChangeEnableEvent();
        }

        /// <summary>
        /// The slope is offered only for the shelves (types 1 and 2).
        /// </summary>
        internal void TypeChangedEvent(int type)
        {
            cbxSlope.Visibility = type == 1 || type == 2 ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Shows the enable button on or off as the model holds it.
        /// </summary>
        internal void ChangeEnableEvent()
        {
            DynamicsView.SetSwitch(btnEnable, eQAssemblyViewModel.EQAssemblyDataModel.EnabledSwitch);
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
            ICommand command = ((FrameworkElement)sender).Tag as ICommand;
            if (command != null && command.CanExecute(sender))
            {
                command.Execute(sender);
            }
        }
        #endregion
    }
}
