// Stand-in for the maker's WPFUserControls library (ScreenButton), written from its callers.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WPFUserControls.WPFUserControl.UserButton
{
    /// <summary>
    /// A button with a foreground picture (BtnForeBack) drawn over its background, shown or hidden
    /// by BtnForeVisibility, e.g. to mark the selected view.
    /// </summary>
    public class ScreenButton : Button
    {
        public static readonly DependencyProperty BtnForeBackProperty =
            DependencyProperty.Register("BtnForeBack", typeof(Brush), typeof(ScreenButton), new PropertyMetadata(null));

        public static readonly DependencyProperty BtnForeVisibilityProperty =
            DependencyProperty.Register("BtnForeVisibility", typeof(Visibility), typeof(ScreenButton), new PropertyMetadata(Visibility.Visible));

        static ScreenButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScreenButton), new FrameworkPropertyMetadata(typeof(ScreenButton)));
        }

        public Brush BtnForeBack
        {
            get { return (Brush)GetValue(BtnForeBackProperty); }
            set { SetValue(BtnForeBackProperty, value); }
        }

        public Visibility BtnForeVisibility
        {
            get { return (Visibility)GetValue(BtnForeVisibilityProperty); }
            set { SetValue(BtnForeVisibilityProperty, value); }
        }
    }
}
