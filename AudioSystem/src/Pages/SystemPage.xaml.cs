/*
 * Builds the system page by placing six newly created controls into their content hosts when the
 * page is constructed: user programs, channel replication, language switching, recovery, equipment
 * info and firmware update.
 */
using AudioSystem.ControlModel.ChannelReplication;
using AudioSystem.ControlModel.LanguageSwitching;
using AudioSystem.ControlModel.Recovery;
using AudioSystem.ControlModel.UserProgram;
using System.Windows.Controls;

namespace AudioSystem.Pages
{
    /// <summary>
    /// 系统页：用户程序、通道复制、语言切换、恢复，以及设备信息和固件升级的位置
    /// </summary>
    public partial class SystemPage : Page
    {
        public SystemPage()
        {
            // InitializeComponent must run first, because it creates the content hosts filled
            // below.
            InitializeComponent();
            userProgramContent.Content = new UserProgramControl();
            ChanelReplicationContent.Content = new ChannelReplicationControl();
            LanguageSwitchingContent.Content = new LanguageSwitchingControl();
            RecoveryContent.Content = new RecoveryControl();
            EquipmentInfoContent.Content = new ControlModel.EquipmentInfo.EquipmentInfoControl();
            FirmwareContent.Content = new ControlModel.FirmwareUpdate.FirmwareUpdataControl();
        }
    }
}
