using System.Collections.Generic;
using System.Windows.Controls;
using AudioSystem.ControlModel.FIR;
using AudioSystem.ControlModel.IIR;

namespace AudioSystem.ControlModel.InXover
{
    /// <summary>
    /// InXoverControl.xaml 的交互逻辑：输入分频，IIRContent 放高低通面板，FIRContent 放 FIR 面板
    /// </summary>
    public partial class InXoverControl : UserControl
    {
        /// <summary>
        /// 构造（输入分频）
        /// </summary>
        /// <param name="maxFreq">频率最大值</param>
        /// <param name="minFreq">频率最小值</param>
        /// <param name="maxSlope">高低通斜率最大值 dB/oct</param>
        /// <param name="minSlope">高低通斜率最小值 dB/oct</param>
        /// <param name="firLengths">FIR 长度列表</param>
        /// <param name="windowNames">FIR 窗函数名称列表</param>
        /// <param name="maxAtten">FIR 衰减最大值</param>
        /// <param name="minAtten">FIR 衰减最小值</param>
        public InXoverControl(double maxFreq, double minFreq, int maxSlope, int minSlope, List<string> firLengths, List<string> windowNames, int maxAtten, double minAtten)
        {
            InitializeComponent();
            IIRContent.Content = new IIRControl(maxFreq, minFreq, maxSlope, minSlope);
            FIRContent.Content = new FIRControl(maxFreq, minFreq, firLengths, windowNames, maxAtten, minAtten);
        }
    }
}
