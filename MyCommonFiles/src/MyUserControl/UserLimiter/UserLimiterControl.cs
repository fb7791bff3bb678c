/*
 * Draws a limiter's input-to-output level graph in a WPF control, with both axes running from -60
 * dB to 0 dB. Input is on x and output on y, with y flipped so 0 dB is at the top. Threshold is a
 * dependency property registered with AffectsRender, so setting it redraws the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MyCommonFiles.MyUserControl.UserLimiter
{
    /// <summary>
    /// 限幅器曲线：输入电平到输出电平，阈值以上输出保持在阈值
    /// </summary>
    public class UserLimiterControl : UserControl
    {
        /// <summary>
        /// Bottom of both axes; its negation, 60, is the span used to scale levels to pixels.
        /// </summary>
        private const double minLevel = -60;

        /// <summary>
        /// 阈值 (dB)
        /// </summary>
        public double Threshold
        {
            get { return (double)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }
        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register("Threshold", typeof(double), typeof(UserLimiterControl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public UserLimiterControl()
        {
            Background = Brushes.Transparent;
            MinWidth = 100;
            MinHeight = 100;
        }

        /// <summary>
        /// Draws the axes' frame, the unity line and the level curve from -60 dB to 0 dB on both
        /// axes.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            double width = ActualWidth, height = ActualHeight;
            // Nothing to draw before layout has given the control a size.
            if (width <= 0 || height <= 0)
            {
                return;
            }
            // For a 200×200 control, input -30 maps to x = (-30+60)/60*200 = 100, and output -30
            // maps to y = 200-100 = 100.
            Func<double, double, Point> toPoint = (input, output) =>
                new Point((input - minLevel) / -minLevel * width, height - (output - minLevel) / -minLevel * height);
            // Keeps the knee on the plot: a Threshold of 5 draws at 0 and -80 draws at -60.
            double threshold = Math.Max(minLevel, Math.Min(0, Threshold));

            drawingContext.DrawRectangle(null, new Pen(Brushes.Gray, 1), new Rect(0, 0, width, height));
            drawingContext.DrawLine(new Pen(Brushes.DimGray, 1) { DashStyle = DashStyles.Dash }, toPoint(minLevel, minLevel), toPoint(0, 0));

            Pen curvePen = new Pen(Brushes.Orange, 2);
            // Below the threshold the output follows the input along the unity line; above it the
            // second segment holds the output flat at the threshold.
            drawingContext.DrawLine(curvePen, toPoint(minLevel, minLevel), toPoint(threshold, threshold));
            drawingContext.DrawLine(curvePen, toPoint(threshold, threshold), toPoint(0, threshold));
        }
    }
}
