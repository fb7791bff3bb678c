/*
 * Volume, mute and polarity values for binding, with volume held to -60..+12 dB and each setter
 * raising its change notification.
 */
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.Volume
{
    /// <summary>
    /// 音量 -60~+12 dB，静音，极性（true 为反相）
    /// </summary>
    public class VolumeDataModel : NotificationObject
    {
        /// <summary>
        /// Defaults to 0 dB, which lies inside the allowed range.
        /// </summary>
        private double _volumeValue;
        private bool _isMute;
        private bool _polarityValue;

        public double MaxVolume { get { return 12; } }
        public double MinVolume { get { return -60; } }

        public double VolumeValue
        {
            get { return _volumeValue; }
            set
            {
                // Out-of-range values are clamped, so 15 is stored as 12 and -80 as -60. No
                // rounding is done here; the view model rounds to one decimal.
                _volumeValue = value > MaxVolume ? MaxVolume : value < MinVolume ? MinVolume : value;
                RaisePropertyChange("VolumeValue");
            }
        }

        public bool IsMute
        {
            get { return _isMute; }
            set
            {
                _isMute = value;
                RaisePropertyChange("IsMute");
            }
        }

        public bool PolarityValue
        {
            get { return _polarityValue; }
            set
            {
                _polarityValue = value;
                RaisePropertyChange("PolarityValue");
            }
        }
    }
}
