/*
 * Code-behind for a WPF user control; its constructor just builds the content declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using MyCommonFiles.MyUserControl.UserLimiter;

namespace AudioSystem.ControlModel.ThreeDataLimiter
{
    /// <summary>
    /// TDLimiterControl.xaml 的互動邏輯
    /// </summary>
    public partial class TDLimiterControl : System.Windows.Controls.UserControl
    {
        public TDLimiterControl()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
