using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.DynamicEQ
{
    /// <summary>
    /// DynamicEQControl.xaml 的交互逻辑（动态均衡器：各段与总开关指示）
    /// </summary>
    public partial class DynamicEQControl : UserControl
    {
        #region 属性
        /// <summary>
        /// 各段控件
        /// </summary>
        public List<DEQAssemblyControl> dEqAssemblyList = new List<DEQAssemblyControl>();

        /// <summary>
        /// Called with the band index and the parameter name ("Type", "Slope", "StartupMode",
        /// "Freq", "Gain", "QValue", "StartLevel", "StartTime", "ReleaseTime", "CompressionRatio"
        /// or "Enable") after a user edit of that band.
        /// </summary>
        public Action<int, string> DynamicEQSendValueAction;
        #endregion

        /// <summary>
        /// 构造（动态均衡器），bandCount段
        /// </summary>
        public DynamicEQControl(int bandCount)
        {
            InitializeComponent();
            for (int i = 0; i < bandCount; i++)
            {
                DEQAssemblyControl band = new DEQAssemblyControl(i);
                int index = i;
                band.dEQAssemblyViewModel.SendValueAction = name => BandValueChanged(index, name);
                dEqAssemblyList.Add(band);
                bandPanel.Children.Add(band);
            }
            JudgeAllEQEnableEvent();
        }

        #region 方法
        /// <summary>
        /// 总开关指示：任一段启用即为开
        /// </summary>
        public void JudgeAllEQEnableEvent()
        {
            bool anyOn = dEqAssemblyList.Exists(band => band.dEQAssemblyViewModel.DEQAssemblyDataModel.EnabledSwitch);
            DynamicsView.SetSwitch(btnAllEnable, anyOn);
        }

        private void BandValueChanged(int index, string name)
        {
            if (name == "Enable")
            {
                JudgeAllEQEnableEvent();
            }
            DynamicEQSendValueAction?.Invoke(index, name);
        }
        #endregion
    }
}
