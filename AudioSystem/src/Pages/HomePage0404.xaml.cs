/*
 * Home page of the four-in four-out model. Channel buttons are declared in the page's markup;
 * RefreshChannels shows as many as the current model has on each side. A click passes the side,
 * the channel from the button's Tag and 0 to the page's switch action.
 */
using AudioSystem.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.Pages
{
    /// <summary>
    /// 4进4出型号的主页：输入输出通道按钮
    /// </summary>
    public partial class HomePage0404 : Page
    {
        /// <summary>
        /// 点击通道按钮时调用，参数为 ("In", 通道, 0) 或 ("Out", 通道, 0)
        /// </summary>
        public Action<string, int, int> InputSwitchPageAction;
        /// <summary>
        /// Output clicks are reported as ("Out", channel, 0).
        /// </summary>
        public Action<string, int, int> OutputSwitchPageAction;

        public HomePage0404()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 只显示当前型号有的通道按钮（4进4出型号为全部）
        /// </summary>
        public void RefreshChannels()
        {
            // The channel counts come from the project info for the current model.
            ShowChannels(inputPanel, DataCollection.GetProjectInfo("InMaxChNum"));
            ShowChannels(outputPanel, DataCollection.GetProjectInfo("OutMaxChNum"));
        }

        private static void ShowChannels(Panel panel, int count)
        {
            for (int i = 0; i < panel.Children.Count; i++)
            {
                // Buttons before count are shown and the rest are collapsed; count 4 on a
                // six-button panel hides the last two.
                panel.Children[i].Visibility = i < count ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        // The button's Tag holds its 0-based channel.
        private void InputButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens if no action has been assigned.
            InputSwitchPageAction?.Invoke("In", Convert.ToInt32(((Button)sender).Tag), 0);
        }

        private void OutputButton_Click(object sender, RoutedEventArgs e)
        {
            OutputSwitchPageAction?.Invoke("Out", Convert.ToInt32(((Button)sender).Tag), 0);
        }
    }
}
