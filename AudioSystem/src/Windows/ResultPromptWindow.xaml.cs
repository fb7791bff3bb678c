using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace AudioSystem.Windows
{
    /// <summary>
    /// 结果提示窗口：显示操作成功或失败（语言资源键为 key+"Succeeded" 或 key+"Failed"），
    /// closing itself after WindowCloseTime milliseconds when that is set.
    /// </summary>
    public partial class ResultPromptWindow : Window
    {
        public int WindowCloseTime { get; set; }

        public ResultPromptWindow(bool success, string key)
        {
            InitializeComponent();
            string resultKey = key + (success ? "Succeeded" : "Failed");
            txtResult.Text = TryFindResource(resultKey) as string ?? resultKey;
            txtResult.Foreground = success ? Brushes.SeaGreen : Brushes.Firebrick;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (WindowCloseTime > 0)
            {
                DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(WindowCloseTime) };
                timer.Tick += (s, args) => { timer.Stop(); Close(); };
                timer.Start();
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
