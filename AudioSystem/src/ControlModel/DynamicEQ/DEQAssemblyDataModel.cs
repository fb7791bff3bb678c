/*
 * Holds one dynamic-EQ band's type, slope, startup mode, frequency, gain, Q, start level, times,
 * ratio and switch for binding. Every setter except the switch clamps into the constant ranges
 * before storing and raising a change. Out-of-range indexes or loaded values are therefore pulled
 * to the nearest bound rather than rejected. Since the bounds are constants, a set value stays
 * inside them, NaN aside.
 */
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.DynamicEQ
{
    /// <summary>
    /// 动态均衡器一段的参数，设置时限制在范围内；默认值与数据层（HandleData.DefaultValue）一致
    /// </summary>
    public class DEQAssemblyDataModel : NotificationObject
    {
        #region 范围
        /// <summary>
        /// Type codes: 0 peak, 1 low shelf, 2 high shelf (the EQ's first three codes). Slope
        /// codes: 0 = 6 dB, 1 = 12 dB (shelves only). Startup mode: 0 above, 1 below the start
        /// level.
        /// </summary>
        public const int MaxTypeIndex = 2;
        public const int MaxSlopeIndex = 1;
        public const int MaxStartupModeIndex = 1;
        /// <summary>
        /// As public constants, these bounds are compiled into the code that reads them and are the
        /// same for every band.
        /// </summary>
        public const double MaxFreq = 20000;
        public const double MinFreq = 20;
        public const double MaxGain = 20;
        public const double MinGain = -20;
        public const double MaxQValue = 28;
        public const double MinQValue = 0.4;
        public const double MaxStartLevel = 0;
        public const double MinStartLevel = -60;
        public const double MaxStartTime = 500;
        public const double MinStartTime = 1;
        public const double MaxReleaseTime = 3000;
        public const double MinReleaseTime = 10;
        public const double MaxCompressionRatio = 20;
        public const double MinCompressionRatio = 1;
        #endregion

        #region 字段
        private int _typeSelectedIndex;
        private int _slopeSelectedIndex;
        private int _startupModeIndex;
        /// <summary>
        /// Field initializers bypass Clamp, but every initial value lies inside its range; the
        /// ratio starts at its minimum of 1.
        /// </summary>
        private double _freq = 1000;
        private double _gain;
        private double _qValue = 2;
        private double _startLevel;
        private double _startTime = 10;
        private double _releaseTime = 100;
        private double _compressionRatio = 1;
        private bool _enabledSwitch;
        #endregion

        #region 属性
        public int TypeSelectedIndex
        {
            get { return _typeSelectedIndex; }
            set
            {
                // Clamp(-1, 0, 2) gives 0 and Clamp(5, 0, 2) gives 2, so a combo box with no
                // selection stores the peak code.
                _typeSelectedIndex = Clamp(value, 0, MaxTypeIndex);
                RaisePropertyChange("TypeSelectedIndex");
            }
        }

        public int SlopeSelectedIndex
        {
            get { return _slopeSelectedIndex; }
            set
            {
                _slopeSelectedIndex = Clamp(value, 0, MaxSlopeIndex);
                RaisePropertyChange("SlopeSelectedIndex");
            }
        }

        public int StartupModeIndex
        {
            get { return _startupModeIndex; }
            set
            {
                // Any startup mode other than 0 or 1 is stored as the nearer of the two.
                _startupModeIndex = Clamp(value, 0, MaxStartupModeIndex);
                RaisePropertyChange("StartupModeIndex");
            }
        }

        public double Freq
        {
            get { return _freq; }
            set
            {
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

        /// <summary>
        /// 启动电平（dB）
        /// </summary>
        public double StartLevel
        {
            get { return _startLevel; }
            set
            {
                // A start level of 6 dB is stored as 0, and -80 as -60.
                _startLevel = Clamp(value, MinStartLevel, MaxStartLevel);
                RaisePropertyChange("StartLevel");
            }
        }

        /// <summary>
        /// 启动时间（ms）
        /// </summary>
        public double StartTime
        {
            get { return _startTime; }
            set
            {
                // A start time of 0 ms becomes 1, and a release time of 5000 ms becomes 3000 in
                // the setter below.
                _startTime = Clamp(value, MinStartTime, MaxStartTime);
                RaisePropertyChange("StartTime");
            }
        }

        /// <summary>
        /// 释放时间（ms）
        /// </summary>
        public double ReleaseTime
        {
            get { return _releaseTime; }
            set
            {
                _releaseTime = Clamp(value, MinReleaseTime, MaxReleaseTime);
                RaisePropertyChange("ReleaseTime");
            }
        }

        /// <summary>
        /// 压缩比
        /// </summary>
        public double CompressionRatio
        {
            get { return _compressionRatio; }
            set
            {
                _compressionRatio = Clamp(value, MinCompressionRatio, MaxCompressionRatio);
                RaisePropertyChange("CompressionRatio");
            }
        }

        public bool EnabledSwitch
        {
            get { return _enabledSwitch; }
            set
            {
                // The only setter that stores its value without a clamp.
                _enabledSwitch = value;
                RaisePropertyChange("EnabledSwitch");
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// The max test runs first. NaN fails both comparisons and is stored as given.
        /// </summary>
        private static double Clamp(double value, double min, double max)
        {
            return value > max ? max : value < min ? min : value;
        }

        /// <summary>
        /// The three index properties pass int arguments, so C# picks this overload for them.
        /// </summary>
        private static int Clamp(int value, int min, int max)
        {
            return value > max ? max : value < min ? min : value;
        }
        #endregion
    }
}
