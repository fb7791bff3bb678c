/*
 * Holds the high-pass and low-pass filter settings for binding, and each numeric setter limits its
 * input before raising the change notification. Frequencies are held within the MinFreq..MaxFreq
 * range given to the constructor, slopes are snapped to multiples of 6 and then held within
 * MinSlope..MaxSlope, and type indexes are held to 0..2. The enable switches are stored exactly as
 * given.
 */
using System;
using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.IIR
{
    /// <summary>
    /// 高通、低通滤波器数据：类型序号按 Filter_Type（0 Butterworth，1 Bessel，2 Linkwitz-Riley），
    /// 频率限制在构造时给出的范围内，斜率以 6 dB/倍频程为步长。
    /// </summary>
    public class IIRDataModel : NotificationObject
    {
        private int _hpTypeIndex;
        private int _lpTypeIndex;
        private int _hpSlopeValue;
        private int _lpSlopeValue;
        private double _hpFreqValue;
        private double _lpFreqValue;
        private bool _hpEnableSwitch;
        private bool _lpEnableSwitch;

        /// <summary>
        /// The four range properties must be set before the value properties, because ClampFreq and
        /// ClampSlope read them. If the ranges were still 0, HPFreqValue would be clamped to 0.
        /// High-pass starts at the lowest frequency and low-pass at the highest, so neither filter
        /// cuts anything at first. The starting slope of 12 is still clamped, so a minSlope of 18
        /// would raise it to 18.
        /// </summary>
        public IIRDataModel(double maxFreq, double minFreq, int maxSlope, int minSlope)
        {
            MaxFreq = maxFreq;
            MinFreq = minFreq;
            MaxSlope = maxSlope;
            MinSlope = minSlope;
            HPFreqValue = minFreq;
            LPFreqValue = maxFreq;
            HPSlopeValue = 12;
            LPSlopeValue = 12;
        }

        public double MaxFreq { get; private set; }
        public double MinFreq { get; private set; }
        public int MaxSlope { get; private set; }
        public int MinSlope { get; private set; }

        public int HPTypeIndex
        {
            get { return _hpTypeIndex; }
            set
            {
                // Out-of-range indexes are pulled to the nearest valid type, so 5 is stored as 2
                // and -1 as 0. The notification is raised on every set, even when the stored value
                // does not change.
                _hpTypeIndex = ClampType(value);
                RaisePropertyChange("HPTypeIndex");
            }
        }

        public int LPTypeIndex
        {
            get { return _lpTypeIndex; }
            set
            {
                _lpTypeIndex = ClampType(value);
                RaisePropertyChange("LPTypeIndex");
            }
        }

        public int HPSlopeValue
        {
            get { return _hpSlopeValue; }
            set
            {
                _hpSlopeValue = ClampSlope(value);
                RaisePropertyChange("HPSlopeValue");
            }
        }

        public int LPSlopeValue
        {
            get { return _lpSlopeValue; }
            set
            {
                _lpSlopeValue = ClampSlope(value);
                RaisePropertyChange("LPSlopeValue");
            }
        }

        public double HPFreqValue
        {
            get { return _hpFreqValue; }
            set
            {
                _hpFreqValue = ClampFreq(value);
                RaisePropertyChange("HPFreqValue");
            }
        }

        public double LPFreqValue
        {
            get { return _lpFreqValue; }
            set
            {
                _lpFreqValue = ClampFreq(value);
                RaisePropertyChange("LPFreqValue");
            }
        }

        public bool HPEnableSwitch
        {
            get { return _hpEnableSwitch; }
            set
            {
                _hpEnableSwitch = value;
                RaisePropertyChange("HPEnableSwitch");
            }
        }

        public bool LPEnableSwitch
        {
            get { return _lpEnableSwitch; }
            set
            {
                _lpEnableSwitch = value;
                RaisePropertyChange("LPEnableSwitch");
            }
        }

        private static int ClampType(int value)
        {
            return Math.Max(0, Math.Min(2, value));
        }

        /// <summary>
        /// Rounds to the nearest multiple of 6 (15 gives 18, 14 gives 12), then clamps to the range.
        /// </summary>
        private int ClampSlope(int value)
        {
            int snapped = (int)Math.Round(value / 6.0, MidpointRounding.AwayFromZero) * 6;
            // The limits are applied after snapping, so a bound that is not a multiple of 6 is
            // kept as it is. For example, with MaxSlope 45, an input of 46 snaps to 48 and is then
            // stored as 45. Negative input rounds away from zero, so -3 becomes -6 before
            // clamping.
            return Math.Max(MinSlope, Math.Min(MaxSlope, snapped));
        }

        private double ClampFreq(double value)
        {
            // Values inside the range pass through unchanged and are not rounded; callers do any
            // rounding before they set the value.
            return value > MaxFreq ? MaxFreq : value < MinFreq ? MinFreq : value;
        }
    }
}
