/*
 * A WPF user control whose two buttons forward their clicks to delegates the host assigns, so the
 * host decides what each button does.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.Recovery
{
    /// <summary>
    /// RecoveryControl.xaml 的互動邏輯
    /// </summary>
    public partial class RecoveryControl : UserControl
    {
        public RecoveryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both actions start null, and a click with no assigned action does nothing.
        /// </summary>
        public Action RecoveryAction = null;
        public Action DefaultAction = null;

        private void btnRecovery_Click(object sender, RoutedEventArgs e)
        {
            RecoveryAction?.Invoke();
        }

        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            DefaultAction?.Invoke();
        }
    }
}
