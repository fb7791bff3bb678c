using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.Equalizer
{
    /// <summary>
    /// EqualizerControl.xaml 的交互逻辑（均衡器：各段、全部开关、复位、导入）
    /// </summary>
    public partial class EqualizerControl : UserControl
    {
        #region 属性
        /// <summary>
        /// 各段控件
        /// </summary>
        public List<EQAssemblyControl> eqAssemblyList = new List<EQAssemblyControl>();

        /// <summary>
        /// State set by the last "all on/off" click; otherwise true while any band is on.
        /// </summary>
        public bool allEqEnableFalg;

        /// <summary>
        /// Called after "all on/off" has set every band's switch to allEqEnableFalg.
        /// </summary>
        public Action EqualizerAllEnableAction;

        /// <summary>
        /// 复位按钮
        /// </summary>
        public Action EqualizerAllResetAction;

        /// <summary>
        /// Called with the path of the EQ file chosen for import.
        /// </summary>
        public Action<string> EqualizerImportAction;

        /// <summary>
        /// Called with the band index and "Enable", "Type", "Slope", "Freq", "Gain" or "QValue"
        /// after a user edit of that band.
        /// </summary>
        public Action<int, string> EqualizerSendValueAction;
        #endregion

        /// <summary>
        /// 构造（均衡器），bandCount段
        /// </summary>
        public EqualizerControl(int bandCount)
        {
            InitializeComponent();
            for (int i = 0; i < bandCount; i++)
            {
                EQAssemblyControl band = new EQAssemblyControl(i);
                int index = i;
                band.eQAssemblyViewModel.SendValueAction = name => BandValueChanged(index, name);
                eqAssemblyList.Add(band);
                bandPanel.Children.Add(band);
            }
            JudgeAllEnable();
        }

        #region 方法
        /// <summary>
        /// Shows stored values on band index without calling any hook.
        /// </summary>
        public void SetBand(int index, bool enable, int type, int slope, double freq, double gain, double qValue)
        {
            eqAssemblyList[index].ShowValues(enable, type, slope, freq, gain, qValue);
            JudgeAllEnable();
        }

        private void BandValueChanged(int index, string name)
        {
            if (name == "Enable")
            {
                JudgeAllEnable();
            }
            EqualizerSendValueAction?.Invoke(index, name);
        }

        /// <summary>
        /// The all on/off button shows on while any band is on, so its next click turns all off.
        /// </summary>
        private void JudgeAllEnable()
        {
            allEqEnableFalg = eqAssemblyList.Exists(band => band.eQAssemblyViewModel.EQAssemblyDataModel.EnabledSwitch);
            DynamicsView.SetSwitch(btnAllEnable, allEqEnableFalg);
        }
        #endregion

        #region 事件
        /// <summary>
        /// 全部开关
        /// </summary>
        private void btnAllEnable_Click(object sender, RoutedEventArgs e)
        {
            allEqEnableFalg = !allEqEnableFalg;
            // Only the models and buttons change here; the page sends one frame for all bands.
            foreach (EQAssemblyControl band in eqAssemblyList)
            {
                band.eQAssemblyViewModel.EQAssemblyDataModel.EnabledSwitch = allEqEnableFalg;
                band.ChangeEnableEvent();
            }
            DynamicsView.SetSwitch(btnAllEnable, allEqEnableFalg);
            EqualizerAllEnableAction?.Invoke();
        }

        /// <summary>
        /// 复位
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            EqualizerAllResetAction?.Invoke();
        }

        /// <summary>
        /// 导入EQ文件
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "EQ files|*.txt;*.json";
            if (dialog.ShowDialog() == true)
            {
                EqualizerImportAction?.Invoke(dialog.FileName);
            }
        }
        #endregion
    }
}
