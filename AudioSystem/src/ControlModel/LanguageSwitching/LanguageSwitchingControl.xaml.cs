using System;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.LanguageSwitching
{
    /// <summary>
    /// 语言切换：中文 / English
    /// </summary>
    public partial class LanguageSwitchingControl : UserControl
    {
        /// <summary>
        /// Called with "中文" or "English"; the buttons do nothing while it is null.
        /// </summary>
        public Action<string> LanguageSwitchingAction;

        public LanguageSwitchingControl()
        {
            InitializeComponent();
        }

        private void btnChinese_Click(object sender, RoutedEventArgs e)
        {
            LanguageSwitchingAction?.Invoke("中文");
        }

        private void btnEnglish_Click(object sender, RoutedEventArgs e)
        {
            LanguageSwitchingAction?.Invoke("English");
        }
    }
}
