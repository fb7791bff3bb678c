/*
 * Holds one equalizer band's switch, type, slope, frequency, gain and Q. Each setter clamps into
 * the constant ranges and then raises a change notice under the property's own name.
 */
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.Equalizer
{
    /// <summary>
    /// 均衡器一段的参数：开关、类型、斜率、频率、增益、Q值，设置时限制在范围内
    /// </summary>
    public class EQAssemblyDataModel : NotificationObject
    {
        #region 范围
        /// <summary>
        /// Type codes as stored: 0 peak, 1 low shelf, 2 high shelf, 3 band pass, 4 band stop,
        /// 5 notch. Slope codes: 0 = 6 dB, 1 = 12 dB (shelves only).
        /// </summary>
        public const int MaxTypeIndex = 5;
        public const int MaxSlopeIndex = 1;
        public const double MaxFreq = 20000;
        public const double MinFreq = 20;
        public const double MaxGain = 20;
        public const double MinGain = -20;
        public const double MaxQValue = 28;
        public const double MinQValue = 0.4;
        #endregion

        #region 字段
        /// <summary>
        /// The switch starts off, type and slope start at code 0, and gain starts at 0 dB.
        /// </summary>
        private bool _enabledSwitch;
        private int _typeIndex;
        private int _slopeIndex;
        /// <summary>
        /// Field initializers bypass the setters, so these defaults are not clamped. Frequency 1000
        /// and Q 2 already lie inside their ranges.
        /// </summary>
        private double _freq = 1000;
        private double _gain;
        private double _qValue = 2;
        #endregion

        #region 属性
        public bool EnabledSwitch
        {
            get { return _enabledSwitch; }
            set
            {
                _enabledSwitch = value;
                RaisePropertyChange("EnabledSwitch");
            }
        }

        public int TypeIndex
        {
            get { return _typeIndex; }
            set
            {
                // A ComboBox reports SelectedIndex -1 when nothing is selected, and this clamp
                // stores that as 0. Likewise 7 is stored as 5.
                _typeIndex = Clamp(value, 0, MaxTypeIndex);
                RaisePropertyChange("TypeIndex");
            }
        }

        public int SlopeIndex
        {
            get { return _slopeIndex; }
            set
            {
                // Slope has only two codes, so 2 or more is stored as 1 and a negative value as 0.
                _slopeIndex = Clamp(value, 0, MaxSlopeIndex);
                RaisePropertyChange("SlopeIndex");
            }
        }

        public double Freq
        {
            get { return _freq; }
            set
            {
                // Example: 25000 is stored as 20000 and 10 is stored as 20.
                _freq = Clamp(value, MinFreq, MaxFreq);
                RaisePropertyChange("Freq");
            }
        }

        public double Gain
        {
            get { return _gain; }
            set
            {
                _gain = Clamp(value, MinGain, MaxGain);
                RaisePropertyChange("Gain");
            }
        }

        public double QValue
        {
            get { return _qValue; }
            set
            {
                _qValue = Clamp(value, MinQValue, MaxQValue);
                RaisePropertyChange("QValue");
            }
        }
        #endregion

        #region 方法
        private static double Clamp(double value, double min, double max)
        {
            return value > max ? max : value < min ? min : value;
        }

        /// <summary>
        /// The int overload is picked for TypeIndex and SlopeIndex, so their values stay whole
        /// numbers.
        /// </summary>
        private static int Clamp(int value, int min, int max)
        {
            return value > max ? max : value < min ? min : value;
        }
        #endregion
    }
}
