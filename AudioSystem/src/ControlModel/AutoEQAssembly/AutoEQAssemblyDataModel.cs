/*
 * Holds one target-EQ band's number, switch, frequency, gain and Q for binding, and raises a
 * change notification on every set. Frequency, gain and Q are clamped against the Min/Max
 * properties at the moment they are assigned. A range changed later does not move a value already
 * stored, so the ranges must be set before the values. EQNumber also yields the view model's band
 * index.
 */
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.AutoEQAssembly
{
    /// <summary>
    /// 目标EQ一段的参数：编号、开关、频率、增益、Q值；频率、增益、Q值设置时限制在范围内
    /// </summary>
    public class AutoEQAssemblyDataModel : NotificationObject
    {
        #region 字段
        /// <summary>
        /// These start the ranges at 20 Hz to 20 kHz, -20 to 20 dB and Q 0.404 to 28.8. The Max/Min
        /// setters replace them without re-clamping the current values, and nothing checks that min
        /// stays at or below max.
        /// </summary>
        private double _maxFreq = 20000;
        private double _minFreq = 20;
        private double _maxGain = 20;
        private double _minGain = -20;
        private double _maxQValue = 28.8;
        private double _minQValue = 0.404;
        /// <summary>
        /// While this is empty, the view model's band index is -1, so clicks and edits are not
        /// passed to the host.
        /// </summary>
        private string _eqNumber = "";
        private bool _enabledSwitch;
        /// <summary>
        /// Initial values do not pass through Clamp; 1000 Hz, 0 dB and Q 2 all lie inside the
        /// default ranges.
        /// </summary>
        private double _freqValue = 1000;
        private double _gainValue;
        private double _qValue = 2;
        #endregion

        #region 范围
        public double MaxFreq
        {
            get { return _maxFreq; }
            set
            {
                _maxFreq = value;
                RaisePropertyChange("MaxFreq");
            }
        }

        public double MinFreq
        {
            get { return _minFreq; }
            set
            {
                _minFreq = value;
                RaisePropertyChange("MinFreq");
            }
        }

        public double MaxGain
        {
            get { return _maxGain; }
            set
            {
                _maxGain = value;
                RaisePropertyChange("MaxGain");
            }
        }

        public double MinGain
        {
            get { return _minGain; }
            set
            {
                _minGain = value;
                RaisePropertyChange("MinGain");
            }
        }

        public double MaxQValue
        {
            get { return _maxQValue; }
            set
            {
                _maxQValue = value;
                RaisePropertyChange("MaxQValue");
            }
        }

        public double MinQValue
        {
            get { return _minQValue; }
            set
            {
                _minQValue = value;
                RaisePropertyChange("MinQValue");
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// The band's label, "EQ1" for the first band; the number also gives the band's index.
        /// </summary>
        public string EQNumber
        {
            get { return _eqNumber; }
            set
            {
                _eqNumber = value;
                RaisePropertyChange("EQNumber");
            }
        }

        public bool EnabledSwitch
        {
            get { return _enabledSwitch; }
            set
            {
                _enabledSwitch = value;
                RaisePropertyChange("EnabledSwitch");
            }
        }

        public double FreqValue
        {
            get { return _freqValue; }
            set
            {
                // Uses the ranges in force now: with the defaults, 25000 is stored as 20000 and 5
                // as 20. The change is raised even when the value is clamped or unchanged.
                _freqValue = Clamp(value, MinFreq, MaxFreq);
                RaisePropertyChange("FreqValue");
            }
        }

        public double GainValue
        {
            get { return _gainValue; }
            set
            {
                _gainValue = Clamp(value, MinGain, MaxGain);
                RaisePropertyChange("GainValue");
            }
        }

        public double QValue
        {
            get { return _qValue; }
            set
            {
                // With the default range, a Q of 0.1 is stored as 0.404.
                _qValue = Clamp(value, MinQValue, MaxQValue);
                RaisePropertyChange("QValue");
            }
        }
        #endregion

        #region 方法
        private static double Clamp(double value, double min, double max)
        {
            // The max test runs first, so with an inverted range any value above max gives max and
            // any other gives min. NaN fails both tests and is stored as given.
            return value > max ? max : value < min ? min : value;
        }
        #endregion
    }
}
