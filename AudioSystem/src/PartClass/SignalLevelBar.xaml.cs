using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace AudioSystem.PartClass
{
    /// <summary>
    /// 竖直电平条：-60 dB 为空，0 dB 为满；上方小灯为压缩指示
    /// </summary>
    public partial class SignalLevelBar : UserControl
    {
        private const double MinLevel = -60;

        public SignalLevelBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the level in dB, clamped to -60..0 (NaN shows empty), and lights the compressor
        /// indicator while cprsled is true.
        /// </summary>
        public void transformBar_cprsled(double level, bool cprsled)
        {
            if (double.IsNaN(level)) level = MinLevel;
            level = Math.Max(MinLevel, Math.Min(0, level));
            levelScale.ScaleY = (level - MinLevel) / -MinLevel;
            cprsLed.Fill = cprsled ? Brushes.OrangeRed : Brushes.DimGray;
        }
    }
}
