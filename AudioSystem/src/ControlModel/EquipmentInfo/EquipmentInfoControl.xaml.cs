using AudioSystem.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace AudioSystem.ControlModel.EquipmentInfo
{
    /// <summary>
    /// 设备信息：搜索到的每台设备的型号和固件版本
    /// </summary>
    public partial class EquipmentInfoControl : UserControl
    {
        public EquipmentInfoControl()
        {
            InitializeComponent();
            ChangeTextBlock();
        }

        /// <summary>
        /// Shows one line per device in DataCollection's list, its model name and version, or
        /// "not connected" when the list is empty.
        /// </summary>
        public void ChangeTextBlock()
        {
            StringBuilder text = new StringBuilder();
            lock (DataCollection.GetInstance().EquipmentInfomationData)
            {
                foreach (DataCollection.EquipmentInfomation device in DataCollection.GetInstance().EquipmentInfomationData)
                {
                    if (text.Length > 0)
                    {
                        text.AppendLine();
                    }
                    text.Append((DataCollection.ProjectVersion)device.deviceModel + "  V" + device.version);
                }
            }
            txtEquipmentInfo.Text = text.Length > 0 ? text.ToString() : TryFindResource("txtDisconnected") as string;
        }

        /// <summary>
        /// The list changes while the page is hidden, so it is read again whenever it is shown.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                ChangeTextBlock();
            }
        }
    }
}
