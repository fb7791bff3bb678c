using System.Windows;

namespace AudioSystem.Windows
{
    /// <summary>
    /// 提示窗口：显示语言资源中该键的提示
    /// </summary>
    public partial class TipWindow : Window
    {
        public TipWindow(string messageKey)
        {
            InitializeComponent();
            txtMessage.Text = TryFindResource(messageKey) as string ?? messageKey;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
