using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.AutoEQ
{
    /// <summary>
    /// The values the AutoEQ panel shows for the selected channel.
    /// </summary>
    public class AutoEQDataModel : NotificationObject
    {
        private double _offsetGain = 0;

        /// <summary>
        /// The gain (dB) added to the measured source curve.
        /// </summary>
        public double OffsetGain
        {
            get
            {
                return _offsetGain;
            }
            set
            {
                _offsetGain = value;
                RaisePropertyChange("OffsetGain");
            }
        }
    }
}
