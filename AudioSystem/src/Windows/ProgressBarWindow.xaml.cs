using System;
using System.Windows;
using System.Windows.Threading;

namespace AudioSystem.Windows
{
    /// <summary>
    /// 进度条窗口。With DelayTime set, the bar fills by itself, one step every DelayTime
    /// milliseconds, and the window closes when it is full; otherwise its owner moves proBar and
    /// closes it.
    /// </summary>
    public partial class ProgressBarWindow : Window
    {
        public int DelayTime { get; set; }

        public ProgressBarWindow(string titleKey)
        {
            InitializeComponent();
            txtTitle.Text = TryFindResource(titleKey) as string ?? titleKey;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (DelayTime <= 0)
            {
                return;
            }
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(DelayTime) };
            timer.Tick += (s, args) =>
            {
                proBar.Value += 1;
                if (proBar.Value >= proBar.Maximum)
                {
                    timer.Stop();
                    Close();
                }
            };
            timer.Start();
        }
    }
}
